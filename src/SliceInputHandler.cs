/*
 * Reports a slice when a drag event moves downward by more than a set limit, and fires
 * OnSliceTrigger on each such event.
 */
using UnityEngine;

public class SliceInputHandler : MonoBehaviour
{
	private float m_fSliceLimit = 0.0f;
    public bool m_IsSlice = false;
    public bool m_IsPress = false;

	public delegate void SliceTriggerDelegate();
	public SliceTriggerDelegate OnSliceTrigger;

    public bool IsEnable = true;

	public void AddToParentAndSetTransform(Transform pTarget, float pLimit)
	{
		
		// Needs a BoxCollider on this object; its size and offset are fixed here, and only the
		// limit comes from the caller.
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		boxCollider.center = new Vector3(0.0f , 30.0f , 0.0f);
		boxCollider.size 	= new Vector3(846.0f , 434.0f , 0.0f);	
		
		this.gameObject.transform.parent		= pTarget;
		this.gameObject.transform.localPosition	= new Vector3(0.0f,0.0f,0.0f);
		this.gameObject.transform.localScale	= new Vector3(1.0f,1.0f,1.0f);
		
		m_fSliceLimit = pLimit;
	}
	
	public void SetSliceLimit(float fLimit)
	{
		m_fSliceLimit = fLimit;
	}
	
	void OnDrag(Vector2 delta)
	{
        if(-delta.y > m_fSliceLimit)
        {
			if (OnSliceTrigger != null)
            {
                OnSliceTrigger();
            }
			
            m_IsSlice = true;
		}
        else
        {
            // m_IsSlice reflects only the latest drag event, so a smaller movement resets it to
            // false.
            m_IsSlice = false;
        }
	}
    
    void OnPress()
    {
        m_IsPress = true;
    }
}

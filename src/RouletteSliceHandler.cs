using UnityEngine;

/// <summary>
/// Turns a drag on this collider into roulette rotation, or into a spin once a fast downward flick
/// is seen.
/// </summary>
public class RouletteSliceHandler : MonoBehaviour
{
    #region ==Values==

    private float m_fSliceLimit;
    public bool m_IsSlice;
    public bool IsEnable = true;
    private float m_iMouseX;
    public GameObject Roulette;
    public GameObject HintArrow;
    #endregion
    #region ==Function==

    public void AddToParentAndSetTransform(Transform pTarget, float pLimit)
    {
        BoxCollider ThisCollider = this.gameObject.GetComponent<BoxCollider>();
        // Sets the size and offset of the drag area before the object is moved under the target.
        ThisCollider.center = new Vector3(0, 30, 0);
        ThisCollider.size = new Vector3(846, 434, 0);
        this.gameObject.transform.parent = pTarget;
        this.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);

        m_fSliceLimit = pLimit;
    }

    public void SetSliceLimit(float fLimit)
    {
        m_fSliceLimit = fLimit;
    }

    private void OnDrag(Vector2 delta)
    {
        if (IsEnable == false)
        {
            m_IsSlice = false;
            return;
        }
        // NGUI drag delta is in screen pixels per frame and y grows upward, so -delta.y beyond the
        // limit is a flick downward stronger than pLimit, the way a drag turns the roulette
        // clockwise below.
        if (-delta.y > m_fSliceLimit)
        {
            m_IsSlice = true;
            HintArrow.SetActive(false);
            Debug.Log("======== Slice To ====Value:(" + delta.y + ")====", Debug.PrintLevel.all);
        }
        else if (IsEnable==true)
        {
            // Rotation follows only drags that stay within 50 pixels horizontally of the press
            // point; half of the vertical delta is applied as degrees.
            if (Mathf.Abs(Input.mousePosition.x - m_iMouseX) < 50)
            {
                Roulette.transform.localEulerAngles = new Vector3(0, 0, Roulette.transform.localEulerAngles.z + delta.y / 2.0f);
            }
            m_IsSlice = false;
        }
        else
        {
            m_IsSlice = false;
        }
    }
    private void OnPress()
    {
        // Stores the x position at press so OnDrag can measure sideways drift.
        m_iMouseX = Input.mousePosition.x;        
    }
    #endregion 
}

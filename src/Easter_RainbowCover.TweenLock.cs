/*
 * Slides this object vertically with a TweenPosition to lock or unlock it, keeping its current x
 * and forcing z to 0, and reports the state through IsLocked.
 */
using UnityEngine;

public class Easter_RainbowCover : MonoBehaviour
{
	private bool m_bIsLock = false;

	private TweenPosition m_twp; 

	public bool IsLocked
	{
		get{return m_bIsLock;}
	}
	// Use this for initialization
	void Start () 
	{
		// Lock and unlock use m_twp, so they need Start to have run first.
		m_twp = gameObject.GetComponent<TweenPosition>();
		if ( m_twp == null )
		{
			m_twp = gameObject.AddComponent<TweenPosition>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	public void LockFeverWheel(float fTime)
	{
		m_twp.enabled = false;
		m_twp.Reset();
		m_twp.from = new Vector3(this.transform.localPosition.x, 870.0f, 0f);
		m_twp.to = new Vector3(this.transform.localPosition.x, 112.0f, 0f);
		m_twp.duration = fTime;
		m_twp.enabled = true;
		// The flag changes as soon as the tween starts, not when it ends.
		m_bIsLock = true;
	}

	public void UnLockFeverWheel(float fTime)
	{
		m_twp.enabled = false;
		m_twp.Reset();
		m_twp.from = new Vector3(this.transform.localPosition.x, 112.0f, 0f);
		m_twp.to = new Vector3(this.transform.localPosition.x, -775.0f, 0f);
		m_twp.duration = fTime;
		m_twp.enabled = true;
		m_bIsLock = false;
	}
}

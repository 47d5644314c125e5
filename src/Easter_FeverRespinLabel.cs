/*
 * Moves a label along a three-stage path with one TweenPosition: it zooms in from StartPoint to
 * DisplayPoint, holds for DisplayTime seconds (timed in Update), then zooms out to EndPoint. Each
 * tween's finish callback, named by string, starts the next stage, and m_bIsFinished blocks a new
 * run until the zoom-out ends.
 */
using UnityEngine;

public class Easter_FeverRespinLabel : MonoBehaviour
{
	public float DisplayTime = 0f;
	public float ZoomInTime = 0f;
	public float ZoomOutTime = 0f;
	public Vector3 StartPoint = Vector3.zero;
	public Vector3 DisplayPoint = Vector3.zero;
	public Vector3 EndPoint = Vector3.zero;
	private TweenPosition m_twp = null;
	private float m_fLastTime = 0f;
	private bool m_bIsFinished = true;
	private bool m_bIsMoved = false;
	private bool m_bIsDisplay = false;

    public bool IsMoved
	{
		get { return m_bIsMoved; }
	}

    void Awake()
	{
		m_twp = GetComponent<TweenPosition>();
		if (m_twp == null)
		{			
			Debug.LogError("There is no get TweenPosition component.");
			gameObject.AddComponent<TweenPosition>();
			m_twp = GetComponent<TweenPosition>();
		}
		// Points the tween's string callbacks at this object, so ZoomInScreenFinish and
		// ZoomOutScreenFinish are called here.
		m_twp.eventReceiver = this.gameObject;
	}


	void Update () 
	{
		if ( m_bIsDisplay ) 
		{
			// Example: with DisplayTime 2 and a zoom-in that ends at 10.0 s, the zoom-out starts
			// on the first frame after 12.0 s.
			if (Time.time - m_fLastTime > DisplayTime) {
				ZoomOutScreen();
                m_bIsDisplay = false;
			}
		}
	}

	public void PlayLabelMovement()
	{
		if ( m_bIsFinished )
		{
			ZoomInScreen();
			m_bIsFinished = false;
		}
	}

	void ZoomInScreen()
	{
		m_twp.enabled = false;
		m_twp.Reset();
		m_twp.callWhenFinished = "ZoomInScreenFinish";
		m_twp.duration = ZoomInTime;
		m_twp.from = StartPoint;
		m_twp.to = DisplayPoint;

		m_twp.enabled = true;
	}

	void ZoomInScreenFinish()
	{
		m_fLastTime = Time.time;
		m_bIsDisplay = true;
	}

	void ZoomOutScreen()
	{
		m_twp.enabled = false;
		m_twp.Reset();
		m_twp.callWhenFinished = "ZoomOutScreenFinish";
		m_twp.duration = ZoomOutTime;
		m_twp.from = DisplayPoint;
		m_twp.to = EndPoint;

		m_twp.enabled = true;
	}

	void ZoomOutScreenFinish()
	{
		m_bIsFinished = true;
	}
}

/*
 * Makes a collider-based button that pulses while it is clickable and, when pressed, shrinks
 * briefly and sends a named message to a handler object. Each scale effect is a TweenScale
 * component that is added at runtime and destroyed when cleared.
 */
using UnityEngine;

public class LuckyWheelNewBtn : MonoBehaviour {

	public GameObject m_LuckyWheelHandle;	//處理按下的class
	public string m_clickHandleMethod;		//按下後要執行的method

	private TweenScale m_activeScale;		//常態的scaleEffect
	private TweenScale m_clickDownScale;	//按下去後的scaleEffect - 質感
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}


	public void setClickable( bool isCanClick )
	{
		// The collider's enabled flag is the only clickable state; getClickable reads it and
		// OnPress checks it.
		GetComponent<Collider>().enabled = isCanClick;

		/// 如果可以點，就播放一個常態的動畫
		if( isCanClick )
		{
			SetScaleLoop();
		}
		else
		{
			ClearAllScaleEffect();
		}
	}

	/// <summary>
	/// 設置可點的時候會喘的scaleEffect
	/// </summary>
	private void SetScaleLoop()
	{
		
		// Clearing first keeps the pulse to a single tween and drops any leftover press tween.
		ClearAllScaleEffect();
		
		m_activeScale = gameObject.AddComponent<TweenScale>();
		m_activeScale.duration = 0.25f;
		m_activeScale.from = new Vector3( 0.98f, 0.98f, 1.0f );
		m_activeScale.to = new Vector3( 1.02f, 1.02f, 1.0f );
		// With PingPong the scale swings between 0.98 and 1.02 every 0.25 s until the tween is
		// destroyed.
		m_activeScale.style = UITweener.Style.PingPong;
		m_activeScale.enabled = true;
		
	}

	/// <summary>
	/// 清除所有動畫效果
	/// </summary>
	private void ClearAllScaleEffect()
	{
		if( m_activeScale != null )
		{
			Destroy( m_activeScale );
			m_activeScale = null;
		}
		
		if( m_clickDownScale != null )
		{
			Destroy( m_clickDownScale );
			m_clickDownScale = null;
		}
		
		// Destroying a tween leaves the last scale it set, so the scale is reset to 1.
		gameObject.transform.localScale = new Vector3( 1f, 1f, 1f );
	}

	/// <summary>
	/// 回傳目前是不是可以點收
	/// </summary>
	/// <returns></returns>
	public bool getClickable()
	{
		return GetComponent<Collider>().enabled;
	}



	/// <summary>
	/// 發出scaleEffect
	/// </summary>
	private void ClickDownHandle()
	{
		
		m_clickDownScale = gameObject.AddComponent<TweenScale>();
		m_clickDownScale.duration = 0.15f;
		m_clickDownScale.from = new Vector3( 1f, 1f, 1f );
		m_clickDownScale.to = new Vector3( 0.95f, 0.95f, 1f );
		m_clickDownScale.style = UITweener.Style.Once;
		m_clickDownScale.enabled = true;
	}

	private void OnPress( bool isDown )
	{
		///enable不能按就算了
		if( !GetComponent<Collider>().enabled )
			return;
		
		///當按下的時候
		if( isDown )
		{
			ClickDownHandle();

			/// 呼叫執行指定function
			if( m_LuckyWheelHandle != null  )
			{
				// SendMessage calls the named method on every component of the handler object;
				// releasing the button sends nothing.
				m_LuckyWheelHandle.SendMessage( m_clickHandleMethod );
			}
		}
	}
}

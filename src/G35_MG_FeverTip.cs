/*
 * Shows a tip sprite and can make it blink at a fixed period. Flash toggles the sprite's
 * visibility and schedules the next toggle. Update calls Flash again with the same period, so
 * blinking continues until End sets the delay to -1.
 */
using UnityEngine;

public class G35_MG_FeverTip : MonoBehaviour {
	public UISprite _TipSprite;

	private UISpriteAnimationPlus m_Anim;

	private float m_fDelay;
	private float m_fLastTime;
	
	private bool m_bDisplay;
	
	private float m_fFlashTime;

	// Use this for initialization
	void Start () 
	{
		m_Anim = _TipSprite.GetComponent<UISpriteAnimationPlus>();
		_TipSprite.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// m_fDelay starts at 0, so nothing happens here until Flash is first called.
		if( m_fDelay > 0.0f && Time.time - m_fLastTime > m_fDelay )
		{
			Flash(m_fFlashTime);
		}
	}
	
	public void Play()
	{
		m_Anim.enabled = false;
		m_Anim.Reset();
		m_Anim.enabled = true;
		
		_TipSprite.enabled = true;
	}
	
	public void Flash( float fTime )
	{
		m_fFlashTime = fTime;
		m_fDelay = fTime;
		m_fLastTime = Time.time;
		
		// m_bDisplay starts false, so the first Flash shows the sprite. For example, Flash(0.5f)
		// then alternates visible and hidden every half second.
		m_bDisplay = !m_bDisplay;
		
		_TipSprite.enabled = m_bDisplay;
	}
	
	public void End()
	{
		_TipSprite.enabled = false;
		
		m_fDelay = -1.0f;
		m_bDisplay = false;
	}
	
}

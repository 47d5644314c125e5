/*
 * Plays an expanding wild-symbol sprite animation at a given position and anchor, with optional
 * sound, and raises PlayEndCallBackEvent with its RowNo when the animation finishes. OnEnable
 * wires the animation's finish callback to this object and records the sound setting. Update keeps
 * that setting in step with GameManager, muting or unmuting the wild audio.
 */
using UnityEngine;
using System.Collections.Generic;

public class VerticalExpandWild : MonoBehaviour
{
	private const int con_WildID = 1;
	/// <summary>
	/// Carries the row of the wild that finished, taken from RowNo.
	/// </summary>
	public class CallBackEventArgs : System.EventArgs
	{
		public int iRowNo = 0;
	}

    public enum ExpandMode
    {
        NONE,
		UP,
        DOWN,
        CENTER,
    }

    public event System.EventHandler PlayEndCallBackEvent;

	public int RowNo = 0;
	public List<string> WildAnimationName = new List<string>();
    public int Wheel = 0;

    public AudioSource _WildAudio = null;

    private UISprite m_WildSprite = null;
    private UISpriteAnimationPlus m_WildAnimPlus = null;
	private bool m_bIsPlay = false;
	private bool m_bSoundOn = false;
    private float m_fLastTime = 0f;
	// Use this for initialization
	void Awake ()
    {
		m_WildSprite = gameObject.GetComponent<UISprite>();
		if( m_WildSprite == null ) 
        {
			Debug.LogError("Symbol Sprite not right,check component");
        }	

        m_WildAnimPlus = gameObject.GetComponent<UISpriteAnimationPlus>();
		if( m_WildAnimPlus == null ) 
        {
			Debug.LogError("Symbol Animation Plus not right,check component");
		}	
	}

	void OnEnable()
	{
		m_WildAnimPlus.callWhenFinished = "AniFinishDoAction";
		m_WildAnimPlus.eventReceiver = gameObject;
		m_WildAnimPlus.PlaySpriteAnim(false);
		m_bIsPlay = false;

		m_bSoundOn = GameManager.Instance.m_bIsSoundOn;
        m_fLastTime = Time.time;
	}

    void Update()
    {
        // After a sound change is applied, the next change waits at least 0.1 s; while nothing
        // changes, the check runs every frame.
        if( Time.time - m_fLastTime > 0.1f )
        {
			if( m_bSoundOn != GameManager.Instance.m_bIsSoundOn ) 
			{
				m_fLastTime = Time.time;
				m_bSoundOn = GameManager.Instance.m_bIsSoundOn;
				this._WildAudio.mute = !m_bSoundOn;
			}
        }
    }

	public void PlaySpreadAnimation(int nWildType, ExpandMode sMode, Vector3 nPos)
	{
		if( m_bIsPlay ) { return; }

		m_WildAnimPlus.Reset();
		// The pivot fixes which edge stays at nPos as the sprite grows: UP anchors the bottom and
		// DOWN the top, while NONE keeps the current pivot.
		switch( sMode )
		{
			case ExpandMode.UP:
				m_WildSprite.pivot = UIWidget.Pivot.Bottom;
			break;
			case ExpandMode.CENTER:
				m_WildSprite.pivot = UIWidget.Pivot.Center;
			break;
			case ExpandMode.DOWN:
				m_WildSprite.pivot = UIWidget.Pivot.Top;
			break;
		}
		m_WildSprite.transform.localPosition = nPos;
		SetAnimationSpriteName(nWildType);
		m_WildAnimPlus.PlaySpriteAnim();
		m_WildSprite.gameObject.SetActive(true);
		if( GameManager.Instance.m_bIsSoundOn ) 
        {
			this._WildAudio.Play();
		}
	}

	private void SetAnimationSpriteName(int nWildType)
	{
		// Only an nWildType from 0 to Count - 1 matches. For example, with three names, type 2
		// uses the third name, and type 5 leaves the previous name in place.
		for( int i = 0; i < WildAnimationName.Count; i++)
		{
			if( i == nWildType )
			{
				m_WildSprite.spriteName = WildAnimationName[i];
				m_WildAnimPlus.namePrefix = WildAnimationName[i];
				m_WildAnimPlus.ResetSpriteAnim();
				break;
			}
		}
	}

	private void AniFinishDoAction()
	{
        m_bIsPlay = false;
		// With no subscribers, finishing only clears the play flag.
		if( this.PlayEndCallBackEvent != null ) 
		{
            CallBackEventArgs _args = new CallBackEventArgs();
            _args.iRowNo = this.RowNo;
			this.PlayEndCallBackEvent(this, _args);
		}
	}
}

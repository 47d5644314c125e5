/*
 * Shows hit points, extra missiles and miss feedback by jumping a UITimeLine to fixed frames. The
 * Display methods toggle the matching widgets, each reading its flag from the first element of the
 * list it is given. ShowEnd reloads the flight controller's missile, and the voice methods play
 * fixed sound IDs.
 */
using UnityEngine;
using System.Collections;
public class AirFighter_Dashboard : MonoSingleton<AirFighter_Dashboard> 
{
	/* Public variable. */
	public UILabelPlus _HitNumber;
	public UISprite _HitTip;
	public UILabelPlus _MissileNumber;
	public UISprite _MissileIcon;
	public UISprite _MissileTip;
	public UISprite _MissileCross;
	public GameObject _MissEffect;
	public GameObject _MissText;
	public AirFighter_FlightController _Control;
	/// <summary>
	/// Starting frames of the hit, miss and extra-missile sequences on the timeline.
	/// </summary>
	private const int cons_nHitEffectFrame		= 20;
	private const int cons_nMissEffectFrame 	= 90;
	private const int cons_nAddEffectFrame		= 230;
		
	private float _fLastTime;
	private UITimeLine _timeLine = null;
	private TweenPosition _twp = null;

	private float _fDelayTime = -1;
	
	void Start()
	{
		_timeLine = GetComponent<UITimeLine>();
		_HitNumber.enabled = false;
		_HitTip.enabled = false;
		_MissileNumber.enabled = false;
		_MissileIcon.enabled = false;
		_MissileTip.enabled = false;
		_MissileCross.enabled = false;
		_twp = _MissText.GetComponent<TweenPosition>();
	}
	
	void Update()
	{

	}
	
	public void ShowHitNubmer(int nPoint)
	{
		// Zero or negative points mean extra missiles: -3 shows "3" and plays from frame 230,
		// while 5 shows "5" and plays from frame 20.
		if (nPoint <= 0)
		{
			int nNegativePoint = Mathf.Abs(nPoint);
			SetAddNumber(nNegativePoint);
			_timeLine.GotoAndPlayFrame(cons_nAddEffectFrame);
		}
		else
		{
			SetHitNumber(nPoint);
			_timeLine.GotoAndPlayFrame(cons_nHitEffectFrame);
		}
	}
	
	public void ShowMissEffect()
	{
		_timeLine.GotoAndPlayFrame(cons_nMissEffectFrame);
	}
	
	public void ShowEnd()
	{
		_Control.MissileReload();
	}
	
	public void PlayBingoVoice()
	{
		AudioManager.Instance.PlaySound(8);
	}
	
	public void PlayTryAgainVoice()
	{
		if (AirFighter_BonusGameCore.Instance._Life.RemainLife <= 0)
			return;
		AudioManager.Instance.PlaySound(11);
	}
	
	private void SetAddNumber(int nPoint)
	{
		_MissileNumber.text = nPoint.ToString();
	}
	
	private void DisplayAddNumber(ArrayList bEnable)
	{
		bool b = (bool)bEnable[0];
		_MissileNumber.enabled = b;
		_MissileIcon.enabled = b;
		_MissileTip.enabled = b;
		_MissileCross.enabled = b;
	}
	
	private void SetHitNumber(int nPoint)
	{
		_HitNumber.text = nPoint.ToString();
	}
	
	private void DisplayHitNumber(ArrayList bEnable)
	{
		bool b = (bool)bEnable[0];
		_HitTip.enabled = b;
		_HitNumber.enabled = b;
	}
	
	private void DisplayMissEffect(ArrayList bEnable)
	{
		bool b = (bool)bEnable[0];
		// With no lives left, a request to hide the miss effect is ignored, so the effect stays
		// up.
		if (AirFighter_BonusGameCore.Instance._Life.RemainLife <= 0 && b == false)
			return;
		_MissEffect.SetActive(b);
	}
	
	private void DisplayMissText(ArrayList bEnable)
	{
		bool b = (bool)bEnable[0];
		// Disabling and resetting first lets the tween restart with its new endpoints: showing
		// slides in from x -940 to 0, and hiding slides out from 0 to 940.
		_twp.enabled = false;
		_twp.Reset();
		if (b == true)
		{
			_twp.from = new Vector3(-940, 0, 0);
			_twp.to = Vector3.zero;
		}
		else
		{
			_twp.from = Vector3.zero;
			_twp.to = new Vector3(940, 0, 0);
		}
		_twp.enabled = true;
	}
}

/*
 * Shows a collectible icon after a glow. GlowEffect pulses the flash sprite and starts a delay,
 * and Update fires Display once that delay runs out. Display fades the flash, shows the icon,
 * marks the item open and notifies Ticket_GOW_GameCore. Reset hides everything and cancels any
 * pending delay.
 */
using UnityEngine;

public class Ticket_GOW_CollectItem : MonoBehaviour
{
	public GameObject _Icon;
	public GameObject _Flash;
	public float DisplayTime;
	
	public GameObject _EventReceiver;
	public string _CallWhenFinished;

	private UISprite _uIcon;
	private TweenAlpha _twaFlash;
	private UISprite _uFlash;

	public bool _bIsOpen = false;

	private float _fLastTime;
	/// <summary>
	/// Seconds to wait after _fLastTime; -1 means nothing is pending.
	/// </summary>
	private float _fDelay = -1.0f;

	void Awake()
	{
		_uIcon = _Icon.GetComponent<UISprite>();
		_twaFlash = _Flash.GetComponent<TweenAlpha>();
		_uFlash = _Flash.GetComponent<UISprite>();
	}

	void Update()
	{
		if (_fDelay > 0.0f && Time.time - _fLastTime > _fDelay)
		{
			_fDelay = -1.0f;
			if (!_bIsOpen) Display();
		}
	}

	public void Reset()
	{
		_uIcon.enabled = false;
		_uFlash.enabled = false;
		_bIsOpen = false;
		_fDelay = -1.0f;
	}
	
	public void GlowEffect(float fFreq, int nCount)
	{
		_uFlash.enabled = true;
		_fLastTime = Time.time;
		// Example: fFreq 0.2 with nCount 5 gives a 1.0 second delay before Display.
		_fDelay = fFreq * nCount;

		_twaFlash.style = UITweener.Style.PingPong;
		_twaFlash.duration = fFreq;
		_twaFlash.from = 0.0f;
		_twaFlash.to = 1.0f;
		_twaFlash.enabled = true;
	}
	
	private void Display()
	{
		_twaFlash.enabled = false;
		_fLastTime = Time.time;
		// This second delay ends with no effect, because _bIsOpen is already true.
		_fDelay = DisplayTime + 0.1f;
		
		_twaFlash.style = UITweener.Style.Once;
		_twaFlash.duration = DisplayTime;
		_twaFlash.from = 1.0f;
		_twaFlash.to = 0.0f;
		_twaFlash.enabled = true;
		
		_uIcon.enabled = true;
		_bIsOpen = true;
		
		Ticket_GOW_GameCore.Instance.OnCollectItemOpen();
	}
	
	public void ListenEffect(bool bEnable)
	{
		ListenEffect (0, 0, bEnable);
	}
	public void ListenEffect(float fFreq, float fStrength, bool bEnable)
	{
		_uFlash.enabled = false;
		_twaFlash.enabled = false;
		_twaFlash.Reset();
		
		// Leaves _fDelay untouched, so a glow that is already counting down still opens the item.
		if (!bEnable) return;
	
		_uFlash.enabled = true;
		_twaFlash.style = UITweener.Style.PingPong;
		_twaFlash.duration = fFreq;
		_twaFlash.eventReceiver = null;
		_twaFlash.callWhenFinished = string.Empty;
		_twaFlash.from = 0.0f;
		_twaFlash.to = fStrength;
		_twaFlash.enabled = true;
	}
}

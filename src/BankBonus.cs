/*
 * Runs one selectable bank tile in the bonus game. A press on a closed tile reports its index to
 * BankMain.Instance.OnTouchItem, and the tile can only be pressed while its collider is enabled
 * and PressNumber is above zero. Flash starts a ping-pong TweenAlpha on _Flash, and Update ends it
 * after the computed time and reveals the score or the ghost, depending on whether _Score.Point is
 * positive. BankController uses PressureDrak, ShowResult and Open to reveal the remaining tiles,
 * and the colour tween calls back into the controller.
 */
using UnityEngine;

/// <summary>
/// Bank bonus.
/// </summary>
[RequireComponent(typeof(TweenColor))]
public class BankBonus : MonoBehaviour
{
	/// <summary>
	/// Becomes true once a result is revealed and is never cleared here, so OnPress and SetBonus
	/// ignore an open tile.
	/// </summary>
	private bool _bIsOpen = false;			
	public int IndexID;
	public int SoundID;
	public Color32 DarkColor;
	public float FlashFreq = 0.3f;
	public float FlashStrength = 0.5f;
	public BankController _Banks;
	public BankScore _Score;
	public BankGhost _Ghost;
	public GameObject _Flash = null;
	/// <summary>
	/// Total flash length in seconds; zero means no flash is pending, so Update does nothing.
	/// </summary>
	private float _fFlashTime = 0f;
	private float _fLastTime = -1f;
	private bool _bShowResult = true;

	public bool IsOpen
	{
		get { return _bIsOpen; }
	}

	private void Awake()
	{
		_bIsOpen = false;
		_Score.HidePoint();
		_Ghost.HideGhost();
	}

	TweenColor twc;
	private void Start()
	{
		twc = GetComponent<TweenColor>();
	}

	private void Update()
	{
		// Example: Flash(0.3f, 3) sets 0.3 * 3 * 2 = 1.8 s, which is three ping-pong round trips.
		// With nCount 0 the time is zero, so this check never ends that flash.
		if (_fFlashTime > 0 && Time.time - _fLastTime >= _fFlashTime)
		{
			_fFlashTime = 0;
			_Flash.GetComponent<TweenAlpha>().enabled = false;
			_Flash.GetComponent<UISprite>().enabled = false;
			if (_bShowResult)
				ShowScore();
		}
	}

	public void ResetAlpha()
	{
		GetComponent<UISprite>().alpha = 1f;
	}
	public void ShowScore()
	{
		if (_Score.Point > 0)
		{
			AudioManager.Instance.PlaySound(2);
			_Score.ShowPoint(false);
		}
		else
		{
			AudioManager.Instance.PlaySound(3);
			_Ghost.ShowGhost(false);
		}

		Open();
	}
	
	public void ShowResult(bool isTween)
	{
		if (_Score.Point > 0)
			_Score.ShowPoint(isTween);
		else
			_Ghost.ShowGhost(isTween);
	}
	
	/// <summary>
	/// Tweens the tile colour from opaque black to DarkColor; on finish, TweenColor calls
	/// OpenNextObj on the controller, which lets BankController.Update advance.
	/// </summary>
	public void PressureDrak()
	{
		twc.eventReceiver = _Banks.gameObject;
		twc.callWhenFinished = "OpenNextObj";
		twc.from = new Color32(0,0,0,255);
		twc.to = DarkColor;
		twc.enabled = true;
	}
	
	/// <summary>
	/// Flash for the specified fDuration.
	/// </summary>
	/// <param name='fDuration'>
	/// Duration.
	/// </param>
	public void Flash(float fDuration)
	{
		Flash(fDuration, 0);
	}
	public void Flash(float fDuration, int nCount)
	{
		_fLastTime = Time.time;
		_fFlashTime = fDuration * nCount * 2f;
		GetComponent<UISprite>().enabled = true;
		TweenAlpha ta = _Flash.GetComponent<TweenAlpha>();
		ta.style = UITweener.Style.PingPong;
		ta.duration = fDuration;
		ta.from = 0f;
		// A positive count fades up to FlashStrength; a zero count peaks at a fixed 0.5.
		ta.to = (nCount > 0)? FlashStrength : 0.5f;
		ta.enabled = true;
	}
	
	/// <summary>
	/// Used on reconnect: shows the stored result with a tween but no flash, and marks the tile
	/// open.
	/// </summary>
	public void SetBonus()
	{
		if (IsOpen)
			return;

		if (_Score.Point > 0)
		{
			_Score.ShowPoint(true);
			_Ghost.HideGhost();
		}
		else
		{
			_Ghost.ShowGhost(true);
			_Score.HidePoint();
		}
		
		Open();
	}
	
	public void Open()
	{ 
		_bIsOpen = true;
	}
	
	private void OnPress(bool isDown)
	{
		if (IsOpen)
			return;

		if (!isDown)
			return;
		
		if (!GetComponent<Collider>().enabled)
			return;
		
		if (BankMain.Instance.PressNumber <= 0)
			return;
		// Disabled before reporting so the same tile cannot register a second press.
		GetComponent<Collider>().enabled = false;
		
		AudioManager.Instance.PlaySound(SoundID);		
		// OnTouchItem returns true only without a host link, so the tile flashes three times and
		// then reveals itself; otherwise the flash count is 0 and the reveal waits for server
		// data.
		Flash(FlashFreq, (BankMain.Instance.OnTouchItem(IndexID)? 3 : 0));
	}
}

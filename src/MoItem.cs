/*
 * Drives one touchable item. A press disables its collider, marks it opened, reports the index to
 * MoGameCore.OnTouchItem and starts an alpha ping-pong flash. Update waits until the flash time
 * has passed and result display is enabled, then shows the result and reports the item's points
 * through MoGameCore.OnTouchResult. Show and Hide switch between the plain item and an actor
 * picked by type. Show is called with the item's Order when the result is revealed.
 */
using System;
using UnityEngine;

public class MoItem : MonoBehaviour
{
	public int Index;
	/// <summary>
	/// Set by MoItemSet to the item's rank among all scores. ShowResult passes it to Show as the
	/// actor type.
	/// </summary>
	public int Order;
	public bool Opened;
	
	public enum ActorType {NONE = -1, LADY = 0, VAMPIRE = 1, CATWOMAN = 2};

	public MoScore _Score;
	public GameObject _ItemObj;
	public GameObject _AttachObj;

	/// <summary>
	/// Seconds after _fLastTime at which the result is revealed. 0 means no reveal is pending.
	/// </summary>
	float _fFlashTime;
	float _fLastTime = -1;
	
	bool _bShowResult = true;
	ActorType _nActorType = ActorType.NONE;
	
	#region Inspector
	void Awake()
	{
		// Flash, Show and Hide all fetch TweenAlpha without a null check, so one is added here if
		// missing and left disabled until needed.
		TweenAlpha a = GetComponent<TweenAlpha>();
		if(a == null) {
			a = gameObject.AddComponent<TweenAlpha>();
			a.enabled = false;
		}
	}
	
	#endregion
	
	#region Work
	
	void Update()
	{
		// _fFlashTime is cleared first so the result and the callback to MoGameCore happen only
		// once per reveal.
		if(_bShowResult && _fFlashTime > 0 && Time.time - _fLastTime >= _fFlashTime)
		{
			_fFlashTime = 0;
			ShowResult();
			MoGameCore.Instance.OnTouchResult(_Score.Point);		//point會提早結果時加上 20121210
		}
	}
	
	public void EnableShowResult()
	{
		EnableShowResult(true);
	}
	
	public void EnableShowResult(bool b)
	{
		_bShowResult = b;
		
		// Arms a 0.6 second reveal measured from the last Flash start, so a flash that began more
		// than 0.6 seconds ago reveals on the next frame.
		if(_bShowResult == true && _fFlashTime <= 0)
			_fFlashTime = 0.6f;
	}
	
	public void EnableTouch(bool b)
	{
		if(GetComponent<Collider>() == null)
			return;
	
		GetComponent<Collider>().enabled = b;
		
		if(b)
			Opened = false;
	}
	
	public void Show()
	{
		Show(ActorType.NONE);
	}
	
	public void Show(ActorType n)
	{
		Show((int)n);
	}
	
	public void Show(int nActorType)
	{
		// Negative types reset the item to its untouched, touchable look. Flash(1, 0) starts the
		// ping-pong but leaves no pending reveal.
		if(nActorType < 0)
		{
			_nActorType = ActorType.NONE;
			GetComponent<Collider>().enabled = true;
			Flash(1.0f, 0);
			_fFlashTime = 0;	//2012-11-25	forget flash time, for recovery
			_ItemObj.GetComponent<MoActor>().Hide();
			if(_AttachObj != null)
				_AttachObj.GetComponent<UISprite>().enabled = true;

			return;
		}
		
		_nActorType = (ActorType)nActorType;
			
		GetComponent<Collider>().enabled = false;
		GetComponent<TweenAlpha>().enabled = false;
		GetComponent<UISprite>().alpha = 1.0f;
		
		// An opened item shows the full actor, and an item opened by OpenAll shows the reduced
		// one.
		if(Opened)
			_ItemObj.GetComponent<MoActor>().Show(nActorType);
		else
			_ItemObj.GetComponent<MoActor>().ReduceShow(nActorType);
		if(_AttachObj != null)
			_AttachObj.GetComponent<UISprite>().enabled = false;
	}
	
	public void Hide()
	{
		_fFlashTime = 0;
		GetComponent<TweenAlpha>().enabled = false;
		GetComponent<UISprite>().enabled = true;
		GetComponent<UISprite>().alpha = 1.0f;
		
		_ItemObj.GetComponent<MoActor>().Hide();
		if(_AttachObj != null)
			_AttachObj.GetComponent<UISprite>().enabled = false;
		
		HideScore();
	}
	
	public void Flash(float fDuration)
	{
		Flash(fDuration, 0);
	}
	
	public void Flash(float fDuration, int nCount)
	{
		_fLastTime = Time.time;
		// Each ping-pong cycle goes out and back, hence times 2. For example, 0.15 seconds with 3
		// flashes gives a 0.9 second reveal. A count of 0 gives no reveal.
		_fFlashTime = fDuration * nCount * 2;
		
		GetComponent<UISprite>().enabled = true;

		TweenAlpha a = GetComponent<TweenAlpha>();
		a.enabled = false;
		a.Reset();
		a.style = UITweener.Style.PingPong;
		a.duration = fDuration;
		a.from = 1.0f;
		a.to = 0.0f;
		a.enabled = true;
	}
		
	public void ShowResult()
	{
		// Items the player opened use type 0, which shows the score and plays the actor sound.
		// Other types show the normal score silently.
		ShowResult(Opened ? 0 : 1);
	}
	
	public void ShowResult(int nType)
	{
		GetComponent<Collider>().enabled = false;
		Show(Order);
	
		_Score.Show((nType == 0) ? MoScore.ShowType.SHOW : MoScore.ShowType.NORMAL);
		
		//Just for sound effect
		if(nType == 0)
		{
			switch(_nActorType)
			{
			case ActorType.LADY:
				AudioManager.Instance.PlaySound((int)AudioManager.KEY.ZHAOFANG);
				break;
			case ActorType.VAMPIRE:
				AudioManager.Instance.PlaySound((int)AudioManager.KEY.XASHUE);
				break;
			case ActorType.CATWOMAN:
				AudioManager.Instance.PlaySound((int)AudioManager.KEY.CHAOZHUA);
				break;
			}
		}
	}
	
	public int GetScore()
	{
		return _Score.Point;
	}
	
	public void SetScore(int nPoint)
	{
		_Score.Point = nPoint;
	}
	
	public void ShowScore()
	{
		_Score.Show();
	}
	
	public void HideScore()
	{
		_Score.Hide();
	}
	
	void OnPress(bool isDown)
	{		
		if(isDown == false) {
			return;
		}
		
		// The collider is disabled before reporting, so a second press cannot register the same
		// item twice.
		if(GetComponent<Collider>().enabled == false)
			return;

		GetComponent<Collider>().enabled = false;
		Opened = true;
		
		AudioManager.Instance.PlaySound((int)AudioManager.KEY.ITEMCOMEIN);
		
		Flash(0.15f, MoGameCore.Instance.OnTouchItem(Index) ? 3 : 0);
	}
	#endregion
}

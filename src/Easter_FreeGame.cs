/*
 * Switches the scene between normal and free-game presentation when PlayPerform is called with the
 * start or end flag set. It fades a background in or out with a TweenAlpha and swaps the clip used
 * for the win-line sound. PlayPerform returns how long the caller should wait, and it clears each
 * flag as it handles it, so each transition happens once per time the flag is set.
 */
using UnityEngine;

public class Easter_FreeGame : FreeGameBase
{
	private enum SceneMode
	{
		NORMAL,
		FREE,
	}

	public float BgChangeTime = 0.5f;
	public float DelayTime = 1f;
	private bool m_bIsEnding = false;
	private bool m_bIsRunning = false;
	/// <summary>
	/// Starts as true, so the first PlayPerform call enters free mode.
	/// </summary>
	private bool m_bIsStarted = true;
	public TweenAlpha _FreeGameBG;
	public BgmManager _BgmMgr;
	public int WinLineFreeID;
	public int WinLineNormalID;
	
	public override bool IsStarted
	{
		get { return m_bIsStarted; }
		set { m_bIsStarted = value; }
		
	}
	
	public override bool IsEnding
	{
		get { return m_bIsEnding; }
		set { m_bIsEnding = value; }
	}
	
	public override bool IsRunning
	{
		get { return m_bIsRunning; }
	}

	public override bool IsChanged
	{
		get { return base.IsChanged; }
	}

	public override float PlayPerform(int[] nResultAry)
	{
		float fTempTime = 0f;
		if( m_bIsStarted )
        {
			ChangeBackground(SceneMode.FREE);
			// With the defaults, 0.5 + 1 gives a return of 1.5 s. If both flags are set, the end
			// branch runs last and the scene finishes in normal mode.
			fTempTime = BgChangeTime + DelayTime;
			m_bIsStarted = false;
			m_bIsRunning = true;
			ChangeWinSound(true);
        }
		if ( m_bIsEnding )
        {
			ChangeBackground(SceneMode.NORMAL);
			fTempTime = BgChangeTime + DelayTime;
			m_bIsEnding = false;
			m_bIsRunning = false;
			ChangeWinSound(false);
		}

		return fTempTime;
	}

	public override bool CheckFreeHaveChanged(int [] nResultAry)
	{
		return false;
    } 

	void ChangeBackground(SceneMode status)
	{
		switch (status)
		{
			case SceneMode.FREE:
				DisplayFreeGameBG(0, 1, BgChangeTime);
			break;
			case SceneMode.NORMAL:
				DisplayFreeGameBG(1, 0, BgChangeTime);
			break;
			
		}
	}

	//设定播放frbackground的tweenalpha的节点
	void DisplayFreeGameBG(float fFrom, float fTo, float fTime)
	{
		_FreeGameBG.enabled = false;
		_FreeGameBG.Reset();
		_FreeGameBG.from = fFrom;
		_FreeGameBG.to = fTo;
		_FreeGameBG.duration = fTime;
		_FreeGameBG.enabled = true;
	}

	void ChangeWinSound(bool bIsFreeGame)
	{
		if( bIsFreeGame ) 
        {
			AudioSource _audio = _BgmMgr.GetAudioSource( WinLineFreeID );
			// Only the clip is replaced; nothing is played here.
			MainGameAudioManager.Instance.Win_Line_Audio.clip = _audio.clip;
        }
		else 
		{
			AudioSource _audio = _BgmMgr.GetAudioSource( WinLineNormalID );
			MainGameAudioManager.Instance.Win_Line_Audio.clip = _audio.clip;
		}
	}
}

/*
 * Floating board that shows level XP progress and, while an XP event runs, the event's rate and
 * remaining time. Show picks the single or activity layout from the event rate and fades the board
 * in. Hide fades it out and deactivates every part when the fade ends. IsShowing guards both so
 * repeated calls do nothing, and it also ends the per-second countdown coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelInfoBoard : MonoBehaviour
{
	#region - Inspector Setting -
	[Header("Bg & Point")]
	[SerializeField]
	private GameObject m_SingleBox;
	[SerializeField]
	private GameObject m_ActivityBox;
	[SerializeField]
	private GameObject m_XpSecPoint;

	[SerializeField]
	[Header("Level Xp Info")]
	private GameObject LevelXpRoot;
	[SerializeField]
	private UILabel XpLabel;
	[SerializeField]
	private GameObject NextLevelGroup;
	[SerializeField]
	private UILabel NextLevelLabel;
	[SerializeField]
	private UILabel NextRewardLabel;
	[SerializeField]
	private UILabel NextFreeCoinLabel;
	[SerializeField]
	private GameObject TopLevelLabel;

	[Header("Limited Activity")]
	[SerializeField]
	private GameObject ActivityRoot;
	[SerializeField]
	private UILabel DetailLabel;
	[SerializeField]
	private UILabel ExcessTimeLabel;
	#endregion

	private PlayerData m_UserData = PlayerData.Instance;
	private TweenAlpha m_FadeTween;
	private TweenPosition m_PosTween;
	[NonSerialized]
	public bool IsShowing;

	void Start()
	{
		IsShowing = false;
		// Starts hidden without a fade by calling the finish step directly.
		HidFinished();
	}

	void OnDestroy()
	{
		IsShowing = false;
		StopAllCoroutines();
	}

	#region - Public Method  -
	public void Hide()
	{
		if (!IsShowing) { return; }
		IsShowing = false;
		_FadeOutBoard(new EventDelegate(HidFinished));
	}

	public void Show()
	{
		if (IsShowing) { return; }
		IsShowing = true;

		// A rate of zero means no XP event, so only the level panel is shown.
		if (m_UserData.m_ExpEvt_Rate == 0)
		{
			ShowSingleBox();
		}
		else
		{
			ShowActivityBox();
		}
		_FadeInBoard(null);
	}

	public void HidFinished()
	{
		m_SingleBox.SetActive(false);
		m_ActivityBox.SetActive(false);
		LevelXpRoot.SetActive(false);
		ActivityRoot.SetActive(false);
	}

	public void ShowSingleBox()
	{
		m_SingleBox.SetActive(true);
		m_ActivityBox.SetActive(false);
		LevelXpRoot.SetActive(true);
		ActivityRoot.SetActive(false);
		LevelXpRoot.transform.localPosition = Vector3.zero;
		ShowLevelXp();
	}

	public void ShowActivityBox()
	{
		m_SingleBox.SetActive(false);
		m_ActivityBox.SetActive(true);
		LevelXpRoot.SetActive(true);
		ActivityRoot.SetActive(true);
		// With the activity panel, the XP block moves to the m_XpSecPoint marker's position
		// instead of the origin.
		LevelXpRoot.transform.localPosition = m_XpSecPoint.transform.localPosition;
		ShowLevelXp();
		ShowActivity();
	}

	public void UpdateLevelXp()
	{
		if (LevelXpRoot.activeSelf)
		{
			ShowLevelXp();
		}
	}

	public void UpdateActivity()
	{
		if (ActivityRoot.activeSelf)
		{
			ShowActivity();
		}
	}
	#endregion

	#region - Private Method -
	private void ShowLevelXp()
	{
		// An m_dExpMax of -1 marks the top level: next-level details hide and TopLevelLabel shows.
		// Otherwise 1234 of 5000 XP reads "1,234 / 5,000".
		if (m_UserData.m_dExpMax != -1)
		{
			XpLabel.text = string.Format("{0} / {1}", m_UserData.m_dExpNum.ToString("N0"), m_UserData.m_dExpMax.ToString("N0"));
			NextLevelGroup.SetActive(true);
			TopLevelLabel.SetActive(false);

			NextLevelLabel.text = MultLang.GetText(MultLangSet._Lobby, 676);
			NextLevelLabel.text = NextLevelLabel.text.Replace("{0}", m_UserData.m_NextLvNum.ToString());
			NextRewardLabel.text = m_UserData.m_NextReward.ToString("N0");
			NextFreeCoinLabel.text = m_UserData.m_NextCoins.ToString("N0");
		}
		else
		{
			NextLevelGroup.SetActive(false);
			TopLevelLabel.SetActive(true);
		}
	}

	private void ShowActivity()
	{
		string TempText = DetailLabel.text;
		// Replaces the placeholder in the label's current text, so once it is filled later calls
		// leave the text unchanged.
		DetailLabel.text = TempText.Replace("{0}", m_UserData.m_ExpEvt_Rate.ToString());
		ChangeExcessTime();
		StartCoroutine(DoGetTimer());
	}

	// 活動時間計算
	private void ChangeExcessTime()
	{
		// The event end is a Unix timestamp; subtracting local now and truncating gives whole
		// seconds, e.g. 90.7 s left becomes 90.
		TimeSpan ts = BaseFunc.UnixTimeStampToDateTime(m_UserData.m_ExpEvt_Time) - System.DateTime.Now;
		ExcessTimeLabel.text = BaseFunc.getTimeString((int)ts.TotalSeconds);
	}

	private IEnumerator DoGetTimer()
	{
		// Refreshes every second until Hide clears IsShowing; the loop sees the change only after
		// its current wait.
		while (IsShowing)
		{
			yield return new WaitForSeconds(1f);
			ChangeExcessTime();
		}
	}

	private void _FadeInBoard(EventDelegate FinishedEvent)
	{
		// Fade in moves the board 10 units down from where it is and fade out 10 up, so a full
		// show and hide ends where it started.
		_FadeBoard(0f, 1f, -10f, FinishedEvent);
	}

	private void _FadeOutBoard(EventDelegate FinishedEvent)
	{
		_FadeBoard(1f, 0f, 10f, FinishedEvent);
	}

	private void _FadeBoard(float StartAlpha, float EndAlpha, float MoveY, EventDelegate FinishedEvent)
	{
		// fade setting
		m_FadeTween = null;
		m_FadeTween = TweenAlpha.Begin(gameObject, 0.5f, EndAlpha);
		m_FadeTween.from = StartAlpha;
		m_FadeTween.to = EndAlpha;
		if (FinishedEvent != null)
		{
			// Added as one-shot, so the callback is removed after it fires.
			EventDelegate.Add(m_FadeTween.onFinished, FinishedEvent, true);
		}
		m_FadeTween.PlayForward();
		//move setting
		Vector3 StartPos = transform.localPosition;
		Vector3 EndPos = StartPos + new Vector3(0f, MoveY);
		m_PosTween = null;
		m_PosTween = TweenPosition.Begin(gameObject, 0.5f, EndPos);
		m_PosTween.from = StartPos;
		m_PosTween.to = EndPos;
		m_PosTween.PlayForward();
	}
	#endregion
}

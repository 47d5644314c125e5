/*
 * Runs the gift-pick stage as a Timer-driven state machine. init resets every gift to closed and
 * unclickable, then moves to SHOW_INFO, which shows the board and enables clicks. clickGift locks
 * the other gifts and sends the index through DragonMain. setGiftData takes the per-gift scores
 * and makes the chosen gift jump. After 2 s SHOW_RESULT adds the score and opens the rest
 * darkened, and 2.5 s later CLOSE_ACCOUNT calls giftEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonGiftSet : MonoBehaviour {

	public enum DragonGiftState{INIT = 0, SHOW_INFO, SHOW_RESULT, CLOSE_ACCOUNT, DELAY}

	public List<DragonGift> m_giftList;
	public GameObject m_infoBoard;
	private DragonGiftState _currentState;
	private DragonGiftState _nextState;
	private Timer m_timer = new Timer();
	private float _fDelay;
	private int m_clickIndex;
	private int m_score;

	/// <summary>
	/// Resets m_timer so the wait counts from this call; a newer call replaces any pending state.
	/// </summary>
	private void Delay(float fTime, DragonGiftState nNextState)
	{
		_nextState = nNextState;
		_fDelay = fTime;
		m_timer.Reset();
		_currentState = DragonGiftState.DELAY;
	}

	void Awake () {

		int i;
		for(i = 0; i < m_giftList.Count; i++)
		{
			m_giftList[i].index = i;
			m_giftList[i].giftSet = this;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		switch(_currentState)
		{
		case DragonGiftState.DELAY:
			if(m_timer.IsAbove(_fDelay, true)){
				switchState(_nextState);
			}
			break;
		}
	}

	void switchState(DragonGiftState state)
	{
		_currentState = state;

		switch(_currentState)
		{
		case DragonGiftState.SHOW_INFO:
			m_infoBoard.SetActive(true);


			foreach(DragonGift giftItem in m_giftList)
				giftItem.setClickEnable(true);

			break;

		case DragonGiftState.SHOW_RESULT:
			DragonMain.Instance._TotalWin.AddPoints(m_score);
			
			for(int i = 0; i < m_giftList.Count; i++)
			{
				if(i != m_clickIndex)
				{
					m_giftList[i].setOpenedGiftDrak(true);
					m_giftList[i].toDisplayClicked(false);
				}
			}

			Delay(2.5f, DragonGiftState.CLOSE_ACCOUNT);
			break;

		case DragonGiftState.CLOSE_ACCOUNT:
			DragonMain.Instance.giftEnd();
			break;
		}
	}

	/// <summary>
	/// giftInfo needs one entry per gift, and m_clickIndex from clickGift picks the player's score.
	/// </summary>
	public void setGiftData(int[] giftInfo)
	{
		m_score = giftInfo[m_clickIndex];
		for(int i = 0; i < m_giftList.Count; i++)
		{
			m_giftList[i].setScore(giftInfo[i]);
		}

		m_giftList[m_clickIndex].toDisplayClicked(true);
		Delay(2.0f, DragonGiftState.SHOW_RESULT);
	}

	public void clickGift(int index)
	{
		m_clickIndex = index;
		for(int i = 0; i < m_giftList.Count; i++)
		{
			if(index != i)
				m_giftList[i].setClickEnable(false);
		}

		m_infoBoard.SetActive(false);
		DragonMain.Instance.sendData(m_clickIndex);
	}

	public void init(bool isRecovery)
	{
		_currentState = DragonGiftState.INIT;
		
		foreach(DragonGift giftItem in m_giftList)
		{
			giftItem.setClickEnable(false);
			giftItem.toDisplayNormal();
		}

		// A recovery shortens the wait before clicks open, to 0.2 s instead of 0.8 s.
		if(isRecovery)
		{
			Delay(0.2f, DragonGiftState.SHOW_INFO);
		}else{
			Delay(0.8f, DragonGiftState.SHOW_INFO);
		}
	}
}

/*
 * Shows a win amount in a popup that hides itself. ShowNumber sets the number and opens the popup
 * only for wins above zero. LateUpdate closes it once the timer passes m_fShowTime seconds, and
 * closing also resets the number to 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class TourWin : SingletonMonoBehaviour<TourWin>
{
	public GameObject m_WinRoot;
	public NumberAnimation m_WinAnimation;
	public UILabelPlus m_WinLabel;

	bool m_bNowActive = false;

	double m_PreScore=0;
	double m_NowScore=0;

	Timer m_Timer = new Timer();
	float m_fShowTime = 3;

	void Start()
	{
		TurnOffWinObj ();
	}

	void LateUpdate()
	{
		if (m_bNowActive) 
		{
			if (m_Timer.IsAbove (m_fShowTime, true)) 
			{
				TurnOffWinObj ();
			}
		}
	}

	public void TurnOffWinObj()
	{
		SetActiveWinObj (false);
		SetScoreToZero ();
	}

	public void ShowNumber(double dWinNum)
	{
		if (dWinNum > 0)
		{
			if (m_WinAnimation != null)
			{
				m_WinAnimation.SetNumberNow(dWinNum);
			}
			
			SetActiveWinObj(true);
		}
	}

	public void SetActiveWinObj(bool bEnable)
	{
		// Every call restarts the timer, so a new win during display gets the full m_fShowTime
		// again.
		m_Timer.Reset ();
		m_bNowActive = bEnable;

		if (m_WinRoot != null)
		{
			if (m_WinRoot.activeSelf != bEnable)
			{
				m_WinRoot.SetActive(bEnable);
			}
		}
	}

	public	void	SetScoreToZero()
	{
		if (m_WinAnimation != null)
		{
			m_WinAnimation.SetNumberNow (0);
		}
	}
}

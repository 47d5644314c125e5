/*
 * Shows the bonus result table; closing it shrinks the table and hands control back to
 * ZombieNewYearBgManager.EndGame.
 */
using UnityEngine;
using System.Collections;

public class ZombieNewYearBgResultControl : MonoBehaviour {

	public ZombieNewYearBgManager m_ZombieNewYearBgManager;

	public GameObject m_objResultTable;

	public UILabelPlus m_Score;

	public UILabelPlus m_FreeSpinTimes;

	public TweenScale m_mainTs;

	public UILabelPlus m_Rule;
	
	
	/// <summary>
	/// The shown win is score × bet with no decimals: a score of 600 and a bet of 100 give
	/// "$60,000" and the rule "600X $100 = $60,000".
	/// </summary>
	public void ShowResult(float _iScore, int _iFreeTimes, float _iBet)
	{
		m_objResultTable.SetActive(true);

		float totalWin = _iScore * _iBet;
		m_Score.text = "$"+totalWin.ToString("N0");
		m_FreeSpinTimes.text = _iFreeTimes.ToString();
		m_Rule.text = _iScore.ToString("N0")+"X $"+_iBet.ToString("N0")+" = $"+totalWin.ToString("N0");
	}

	public void CloseResult()
	{
		m_mainTs.Reset();
		m_mainTs.method =  UITweener.Method.Linear;
		m_mainTs.duration = 0.3F;
		m_mainTs.from = new Vector3(1,1,1);
		m_mainTs.to = new Vector3(0,0,0);
		m_mainTs.enabled = true ;
		StartCoroutine(EndGame());
	}

	/// <summary>
	/// Waits 1.3 s, longer than the 0.3 s shrink, before hiding the table and ending the bonus.
	/// </summary>
	private IEnumerator EndGame()
	{
		yield return new WaitForSeconds(1.3F);
		m_objResultTable.SetActive(false);
		m_ZombieNewYearBgManager.EndGame();
	}
}

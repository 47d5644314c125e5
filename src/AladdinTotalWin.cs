using UnityEngine;
using System.Collections;

/// <summary>
/// Total win label that can update at once or after a delay.
/// </summary>
public class AladdinTotalWin : MonoBehaviour
{
	private UILabel m_ScoreUILabel = null;
	public int m_iPoints = 0;
	public float m_fWaitSeconds = 0; // Debug, need to transfer in.
	
	
	void Awake(){
		m_iPoints = 0;
		m_ScoreUILabel = GetComponent<UILabel>();
		m_ScoreUILabel.text = m_iPoints.ToString();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Replaces the total, where SetTotalWinDirectly adds to it.
	/// </summary>
	public void SetInitTotalWin(int nScore){	// For Init.Score
		m_iPoints = nScore;
		m_ScoreUILabel.text = m_iPoints.ToString();
	}

	public void SetTotalWinDirectly(int nScore){	// Don't need to wait
		m_iPoints = m_iPoints + nScore;
		m_ScoreUILabel.text = m_iPoints.ToString();
	}

	public void AddCurrentPoints(int nScore){
		SetTotalWinWaiting(m_iPoints + nScore);
	}

	/// <summary>
	/// The points value changes at once but the label only after the delay, so reading m_iPoints
	/// may run ahead of the screen.
	/// </summary>
	public void SetTotalWinWaiting(int nScore){
		m_iPoints = nScore;
		StartCoroutine(WaitForPointChange());
	}

	private IEnumerator WaitForPointChange() {
		yield return new WaitForSeconds(m_fWaitSeconds);
		m_ScoreUILabel.text = m_iPoints.ToString();
	}
}

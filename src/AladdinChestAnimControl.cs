/*
 * Drives one chest's visuals. Awake resets its child objects to the closed state, and other
 * classes switch the wait highlight on and off. The win display picks score or take-all from the
 * stored kind number. The chest's UITimeLine is jumped to a frame either at once or after a delay.
 */
using UnityEngine;
using System.Collections;

public class AladdinChestAnimControl : MonoBehaviour
{
	public GameObject m_ChestNormalObj = null;
	public GameObject m_ChestOpenObj = null;
	public GameObject m_ChestWinScoreObj = null;
	public GameObject m_ChestWinTakeAllObj = null;
	public GameObject m_ChestWaitObj = null;
	public GameObject m_WinCoinObj = null;
	public UILabel ChestWinScoreLabel = null;

	/// <summary>
	/// Delay that TimeLinePlay waits before jumping the timeline; it stays at one second because
	/// nothing here changes it.
	/// </summary>
	private float m_fWaitSeconds = 1.0f;
	private ChestWinType m_ChestWinType = ChestWinType.NONE;
	public UITimeLine m_ChestUITimeLine = null;
	public int m_iWinChestKindNumber; // Debug

	/// <summary>
	/// The numbers matter: kind values from the inspector and from AladdinChestManager's arrays are
	/// compared against these casts, and 2 has no member.
	/// </summary>
	public enum ChestWinType{
		NONE           = 0,
		SCORE          = 1,
		TAKE_ALL       = 3
	}

	void Awake(){
		InitChest();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	/// <summary>
	/// Runs from Awake with no null checks, unlike the helpers below, so every one of these
	/// references must be assigned or Awake throws.
	/// </summary>
	private void InitChest(){
		m_ChestNormalObj.SetActive(true);
		m_ChestOpenObj.SetActive(false);
		m_ChestWinScoreObj.SetActive(false);
		m_ChestWinTakeAllObj.SetActive(false);
		m_ChestWaitObj.SetActive(false);
		m_WinCoinObj.SetActive(false);
	}
	
	public void ShowChestWait(){
		if(m_ChestWaitObj == null)
			return;
		m_ChestWaitObj.SetActive(true);
	}
	
	public void DisableChestWait(){
		if(m_ChestWaitObj == null)
			return;
		m_ChestWaitObj.SetActive(false);
	}
	
	private void ShowChestNormal(){
		if(m_ChestNormalObj == null)
			return;
		m_ChestNormalObj.SetActive(true);
	}
	
	private void DisableChestNormal(){
		if(m_ChestNormalObj == null)
			return;
		m_ChestNormalObj.SetActive(false);
	}
	
	private void ShowChestOpenAnim(){
		if(m_ChestOpenObj == null)
			return;
		m_ChestOpenObj.SetActive(true);
	}
	
	private void DisableChestOpenAnim(){
		if(m_ChestOpenObj == null)
			return;
		m_ChestOpenObj.SetActive(false);
	}
	
	private void ShowChestOpenWin(){
		// All three win objects must be set even though the take-all branch uses only one of them.
		if(m_ChestWinScoreObj == null || m_ChestWinTakeAllObj == null || m_WinCoinObj == null)
			return;
		// The kind number is cast directly, so 1 gives SCORE and 3 gives TAKE_ALL. A value of 0, 2
		// or anything else matches no case, so nothing is shown and no sound plays.
		m_ChestWinType = (ChestWinType)m_iWinChestKindNumber;
		switch(m_ChestWinType){
		case ChestWinType.SCORE:
			m_ChestWinScoreObj.SetActive(true);
			m_WinCoinObj.SetActive(true);
			AudioManager.Instance.PlaySound((int)AladdinAudioUIOut.ChestCoin);
			AudioManager.Instance.PlaySound((int)AladdinAudioUIOut.ChestWinScore);
			break;
		case ChestWinType.TAKE_ALL:
			m_ChestWinTakeAllObj.SetActive(true);
			AudioManager.Instance.PlaySound((int)AladdinAudioUIOut.ChestWinTakeAll);
			break;
		}
	}


	/// <summary>
	/// Jumps without delay; AladdinChestManager calls this with frame 10 when a chest is tapped.
	/// </summary>
	public void TimeLinePlayWaitServer(int iFrameCount){
		m_ChestUITimeLine.GotoAndPlayFrame(iFrameCount);
	}

	/// <summary>
	/// Does anything only when started with StartCoroutine. It waits m_fWaitSeconds and then jumps
	/// to the frame.
	/// </summary>
	public IEnumerator TimeLinePlay(int iFrameCount){
		yield return new WaitForSeconds(m_fWaitSeconds);
		m_ChestUITimeLine.GotoAndPlayFrame(iFrameCount);
	}
}

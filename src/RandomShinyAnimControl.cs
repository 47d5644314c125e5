using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every two seconds makes a random bottle or chest glow while waiting for a pick, turning off the
/// previous glow.
/// </summary>
public class RandomShinyAnimControl : MonoBehaviour
{
	public List<GameObject> m_SelectBottleList = new List<GameObject>();	// Bottle
	public List<GameObject> m_SelectChestList = new List<GameObject>();	// Chest

	Timer m_Timer = new Timer();
	private bool m_bIsWaitForPlayerClick = true;
	private bool m_bIsFirstShow = true;			// if true will not close
	private bool m_bIsFirstShowStageTwo = true;
	private int m_iLastShinyIndex = -1;
	private int m_iBonusStage = 1;					// init. first bonus is, and set from BonusMgr
	

	// Use this for initialization
	void Start () {
		m_Timer.Reset();

	}
	
	// Update is called once per frame
	void Update () {
		// The true argument presumably restarts the timer, giving one glow every two seconds.
		if(m_Timer.IsAbove(2f, true)){
			if(m_bIsWaitForPlayerClick == true){
				RandomShowWaitAnim();
			}
		}
	}

	public void SetBonusStage(int istage){		// Debug, need to be transfer from first init.
		m_iBonusStage = istage;
	}

	public void SetWaitForClickBool(bool bEnable){
		m_bIsWaitForPlayerClick = bEnable;
	}
	
	public void RandomShowWaitAnim(){
		if(m_iBonusStage == 1){							// Aladdin bonus
			// The same index can come up twice in a row; then the new glow is turned straight off
			// again by the close below.
			int iShinyIndex = Random.Range(0, m_SelectBottleList.Count);	// Debug, Optimal way, don't need to random all
			m_SelectBottleList[iShinyIndex].GetComponent<AladdinBottleAnimControl>().ShowBottleWait();
			if(m_bIsFirstShow == false && m_iLastShinyIndex >= 0){	// Don't close at first time
				m_SelectBottleList[m_iLastShinyIndex].GetComponent<AladdinBottleAnimControl>().DisableBottleWait();
			}
			m_iLastShinyIndex = iShinyIndex;
			m_bIsFirstShow = false;
		}
		if(m_iBonusStage == 2){							// Wild west bonus
			int iShinyIndex = Random.Range(0, m_SelectChestList.Count);	// Debug, Optimal way, don't need to random all
			m_SelectChestList[iShinyIndex].GetComponent<AladdinChestAnimControl>().ShowChestWait();
			// Stage two keeps its own first-show flag, but the last index is shared with stage one
			// and may point at a bottle index.
			if(m_bIsFirstShowStageTwo == false && m_iLastShinyIndex >= 0){	// Don't close at first time
				m_SelectChestList[m_iLastShinyIndex].GetComponent<AladdinChestAnimControl>().DisableChestWait();
			}
			m_iLastShinyIndex = iShinyIndex;
			m_bIsFirstShowStageTwo = false;
		}
	}
	
	/// <summary>
	/// Stops the random glow and turns off every glow except the picked one; an out-of-range index
	/// turns off none.
	/// </summary>
	public void CloseAllWaitAnim(int idx, int iCurrentLevel){		// No need for Stage 2, because chest goto and play.
		m_bIsWaitForPlayerClick = false;
		m_iBonusStage = iCurrentLevel;
		if(m_iBonusStage == 1){
			if(idx >= 0 && idx < m_SelectBottleList.Count){			// Protect double touch, because it will has second before animation finish.
				for(int j=0; j<m_SelectBottleList.Count; ++j){
					if(j != idx) {
						m_SelectBottleList[j].GetComponent<AladdinBottleAnimControl>().DisableBottleWait();
					}
				}
			}
		}
		if(m_iBonusStage == 2){										// Stage Two
			if(idx >= 0 && idx < m_SelectChestList.Count){
				for(int j=0; j<m_SelectChestList.Count; ++j){
					if(j != idx) {
						m_SelectChestList[j].GetComponent<AladdinChestAnimControl>().DisableChestWait();
					}
				}
			}
		}
	}
}

/*
 * Gives each chest in the list a tap handler whose ID is its list position. A tap marks that chest
 * as opened so repeat taps are ignored. It plays the chest's waiting frames when the bonus core
 * allows presses and passes the index to AladdinBonusCore. SetChestTreasure is a coroutine that,
 * after two seconds, reveals what each unopened chest held and darkens it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AladdinChestManager : MonoBehaviour
{
	public List<GameObject> m_SelectChestList = new List<GameObject>();	// Chest
	private int idx = -1;
	/// <summary>
	/// Both arrays have five slots and are indexed by list position, so the chest list must hold at
	/// most five entries.
	/// </summary>
	public bool[] m_bIsOpenChestAry = new bool[5];	// Prevent double tap, so user need to wait server to let him choose next time.
	public int[] m_iChestKindAry = new int[5];


	// Use this for initialization
	void Start () {
		AddClickEventHandlers();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void AddClickEventHandlers()
	{
		for (int i = 0; i < m_SelectChestList.Count; i++)
		{
			// The ID is the list index, so the flags array and OnTouchItem share the same
			// numbering as m_SelectChestList.
			UIButtonEventSender uiEventReceiver_Chest = UIButtonEventSender.AddTo(m_SelectChestList[i].gameObject, OnItemClick);
			uiEventReceiver_Chest.ID = i;	// Chest AddID
		}
	}
	
	private void OnItemClick( object sender, System.EventArgs e )
	{
		UIButtonEventSender.OnTriggerArgs args = e as UIButtonEventSender.OnTriggerArgs; 
		this.idx = args.ID;
		
		if(-1 == this.idx)
			return;
		
		// The flag is never cleared in this class, so a chest ignores every tap after its first.
		if(m_bIsOpenChestAry[this.idx])
			return;
		
		m_bIsOpenChestAry[this.idx] = true;

		// Only the animation depends on CanPress; the flag is already set and OnTouchItem is still
		// called either way.
		if(AladdinBonusCore.Instance.CanPress)
			m_SelectChestList[this.idx].GetComponent<AladdinChestAnimControl>().TimeLinePlayWaitServer(10);	// End at 9 then wait server response
		AladdinBonusCore.Instance.OnTouchItem(this.idx);
	}
	
	/// <summary>
	/// All three arrays are read by chest position and need at least as many entries as the list. A
	/// value of -1 in AllItemIsOpenNum marks a chest as unopened. Kinds other than 1 or 3 reveal
	/// nothing but are still darkened.
	/// </summary>
	public IEnumerator SetChestTreasure(int[] AllItemKind, int[] AllItemIsOpenNum, int[] AllItemScore){	// For timeline event
		yield return new WaitForSeconds(2f);
		for(int i=0; i<m_SelectChestList.Count; ++i){
			AladdinChestAnimControl TempChestAnimControl = m_SelectChestList[i].GetComponent<AladdinChestAnimControl>();
			AladdinChestPressDarkControl TempPressDark  = m_SelectChestList[i].GetComponent<AladdinChestPressDarkControl>();
			
			if(AllItemIsOpenNum[i] == -1) {											// NotOpen
				if(AllItemKind[i] == (int)AladdinChestAnimControl.ChestWinType.SCORE){
					TempPressDark.m_ChestNormalObj.SetActive(true);
					TempPressDark.m_ChestScoreLabel.gameObject.SetActive(true);		// Can confirm clear.
					TempPressDark.m_ChestScoreLabel.text = AllItemScore[i].ToString();
				}
				if(AllItemKind[i] == (int)AladdinChestAnimControl.ChestWinType.TAKE_ALL){
					TempPressDark.m_ChestNormalObj.SetActive(true);
					TempPressDark.m_ChestTakeAllObj.SetActive(true);
				}
				TempPressDark.Dark();
			}
		}
	}
}

/*
 * Builds and animates a scrolling list of prize rows. GetNetPrizeData picks the prize list for a
 * tour ID from TourPrizeCtrl. The first Update then calls AddItemList, which creates one prefab
 * row per entry under the grid. ShowUI stores its start and target values and tweens position and
 * scale between them. HideUI plays the same tweens backwards and has the scale tween destroy the
 * whole object when it ends.
 */
using UnityEngine;
using System.Collections.Generic;


public class TourPrizeListUI : MonoBehaviour
{
	//-------------------------------------------------------------
	public GameObject m_PrizeItemPrefab;
	public UIGrid m_GridNode;
	public UIScrollView m_DragPanel;
	//-------------------------------------------------------------
	private TweenScale _tws;
	private TweenPosition _twp;

	/// <summary>
	/// These hold the endpoints from ShowUI so HideUI can reverse them. Before any ShowUI call they
	/// are zero vectors.
	/// </summary>
	private Vector3 _vCurrentPoint = new Vector3();
	private Vector3 _vStartPoint = new Vector3();
	private Vector3 _vCurrentScale = new Vector3();
	private Vector3 _vStartScale = new Vector3();

	private List<TourPrizeData> m_PrizeDataList = new List<TourPrizeData>();

	private bool m_bAddPrizeItem;

	// Use this for initialization
	void Awake()
	{
		// A tween component is added when none exists, so the two tween helpers always have one to
		// drive.
		_tws = this.GetComponent<TweenScale>();
		if (_tws == null)
		{
			this.gameObject.AddComponent<TweenScale>();
			_tws = this.GetComponent<TweenScale>();
		}

		_twp = this.GetComponent<TweenPosition>();
		if (_twp == null)
		{
			this.gameObject.AddComponent<TweenPosition>();
			_twp = this.GetComponent<TweenPosition>();
		}
	}

	// Use this for initialization
	void Start()
	{
		m_bAddPrizeItem = false;
	}

	// Update is called once per frame
	void Update()
	{
		// The rows are built only once, since AddItemList sets the flag at its end. A null list
		// returns early without setting the flag, so Update tries again every frame.
		// GetNetPrizeData has to run before the first build, or the rows come from the list held
		// at that time.
		if(m_bAddPrizeItem) {
			return;
		}
		AddItemList();
	}

	//---------------PUBLIC-------------------
	public void ShowUI(Vector3 vMoveFrom, Vector3 vMoveTo, Vector3 vScaleFrom, Vector3 vScaleTo)
	{
		_vCurrentPoint = vMoveTo;
		_vStartPoint = vMoveFrom;
		_vCurrentScale = vScaleTo;
		_vStartScale = vScaleFrom;

		TweenPositionMove(vMoveFrom, vMoveTo);
		TweenScaleUI(vScaleFrom, vScaleTo);
	}

	public void HideUI()
	{
		// The completion hook makes the scale tween send DestroyClone to this object after the
		// reverse animation finishes.
		_tws.callWhenFinished = "DestroyClone";
		_tws.eventReceiver = this.gameObject;
		TweenPositionMove(_vCurrentPoint, _vStartPoint);
		TweenScaleUI(_vCurrentScale, _vStartScale);
	}

	public void DestroyClone()
	{
		UnityEngine.GameObject.Destroy(gameObject);
	}

	//---------------------- Item --------------------------
	public void AddItemList ()
	{
		if(m_PrizeDataList == null) {
			return;
		}
		for (int index = 0; index < m_PrizeDataList.Count; ++index)
		{
			// Each row is named by its index as four digits, so index 7 becomes "0007". Each row
			// is placed at z -3 with unit scale under the grid.
			GameObject tmpItem = (GameObject)GameObject.Instantiate(m_PrizeItemPrefab);
			tmpItem.transform.parent = m_GridNode.transform;
			tmpItem.transform.localPosition = new Vector3(0, 0, -3);
			tmpItem.transform.name = string.Format("{0:0000}", index);
			tmpItem.transform.localScale = Vector3.one;
			tmpItem.GetComponent<TourPrizeItem>().Init(m_PrizeDataList[index], true);
			// The grid lays the rows out again after they are added, and the scroll view is reset
			// once after the loop.
			m_GridNode.repositionNow = true;
		}
		m_DragPanel.ResetPosition();
		m_bAddPrizeItem = true;
	}
	

	//---------------------- tween -------------------------
	private void TweenPositionMove(Vector3 vFrom, Vector3 vTo)
	{
		// Disabling, resetting and re-enabling the tween restarts it from the new start point,
		// even if a previous run is still playing.
		_twp.enabled = false;
		_twp.Reset();
		_twp.from = vFrom;
		_twp.to = vTo;
		_twp.enabled = true;
	}
	

	private void TweenScaleUI(Vector3 vFrom, Vector3 vTo)
	{
		_tws.enabled = false;
		_tws.Reset();
		_tws.from = vFrom;
		_tws.to = vTo;
		_tws.enabled = true;
	}

	//---------------------------------------------------
	private void ClientTestData () 
	{

		// Builds ten sample rows. Rank 1 gets money 14 × 125000 = 1750000 and gems 10 × 32010 =
		// 320100. Rank 10 gets 625000 and 32010.
		for(int index = 1; index < 11; index++) 
		{
			TourPrizeData tmpData  = new TourPrizeData();
			tmpData.m_iRanking = index;
			tmpData.m_iMoney = (15 - index) * 125000;
			tmpData.m_iGem = (11 - index) * 32010;
			m_PrizeDataList.Add(tmpData);
		}
	}
	
	public void GetNetPrizeData(string strTourID)
	{
		// An unknown tour ID leaves the current list as it is. A known ID holds the same list
		// object that the dictionary holds.
		if(!TourPrizeCtrl.Instance.TourPrizeDataDic.ContainsKey(strTourID)) {
			return ;
		}

		m_PrizeDataList = TourPrizeCtrl.Instance.TourPrizeDataDic[strTourID];
	}
	
}

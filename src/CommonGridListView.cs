/*
 * Shows a long list of data items in a scrolling NGUI grid while creating at most three times the
 * visible row count of item objects, and recycles those objects as the user drags. AppendListItem
 * always stores the data, but it creates and initializes an object only while the pool has room.
 * The first object it creates resets the loop indices and starts a per-frame coroutine. That
 * coroutine reads the mask panel's position and moves the top or bottom pooled object to the
 * opposite edge. It re-initializes that object with the data at its new serial number.
 * RemoveAllListItems destroys the pool, stops the coroutine and clears both lists, so the next
 * append starts the loop again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CommonGridListView<L,D>: MonoBehaviour
{
	public GameObject m_ListItemPrefab;
	public UIGrid  m_ItemPlace;
	public UILabel m_NoItemMessage;
	public GameObject m_NoItemTable;
	public UIPanel m_MaskPanel;
	public Transform m_ClipArea;
	protected UIScrollView m_DragPanel;
	private bool m_NoItemTableShow;
	/// <summary>
	/// Pooled item objects, at most m_iReadyItemNum of them; the loop indices below point into this
	/// list.
	/// </summary>
	protected List<L>  m_ManagedItemsList = new List<L>();
	/// <summary>
	/// Holds every appended data item, and may grow longer than the pool; the serial numbers index
	/// into this list.
	/// </summary>
	protected List<D> m_ManagedItemsDataList = new List<D>();		//DataList用來儲存資料的
	private bool m_bIsStartCoroutine = false;
	/// <summary>
	/// Both the pool cap and the default back index are derived from this value, so SetShowItemNum
	/// should be called before the first AppendListItem.
	/// </summary>
	private int m_iShowItemNum = 5;		//顯示物件數量(預設顯示五個物件)
	/// <summary>
	/// With the default of 5 visible rows, up to 15 objects are pooled.
	/// </summary>
	private int m_iReadyItemNum{get{return m_iShowItemNum * 3;}}
	private int m_iDefaultFrontObjIndex = 0;
	private int m_iDefaultBackObjIndex = 0;
	
	private int m_iFrontObjIndex;	//前面的物體索引
	private int m_iBackObjIndex;	//後面複製到前面的物體索引
	private int m_iFrontSn;			//m_ItemPlace最上方顯示物體的編號
	private int m_iBackSn;			//m_ItemPlace最下方顯示物體的編號
	
	protected virtual string listItemName(){return string.Empty;}


	public void SetShowItemNum(int iShowItemNum)
	{
		m_iShowItemNum = iShowItemNum;
	}
	
	/// <summary>
	/// Subclasses fill newObj from data and return their item type; returning null makes
	/// AppendListItem destroy the new object. RealAddItem also calls this again on recycled
	/// objects.
	/// </summary>
	protected virtual L InitData(GameObject newObj, D data){ return default(L); }
	//需要呼叫進行InitData()的地方
	public L AppendListItem(D data, int Sn)
	{
		m_ManagedItemsDataList.Add(data);
			
		// 目前的物件數加上即將要顯示的數量大於原本設定的最大數量
		if( m_ManagedItemsList.Count >= m_iReadyItemNum )
		{
			// The pool is full, so the data is only stored; it is displayed later when a pooled
			// object is recycled to its serial number.
			return default(L);
		}
	
		GameObject newObj = GameObject.Instantiate( m_ListItemPrefab, m_ItemPlace.transform.position, Quaternion.identity ) as GameObject;
		
		L retData = default(L); retData = InitData( newObj, data);
		if (retData!=null)
		{
			UIListItemCommon itemCom = newObj.GetComponent<UIListItemCommon>();
			if (itemCom != null)
			{
				if(itemCom.m_LabSpriteChange != null )
				{
					// Sn%2 alternates the row background, so even serials get sprite 0 and odd
					// serials get sprite 1.
					itemCom.m_LabSpriteChange.ChangeSprite(Sn%2);
				}
				itemCom.AttachToNode(m_ItemPlace.transform, -5);
				// The name carries the serial number, zero-padded, so a recycled item can be found
				// by name.
				newObj.name = GetItemObjName(Sn);
				
				m_ManagedItemsList.Add(retData);// 把他加入
				UIPanel childUIPanel = itemCom.gameObject.GetComponent<UIPanel>();
				if(childUIPanel!=null) GameObject.Destroy(childUIPanel);

				// The grid lays out the new child on its next update.
				m_ItemPlace.repositionNow = true;
			
				// The flag makes sure only one loop coroutine runs; RemoveAllListItems clears it.
				if( !m_bIsStartCoroutine )
				{
					m_bIsStartCoroutine = true;
				
					ResetItemLoopData();
				
					Debug.Log("StartCoroutine( \"UpdateCoroutine\" )", Debug.PrintLevel.all);
					StartCoroutine( "UpdateCoroutine" );
				}
			
				return retData;
			}
		}

		// This is reached when InitData returned null or the prefab has no UIListItemCommon.
		DestroyImmediate( newObj );
		m_DragPanel.ResetPosition();
		return default(L);
	}
	
	private void OnDestroy()
	{
		Debug.LogError("CommonGridListView: OnDestroy()");
		RemoveAllListItems();
		
		StopAllCoroutines();
	}

	//用來產生每個item的名稱,讓item在移動時可以根據名稱取得正確的item
	//由上至下,越小越上面,sn編號依據按下讚按鈕先後為順序
	public string GetItemObjName( int i )
	{
		// The serial is padded to three digits: with the name "Item" and serial 7 this returns
		// "Item_007".
		return string.Format( "{0}_{1:000}", listItemName(), i );
	}
	
	IEnumerator UpdateCoroutine()
	{
		while( true )
		{
			yield return null;
			
			ChangeItemLoop(); // 更換要顯示的元件
		}
	}
	
	
	/// <summary>
	/// Sets the front object and front serial to 0, and the back object and back serial to
	/// m_iReadyItemNum-1 (14 by default), matching the layout of a freshly filled pool.
	/// </summary>
	public void ResetItemLoopData()
	{
		Debug.Log("CommonGridListView ResetItemLoopData", Debug.PrintLevel.all);
		
		m_iDefaultFrontObjIndex = 0;
		m_iDefaultBackObjIndex = m_iReadyItemNum - 1;
		
		m_iFrontObjIndex = m_iDefaultFrontObjIndex;
		m_iBackObjIndex = m_iDefaultBackObjIndex;
		
		m_iFrontSn = m_iDefaultFrontObjIndex;
		m_iBackSn = m_iDefaultBackObjIndex;
	}
	
	void ChangeItemLoop()
	{
		if(m_MaskPanel == null){
			Debug.LogError("ChangeItemLoop m_MaskPanel == null ");
			return;
		}
		// Recycling waits until the pool is full and the data list is at least as long as the
		// pool. With a 15-object pool and 10 data items, the back index 14 is out of range, so
		// nothing moves.
		if( m_ManagedItemsDataList.Count == 0 || m_iFrontObjIndex >= m_ManagedItemsDataList.Count || m_iBackObjIndex >= m_ManagedItemsDataList.Count
			|| m_iFrontObjIndex >= m_ManagedItemsList.Count || m_iBackObjIndex >= m_ManagedItemsList.Count )
		{
			return;
		}

		Vector4 dragPos = m_MaskPanel.transform.localPosition;
		
		// Handles scrolling down. With cellHeight 100, 5 rows shown and back serial 14, the
		// threshold is 100*(14-2)=1200, so this branch fires once dragPos.y exceeds 700.
		if( dragPos.y + m_ItemPlace.cellHeight * m_iShowItemNum > m_ItemPlace.cellHeight * ( m_iBackSn - m_iShowItemNum / 2 ) )
		{
			// Stops at the last data item.
			if( m_iBackSn + 1 < m_ManagedItemsDataList.Count )
			{
				Debug.Log( "m_ItemPlace.cellHeight: " + m_ItemPlace.cellHeight + ", m_iShowItemNum: " + m_iShowItemNum + ", m_iBackSn: " + m_iBackSn, Debug.PrintLevel.all);
				Debug.Log( "dragPos.y: " + dragPos.y + ", dragPos.y + m_ItemPlace.cellHeight * m_iShowItemNum: " + (dragPos.y + m_ItemPlace.cellHeight * m_iShowItemNum), Debug.PrintLevel.all);
				Debug.Log( "m_ItemPlace.cellHeight * (m_iBackSn - m_iShowItemNum/2): " + m_ItemPlace.cellHeight * (m_iBackSn - m_iShowItemNum/2), Debug.PrintLevel.all);
				
				m_iFrontSn += 1; m_iBackSn += 1;
				
				// The object currently at the top of the view becomes the new bottom row.
				UnityEngine.Component com = m_ManagedItemsList[ m_iFrontObjIndex ] as UnityEngine.Component;
				Debug.Log("m_iFrontObjIndex: " + m_iFrontObjIndex, Debug.PrintLevel.all);
				if( com != null )
				{
					int tmpSn = m_iBackSn;
					RealAddItem( com, tmpSn );
					
					m_iBackObjIndex = m_iFrontObjIndex;
					m_iFrontObjIndex = m_iFrontObjIndex + 1;
					// Wraps the pool index around, so with 15 objects index 15 becomes 0.
					if( m_iFrontObjIndex > m_iDefaultBackObjIndex ){m_iFrontObjIndex = m_iDefaultFrontObjIndex;}
					Debug.Log("m_iFrontObjIndex: " + m_iFrontObjIndex, Debug.PrintLevel.all);
					
				}else {
					Debug.LogError("m_ItemList[" + m_iFrontObjIndex + "] as Component == null");
				}
				
			}
		}else if( dragPos.y < m_ItemPlace.cellHeight * ( m_iFrontSn + m_iShowItemNum / 2 ) ){
			// 場景由下往上移時會作用到的地方
			if( m_iFrontSn - 1 >= 0)
			{
				Debug.Log( "m_ItemPlace.cellHeight: " + m_ItemPlace.cellHeight + ", m_iShowItemNum: " + m_iShowItemNum + ", m_iFrontSn: " + m_iFrontSn, Debug.PrintLevel.all);
				Debug.Log( "dragPos.y: " + dragPos.y + ", m_ItemPlace.cellHeight * (m_iFrontSn + m_iShowItemNum/2): " + m_ItemPlace.cellHeight * (m_iFrontSn + m_iShowItemNum/2), Debug.PrintLevel.all);
				
                m_iFrontSn -= 1; m_iBackSn-=1;
				
				// The object at the bottom is moved up to the new front serial.
				UnityEngine.Component com = m_ManagedItemsList[ m_iBackObjIndex ] as UnityEngine.Component;
				Debug.Log("m_iBackObjIndex: " + m_iBackObjIndex, Debug.PrintLevel.all);
				if( com != null )
				{
					int tmpSn = m_iFrontSn;
					RealAddItem( com, tmpSn );

					m_iFrontObjIndex = m_iBackObjIndex;
					m_iBackObjIndex = m_iBackObjIndex - 1;
					// Wraps downward, so an index below 0 becomes the last pool index.
					if( m_iBackObjIndex < m_iDefaultFrontObjIndex ){m_iBackObjIndex = m_iDefaultBackObjIndex;}
					Debug.Log("m_iBackObjIndex: " + m_iBackObjIndex, Debug.PrintLevel.all);
					
				}else {
					Debug.LogError("m_ItemList[" + m_iFrontObjIndex + "] as Component == null");
				}
				
			}
		}
	}
	
	/// <summary>
	/// Renames com, refills it with the data at Sn, resets its background parity, and places it
	/// directly at y = -cellHeight*Sn. For example, Sn 16 with cellHeight 100 puts it at -1600.
	/// </summary>
	void RealAddItem(UnityEngine.Component com, int Sn)
	{
		Debug.Log("--\ncom.transform.name: " + com.transform.name, Debug.PrintLevel.all);
		com.transform.name = string.Format( "{0}_{1:000}", listItemName(), Sn );
		InitData(com.gameObject,m_ManagedItemsDataList[Sn]);
		UIListItemCommon itemCom = com.GetComponent<UIListItemCommon>();
		if(itemCom.m_LabSpriteChange != null )
		{
			itemCom.m_LabSpriteChange.ChangeSprite(Sn%2);
		}
		Vector3 pos = com.transform.localPosition;
		
		com.transform.localPosition = new Vector3(pos.x, -m_ItemPlace.cellHeight * Sn, pos.z);
		Debug.Log("change to", Debug.PrintLevel.all);
		Debug.Log("com.transform.name: " + com.transform.name + "\n--", Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// Resets the background parity by pool position i instead of by serial number.
	/// </summary>
	public void SortShowBg()
	{
		for( int i = 0; i < m_ManagedItemsList.Count; i++ )
		{
			L _object = GetListItemsWithIndex(i);
			UnityEngine.Component com = _object as UnityEngine.Component;
			if( com != null )
			{
				UIListItemCommon itemCom = com.transform.GetComponent<UIListItemCommon>();
				itemCom.m_LabSpriteChange.ChangeSprite(i%2);
			}
		}
	}
	
	/// <summary>
	/// Returns true for an index at or past the pool count. Negative indices return false.
	/// </summary>
	public  bool CheckIndexIsOverRange(int iIndex)
	{
		
		if( iIndex >= m_ManagedItemsList.Count )
		{
			return true;
		}
		
		return false;
	}
	
	public L GetListItemsWithIndex(int iIndex)
	{
		return m_ManagedItemsList[iIndex];
	}
	
	
	//removed item from list and scene
	public void RemoveListItem(L item)
	{
		m_ManagedItemsList.Remove(item);
		UnityEngine.Component _objCom = item as UnityEngine.Component;
		if (_objCom != null)
		{
			_objCom.gameObject.SetActive(false);
			m_ItemPlace.repositionNow = true;	
		 	GameObject.DestroyImmediate( _objCom.gameObject );
		}
	}
	
	
	
	public void RemoveAllListItems()
	{
		// Every item is hidden first, because Destroy below takes effect only at the end of the
		// frame.
		foreach( L _object in m_ManagedItemsList)
		{
			UnityEngine.Component _objCom = _object as UnityEngine.Component;
			if (_objCom != null)
			{
				_objCom.gameObject.SetActive(false);
			}
		}

		while( m_ManagedItemsList.Count > 0 )
		{
			L _object = m_ManagedItemsList[0];
			UnityEngine.Component _objCom = _object as UnityEngine.Component;
			if( _objCom != null )
			{
				if( _objCom != null )
				{
					GameObject.Destroy( _objCom.gameObject );
					_objCom = null;
				}
			}
			m_ManagedItemsList.RemoveAt( 0 );
		}
		m_ItemPlace.repositionNow = true;
		// Stops the loop coroutine and clears its flag, so the next successful append resets the
		// indices and restarts it.
		StopAllCoroutines();
		m_bIsStartCoroutine = false;
		
		m_ManagedItemsList.Clear();
		m_ManagedItemsDataList.Clear();
	}
	
	public bool isListEmpty()
	{
		return (m_ManagedItemsList.Count <= 0);
		
	}
	
	public int GetLastItemsCounter()
	{
		return m_ManagedItemsList.Count;
	}
	
	/// <summary>
	/// Shows the message with the given text when the pool is empty, and hides it otherwise.
	/// </summary>
	public void CheckNoItemMessage(string sShowWords)
	{
		if(m_NoItemMessage!=null){
			if(isListEmpty())
			{
				m_NoItemMessage.text = sShowWords;
				m_NoItemMessage.gameObject.SetActiveRecursively(true);
				SetEmptyItemShow(true);
			}
			else
			{
				m_NoItemMessage.gameObject.SetActiveRecursively(false);
				SetEmptyItemShow(false);
			}
		}
	}
	
	public void CheckNoItemMessage()
	{
		if(m_NoItemMessage!=null){
			if(isListEmpty())
			{
				m_NoItemMessage.gameObject.SetActiveRecursively(true);
				SetEmptyItemShow(true);
			}
			else
			{
				m_NoItemMessage.gameObject.SetActiveRecursively(false);
				SetEmptyItemShow(false);
			}
		}
	}	
	
	/// <summary>
	/// The table follows pEnable only when m_NoItemTableShow is true; otherwise it is hidden.
	/// Dragging is disabled while the empty state is shown.
	/// </summary>
	public void SetEmptyItemShow(bool pEnable)
	{
		if(m_NoItemTable!=null)
		{
			if(m_NoItemTableShow)
			{
				m_NoItemTable.SetActiveRecursively(pEnable);
			}else{
				m_NoItemTable.SetActiveRecursively(false);
			}
		}
		
		// The scroll view is looked up lazily on the mask panel and then cached.
		if(m_DragPanel==null && m_MaskPanel!=null )
		{
			m_DragPanel = m_MaskPanel.GetComponent<UIScrollView>();
		}
		if( m_DragPanel != null ) m_DragPanel.enabled = !pEnable;
	}
	
	public void ResetDragPanelPosition()
	{
		if(m_DragPanel==null && m_MaskPanel!=null )
		{
			m_DragPanel = m_MaskPanel.GetComponent<UIScrollView>();
		}
		if(m_DragPanel!=null)m_DragPanel.ResetPosition();
	}
}

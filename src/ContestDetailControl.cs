/*
 * Shows the detail panel for one contest. The creator calls OnInit with a contest serial, which
 * makes a ContestNet, sends the detail request and shows the spinner. OnGetContestRankDetail
 * clears the old rows, hides the spinner, clones m_ContestDetailItem once per top_list entry and
 * lays out the scroll list again. Closing the panel destroys it, and OnDestroy removes the
 * handler.
 */
using UnityEngine;
using System;

/// <summary>
/// 媳婦戰戰況Detail
/// </summary>
public class ContestDetailControl : MonoBehaviour 
{
    //開啟LoadingCircle標誌
    public GameObject m_LoadingCircle;
    //ContestNet
    ContestNet m_System;
    //戰況滑動
    public UIScrollView m_ContestDetailScrollView;
    //戰況Grid
    public UIGrid m_ContestDetailGrid;
    //戰況Item
    public ContestDetailItem m_ContestDetailItem;
    //Close按鈕
    public GameObject m_CloseButton;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_CloseButton).onClick = OnCloseButton;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化戰況Detail
    /// </summary>
    /// <param name="m_sContest_sn"></param>
    public void OnInit(string m_sContest_sn)
    {
        // OnDestroy reads m_System, so OnInit is expected to run before the panel is destroyed;
        // ContestDayPlayerItem calls it right after creating the panel.
        m_System = new ContestNet();
        // 取戰況Detail
        m_System.SendGetContestRankDetail(m_sContest_sn);
        m_System.ReceiveContestRankDetail = OnGetContestRankDetail;
        //開啟loading動畫
        m_LoadingCircle.SetActive(true);
    }

    /// <summary>
    /// 取得戰況Detail
    /// </summary>
    /// <param name="Args"></param>
    private void OnGetContestRankDetail(EventArgs Args)
    {
        //沒前一個戰況
        for (int childCountItem = 0; childCountItem < m_ContestDetailGrid.transform.childCount; childCountItem++)
        {
            // Destroy is deferred to the end of the frame, so the loop sees a fixed childCount and
            // removes every old row.
            GameObject goItemGrid = m_ContestDetailGrid.transform.GetChild(childCountItem).gameObject;
            Destroy(goItemGrid);
        }
        //關閉LoadingCircle標誌
        m_LoadingCircle.SetActive(false);
        ContestDetail ContestDetail_Item = Args as ContestDetail;
        //Instance戰況Item
        for (int topListCount = 0; topListCount < ContestDetail_Item.top_list.Length; topListCount++)
        {
            ContestDetailItem abContestDetailItem = NGUITools.AddChild(m_ContestDetailGrid.gameObject, m_ContestDetailItem.gameObject).GetComponent<ContestDetailItem>();
            // Each clone is activated explicitly, so the row shows even when the template object
            // is inactive.
            abContestDetailItem.gameObject.SetActive(true);
            //設定戰況Item
            abContestDetailItem.OnSetData(ContestDetail_Item.top_list[topListCount]);
        }
        //重置位置
        m_ContestDetailScrollView.ResetPosition();
        //刷新重新排列
        m_ContestDetailGrid.repositionNow = true;
        m_ContestDetailGrid.Reposition();
    }

    /// <summary>
    /// 關閉戰況Detail
    /// </summary>
    /// <param name="GO"></param>
    private void OnCloseButton(GameObject GO)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// remove event
    /// </summary>
    private void OnDestroy()
    {
        // Removing the handler means a later detail response no longer reaches this destroyed
        // panel.
        m_System.ReceiveContestRankDetail -= OnGetContestRankDetail;
    }
}

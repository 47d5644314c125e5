/*
 * Serves as the lobby entry point. On Awake it asks ContestNet for the list of open boards and
 * shows m_ContestIcon only when at least one board exists. Clicking the icon makes sure a holder
 * object tagged ContestRank exists under the UICamera, then adds a ContestRank prefab instance to
 * it.
 */
using UnityEngine;

/// <summary>
/// 媳婦戰排行
/// </summary>
public class ContestEntrance : MonoBehaviour
{
    //ContestNet
    ContestNet m_System;
    //開啟媳婦戰入口按鈕
    public GameObject m_ContestIcon;

	// Use this for initialization
	void Awake ()
    {
        m_System = new ContestNet();
        InitEntranceButton();
    }

    // Update is called once per frame
    void Update ()
    {

    }

    /// <summary>
    /// 初始化入口按鈕
    /// </summary>
    private void InitEntranceButton()
    {
        m_System.SendGetContestRankPage();
        m_System.ReceiveContestRankPage += OnGetContestRankPage;
    }

    /// <summary>
    /// 檢查可開啟排行榜數量
    /// </summary>
    /// <param name="Args"></param>
    private void OnGetContestRankPage(System.EventArgs Args)
    {
        ContestRankPage GetRankPage = Args as ContestRankPage;
        if (GetRankPage.page.Length > 0)
        {
            m_ContestIcon.SetActive(true);
            // The click handler is attached only when there is at least one page, the same case
            // that shows the icon.
            UIEventListener.Get(m_ContestIcon).onClick = OnEntranceButton;
        }
        else
        {
            m_ContestIcon.SetActive(false);
        }
    }

    public void OnEntranceButton(GameObject GO)
    {
        // 戰況排行
        if (GameObject.FindWithTag("ContestRank") == null)
        {
            // The holder is created once, and later clicks find it again by its tag.
            GameObject obj = new GameObject("ContestRank");
            // 找camara
            UICamera uiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;
            obj.transform.parent = uiCamera.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.tag = "ContestRank";
        }
        // Each click adds a new panel under the holder, even if one is already open.
        NGUITools.AddChild(GameObject.FindWithTag("ContestRank"), Resources.Load("ContestRank") as GameObject);

    }
}

/*
 * Runs a rotating honor roll: it fetches ranking lists from the server, stores them, and shows
 * them one at a time on two list objects that slide top-to-middle and middle-to-bottom. Start
 * sizes the bar, creates both list objects and sends the first request. Update then re-requests on
 * each update interval and, between requests, swaps the shown list on each display interval.
 * GetHonorListCallBack (or FakeDataMaker in client-test mode) fills m_ReceiveData and raises
 * m_bIsNewDataReceived for Update, and a swap waits while either list object is still tweening.
 */
using UnityEngine;
using System.Collections.Generic;

public class HonorRollBar : MonoBehaviour 
{    
    public GameObject m_WinnersPrefab;
    [SerializeField]
    private Transform m_MoveTopTransform;
    [SerializeField]
    private Transform m_MoveMidTransform;
    [SerializeField]
    private Transform m_MoveBottomTransform;

    /// <summary>
    /// Parsed lists from the latest response, rebuilt on each successful parse and indexed by
    /// m_iDisplayCount.
    /// </summary>
    private List<HonorListData> m_ReceiveData = new List<HonorListData>();    

    /// <summary>
    /// Seconds between swaps, taken from "delay_time"; it stays 0 until data arrives, but Update
    /// only checks it once m_bIsFirstSend has cleared.
    /// </summary>
    private float m_fDisplayTime;
    /// <summary>
    /// Holds exactly two list objects: one on screen and one hidden, which is reused as the
    /// incoming list on the next swap.
    /// </summary>
    private List<GameObject> m_WinnersPrefabList;
    /// <summary>
    /// Index of the next list to show; ChangeWinnerListAction wraps it to 0 once it reaches the
    /// list count.
    /// </summary>
    private int m_iDisplayCount;
    private float m_fWinnerListChageTime = 0.5f;
    /// <summary>
    /// Seconds between requests; it starts at 5 and is replaced by "update_frequency", so before
    /// the first success the request is retried every 5 seconds.
    /// </summary>
    private float m_fUpdateTime = 5.0f;
    private Timer m_DisplayTimer = new Timer();
    private Timer m_UpdateTimer = new Timer();

    private bool m_bIsClientTest;
    /// <summary>
    /// Stays true until a response containing at least one list has been shown; while true, Update
    /// only retries the request.
    /// </summary>
    private bool m_bIsFirstSend = true;
    /// <summary>
    /// Set when a response or sample set arrives and cleared by Update once it has acted on it.
    /// </summary>
    private bool m_bIsNewDataReceived = false;

    private void Start()
    {

        if (HonorRollSizeCtrl.Instance != null)
        {
            HonorRollSizeCtrl.Instance.SetHonorRollSize();
        }

        m_WinnersPrefabList = new List<GameObject>();
        m_WinnersPrefabList.Add(NGUITools.AddChild(gameObject, m_WinnersPrefab));
        m_WinnersPrefabList.Add(NGUITools.AddChild(gameObject, m_WinnersPrefab));

        // Only the first object is shown explicitly; ChangeWinnerListAction treats whichever
        // object is inactive as the incoming list.
        m_WinnersPrefabList[0].SetActive(true);

        m_DisplayTimer.Reset();

        m_UpdateTimer.Reset();

        SendGetHonorList();
    }

    private void Update()
    {
        if (!m_bIsFirstSend)
        {
            // With two or more lists, swaps happen on every display interval; with one or none, a
            // swap happens only after fresh data, so a single list is redrawn only when a refresh
            // arrives.
            if (m_ReceiveData.Count > 1)
            {
                // The update timer is tested first, so on a frame that sends a request the swap
                // check is skipped.
                if (m_UpdateTimer.IsAbove(m_fUpdateTime, true))
                {
                    Debug.Log("SendGatHonorList()", Debug.PrintLevel.all);
                    SendGetHonorList();
                }
                else if (m_DisplayTimer.IsAbove(m_fDisplayTime, true))
                {
                    ChangeWinnerListAction();

                    if (m_bIsNewDataReceived)
                    {
                        m_bIsNewDataReceived = false;
                    }
                }
            }
            else
            {
                if (m_UpdateTimer.IsAbove(m_fUpdateTime, true))
                {
                    Debug.Log("SendGatHonorList()", Debug.PrintLevel.all);
                    SendGetHonorList();
                }
                else if (m_DisplayTimer.IsAbove(m_fDisplayTime, true))
                {
                    if (m_bIsNewDataReceived)
                    {
                        ChangeWinnerListAction();
                        m_bIsNewDataReceived = false;
                    }
                }
            }
        }
        else if (m_bIsFirstSend)
        {
            // No data has been shown yet, so only the request is retried here.
            if (m_UpdateTimer.IsAbove(m_fUpdateTime, true))
            {
                SendGetHonorList();
            }
        }
    }

    /// <summary>
    /// Brings the next list in and pushes the current one out, then advances the index. With 3
    /// lists and the index at 1 after the first display, calls show lists 1, 2, then wrap and show
    /// 0.
    /// </summary>
    private void ChangeWinnerListAction()
    {
        // Returns without changes while a slide is still running or when there is nothing to show.
        if (GetIsTweenPlaying() == false && m_ReceiveData.Count > 0)
        {

            if (m_iDisplayCount >= m_ReceiveData.Count)
            {
                m_iDisplayCount = 0;
            }

            foreach (var Ele in m_WinnersPrefabList)
            {
                if (Ele.activeSelf)
                {
                    // The outgoing list slides from middle to bottom; passing false makes it hide
                    // itself when its tween finishes.
                    Ele.GetComponent<HonorWinnerItemList>().ChangeWinnerListMove(m_MoveMidTransform, m_MoveBottomTransform, m_fWinnerListChageTime, false);                    
                }                
                else
                {

                    // The incoming list is snapped to the top slot before it is shown, so it
                    // starts off the visible middle position.
                    Ele.transform.localPosition = m_MoveTopTransform.localPosition;

                    // Only the x angle of the top slot's world rotation is copied; y and z are
                    // zeroed.
                    Ele.transform.localRotation = Quaternion.Euler(m_MoveTopTransform.eulerAngles.x, 0, 0);
                   
                    Ele.SetActive(true);
                    Ele.GetComponent<HonorWinnerItemList>().SetItemListData(m_ReceiveData[m_iDisplayCount]);
                    Ele.GetComponent<HonorWinnerItemList>().ChangeWinnerListMove(m_MoveTopTransform, m_MoveMidTransform, m_fWinnerListChageTime);
                }
            }

            m_iDisplayCount = m_iDisplayCount + 1;
        }
    }

    /// <summary>
    /// Reports whether either list object's tween has not yet signalled completion.
    /// </summary>
    private bool GetIsTweenPlaying()
    {
        foreach (var Ele in m_WinnersPrefabList)
        {
            if (Ele.GetComponent<HonorWinnerItemList>().m_bIsTweenPlaying)
            {
                return true;
            }
        }

        return false;        
    }

    /// <summary>
    /// Client-test path: fills m_ReceiveData with four sample lists and sets 7-second display and
    /// 30-second update intervals, matching what GetHonorListCallBack does with server data.
    /// </summary>
    private void FakeDataMaker()
    {

        m_fDisplayTime = 7.0f;
        m_fUpdateTime = 30.0f;

        m_ReceiveData.Clear();

        HonorListData WinnerData1 = new HonorListData();

        WinnerData1.m_RankName = "富豪館";

        HonorWinnerData winnerData2 = new HonorWinnerData();

        winnerData2.m_sFBID = "000000000000001";
        winnerData2.m_sUserID = "1111111";
        winnerData2.m_sUserName = "PLAYERONE";
        winnerData2.m_sCountryName = "JP";

        for (int i = 0; i < 3; i++)
        {
            // The same HonorWinnerData instance is added three times, so all three slots show one
            // entry.
            WinnerData1.m_WinnerDataList.Add(winnerData2);
        }

        m_ReceiveData.Add(WinnerData1);

        WinnerData1 = new HonorListData();

        WinnerData1.m_RankName = "TYCOON GAME";

        winnerData2 = new HonorWinnerData();
        winnerData2.m_sFBID = "000000000000001";
        winnerData2.m_sUserID = "2222222";
        winnerData2.m_sUserName = "1000000655";
        winnerData2.m_sCountryName = "TW";

        for (int i = 0; i < 3; i++)
        {
            WinnerData1.m_WinnerDataList.Add(winnerData2);
        }

        m_ReceiveData.Add(WinnerData1);

        WinnerData1 = new HonorListData();

        WinnerData1.m_RankName = "長相帥氣";

        winnerData2 = new HonorWinnerData();
        winnerData2.m_sFBID = "000000000000001";
        winnerData2.m_sUserID = "3333333";
        winnerData2.m_sUserName = "測試玩家三";
        winnerData2.m_sCountryName = "US";

        for (int i = 0; i < 3; i++)
        {
            WinnerData1.m_WinnerDataList.Add(winnerData2);
        }

        m_ReceiveData.Add(WinnerData1);

        WinnerData1 = new HonorListData();

        WinnerData1.m_RankName = "健忘程度排名";

        winnerData2 = new HonorWinnerData();
        winnerData2.m_sFBID = "000000000000001";
        winnerData2.m_sUserID = "3334333";
        winnerData2.m_sUserName = "playerfour";
        winnerData2.m_sCountryName = "US";

        for (int i = 0; i < 3; i++)
        {
            WinnerData1.m_WinnerDataList.Add(winnerData2);
        }

        m_ReceiveData.Add(WinnerData1);

        // Same first-display step as in GetHonorListCallBack: list 0 is shown without animation
        // and the index moves to 1.
        if (m_bIsFirstSend)
        {
            m_WinnersPrefabList[0].GetComponent<HonorWinnerItemList>().SetItemListData(m_ReceiveData[0]);
            m_bIsFirstSend = false;
            m_iDisplayCount =  m_iDisplayCount + 1;
        }

        m_bIsNewDataReceived = true;
    }

    private void SendGetHonorList()
    {
                
        // Client-test mode returns before the network check, so sample data appears even when
        // offline.
        if (m_bIsClientTest)
        {
            this.FakeDataMaker();
            return;
        }

        // When offline, nothing is sent, and Update keeps calling this method again on each update
        // interval.
        if (GameManager.m_bIsNetworkMode == false)
        {
            return;
        }
        

        string cmdName = "GET_HONOR_LIST";

        // Request body carrying the command name and the value from
        // DeviceInformation.Languages(true).
        string sReturn = "{\"cmd\":\"" + cmdName + "\", \"lang\":\"" + DeviceInformation.Languages (true) + "\"}";

        NetworkConnt.Instance.sendCmd(CMD.GET_HONOR_LIST, sReturn, CmdData.LEVEL.IGNORE_BUT_RETRY, GetHonorListCallBack, 0f);
    }

    /// <summary>
    /// Handles the server reply to GET_HONOR_LIST: it validates the status, parses the intervals
    /// and lists into m_ReceiveData, and shows the first list on the first success.
    /// </summary>
    private void GetHonorListCallBack(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // On a failed status or missing data, it logs and returns without setting
        // m_bIsNewDataReceived, so no swap is triggered.
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetHonorListCallBack: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else if(cmdData == null)
        {
            Debug.LogError("[ GetHonorListCallBack ] sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null "+ " sn=" + sSN);
            return;
        }
        else
        {
            Debug.Log("OnDataReceived: [" + sSN + "]\n----- HonorRoll Begin -----\n" + cmdData.serialized + "\n----- End -----\n", Debug.PrintLevel.all);
        }


        try
        {
            JSON rootData = cmdData.ToJSON("data");

            if (rootData == null)
            {
                Debug.LogError("The Json Data is NULL !!!!!");
                return;
            }

            // Both intervals are replaced on every successful response, so the server controls the
            // pacing.
            m_fDisplayTime = rootData.ToFloat("delay_time");

            m_fUpdateTime = rootData.ToFloat("update_frequency");

            JSON[] jsonRankData = rootData.ToArray<JSON>("honor_list");

            // The list is cleared before the rebuild, so it holds only the latest response's
            // lists.
            m_ReceiveData.Clear();

            foreach (JSON Ele in jsonRankData)
            {
                m_ReceiveData.Add(SetHonorListData(Ele));
            }

            // On the first response with lists, list 0 goes straight onto the visible object and
            // the index becomes 1, so the first swap shows list 1.
            if (m_bIsFirstSend)
            {
                if (m_ReceiveData.Count > 0)
                {
                    m_WinnersPrefabList[0].GetComponent<HonorWinnerItemList>().SetItemListData(m_ReceiveData[0]);
                    m_bIsFirstSend = false;
                    m_iDisplayCount = m_iDisplayCount + 1;
                }
               
            }
            
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }

        // Also reached after a caught exception, but not after the early returns above.
        m_bIsNewDataReceived = true;
    }

    /// <summary>
    /// Builds one HonorListData from a list entry: "title" becomes the rank name, and each
    /// "top_list" item supplies user_id, country, nickname, and the "id" inside "third_party_info"
    /// as m_sFBID.
    /// </summary>
    private HonorListData SetHonorListData(JSON JsonData)
    {

        HonorListData sendData = new HonorListData();

        sendData.m_RankName = JsonData.ToString("title");

        JSON[] WinnerList = JsonData.ToArray<JSON>("top_list");

        foreach (JSON ele in WinnerList)
        {
            HonorWinnerData tempData = new HonorWinnerData();

            tempData.m_sUserID = ele.ToString("user_id");
            tempData.m_sCountryName = ele.ToString("country");
            tempData.m_sUserName = ele.ToString("nickname");

            JSON familData = ele.ToJSON("third_party_info");

            tempData.m_sFBID = familData.ToString("id");

            sendData.m_WinnerDataList.Add(tempData);
        }

        return sendData;
    }
}

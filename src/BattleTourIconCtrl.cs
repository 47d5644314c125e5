/*
 * Fetches the battle tour status once at start and shows the matching badges on a lobby icon.
 * Start sends GET_PK_INFO with the player's channel. The callback shows the coming-soon marker
 * when the feature is off; otherwise it sets the new marker and shows a pending count.
 */
using UnityEngine;
using P31RestKit;

public class BattleTourIconCtrl : MonoBehaviour
{
    public GameObject m_NewObj;     // NEW 圖示
    public GameObject m_MaintainObj;    // 關閉這邊
    public GameObject m_ComingSoonObj;
    public UILabel m_UnFinishLabel;

    void Start()
    {
        //取得挑戰系統資料
        if (NetworkConnt.Instance != null)
        {                     

            P31RestKit.JSON jsonToServer = new JSON();
            jsonToServer["channel"] = (int)PlayerData.Instance.m_Channel;
            // Sent with IGNORE_BUT_RETRY and the callback below; no request is made when
            // NetworkConnt is missing.
            NetworkConnt.Instance.sendCmd(CMD.GET_PK_INFO, jsonToServer, CmdData.LEVEL.IGNORE_BUT_RETRY, GetBattleTourInfoCallback);
        }
    }

    void Update()
    {
    }

    private void EnableNewObj(bool enable)
    {
        if (m_NewObj != null)
        {        
            m_NewObj.SetActive(enable);
        }
    }   

    private void EnableMaintainObj(bool enable)
    {
        if (m_MaintainObj != null)
        {
            m_MaintainObj.SetActive(enable);
        }
    }

    private void EnableComingSoonObj(bool enable)
    {
        if(m_ComingSoonObj != null)
        {
            m_ComingSoonObj.SetActive(enable);
        }
    }

    /// <summary>
    /// 當未領取次數小於等於0時，隱藏
    /// </summary>
    private void HandleUnFinishLayout(int iTimes)
    {
        if (m_UnFinishLabel != null)
        {
            // A count of 0 or less hides the label's parent badge and the maintenance marker; a
            // positive count is shown as text, for example 3 gives "3".
            if (iTimes <= 0)
            {
                m_UnFinishLabel.gameObject.transform.parent.gameObject.SetActive(false);
                EnableMaintainObj(false);
            }
            else
            {
                m_UnFinishLabel.text = iTimes.ToString();
                m_UnFinishLabel.gameObject.transform.parent.gameObject.SetActive(true);
            }
        }    
    }

    /// <summary>
    /// is_new: 是否有新的關卡
    /// free_pass_count: 未領取過關次數
    /// unfinish_battle_count: 未完成關卡次數
    /// </summary>
    private void GetBattleTourInfoCallback(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
    {
        // A non-Ok status, a missing body, a nonzero id or missing data each end the callback with
        // the badges left unchanged.
        switch (status)
        {
            case Ark.ArkClient.ResultStatus.Ok:
                break;

            default:
                Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");    
                return;
        }

        if (arkData == null)
        {
            Debug.LogError("伺服器回傳異常,處理一下錯誤訊息");
            return;
        }

        Debug.Log(arkData.serialized, Debug.PrintLevel.all);

        int id = arkData.ToInt("id");
        string msg = arkData.ToString("msg");

        JSON data = arkData.ToJSON("data");

        if (id != 0 || data == null)
        {
            Debug.LogError("伺服器回傳異常,跳錯誤返回大廳");       
            return;
        }

        // The enable flag decides the layout. When it is off, only coming-soon is shown. When it
        // is on, coming-soon is hidden, the new marker follows is_new, and the count is
        // free_pass_count plus unfinish_battle_count, so 2 and 1 give 3.
        bool bIsNew = data.ToBoolean("enable");
        EnableComingSoonObj(!bIsNew);
        if (bIsNew)
        {
            EnableNewObj(data.ToBoolean("is_new"));
            HandleUnFinishLayout(data.ToInt("free_pass_count") + data.ToInt("unfinish_battle_count"));
        }
    }               
} // class - BattleTourIconCtrl

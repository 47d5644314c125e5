/*
 * Shows the player's VIP status window. When it is enabled, it shows a loading indicator, asks the
 * server for VIP info and subscribes to the reply. The reply handler writes level, exp, balance,
 * tickets, VIP tier, points and the full tier list into PlayerData, then sets m_bIsSuccess and
 * m_bIsDoAction. Update picks these flags up on a later frame and refreshes the top bar numbers,
 * the current and next tier panels, the VP bar and text, and the tier list. It then hides the
 * loader. The close and buy buttons destroy the window and clear the lobby's front-window flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VIPStatus : MonoBehaviour {
    private PlayerData userData = PlayerData.Instance;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;

	Vector3 VpFractionSmallSize = new Vector3(22f, 35f, 1f);
	Vector3 VpFractionNormalSize = new Vector3(25f, 35f, 1f);
	Vector3 VpFractionBigSize = new Vector3(30f, 35f, 1f);
	Vector3 VpFractionLargeSize = new Vector3(35f, 35f, 1f);
	
    public UILabel m_NeedMoreLabel;
    public UILabel m_VPNumLabel;
    public VIPInfoMono m_userVIPInfo;
    public VIPInfoMono m_userNextVIPInfo;
    public VIPInfoMono[] m_VIPInfoUIList;
    public UISprite m_VPBarColorSp;
    public GameObject m_LoadingCircle;
    public SpringPanel m_SpringObj;
    private bool m_bIsLoadingCircleShow = false;
    private TopBarControl m_topBarCtrl = null;

    private bool m_bIsDoAction;
    private bool m_bIsSuccess;

    //------------------------------------------------------
    // ReceiveGetVIPInfo -> Update
    // --
    // m_bIsDoAction
    // m_bIsSuccess
    //------------------------------------------------------

    private static VIPStatus Instance=null;
    void OnDestroy(){
        Instance=null;
    }

    void Start() {
        Instance = this;
    }

	void Update () {
        // The flag is cleared before anything else, so each reply is handled once. The loader is
        // hidden whether the reply succeeded or not.
        if (m_bIsDoAction) {
            m_bIsDoAction = false;
            if (m_bIsSuccess) {

                // update top bar user number
                BarManager.Instance.UpdateLvNumbers();
                BarManager.Instance.UpdateExpNumbers(false);
                BarManager.Instance.UpdateMoneyNumbers(false);
                BarManager.Instance.UpdateTicketNumbers(false);


                // update window ui
                SetUserVPData();
                SetVIPInfoList();
                // vip up use the spring
                if (m_SpringObj != null && PlayerData.Instance.m_iVIPType > 3)
                {
                    m_SpringObj.enabled = true;
                }
            }
            ShowLoadingCircle(false);
        }
    }

    void Init() {
        // The top bar is looked up by tag on every enable. It is used only by the buy button.
        m_topBarCtrl = GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarControl>();
        ShowLoadingCircle(true);
        m_pNetwork.sendGetVIPInfo();
    }

    void SetUserVPData() {
        // Builds the message from localized text around GetUserNeedMoreVP, e.g. "<need more> 700
        // <VP>". At the top tier the number is 0.
        string sNeedMoreStr = MultLang.GetText(Txt.Need_more_VIPClub)+" "+GetUserNeedMoreVP()+" "+MultLang.GetText(Txt.VP2_VIPClub);
        

        if (m_NeedMoreLabel!=null) MultLang.SetLabel(m_NeedMoreLabel, sNeedMoreStr);
        if (m_VPNumLabel!=null) m_VPNumLabel.text = GetUserVPRateStr();
        if (m_VPBarColorSp!=null) m_VPBarColorSp.fillAmount = GetUserVPtoNextLevelRate();

        if (userData.m_VIPInfoList!=null) {
            // The current-tier panel is filled only when the tier index is inside the list.
            if (0 <= userData.m_iVIPType && userData.m_iVIPType < userData.m_VIPInfoList.Count) {
                m_userVIPInfo.SetVIPDataLabel(userData.m_VIPInfoList[userData.m_iVIPType]);
                }
            
            // The next-tier panel shows tier m_iVIPType + 1 when that tier exists. At the top tier
            // (index Count - 1, above 0), it shows the current tier again. Other cases are logged,
            // such as a negative tier or tier 0 in a one-entry list.
            if (0 <= userData.m_iVIPType && userData.m_iVIPType+1 < userData.m_VIPInfoList.Count) {
                m_userNextVIPInfo.SetVIPDataLabel(userData.m_VIPInfoList[userData.m_iVIPType+1]);
                }
            else if(0 < userData.m_iVIPType && (userData.m_iVIPType+1) == userData.m_VIPInfoList.Count) {
                m_userNextVIPInfo.SetVIPDataLabel(userData.m_VIPInfoList[userData.m_iVIPType]);
                }
            else {
                Debug.LogError("userData.m_iVIPType: "+userData.m_iVIPType);
                }
            }
        else {
            Debug.LogError("VIPStatus SetUserVPData userData.m_VIPInfoList == null");
            }

    }

    void SetVIPInfoList() {
        Debug.Log("SetVIPInfoList", Debug.PrintLevel.all);
        if (m_VIPInfoUIList == null || userData.m_VIPInfoList == null) {
            Debug.LogError("m_VIPInfoList == null || userData.m_VIPInfoList == null");
            return;
        }
        int i = 0;
        // Slot i shows list entry i, so slot order must match the server's tier order. Slots past
        // the end of the list are logged and keep whatever they showed before.
        for(i=0; i < m_VIPInfoUIList.Length; i++) {
            Debug.Log("i: "+i, Debug.PrintLevel.all);
            Debug.Log("userData.m_VIPInfoList.Count: "+userData.m_VIPInfoList.Count, Debug.PrintLevel.all);
            if(i < userData.m_VIPInfoList.Count) {
                m_VIPInfoUIList[i].SetVIPDataLabel(userData.m_VIPInfoList[i]);
                }
            else {
                Debug.LogError("VIPStatus SetVIPInfoList i < userData.m_VIPInfoList.Count");
                }
            }

        Debug.Log("SetVIPInfoList - end", Debug.PrintLevel.all);

    }

    /// <summary>
    /// Gives the bar's fill amount: points divided by the current tier's next-level threshold, e.g.
    /// 300 / 1000 = 0.3. The top tier gives a full bar (1), and with no list the result is 0.
    /// </summary>
    float GetUserVPtoNextLevelRate() {
        if (userData.m_VIPInfoList != null) {
            float fUserVP = (float)userData.m_iVIPPointNum;
            float fThisLvVp = (float)userData.m_VIPInfoList[userData.m_iVIPType].m_iThisLvVp;
            float fNextLvVp = (float)userData.m_VIPInfoList[userData.m_iVIPType].m_iNextLvVp;
            if (0 <= userData.m_iVIPType && userData.m_iVIPType + 1 < userData.m_VIPInfoList.Count) {
                return fUserVP / fNextLvVp;
                }
            else if (userData.m_iVIPType + 1 == userData.m_VIPInfoList.Count) {
                return 1f;
                }
            }
        return 0f;
    }
    
    /// <summary>
    /// Produces "points/target", e.g. "300/1000". At the top tier the target is the tier's own
    /// threshold, and a negative tier gives just "/". With no list the result is an empty string.
    /// </summary>
    string GetUserVPRateStr() {
        if (userData.m_VIPInfoList != null) {
            string a = string.Empty;
            string b = string.Empty;
            if (0 <= userData.m_iVIPType) {
                if (userData.m_iVIPType < userData.m_VIPInfoList.Count) {
                    a = string.Empty + userData.m_iVIPPointNum;
                    }
                if (userData.m_iVIPType + 1 < userData.m_VIPInfoList.Count) {
                    b = string.Empty + userData.m_VIPInfoList[userData.m_iVIPType].m_iNextLvVp;
                    }
                else if (userData.m_iVIPType + 1 == userData.m_VIPInfoList.Count) {
                    b = string.Empty + userData.m_VIPInfoList[userData.m_iVIPType].m_iThisLvVp;
                    }      
                }
            return a + "/" + b;
            }
        return string.Empty;
    }

    /// <summary>
    /// Returns the points still needed for the next tier, e.g. 1000 - 300 = 700. It returns 0 at
    /// the top tier, for a negative tier, or with no list.
    /// </summary>
    int GetUserNeedMoreVP() {
        if (userData.m_VIPInfoList != null) {
            if (0 <= userData.m_iVIPType && userData.m_iVIPType + 1 < userData.m_VIPInfoList.Count) {
                return userData.m_VIPInfoList[userData.m_iVIPType].m_iNextLvVp - userData.m_iVIPPointNum;
            }
        }
        return 0;
    }

    /// <summary>
    /// Clamps the tier index into 6..8 and returns that entry, so below 6 gives entry 6 and above 8
    /// gives entry 8. The list must hold at least 9 entries.
    /// </summary>
    public VIPInfo GetDiamondVIPShowData(int iUserVIPTypeNo) {
        if (iUserVIPTypeNo < 6) {
            return userData.m_VIPInfoList[6];
            }
        else if (6 <= iUserVIPTypeNo && iUserVIPTypeNo <= 8) {
            return userData.m_VIPInfoList[iUserVIPTypeNo];
            }
        else {
            return userData.m_VIPInfoList[8];
            }
    }

    /// <summary>
    /// Clamps the tier index into 3..5 in the same way. The list must hold at least 6 entries.
    /// </summary>
    public VIPInfo GetRubyVIPShowData(int iUserVIPTypeNo) {
        if (iUserVIPTypeNo < 3) {
            return userData.m_VIPInfoList[3];
            }
        else if (3 <= iUserVIPTypeNo && iUserVIPTypeNo <= 5) {
            return userData.m_VIPInfoList[iUserVIPTypeNo];
            }
        else {
            return userData.m_VIPInfoList[5];
            }
    }
    
    /// <summary>
    /// Reports the last value passed to ShowLoadingCircle, even when VIPWindow draws the loader.
    /// </summary>
    public bool GetIsLoadingCircleShow() {
        return m_bIsLoadingCircleShow;
    }
    
    //-------------- button --------------
    public void OnCloseBtnClick() {
        if(null != MainGameAudioManager.Instance) {
            MainGameAudioManager.Instance.PlayCloseUISound();
            }
        // Destroy takes effect after the current frame, so the next line still runs.
        Destroy(this.gameObject);
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
    }

    public void OnBuyBtnClick() {
        Destroy(this.gameObject);
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        if(null != m_topBarCtrl) {
            m_topBarCtrl.OpenBuyCoinUI();
            }
        }

    //-------------- network --------------
    void ShowLoadingCircle(bool bIsShow) {
        Debug.Log("VIPStatus .ShowLoadingCircle: "+bIsShow, Debug.PrintLevel.all);
        // The state is stored first so the getter matches it even when no indicator exists.
        m_bIsLoadingCircleShow = bIsShow;
       
        if (m_LoadingCircle != null) {
            m_LoadingCircle.SetActive(bIsShow);
            }
        else {
            // Without its own indicator, the window passes the state to VIPWindow if one exists.
            if(null != VIPWindow.Instance) {
                VIPWindow.Instance.ShowLoadingCircle(m_bIsLoadingCircleShow, 70f);
                }
            }
    }

    private void SetUserDataAboutVIP(IDictionary userInfoDic) {
        if (userInfoDic!=null) {
            userData.m_iLvNum = System.Convert.ToInt32(userInfoDic["level"]);
            userData.m_dExpNum = System.Convert.ToDouble(userInfoDic["exp"]);
            userData.m_dMoneyNum = System.Convert.ToDouble(userInfoDic["balance"]);
            userData.m_iTicketBalance = System.Convert.ToInt32(userInfoDic["ticket_balance"]);
            // The nested "vip" dictionary holds the tier index and point count that every VP
            // calculation above reads.
            IDictionary vipInfoDic = (IDictionary)userInfoDic["vip"];
            userData.m_iVIPType = System.Convert.ToInt32(vipInfoDic["vip_type"]);
            userData.m_iVIPPointNum = System.Convert.ToInt32(vipInfoDic["vip_point"]);
            }
        }

    private void SetUserVIPInfoList(IList vipInfoList) {
        // The existing list is cleared and refilled rather than replaced, so other holders of it
        // see the new tiers. Entries keep the server's order, and that position is the tier index
        // used everywhere else.
        if (userData.m_VIPInfoList == null) {
            userData.m_VIPInfoList = new List<VIPInfo>();
            }
        else {
            userData.m_VIPInfoList.Clear();
            }
        
        foreach(IDictionary newVipInfoDic in vipInfoList) {
            VIPInfo newVIPInfo = new VIPInfo();
            newVIPInfo.m_iVIPLv = System.Convert.ToInt32(newVipInfoDic["type"]);
            newVIPInfo.m_fVPRate = (float)System.Convert.ToDouble(newVipInfoDic["add_point_odds"]);
            newVIPInfo.m_fBuyCoinRate = (float)System.Convert.ToDouble(newVipInfoDic["buy_coin_odds"]);
            newVIPInfo.m_fSharePostRate = (float)System.Convert.ToDouble(newVipInfoDic["share_post_odds"]);
            newVIPInfo.m_iThisLvVp = System.Convert.ToInt32(newVipInfoDic["need_vip_point"]);
            newVIPInfo.m_iNextLvVp = System.Convert.ToInt32(newVipInfoDic["next_vip_point"]);
            // Any max_bet_id above 0 marks the tier as unlocking higher bets.
            newVIPInfo.m_bHigherBetFlag = (System.Convert.ToInt32(newVipInfoDic["max_bet_id"])>0)?true:false;
            userData.m_VIPInfoList.Add(newVIPInfo);
            }
        }

    private void ReceiveGetVIPInfoEvent(object sender, System.EventArgs e) {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

        Debug.Log("VIPStatus ReceiveGetVIPInfoEvent "+args.m_iCode, Debug.PrintLevel.all);

        // Success needs both code 0 and a data payload. Any other result counts as failure.
        if (args.m_iCode == 0) {
            if (args.m_Data!=null) {
                SetUserDataAboutVIP((IDictionary)args.m_Data["user_info"]);
                SetUserVIPInfoList((IList)args.m_Data["vip_info"]);
                m_bIsSuccess = true;
                }
            else {
                m_bIsSuccess = false;
                }

            Debug.Log("args.m_iCode: "+args.m_iCode+", args.m_sDescribe: "+args.m_sDescribe, Debug.PrintLevel.all);
            }
        else {
            m_bIsSuccess = false;
            Debug.Log("args.m_iCode: "+args.m_iCode+", args.m_sDescribe: "+args.m_sDescribe, Debug.PrintLevel.all);
            }        
        // This is set on every reply, success or not, so Update always hides the loader. Panel
        // updates are left to Update rather than done here.
        m_bIsDoAction = true;   

        Debug.Log("VIPStatus ReceiveGetVIPInfoEvent - end", Debug.PrintLevel.all);
    }

    void OnEnable() {
        // Each enable sends a fresh request. The handler is attached here and removed in
        // OnDisable, so a disabled window gets no replies.
        Init();
        NetworkConnt.Instance.ReceiveGetVIPInfoEvent += ReceiveGetVIPInfoEvent;
    }

    void OnDisable() {
        NetworkConnt.Instance.ReceiveGetVIPInfoEvent -= ReceiveGetVIPInfoEvent;
    }

}

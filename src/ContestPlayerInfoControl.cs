/// <summary>
/// 這是顯示玩家本人挑戰內容的控制
/// </summary>

using UnityEngine;

/// <summary>
/// Popup that shows one player's contest summary. OnInit clears old rows, hides the content, shows
/// the loading circle and sends a player-info request through its own ContestNet. When the reply
/// arrives, OnGetContestRankPlayerInfo fills the labels, clones one ContestPlayerInfoItem per
/// contest into the grid and sets the text for the rank type. m_ContestControl must be set before
/// OnInit, because it is handed to every cloned item.
/// </summary>
public class ContestPlayerInfoControl : UICommonUserListItem
{
    /// <summary>
    /// 挑戰聯賽物件
    /// </summary>
    public ContestControl m_ContestControl;
    /// <summary>
    /// 玩家資訊的物件
    /// </summary>
    public GameObject m_ShowGameObject;
    /// <summary>
    /// Visible from OnInit until the reply arrives.
    /// </summary>
    public GameObject m_LoadingCircle;
    #region 網路系統

    /// <summary>
    /// 網路系統
    /// </summary>
    ContestNet m_System;

    /// <summary>
    /// 玩家形態
    /// </summary>
    public ContestRankType m_ContestRankType;
    /// <summary>
    /// 玩家ID
    /// </summary>
    string m_sUsetID;
    #endregion


    #region 玩家資訊
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel m_NameLabel;   
    /// <summary>
    /// 國家圖
    /// </summary>
     public UISprite m_FlagUISprite;
     /// <summary>
     /// VIP
     /// </summary>
     public UILabel m_VipLable;
     /// <summary>
     /// Coin總額
     /// </summary>
     public UILabel m_CoinLable;
     /// <summary>
     /// 正在進行的挑戰聯賽
     /// </summary>
     public UILabel m_NowContestLable;
     /// <summary>
     /// 平均參與挑戰次數
     /// </summary>
     public UILabel m_AvgJoinGamesLable;
     /// <summary>
     /// 平均分數
     /// </summary>
     public UILabel m_AvgScoreLable;
    #endregion

     #region 此玩家挑戰聯賽訊息

    /// <summary>
    /// 查看所有物件
    /// </summary>
     public UIScrollView m_ContestsInfoScrollView;
     /// <summary>
     /// 複製用的格線
     /// </summary>
     public UIGrid m_ContestsInfoGrid;
     /// <summary>
     /// 挑戰訊息
     /// </summary>
     public ContestPlayerInfoItem m_ContestPlayerInfo;
    #endregion

    #region 按鈕
    /// <summary>
    /// 按到此玩家頭像會顯示個人資訊
    /// </summary>
     public GameObject m_PlayerButton;
     /// <summary>
     /// 關閉挑戰內容
     /// </summary>
     public GameObject m_CloseButton;

    #endregion

	// Use this for initialization
	void Start ()
    {
        // Listeners are registered once; OnInit can be called again without adding handlers twice.
        UIEventListener.Get(m_PlayerButton).onClick = OnPlayerButton;
        UIEventListener.Get(m_CloseButton).onClick = OnCloseButton;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// 初始化玩家資訊
    /// </summary>
    /// <param name="ContestType">挑戰聯賽種類</param>
    /// <param name="UserID">想看的玩家ID</param>
    public void OnInit(ContestRankType ContestType, string UserID)
    {
        // Destroy takes effect at the end of the frame, so childCount and the GetChild indices
        // stay stable while this loop removes the rows of an earlier OnInit.
        for (int i = 0; i < m_ContestsInfoGrid.transform.childCount; i++)
        {
            Transform OneDay = m_ContestsInfoGrid.transform.GetChild(i);
            GameObject ContestsItems = OneDay.gameObject;
            Destroy(ContestsItems);
        }

        // A fresh ContestNet is made on every OnInit, and the reply callback lives only on this
        // instance.
        m_System = new ContestNet();
        m_ContestRankType = ContestType;

        //先關閉顯示，讀完再開啟
        m_ShowGameObject.SetActive(false);

        // When GameManager.m_bIsNetworkMode is false, the send returns without a request, so the
        // loading circle stays on and the content stays hidden.
        m_System.SendGetContestRankPlayerInfo(ContestType, UserID);
        m_System.ReceiveContestRankPlayerInfo = OnGetContestRankPlayerInfo;

        m_LoadingCircle.SetActive(true);
    }


    /// <summary>
    /// 收到玩家資訊
    /// </summary>
    /// <param name="Args"></param>
    void OnGetContestRankPlayerInfo(System.EventArgs Args)
    {
        m_LoadingCircle.SetActive(false);
        m_ShowGameObject.SetActive(true);
        ContestPlayerInfo ContestPlayer = Args as ContestPlayerInfo;

        // The id comes from the reply, not from the UserID passed to OnInit.
        m_sUsetID = ContestPlayer.user_id;
        m_NameLabel.text = ContestPlayer.nickname;
        SetUserPic(ContestPlayer.ThirdPartyid, false, true);
        m_FlagUISprite.spriteName = FlagCtrl.Instance.GetFlagNameByCode(ContestPlayer.country);

        // Shown one higher than received, as in ContestItem.
        m_VipLable.text = (ContestPlayer.vip_level + 1).ToString();
        // coin is a double; "N0" rounds it to a whole number with group separators, for example
        // 1234567.6 gives "1,234,568".
        m_CoinLable.text = ContestPlayer.coin.ToString("N0");

        #region 顯示所有的挑戰聯賽訊息
        for (int i = 0; i < ContestPlayer.contests_info.Length; i++)
        {
            // Each row is a clone of the m_ContestPlayerInfo template and is switched on
            // explicitly, so an inactive template still gives visible rows.
            ContestPlayerInfoItem ContestItem = NGUITools.AddChild(m_ContestsInfoGrid.gameObject, m_ContestPlayerInfo.gameObject).GetComponent<ContestPlayerInfoItem>();

            ContestItem.gameObject.SetActive(true);

            // Each item needs the controller because its date button creates the detail view under
            // m_ParentGo.
            ContestItem.m_ContestControl = m_ContestControl;
            ContestItem.OnSetData(ContestPlayer.contests_info[i]);
 
        }
        //必須重置
        m_ContestsInfoScrollView.ResetPosition();
        // The grid is laid out only after all rows are added, and the scroll view is reset back to
        // its start.
        m_ContestsInfoGrid.repositionNow = true;
        m_ContestsInfoGrid.Reposition();

        #endregion

        #region 顯示挑戰聯賽類型
         
        // Today shows text 918 and hides the average-joins label. ThisWeek shows 919 and the
        // average with one decimal, for example 2.35 gives "2.4". "[-]" ends an NGUI colour tag.
        // Other types leave both labels unchanged.
        if (m_ContestRankType == ContestRankType.Today)
        {
            m_NowContestLable.text = MultLang.GetText(MultLangSet._Lobby, 918);
            m_AvgJoinGamesLable.gameObject.SetActive(false);
        }
        else if (m_ContestRankType == ContestRankType.ThisWeek)
        {
            m_NowContestLable.text = MultLang.GetText(MultLangSet._Lobby, 919);
            m_AvgJoinGamesLable.gameObject.SetActive(true);
            m_AvgJoinGamesLable.text = string.Format(MultLang.GetText(MultLangSet._Lobby, 920), ContestPlayer.avg_join_times.ToString("F1") + "[-]");
        }
        #endregion

        #region 顯示每天的平均分數
        // The average score is shown for every rank type.
        m_AvgScoreLable.text = string.Format(MultLang.GetText(MultLangSet._Lobby, 921), ContestPlayer.avg_score.ToString("F1") + "[-]");
        #endregion

    }

    /// <summary>
    /// 顯示玩家資訊
    /// </summary>
    /// <param name="GO"></param>
    void OnPlayerButton(GameObject GO)
    {
        // An empty id returns early, so no panel opens.
        if (string.IsNullOrEmpty(m_sUsetID.ToString()))
        {
            return;
        }

        GameObject obj;
        LobbyHost lobbyhost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        if (lobbyhost != null)
        {
            obj = SystemMessageControl.ShowPlayerInfoUI(lobbyhost.UniformTopMsgPanel.gameObject);
        }
        else
        {
            obj = SystemMessageControl.ShowPlayerInfoUI(null);
        }
        
        if (obj != null)
        {
            SocialPlayerInfoUI socialPlayerInfoUI = obj.GetComponent<SocialPlayerInfoUI>();
            socialPlayerInfoUI.SetPlayerAutoID(m_sUsetID.ToString());
        }
    }

    /// <summary>
    /// 關閉挑戰內容
    /// </summary>
    /// <param name="GO"></param>
    void OnCloseButton(GameObject GO)
    {
        // Destroying the popup closes it and runs OnDestroy.
        Destroy(this.gameObject);
    }
    void OnDestroy()
    {
        // The callback is removed so a reply that arrives late does not update a destroyed popup.
        m_System.ReceiveContestRankPlayerInfo -= OnGetContestRankPlayerInfo;

        if (m_UserPicture != null)
        {
            if (m_UserPicture.mainTexture != null)
            {
                DestroyImmediate(m_UserPicture.mainTexture);
                m_UserPicture.mainTexture = null;
            }
        }
    }
}

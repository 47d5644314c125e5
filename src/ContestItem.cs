/// <summary>
/// 這是顯示在排行牆以及each挑戰聯賽物件，一個ContestItem代表一行
/// </summary>

using UnityEngine;

/// <summary>
/// One row of the contest leaderboard. OnSetData fills the row from a ContestPlayerData and picks
/// one of three looks: the viewing player's own row, a top-three row with cup and coloured
/// background, or a plain row. Start registers the avatar and detail buttons, and both use the
/// m_sUsetID that OnSetData stores, so data must be set before a click. The detail button builds a
/// ContestPlayerInfoControl under the shared controller's m_ParentGo and starts its request.
/// OnDestroy releases the avatar texture.
/// </summary>
public class ContestItem : UICommonUserListItem
{
   
    /// <summary>
    /// Shared controller that supplies m_RankTopThree, m_ContestRankType and m_ParentGo; it must be
    /// assigned before OnSetData or any button click.
    /// </summary>
    public ContestControl m_ContestControl;
    
    public UISprite m_RankPicUISprite;              //前三名才會有的牌牌
    public GameObject m_YourRankGO;                     //當此項目是本人時會顯示的你
    public UISprite m_RankUpGO;                         //前n天名次的升降物件
    public UILabel m_RankNoLabel;                       //名次
    public UISprite m_RankBGUISprite;               //當此項目是本人時會顯示的你底圖
    public string m_sUsetID;                            //每個玩家ID
    public UILabel m_NameLabel;                         //玩家暱稱
    public UISprite m_FlagUISprite;                         //玩家國家

    public UILabel m_VipLable;                          //VIP等級
    public UILabel m_ScoreLable;                            //得分
    public UILabel m_JoinGamesLable;                    //參加次數,只有此挑戰聯賽物件會有
    public UISprite m_RewardSprite;                         //獎品類型
    public UILabel m_RewardLabel;                       //各項獎品數量
    public GameObject m_NoRewardLabel;                  //無獎品

    public GameObject m_PlayerButton;                   //玩家大頭貼的按鈕
    public GameObject m_DetailButton;                   //玩家細節的按鈕
    
    /// <summary>
    /// Separator line, shown only on plain rows and hidden on the own row and the top-three style
    /// rows.
    /// </summary>
    public GameObject m_LineGO;  


	// Use this for initialization
	void Start ()
    {
        // Listeners are registered once per row object; OnSetData never re-registers them, so
        // refilling a row with new data keeps the same handlers.
        InitButton();
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    /// <summary>
    /// 按鈕監聽註冊
    /// </summary>
    private void InitButton()
    {
        UIEventListener.Get(m_PlayerButton).onClick = OnPlayerButton;
        UIEventListener.Get(m_DetailButton).onClick = OnDetailButton;
    }


    /// <summary>
    /// 放入每個項目的玩家資料
    /// </summary>
    /// <param name="PlayerData"></param>
    /// <param name="isMe"></param>
    public void OnSetData(ContestPlayerData ContestPlayerData, bool isMe = false)
    {
        #region 排名樣式與你才會有的背景顯示
        // On the own row the background object is switched on but its spriteName is not set here,
        // so it shows whichever sprite it already holds.
        if (isMe)
        {
            m_RankPicUISprite.gameObject.SetActive(false);
            m_RankBGUISprite.gameObject.SetActive(true);

            m_RankNoLabel.color = Color.white;
            m_NameLabel.color = Color.white;

            m_LineGO.SetActive(false);
            m_YourRankGO.SetActive(true);
            m_RankNoLabel.transform.localPosition = new Vector3(0, -15, 0);

            // A rank of -1 or 0 shows "-", for example rank 0 gives "-" and rank 12 gives "12";
            // the other branches print the rank as is, even 0.
            if (ContestPlayerData.rank != -1 && ContestPlayerData.rank != 0)
            {
                m_RankNoLabel.text = ContestPlayerData.rank.ToString();
            }
            else
            {
                m_RankNoLabel.text = "-";
            }

            // The sign of rank_variation picks the arrow: positive uses the "_01" sprite, negative
            // the "_02" sprite, zero hides it. Only the own row can show it, since every other
            // branch hides it.
            if (ContestPlayerData.rank_variation > 0)
            {
                m_RankUpGO.gameObject.SetActive(true);
                m_RankUpGO.spriteName = "WeeklyRank_o_01";
            }
            else if (ContestPlayerData.rank_variation == 0)
            {
                m_RankUpGO.gameObject.SetActive(false);
            }
            else
            {
                m_RankUpGO.gameObject.SetActive(true);
                m_RankUpGO.spriteName = "WeeklyRank_o_02";
            }
        }
        else
        {
            // Ranks 1 to 3 get the cup style only while m_RankTopThree is 3 or less; otherwise
            // they fall into the plain look below.
            if (ContestPlayerData.rank == 1 || ContestPlayerData.rank == 2 || ContestPlayerData.rank == 3)
            {
                if (m_ContestControl.m_RankTopThree <= 3)
                {
                    m_RankPicUISprite.gameObject.SetActive(true);
                    m_RankNoLabel.transform.localPosition = new Vector3(15, 0, 0);

                    m_RankNoLabel.text = ContestPlayerData.rank.ToString();
                    // Sprite names are built from the rank, for example rank 2 gives
                    // "WeeklyRank_cup_2" here and "WeeklyRank_bg_02" for the background.
                    m_RankPicUISprite.spriteName = "WeeklyRank_cup_" + ContestPlayerData.rank;

                    m_RankBGUISprite.spriteName = "WeeklyRank_bg_0" + ContestPlayerData.rank;
                    m_RankNoLabel.color = Color.black;
                    m_RankNoLabel.effectStyle = UILabel.Effect.Outline8;
                    m_RankNoLabel.effectDistance = new Vector2(1.5f, 1.5f);
                    m_RankNoLabel.effectColor = Color.white;

                    m_NameLabel.color = Color.black;
                    m_NameLabel.effectStyle = UILabel.Effect.Outline8;
                    m_NameLabel.effectDistance = new Vector2(0.5f, 0.5f);
                    m_NameLabel.effectColor = Color.white;

                    m_LineGO.SetActive(false);
                    m_YourRankGO.SetActive(false);

                    m_RankUpGO.gameObject.SetActive(false);
                }
                else
                {
                    m_RankPicUISprite.gameObject.SetActive(false);
                    m_RankNoLabel.transform.localPosition = Vector3.zero;

                    m_RankNoLabel.text = ContestPlayerData.rank.ToString();
                    m_RankBGUISprite.gameObject.SetActive(false);
                    m_RankNoLabel.color = Color.white;
                    m_NameLabel.color = Color.white;

                    m_LineGO.SetActive(true);
                    m_YourRankGO.SetActive(false);
                    m_RankUpGO.gameObject.SetActive(false);
                }
            }
            else
            {
                // Plain row: no cup, no background, rank label centred at zero, white text and the
                // separator shown.
                m_RankPicUISprite.gameObject.SetActive(false);
                m_RankNoLabel.transform.localPosition = Vector3.zero;

                m_RankNoLabel.text = ContestPlayerData.rank.ToString();
                m_RankBGUISprite.gameObject.SetActive(false);
                m_RankNoLabel.color = Color.white;
                m_NameLabel.color = Color.white;

                m_LineGO.SetActive(true);
                m_YourRankGO.SetActive(false);
                m_RankUpGO.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 玩家資訊顯示

        // This id is what both OnPlayerButton and OnDetailButton send on later.
        m_sUsetID = ContestPlayerData.user_id;
        m_NameLabel.text = ContestPlayerData.nickname;
        SetUserPic(ContestPlayerData.ThirdPartyid, false, true);
        m_FlagUISprite.spriteName = FlagCtrl.Instance.GetFlagNameByCode(ContestPlayerData.country);

        // The level is shown one higher than received, for example vip_level 0 shows "1".
        m_VipLable.text = (ContestPlayerData.vip_level + 1).ToString();
        m_ScoreLable.text = ContestPlayerData.score.ToString();
        m_JoinGamesLable.text = ContestPlayerData.join_games.ToString();
        #endregion

        #region 玩家獎品訊息
        // Coin takes precedence over ticket. With coin 0 and ticket 1500 the label shows "1,500"
        // with the card sprite ("N0" adds group separators, depending on culture). When both are
        // 0, the no-reward object replaces the label.
        if (ContestPlayerData.coin != 0 || ContestPlayerData.ticket != 0)
        {
            m_RewardLabel.gameObject.SetActive(true);
            m_RewardLabel.text = ContestPlayerData.coin != 0 ? ContestPlayerData.coin.ToString("N0") : ContestPlayerData.ticket.ToString("N0");
            m_RewardSprite.spriteName = ContestPlayerData.coin != 0 ? "GUI_MONEY_002" : "GUI_Card_002";
            m_NoRewardLabel.SetActive(false);
        }
        else
        {
            m_RewardLabel.gameObject.SetActive(false);
            m_NoRewardLabel.SetActive(true);
        }
        #endregion


         //只限今日或是週排行
        if (m_ContestControl.m_ContestRankType == ContestRankType.Today || m_ContestControl.m_ContestRankType == ContestRankType.ThisWeek)
        {
            m_DetailButton.SetActive(true);
        }
        else
        {
            m_DetailButton.SetActive(false);
        }
    }

    /// <summary>
    /// 顯示玩家資訊
    /// </summary>
    /// <param name="GO"></param>
    void OnPlayerButton(GameObject GO)
    {
        // An empty id returns early, so no info panel opens.
        if(string.IsNullOrEmpty(m_sUsetID.ToString()))
        {
            return;
        }

        GameObject obj;
        // The scene is searched on every click. When a LobbyHost exists, the info UI is parented
        // under its UniformTopMsgPanel, otherwise null is passed.
        LobbyHost lobbyhost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        if (lobbyhost != null)
        {
            obj = SystemMessageControl.ShowPlayerInfoUI(lobbyhost.UniformTopMsgPanel.gameObject);
        }
        else
        {
            obj = SystemMessageControl.ShowPlayerInfoUI(null);
        }
        
        // The player id is only handed over when ShowPlayerInfoUI returned an object.
        if (obj != null)
        {
            SocialPlayerInfoUI socialPlayerInfoUI = obj.GetComponent<SocialPlayerInfoUI>();
            socialPlayerInfoUI.SetPlayerAutoID(m_sUsetID.ToString());
        }
    }

    /// <summary>
    /// 呼叫玩家的挑戰內容
    /// </summary>
    /// <param name="GO"></param>
    void OnDetailButton(GameObject GO)
    {
        LobbyHost lobbyhost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        // The "ContestPlayer" prefab is loaded and added as a child of m_ParentGo on every click.
        // The controller is assigned before OnInit because the popup passes it on to each of its
        // list items.
        ContestPlayerInfoControl ContestPlayerCon = NGUITools.AddChild(m_ContestControl.m_ParentGo, Resources.Load("ContestPlayer") as GameObject).GetComponent<ContestPlayerInfoControl>();
        ContestPlayerCon.m_ContestControl = m_ContestControl;
        ContestPlayerCon.OnInit(m_ContestControl.m_ContestRankType, m_sUsetID);
    }
    void OnDestroy()
    {
        // The texture held by m_UserPicture is destroyed together with the row and the reference
        // is cleared.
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

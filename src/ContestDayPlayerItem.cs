/*
 * Shows one row of the query view: a contest and its top player. OnSetData copies a
 * ContestInfoData into the labels and keeps the contest serial and the player's id for the two
 * click handlers set up in Start. The player button opens the shared player-info UI for that id.
 * The date button opens a ContestDetail panel under ContestControl's m_ParentGo and passes the
 * serial to ContestDetailControl.OnInit. On destroy it frees the texture held by the inherited
 * m_UserPicture.
 */
using UnityEngine;

/// <summary>
/// 媳婦戰日期戰況玩家物件
/// </summary>
public class ContestDayPlayerItem : UICommonUserListItem
{
    //戰況控制
    public ContestControl m_ContestControl;
    //戰況ID
    public string m_ContentSn;
    //戰況ID Label
    public UILabel m_contest_idLabel;
    //戰況獎金 Label
    public UILabel m_TotalPrizeLabel;
    //戰況玩家Usetid
    public string m_sUsetID;
    //戰況玩家名稱
    public UILabel m_NameLabel;
    //戰況玩家國籍
    public UISprite m_FlagSprite;
    //戰況玩家Vip等級
    public UILabel m_VipLabel;
    //戰況贏的總金額
    public UILabel m_TotalWinLabel;
    //點選玩家
    public GameObject m_PlayerButton;
    //點選戰況日期
    public GameObject m_ContestDateButton;

    void Start()
    {
        UIEventListener.Get(m_PlayerButton).onClick = OnPlayerButton;
        UIEventListener.Get(m_ContestDateButton).onClick = OnContestDateButton;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 設定日期玩家資料
    /// </summary>
    /// <param name="Contest_Info_Data"></param>
    public void OnSetData(ContestInfoData Contest_Info_Data)
    {
        //設定戰況ID
        m_ContentSn = Contest_Info_Data.contest_sn;
        //設定戰況玩家資料
        m_sUsetID = Contest_Info_Data.top_player.user_id;
        m_contest_idLabel.text = Contest_Info_Data.contest_name.ToString();
        // N0 formats with group separators and no decimals; for example, 1234567 shows as
        // 1,234,567 under an en-US culture.
        m_TotalPrizeLabel.text = Contest_Info_Data.total_prize.ToString("N0");
        m_TotalWinLabel.text = Contest_Info_Data.total_win.ToString("N0");
        m_NameLabel.text = Contest_Info_Data.top_player.nickname;
        SetUserPic(Contest_Info_Data.top_player.ThirdPartyid, false, true);
        m_FlagSprite.spriteName = FlagCtrl.Instance.GetFlagNameByCode(Contest_Info_Data.top_player.country);
        // The level is shown one higher than stored; for example, a vip_level of 0 shows as 1.
        m_VipLabel.text = (Contest_Info_Data.top_player.vip_level + 1).ToString();
    }

    /// <summary>
    /// 點選玩家開啟個人資料
    /// </summary>
    /// <param name="GO"></param>
    private void OnPlayerButton(GameObject GO)
    {
        // Rows without a player id do nothing when clicked.
        if (string.IsNullOrEmpty(m_sUsetID.ToString()))
        {
            return;
        }
        GameObject abSystemMessageControl;
        LobbyHost lobbyhost = FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        // The info UI goes under the lobby's top message panel when a LobbyHost exists; otherwise
        // ShowPlayerInfoUI gets null.
        if (lobbyhost != null)
        {
            abSystemMessageControl = SystemMessageControl.ShowPlayerInfoUI(lobbyhost.UniformTopMsgPanel.gameObject);
        }
        else
        {
            abSystemMessageControl = SystemMessageControl.ShowPlayerInfoUI(null);
        }

        if (abSystemMessageControl != null)
        {
            SocialPlayerInfoUI abPlayerInfoUI = abSystemMessageControl.GetComponent<SocialPlayerInfoUI>();
            abPlayerInfoUI.SetPlayerAutoID(m_sUsetID.ToString());
        }
    }

    /// <summary>
    /// 點選戰況日期開啟下一個戰況面板
    /// </summary>
    /// <param name="GO"></param>
    public void OnContestDateButton(GameObject GO)
    {
        // Each click adds another ContestDetail panel. m_ContestControl must be set before this,
        // which ContestDayItem does when it creates the row.
        ContestDetailControl ContestDetailControlObj = NGUITools.AddChild(m_ContestControl.m_ParentGo, Resources.Load("ContestDetail") as GameObject).GetComponent<ContestDetailControl>();
        ContestDetailControlObj.OnInit(m_ContentSn);
    }

    /// <summary>
    /// 移掉物件
    /// </summary>
    void OnDestroy()
    {
        if (m_UserPicture != null)
        {
            if (m_UserPicture.mainTexture != null)
            {
                // 砍直接釋放
                DestroyImmediate(m_UserPicture.mainTexture);
                // The reference is cleared so the widget no longer points at the destroyed
                // texture.
                m_UserPicture.mainTexture = null;
            }
        }
    }
}

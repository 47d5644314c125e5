/*
 * Shows one ranked player row in the detail panel. OnSetData copies a ContestTopInfo into the
 * rank, winnings, score, name, flag and VIP labels and keeps the user id. The player button opens
 * the shared player-info UI for that id. On destroy it frees the texture held by the inherited
 * m_UserPicture.
 */
using UnityEngine;

/// <summary>
/// 媳婦戰戰況Item
/// </summary>
public class ContestDetailItem : UICommonUserListItem
{
    //戰況玩家Usetid
    public string m_sUsetID;
    //戰況名次Label
    public UILabel m_RankLabel;
    //戰況贏的總金額
    public UILabel m_TotalWinLabel;
    //戰況玩家分數
    public UILabel m_ScoreLabel;
    //戰況玩家名稱
    public UILabel m_NameLabel;
    //戰況玩家國籍
    public UISprite m_FlagSprite;
    //戰況玩家Vip等級
    public UILabel m_VipLabel;
    //玩家按鈕
    public GameObject m_PlayerButton;
    
    void Start ()
	{
        UIEventListener.Get(m_PlayerButton).onClick = OnPlayerButton;
    }

    // Update is called once per frame
    void Update ()
	{
	
	}

    /// <summary>
    /// 設定戰況玩家資訊
    /// </summary>
    /// <param name="Contest_TopInfo"></param>
    public void OnSetData(ContestTopInfo Contest_TopInfo)
    {
        //設定玩家資訊
        m_sUsetID = Contest_TopInfo.user_id;
        m_RankLabel.text = Contest_TopInfo.rank.ToString();
        // N0 adds group separators and drops decimals; for example, 50000 shows as 50,000 under an
        // en-US culture.
        m_TotalWinLabel.text = Contest_TopInfo.total_win.ToString("N0");
        m_ScoreLabel.text = Contest_TopInfo.score.ToString();
        m_NameLabel.text = Contest_TopInfo.nickname;
        SetUserPic(Contest_TopInfo.ThirdPartyid, false, true);
        m_FlagSprite.spriteName = FlagCtrl.Instance.GetFlagNameByCode(Contest_TopInfo.country);
        // The level is shown one higher than stored; for example, a vip_level of 2 shows as 3.
        m_VipLabel.text = (Contest_TopInfo.vip_level + 1).ToString();


    }

    /// <summary>
    /// 點選玩家開啟玩家資料
    /// </summary>
    /// <param name="GO"></param>
    private void OnPlayerButton(GameObject GO)
    {
        // Rows without a user id do nothing when clicked.
        if (string.IsNullOrEmpty(m_sUsetID.ToString()))
        {
            return;
        }
        GameObject abSystemMessageControl;
        LobbyHost lobbyhost =  FindObjectOfType(typeof(LobbyHost)) as LobbyHost;
        if (lobbyhost != null)
        {
            // The info UI goes under the lobby's top message panel when a LobbyHost exists;
            // otherwise ShowPlayerInfoUI gets null.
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

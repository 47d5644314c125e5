using UnityEngine;

/// <summary>
/// The lobby's user info panel: the player's name, id, level, VIP level, coins and gems.
/// </summary>
public class UserInfoUI : MonoBehaviour
{
    public UILabel m_NickNameLabel;
    public UILabel m_IDLabel;
    public UILabel m_LevelLabel;
    public UILabel m_VIPLevelLabel;
    public UILabel m_MoneyLabel;
    public UILabel m_TicketLabel;

    public void UpdateAllData()
    {
        PlayerData userData = PlayerData.Instance;
        m_NickNameLabel.text = userData.m_sNickName;
        m_IDLabel.text = userData.m_sAutoID;
        m_LevelLabel.text = userData.m_iLvNum.ToString();
        m_VIPLevelLabel.text = userData.m_iVIPLv.ToString();
        m_MoneyLabel.text = string.Format("{0:N0}", userData.m_dMoneyNum);
        m_TicketLabel.text = string.Format("{0:N0}", userData.m_iTicketBalance);
    }
}

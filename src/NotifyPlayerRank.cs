using UnityEngine;

/// <summary>
/// The rank notice: the player's places in the single-game and total ranks of the last rank data.
/// It shows once both ranks are in; the notice made at login closes after its display time.
/// </summary>
public class NotifyPlayerRank : MonoBehaviour
{
    public bool b_IsLoginState;
    public bool b_IsReceiveTotal;
    public bool b_IsReceiveSingle;

    public UILabel m_NameLabel;
    public UILabel m_SingleRankLabel;
    public UILabel m_TotalRankLabel;

    public void SetInfoToNotifyRankData()
    {
        if (!b_IsReceiveTotal || !b_IsReceiveSingle)
        {
            return;
        }

        NotifyRankData myRank = NotifyPlayerRankData.Instance.m_MyNotifyRankData;
        m_NameLabel.text = myRank.m_sNickName;
        m_SingleRankLabel.text = myRank.m_iSingleRankPositionAfter.ToString();
        m_TotalRankLabel.text = myRank.m_iTotalRankPositionAfter.ToString();

        if (b_IsLoginState && myRank.m_fDisplayTime > 0f)
        {
            Destroy(gameObject, myRank.m_fDisplayTime);
        }
    }
}

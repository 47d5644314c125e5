/*
 * SetRankItem fills the row and keeps the player's auto id, which OnClick later hands to the rank
 * manager. SetItemEmpty clears the labels and that id and shows only the default picture.
 */
using UnityEngine;

/// <summary>
/// One row of the tournament live rank: rank, name, score and picture; an empty row shows nothing.
/// Pressing a row opens that player's profile (TourRankManager.OpenFriendInfo).
/// </summary>
public class TourRankingItem : MonoBehaviour
{
    public UILabel m_RankLabel;
    public UILabel m_NameLabel;
    public UILabel m_ScoreLabel;
    public UserFBPic m_UserPic;

    /// <summary>
    /// The row flagged as the player's own ignores presses.
    /// </summary>
    [HideInInspector]
    public bool m_bIsPlayer;

    private string m_strAutoID = string.Empty;

    public void SetRankItem(TourRankData data)
    {
        m_RankLabel.text = data.m_iTourRanking.ToString();
        m_NameLabel.text = data.m_strPlayerName;
        // A score string already given takes precedence; otherwise the number is rounded down and
        // shown with commas.
        m_ScoreLabel.text = string.IsNullOrEmpty(data.m_sTourScoreStr) ? BaseFunc.RoundDownToPositiveIntStrWithComma(data.m_dTourScore) : data.m_sTourScoreStr;
        m_strAutoID = data.m_strAutoID;
        if (m_UserPic != null)
        {
            // The picture is not downloaded here, and the default picture stays visible.
            m_UserPic.SetUserPic(data.m_strFBID, true, false);
        }
    }

    public void SetItemEmpty()
    {
        m_RankLabel.text = string.Empty;
        m_NameLabel.text = string.Empty;
        m_ScoreLabel.text = string.Empty;
        m_strAutoID = string.Empty;
        if (m_UserPic != null)
        {
            m_UserPic.SetUserPictureVisible(false);
            m_UserPic.SetDefaultPictureVisible(true);
        }
    }

    private void OnClick()
    {
        // An empty row passes an empty id.
        if (!m_bIsPlayer && TourRankManager.Instance != null)
        {
            TourRankManager.Instance.OpenFriendInfo(m_strAutoID);
        }
    }
}

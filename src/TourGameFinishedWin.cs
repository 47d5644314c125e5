using UnityEngine;

/// <summary>
/// The window at the end of a tournament game: the player's rank, score and when the ranking was
/// updated, placed on the message layer.
/// </summary>
public class TourGameFinishedWin : MonoBehaviour
{
    public UILabel m_RankLabel;
    public UILabel m_ScoreLabel;
    public UILabel m_TimeLabel;

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void SetRank(int iRank)
    {
        m_RankLabel.text = iRank.ToString();
    }

    public void SetScore(double dScore)
    {
        m_ScoreLabel.text = dScore.ToString("N0");
    }

    public void SetUpdateTime(string sTime)
    {
        m_TimeLabel.text = sTime;
    }

    public void Location(Transform layer)
    {
        transform.parent = layer;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The back button: to the tournament lobby.
    /// </summary>
    public void BackToTourLobby()
    {
        TourGameManager.Instance.BackToTourLobby();
    }

    /// <summary>
    /// The close button.
    /// </summary>
    public void OnCloseClick()
    {
        Destroy(gameObject);
    }
}

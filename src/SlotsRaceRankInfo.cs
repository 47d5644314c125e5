using UnityEngine;

/// <summary>
/// One place in a slots race rank list: rank, name, score, country flag and a frame that marks the
/// player and the top three. The row turns (a card flip) before new data is written.
/// </summary>
public class SlotsRaceRankInfo : MonoBehaviour
{
    public UILabel m_RankLabel;
    public UILabel m_NameLabel;
    public UILabel m_ScoreLabel;
    public UISprite m_FlagSprite;
    /// <summary>Frame sprites: 0 other player, 1 the player himself, 2..4 the top three (top list only).</summary>
    public NGUISpriteChange m_FrameSprite;
    public TweenRotation m_RotateTween;

    [System.NonSerialized] public string m_sAutoID = string.Empty;

    public void SetPlayerInfo(string Name, string Score, string Rank, string AutoID)
    {
        m_NameLabel.text = Name;
        m_ScoreLabel.text = Score;
        m_RankLabel.text = Rank;
        m_sAutoID = AutoID;
    }

    public void ClearPlayerInfo()
    {
        SetPlayerInfo(string.Empty, string.Empty, string.Empty, string.Empty);
        m_FlagSprite.gameObject.SetActive(false);
    }

    public void ChangeCountryFlag(string CountryCode)
    {
        string SpriteName = FlagCtrl.Instance.GetFlagNameByCode(CountryCode);
        if (string.IsNullOrEmpty(SpriteName))
        {
            SpriteName = FlagCtrl.Instance.GetFlagNameByIndex(0);
        }
        m_FlagSprite.spriteName = SpriteName;
        m_FlagSprite.gameObject.SetActive(true);
    }

    public void ChangePlayerSprite(bool IsSelf, int Rank, bool IsTop)
    {
        int Index = 0;
        if (IsTop && Rank >= 1 && Rank <= 3)
        {
            Index = 1 + Rank;
        }
        else if (IsSelf)
        {
            Index = 1;
        }
        m_FrameSprite.ChangeSprite(Index);
    }

    public void PlayRotateAnim()
    {
        m_RotateTween.ResetToBeginning();
        m_RotateTween.PlayForward();
    }

    /// <summary>Stops the turn at its start, the row facing front (when its list is shown).</summary>
    public void SetAnimToSelectFrame()
    {
        m_RotateTween.ResetToBeginning();
        m_RotateTween.enabled = false;
        transform.localRotation = Quaternion.identity;
    }
}

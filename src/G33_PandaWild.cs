using UnityEngine;

/// <summary>
/// G33 fever bar part: the count of plus-wilds won in the fever round and the effect played when
/// one is added.
/// </summary>
public class G33_PandaWild : MonoBehaviour
{
    public UILabel m_PlusWildCountLabel;
    public UISpriteAnimationPlus m_PlusWildAnim;

    private int m_iPlusWildCount = 0;

    public void SetActive(bool bActive)
    {
        gameObject.SetActive(bActive);
    }

    public void SetTotalPlusWildCount(int iCount)
    {
        m_iPlusWildCount = iCount;
        UpdateLabel();
    }

    public void MatchPlusWildCountLabelToServerData(int iServerCount)
    {
        if (m_iPlusWildCount != iServerCount)
            SetTotalPlusWildCount(iServerCount);
    }

    public void ResetPlusWildLabel()
    {
        m_iPlusWildCount = 0;
        UpdateLabel();
    }

    public void ResetPlusWildAnimAndPlay()
    {
        if (m_PlusWildAnim == null)
            return;
        m_PlusWildAnim.gameObject.SetActive(true);
        m_PlusWildAnim.ResetSpriteAnim();
        m_PlusWildAnim.PlaySpriteAnim(true);
    }

    private void UpdateLabel()
    {
        m_PlusWildCountLabel.text = m_iPlusWildCount.ToString();
    }
}

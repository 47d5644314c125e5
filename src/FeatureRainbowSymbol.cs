using UnityEngine;

/// <summary>
/// G23 feature: the rainbow symbol animation on one row of the reels. Play(row) shows that row's
/// animation; PlayFinished is raised once it has run for m_PlayTime seconds.
/// </summary>
public class FeatureRainbowSymbol : MonoBehaviour
{
    public delegate void PlayFinishedDelegate();
    public PlayFinishedDelegate PlayFinished;

    public GameObject[] m_RowAnims;         // one per row
    public float m_PlayTime = 1.5f;

    private Timer m_Timer = new Timer();
    private bool m_bPlaying = false;

    public void Play(int iRow)
    {
        if (iRow >= 0 && iRow < m_RowAnims.Length)
        {
            m_RowAnims[iRow].SetActive(true);
            m_RowAnims[iRow].GetComponent<UISpriteAnimationPlus>().PlaySpriteAnim(true);
        }
        m_Timer.Reset();
        m_bPlaying = true;
    }

    public void Hide()
    {
        for (int i = 0; i < m_RowAnims.Length; i++)
        {
            m_RowAnims[i].SetActive(false);
        }
    }

    void Update()
    {
        if (m_bPlaying && m_Timer.IsAbove(m_PlayTime))
        {
            m_bPlaying = false;
            PlayFinished();
        }
    }
}

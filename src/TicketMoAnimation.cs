using UnityEngine;

/// <summary>
/// The score show after the vampire wheel stops: the item's picture and its score, played once (NORMAL), looped
/// for a while (LOOP) or as the exit show (EXIT); IsPlaying stays true until it has run its time.
/// </summary>
public class TicketMoAnimation : MonoBehaviour
{
    public enum AniMode
    {
        NORMAL,
        LOOP,
        EXIT,
    }

    public UISprite m_ItemSprite;
    public UILabel m_ScoreLabel;
    public float m_fNormalTime = 1f;
    public float m_fLoopTime = 2f;
    public float m_fExitTime = 1.5f;

    private float m_fEndTime = -1f;

    public void Play(string sType, int nScore, AniMode nMode)
    {
        m_ItemSprite.enabled = true;
        m_ItemSprite.spriteName = sType;
        m_ScoreLabel.enabled = nScore >= 0;
        m_ScoreLabel.text = nScore.ToString();
        m_fEndTime = Time.time + (nMode == AniMode.LOOP ? m_fLoopTime : nMode == AniMode.EXIT ? m_fExitTime : m_fNormalTime);
    }

    public void Stop()
    {
        m_fEndTime = -1f;
        m_ItemSprite.enabled = false;
        m_ScoreLabel.enabled = false;
    }

    public bool IsPlaying()
    {
        return m_fEndTime >= 0f && Time.time < m_fEndTime;
    }
}

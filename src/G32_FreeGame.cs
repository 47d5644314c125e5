using UnityEngine;

/// <summary>
/// G32 free game: when the fever round hands over its last result the scenery fades to the
/// free-game background; when the host marks it ending, the next PlayPerform
/// fades back. PlayPerform returns how long the change takes.
/// </summary>
public class G32_FreeGame : FreeGameBase
{
    public TweenAlpha _FreeGameBG;
    public float BgChangeTime = 0.5f;
    public float DelayTime = 1f;

    private bool m_bIsRunning = false;

    public override bool IsRunning
    {
        get { return m_bIsRunning; }
    }

    public override float PlayPerform(int[] nResultAry)
    {
        float fTime = 0f;
        if (!m_bIsRunning)
        {
            FadeFreeGameBG(0f, 1f);
            m_bIsRunning = true;
            IsStarted = true;
            fTime = BgChangeTime + DelayTime;
        }
        if (IsEnding)
        {
            FadeFreeGameBG(1f, 0f);
            m_bIsRunning = false;
            IsEnding = false;
            fTime = BgChangeTime + DelayTime;
        }
        return fTime;
    }

    private void FadeFreeGameBG(float fFrom, float fTo)
    {
        _FreeGameBG.enabled = false;
        _FreeGameBG.Reset();
        _FreeGameBG.from = fFrom;
        _FreeGameBG.to = fTo;
        _FreeGameBG.duration = BgChangeTime;
        _FreeGameBG.enabled = true;
    }
}

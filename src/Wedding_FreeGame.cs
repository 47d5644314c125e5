/*
 * Switches the scene between a midday look and a dusk look as free games start and end, and swaps
 * the win-line sound clip to match. PlayPerform checks two flags. With IsStarted set, it fades
 * dusk in and midday out, picks the free-game clip and marks the game running; with IsEnding set,
 * it does the reverse. It returns the fade time plus the delay, or 0 when neither flag is set.
 * Awake caches the TweenAlpha on the first two backgrounds and frames, and the fade methods
 * restart them with new values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wedding_FreeGame : FreeGameBase
{
    public BgmManager _BgmMgr;
    public List<GameObject> _Backgrounds = new List<GameObject>();
    public List<GameObject> _Frames = new List<GameObject>();
    public int WinLineNormalID;
    public int WinLineFreeID;
    /// <summary>
    /// Backgrounds fade over this time and frames take 0.3 seconds longer.
    /// </summary>
    public float BgChangeTime = 0.5f;
    public float DelayTime = 1.0f;

    private enum SceneMode
    {
        NONE,
        MIDDAY,
        DUSK
    }

    /// <summary>
    /// Starts true, so the first PlayPerform call switches to dusk unless IsStarted is cleared
    /// first.
    /// </summary>
    private bool m_bIsStarted = true;
    private bool m_bIsEnding = false;
    private bool m_bIsRunning = false;

    private TweenAlpha m_aMiddayBG = null;
    private TweenAlpha m_aMiddayFrame = null;
    private TweenAlpha m_aDuskBG = null;
    private TweenAlpha m_aDuskFrame = null;

    public override bool IsStarted
    {
        get { return m_bIsStarted; }
        set { m_bIsStarted = value; }
    }

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
        set { m_bIsEnding = value; }
    }

    public override bool IsRunning
    {
        get { return m_bIsRunning; }
    }

    public override bool IsChanged
    {
        get
        {
            return base.IsChanged;
        }
    }

    void Awake()
    {
        // Index 0 is the midday set and index 1 the dusk set, so both lists need at least two
        // entries.
        if (_Backgrounds[0] != null)
        {
            m_aMiddayBG = _Backgrounds[0].GetComponent<TweenAlpha>();
        }
        if (_Backgrounds[1] != null)
        {
            m_aDuskBG = _Backgrounds[1].GetComponent<TweenAlpha>();
        }

        if (_Frames[0] != null)
        {
            m_aMiddayFrame = _Frames[0].GetComponent<TweenAlpha>();
        }
        if (_Frames[1] != null)
        {
            m_aDuskFrame = _Frames[1].GetComponent<TweenAlpha>();
        }
    }

    public override float PlayPerform(int[] nResultAry)
    {
        float fTotalTime = 0;

        if (m_bIsStarted)
        {
            ChangeBackground(SceneMode.DUSK);

            // With the defaults this is 0.5 + 1.0 = 1.5 seconds, the same as the ending branch.
            fTotalTime = BgChangeTime + DelayTime;

            m_bIsStarted = false;
            m_bIsRunning = true;

            ChangeWinSound(true);
        }

        // If both flags are set, this branch runs second, so the midday fades and normal clip win.
        if (m_bIsEnding)
        {
            ChangeBackground(SceneMode.MIDDAY);

            fTotalTime = BgChangeTime + DelayTime;

            m_bIsEnding = false;
            m_bIsRunning = false;

            ChangeWinSound(false);
        }

        return fTotalTime;
    }

    public override bool CheckFreeHaveChanged(int[] nResultAry)
    {
        return false;
    }

    private void ChangeBackground(SceneMode status)
    {
        switch (status)
        {
            case SceneMode.MIDDAY:
                MiddayFadeInOut(0, 1, BgChangeTime);
                DuskFadeInOut(1, 0, BgChangeTime);
                break;
            case SceneMode.DUSK:
                MiddayFadeInOut(1, 0, BgChangeTime);
                DuskFadeInOut(0, 1, BgChangeTime);
                break;
        }
    }

    private void MiddayFadeInOut(float fFrom, float fTo, float fTime)
    {
        // Each tween is disabled and reset before its values change, so a fade already in progress
        // starts over with the new values.
        m_aMiddayBG.enabled = false;
        m_aMiddayBG.Reset();

        m_aMiddayFrame.enabled = false;
        m_aMiddayFrame.Reset();

        m_aMiddayBG.from = fFrom;
        m_aMiddayBG.to = fTo;
        m_aMiddayBG.duration = fTime;

        m_aMiddayFrame.from = fFrom;
        m_aMiddayFrame.to = fTo;
        // Example: with BgChangeTime 0.5 the frame fades over 0.8 seconds while the background
        // takes 0.5.
        m_aMiddayFrame.duration = fTime + 0.3f;

        m_aMiddayBG.enabled = true;
        m_aMiddayFrame.enabled = true;
    }

    private void DuskFadeInOut(float fFrom, float fTo, float fTime)
    {
        m_aDuskBG.enabled = false;
        m_aDuskBG.Reset();

        m_aDuskFrame.enabled = false;
        m_aDuskFrame.Reset();

        m_aDuskBG.from = fFrom;
        m_aDuskBG.to = fTo;
        m_aDuskBG.duration = fTime;

        m_aDuskFrame.from = fFrom;
        m_aDuskFrame.to = fTo;
        m_aDuskFrame.duration = fTime + 0.3f;

        m_aDuskBG.enabled = true;
        m_aDuskFrame.enabled = true;
    }

    private void ChangeWinSound(bool bIsFreeGame)
    {
        if (bIsFreeGame)
        {
            // The clip replaces the one on the shared win-line AudioSource, so later win-line
            // sounds use it until the next change.
            AudioSource BigWin = _BgmMgr.GetAudioSource(WinLineFreeID);
            MainGameAudioManager.Instance.Win_Line_Audio.clip = BigWin.clip;
        }
        else
        {
            AudioSource BigWin = _BgmMgr.GetAudioSource(WinLineNormalID);
            MainGameAudioManager.Instance.Win_Line_Audio.clip = BigWin.clip;
        }
        
    }
}

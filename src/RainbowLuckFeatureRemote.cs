/*
 * Plays a rainbow feature as a state machine driven by Update and two animation callbacks.
 * PlayShowTimeByResult queues the cells that get stars, starts the rainbow-symbol animation and
 * waits in SymbolShow. The symbol callback moves to Wait, then RainbowShow starts the rainbow run
 * and idles. The run's callback turns the starred cells into wilds, and StarChange and End each
 * wait on the timer before IsEnding turns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RainbowLuckFeatureRemote : FeatureRemote {

    private enum Status {
        Idle,
        SymbolShow,
        RainbowShow,
        StarChange,
        Wait,
        End,
    }
    public MainGameHostPlus m_MainGameHost;

    public FeatureRainbowSymbol m_RainbowSymAni;

    public bool m_bIsEnding = false;
    public override bool IsEnding {
        get { return m_bIsEnding; }
    }
    public FeatureRainbow m_Rainbow;
    public FeatureStarHandler m_StarHandler;

    public override bool NeedChangeResult {
        get { return true; }
    }

    public override bool NeedCheckResult {
        get { return true; }
    }

    public override bool IsHaveBGMusic
    {
        get
        {
            return false;
        }
    }

    private Status m_State = Status.Idle;
    /// <summary>
    /// Star cells are encoded as column + row*3, and the list is kept after the run so the star
    /// handler and OnRainbowRunFinished use the same cells.
    /// </summary>
    private Queue<int> m_StarShowQueue = new Queue<int>();

    private Timer m_Timer = new Timer();

    public override void StartFeature() {
        // Cleared here and set only in the End state, so the host sees the feature as running
        // until the whole sequence has played.
        m_bIsEnding = false;
    }

    public override void PlayPrepare() {
        
    }
    public override void PlayShowTimeByResult(int[,] iFeatureDataAry, int[] iResultAry) {
        MainGameAudioManager.PlayGeneralWinSoundEvent += PlayGeneralWinSoundEventDelegate;
        MainGameAudioManager.Instance.StopFreeSpinMusic();

        int count;
        //計算出現星星的位置
        m_StarShowQueue.Clear();
        // Every cell that is not -1 gets a star, column 4 included; cell [1,2], for example, is
        // queued as 1 + 2*3 = 7.
        for (count = 0; count < iFeatureDataAry.GetLength(0); count++) {
            for (int row = 0; row < iFeatureDataAry.GetLength(1); row++) {
                if (iFeatureDataAry[count, row] != -1) {
                    int starIndex = count + row * 3;
                    Debug.Log("star show index = " + starIndex);
                    m_StarShowQueue.Enqueue(starIndex);
                }
            }
        }

        //彩虹symbol
        for (count = 0; count < iFeatureDataAry.GetLength(0); count++) {
            // Each first index whose column 4 is not -1 plays the rainbow-symbol animation for
            // that index.
            if (iFeatureDataAry[count, 4] != -1) {
                m_RainbowSymAni.Play(count);
            }
        }
        // SymbolShow does nothing in Update; it ends only when OnRainbowSymbolFinished fires.
        m_State = Status.SymbolShow;
    }

    public override void PlayEnding() {
    }

    void Start() {
        // Plain assignment replaces any earlier callbacks; OnDestroy removes them again.
        m_Rainbow.RainbowRunFinishedDelegate = OnRainbowRunFinished;
        m_RainbowSymAni.PlayFinished = OnRainbowSymbolFinished;
        m_State = Status.Idle;
    }

    void OnDestroy() {
        m_Rainbow.RainbowRunFinishedDelegate -= OnRainbowRunFinished;
        m_RainbowSymAni.PlayFinished -= OnRainbowSymbolFinished;
        
        MainGameAudioManager.PlayGeneralWinSoundEvent -= PlayGeneralWinSoundEventDelegate;
    }

    private void OnRainbowSymbolFinished() {
        m_RainbowSymAni.Hide();
        m_State = Status.Wait;
        m_Timer.Reset();
    }

    private void OnRainbowRunFinished() {
        foreach (int starIndex in m_StarShowQueue) {
            // Decodes the queued index: 7 gives row 7/3 = 2 and count 7%3 + 1 = 2.
            int row = starIndex/3;
            int count = starIndex%3 + 1;
            m_MainGameHost.FeatureGameChangeSymbolToWild(row, count);
        }

        m_Rainbow.Reset();
        m_State = Status.StarChange;
        m_Timer.Reset();
    }

    void Update() {
        //Problem: GeneralBet_EndSpin event sometime lost when multi event sendout.
        if (!AudioManager.Instance.GetComponent<AudioSource>().isPlaying)
        {
            MainGameAudioManager.PlayGeneralWinSoundEvent -= PlayGeneralWinSoundEventDelegate;
        }
        switch (m_State) {
            case Status.SymbolShow:
                break;
            case Status.RainbowShow:
                if(AudioManager.Instance != null)
                {
                    AudioManager.Instance.PlaySound(1);
                }
                m_StarHandler.SetStandbyStar(m_StarShowQueue.ToArray());
                m_Rainbow.Play();
                // Stays idle until OnRainbowRunFinished moves on to StarChange.
                m_State = Status.Idle;
                break;
            case Status.Wait:
                if (m_Timer.IsAbove(1, true)) {
                    m_State = Status.RainbowShow;
                }
                break;

            case Status.StarChange:
                if (m_Timer.IsAbove(1, true)) {
                    if (AudioManager.Instance != null)
                    {
                    }
                    m_StarHandler.ResetAll();
                    m_State = Status.End;
                }
                break;
            case Status.End:
                if (m_Timer.IsAbove(1, true)) {
                    m_bIsEnding = true;
                    m_State = Status.Idle;
                }
                break;
            case Status.Idle:
                break;
        }
    }
    private void PlayGeneralWinSoundEventDelegate(object sender, System.EventArgs e)
    {
    }
}

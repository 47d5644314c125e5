/*
 * Runs a bonus round as a state machine that Update drives once per frame. Each state either does
 * one-time work on entry in SwitchState or polls in GameProcess until the wheels or a feature
 * finish. Delay parks the machine in DELAY with a state to resume, and SUSPEND waits for a server
 * reply. That reply arrives in ReceiveFeverNextLevelDelegate, fills the shared result, respin,
 * bingo and win fields, and resumes at INIT or STOP. A round runs INIT, BEGINANIM and COMMENT,
 * then repeats SPIN, STOP, an optional FEATURE, SHOWLINE and RESULT until the respins run out.
 * After that a result page is shown, and ClickMsgButton leads to END.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class G34_FeverGame : FeverGameBase {

    /// <summary>
    /// States from INIT to END are steps of the round; DELAY and SUSPEND are control states that
    /// hold the machine without advancing it.
    /// </summary>
    enum FeverState
    {
        NONE = -1,
        INIT,
        RECOVERY,
        COMMENT,
        BEGINANIM,
        SPIN,
        STOP,
        FEATURE,
        SHOWLINE,
        RESULT,
        END,

        // Control
        DELAY = 100,
        SUSPEND = 200,
    };

    enum ResultDataKey {
        NONE = -1,

        TOTAL_WIN = 1,
        BET = 2
    };

    /// <summary>
    /// Values of the "key" entry in each server data item; SetLevelData and SetRecoverData switch
    /// on them to choose which field the "value" entry fills.
    /// </summary>
    enum FeverDataKey {
        NONE = -1,

        WHEEL = 1,
        RESPINTIMES,
        BINGOLINE,
        WINS,
        TOTALWIN,
        FEATURE,
        ISBEGIN,
        TOTALSPIN
    };

    /// <summary>
    /// Values of "fever_id" in a server reply; GetServerDataByKind picks the parser by it, and an
    /// INIT reply restarts the intro instead of stopping the wheels.
    /// </summary>
    enum FeverDataKind {
        NONE = -1,
        LEVEL = 2,
        RECOVERY = 3,
        RESULT = 4,
        INIT = 5
    };

    /// <summary>
    /// The bonus grid is 5 by 5, and a grid index is group * 5 + position, so index 11 is group 2,
    /// position 1.
    /// </summary>
    const int cons_nWheelLength = 5;
    const int cons_nSymbolLength = 5;
    const int cons_nFeverWheel = 5;
    /// <summary>
    /// Minimum number of fever symbols in the checked block for CheckClientHaveFever to return
    /// true.
    /// </summary>
    const int cons_nQualifica = 3;

    /// <summary>
    /// Indexes of audio sources in _BgmManager whose clips ChangeWinSound copies into the win-line
    /// audio for bonus play and normal play.
    /// </summary>
    const int cons_WinLineFreeID = 5;
    const int cons_WinLineNormalID = 6;

    /// <summary>
    /// Expected fever symbol for each checked group; the scans read entries 0 to 2 for groups 2 to
    /// 4, so the array needs at least three entries.
    /// </summary>
    public int[]                         FeverSymbolID;

    public GameObject                    ___________;
    public MainGameHostPlus              _Host;
    public IMainGameHost                 _IMainGameHost;
    public AwardDisplayControl           _AwardDisplay;

    public G34_FeverBar                  _FeverGameBar;
    public GameObject                    _FeverBeginAnim;
    public GameObject                    _DarkScreenAnim;
    public List<GameObject>              _ScatterAnimAry = new List<GameObject>();

    public List<GameObject>              _ScatterSymbolAry = new List<GameObject>();

    public GameObject                    _BlackScreen;
    public ResultMsg                     _ResultPage;
    public BgmManager                    _BgmManager;

    /// <summary>
    /// Current state polled each frame, and the state Delay resumes once its time has passed.
    /// </summary>
    private FeverState                   m_nFeverState = FeverState.NONE;
    private FeverState                   m_nNextFeverState = FeverState.NONE;

    private float                        m_fLastTime;
    private float                        m_fDelay;
    private float                        m_fLastSyncMute;
    private bool                         _bIsEnding;      // control game state
    private bool                         _bIsStarted;

    private bool                         m_bIsNetMode;
    private UISprite                     m_feverAnimSprite;
    private UISpriteAnimationPlus        m_feverAnimPlus;
    private TweenAlpha                   m_feverAnimTWA;
    private TweenAlpha                   m_darkAnimTWA;

    /// <summary>
    /// Symbol ids for the whole grid, laid out as group * 5 + position; it is replaced by server
    /// data, local stops or the feature result.
    /// </summary>
    private int[]                        m_nResultAry;
    private int[]                        m_nShowLineIDAry;
    private int[,]                       m_nShowBingoAry;
    private int[,]                       m_nFeatureAry;
	/// <summary>
	/// Bingo data keyed 0, 1, 2. From the server, key 0 holds an int[] of line ids and key 1 an
	/// int[,] table. Locally, key 0 holds a line count, key 1 the table and key 2 the spin's win.
	/// </summary>
	private Dictionary<int,object>       m_nBingoLin = new Dictionary<int,object>();
    /// <summary>
    /// Grid indexes where fever symbols were found; StartFeverSymbolAnim turns them into scatter
    /// frame ids.
    /// </summary>
    private List<int>                    m_nFeverIndexAry = new List<int>();
    private double                       m_dWin;
    private double                       m_dTotalWin;
    private float                        m_fLineBet;
    /// <summary>
    /// Respins left. It stays -1 until the server sends RESPINTIMES or local play sets 3 in
    /// COMMENT.
    /// </summary>
    private int                          m_nRespin = -1;
    /// <summary>
    /// Spins counted for the result page; the server can overwrite it with TOTALSPIN, and END
    /// resets it.
    /// </summary>
    private int                          m_nAllSpinTimes;
    /// <summary>
    /// Set by the server; a value of 1 makes RESULT send the round back to INIT for another intro
    /// while respins remain.
    /// </summary>
    private int                          m_nIsBegin;

    /// <summary>
    /// Set on each SPIN and cleared at END; SHOWLINE skips the line display while it is false.
    /// </summary>
    private bool                         m_bIsRespin;
    private bool                         m_bIsClientCheckFever = true;

    /// <summary>
    /// Measures DELAY time and is reset each time a delay expires.
    /// </summary>
    private Timer                    m_timer = new Timer(); 

    /// <summary>
    /// True from END until EnterFeverGame or INIT clears it, so the host can tell when the round
    /// has finished.
    /// </summary>
    public override bool IsEnding {
        get { return _bIsEnding; }
    }

    public override bool IsClientCheckFever {
        get { return m_bIsClientCheckFever; }
    }

    /// <summary>
    /// Caches the components used to restart the intro and dark-screen animations; both objects
    /// must carry them or the later calls fail.
    /// </summary>
    void Awake ()
    {
        m_bIsNetMode        = GameManager.m_bIsNetworkMode;
        m_feverAnimSprite   = _FeverBeginAnim.GetComponent<UISprite> ();
        m_feverAnimPlus     = _FeverBeginAnim.GetComponent<UISpriteAnimationPlus> ();
        m_feverAnimTWA      = _FeverBeginAnim.GetComponent<TweenAlpha> ();
        m_darkAnimTWA       = _DarkScreenAnim.GetComponent<TweenAlpha> ();
        
        // Hides the result page until ShowResult opens it at the end of the round.
        if (_ResultPage != null)
        {
            _ResultPage.gameObject.SetActive (false);
        }
    }

    void Update ()
    {
        GameProcess (m_nFeverState);
    }

	/// <summary>
	/// Also detaches the server handler if the object is destroyed mid-round; END removes it too,
	/// and removing a handler that is absent does nothing for a C# event.
	/// </summary>
	void OnDestroy()
	{
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
	}

    //------------------------------------------ Fever Game Process    -----------------------------------------
    void GameProcess (FeverState nState)
    {
        // Only the polling states act here. INIT and BEGINANIM run once, because their Delay call
        // leaves the state at once; the states missing here work only on entry in SwitchState.
        switch (nState)
        {
        case FeverState.NONE:
            break;

        case FeverState.INIT:
            _bIsEnding = false;
            _BgmManager.PlayBgm ("FEVER_BeginSE");
            // Fills m_nFeverIndexAry before StartFeverSymbolAnim reads it, so these two calls must
            // stay in this order.
            CheckClientHaveFever (m_nResultAry);
			StartFeverSymbolAnim ();
            Delay (3.0f, FeverState.BEGINANIM);
            OpenTourSubWinObj(GameData.Instance.IsTournament);
            break;

        case FeverState.BEGINANIM:
            PlayBeginFeverAnim ();
            Delay (2.0f, FeverState.COMMENT);
            break;
        case FeverState.STOP:
            // Stays in STOP frame after frame until every wheel has stopped on the result set when
            // STOP was entered.
            if (!m_WheelControl.IsAllStop())
            {
                return;
            }

            // A feature in the result stops the spin music and runs the feature after 0.5 s;
            // otherwise lines are shown after 1 s.
            if (_Host.m_FeatureRemote.checkClientHaveFeature (m_nResultAry))
            {
                _BgmManager.StopBgm ("FEVER_SpinSE");
                Delay (0.5f, FeverState.FEATURE);
            }
            else
            {
                Delay (1.0f, FeverState.SHOWLINE);
            }

            break;
            
        case FeverState.FEATURE:
            // Waits each frame until the feature reports it has ended.
            if (!_Host.m_FeatureRemote.IsEnding)
            {
                return;
            }
            // Takes the feature's result array, so SHOWLINE and later states work on the symbols
            // as the feature left them.
            m_nResultAry = _Host.m_FeatureRemote.GetComponent<G34_FeatureRemote> ().ResultAry;
            Delay (0.5f, FeverState.SHOWLINE);
            _BgmManager.PlayBgm ("FEVER_SpinSE");
            break;

        case FeverState.END:
            break;

        case FeverState.DELAY:
            // Resumes the stored state once m_fDelay seconds have passed. The reset comes after
            // SwitchState, which may itself call Delay and set a new m_fDelay.
            if (m_timer.IsAbove (m_fDelay, true))
            {
                SwitchState (m_nNextFeverState);
                m_timer.Reset ();
            }
            break;
        case FeverState.SUSPEND:
            break; // do nothing when some case are suspended.
        }
    }

    void SwitchState (FeverState nState)
    {
        SwitchState (nState, true);
    }

    /// <summary>
    /// Sets the state first, so a Delay or nested SwitchState inside a case overrides it; then runs
    /// that state's one-time entry work.
    /// </summary>
    void SwitchState (FeverState nState, bool bSyncMusic)
    {
        SetFeverState (nState);
        switch (nState)
        {
        case FeverState.COMMENT:
            // Replays the intro object's alpha tween, lifts the dark screen and switches the
            // win-line clip to the bonus sound.
            FinshBeginFeverAnim ();
            ChangeWinSound (true);
            if (m_nFeverIndexAry.Count > 0)
            {
                // Clears the intro's fever positions so they do not pile up with positions found
                // when the round is extended.
                m_nFeverIndexAry.Clear ();
            }
            // In local play the round always gets 3 respins; in network mode m_nRespin keeps the
            // server's value.
            if (m_bIsClientCheckFever && !m_bIsNetMode)
            {
                m_nRespin = 3;
            }

            // Sets and shows the bar only when it is hidden, so a repeated COMMENT does not
            // redisplay it.
            if (!_FeverGameBar.IsDisplay)
            {
                _FeverGameBar.SetContent (m_nRespin.ToString ());
                _FeverGameBar.Display (true);
            }
            Delay (1.5f, FeverState.SPIN);
            break;

        case FeverState.SPIN:
            _BgmManager.StopBgm ("FEVER_BeginSE");

            m_WheelControl.SpinAll (WheelController.SpinSpeed.Fast, 
                Wheel.RotateDirection.Down);

            m_bIsRespin = true;
            _FeverGameBar.SetContent(m_nRespin.ToString());
            //-------------------------------
            if (m_bIsNetMode)
            {
                // Asks the server for the next level with fever id 0 and suspends.
                // ReceiveFeverNextLevelDelegate later resumes at STOP while the wheels keep
                // spinning.
                SendCmdNextLevel (0);
                SetFeverState (FeverState.SUSPEND);
            }
            else
            {   // For local test
                // Local play counts down here: starting from 3, the third spin leaves 0, and
                // RESULT then shows the result page.
                m_nRespin--;
                FakeServerSendNextLevel ();
                Delay (1.0f, FeverState.STOP);
                m_nAllSpinTimes++;
            }
            
            // Starts the spin music only if it is not already playing, so back-to-back spins do
            // not restart it.
            if (!_BgmManager.IsPlaying ("FEVER_SpinSE"))
            {
                _BgmManager.PlayBgm ("FEVER_SpinSE");
            }
            break;

        case FeverState.STOP:
            // Starts stopping the wheels on the current result; GameProcess then waits in STOP
            // until all of them have stopped.
            m_WheelControl.StopAll (m_nResultAry, 
                WheelController.StopMode.Faster);

            _Host.m_FeatureRemote.IsMainControlBack = true;
            break;

        case FeverState.FEATURE:
            // Feature start show content.
            _Host.m_FeatureRemote.GetComponent<G34_FeatureRemote> ().IsFeverControl = true;
            _Host.m_FeatureRemote.PlayShowTimeByResult (m_nFeatureAry, m_nResultAry);
            _Host.m_FeatureRemote.StartFeature ();
            break;

        case FeverState.SHOWLINE:
            // Bingo check without use feature.
            if (!m_bIsNetMode)
            {
                // Local play computes bingo lines from the result; in network mode m_nBingoLin
                // already holds what SetLevelData read.
                m_nBingoLin = GetBingoAndWinNum (m_nResultAry);
            }

            // With no respin flagged or no bingo data there is nothing to draw, so the round goes
            // to RESULT after 0.5 s.
            if (!m_bIsRespin || m_nBingoLin == null)
            {
                _Host.m_FeatureRemote.GetComponent<G34_FeatureRemote> ().IsFeverControl = false;
                Delay (0.5f, FeverState.RESULT);
                return;
            }

            if (m_bIsNetMode)
            {
                // Server data already carries the line ids and the table, and m_dTotalWin came
                // from TOTALWIN, so the total is not added to here.
                m_nShowLineIDAry    = m_nBingoLin [0] as int [] ;
                m_nShowBingoAry     = m_nBingoLin [1] as int [,] ;
            }
            else
            {
                // The local total is kept here: for example, wins of 2.0 and 3.5 on two spins give
                // a total of 5.5. Key 0 gives how many line ids GetLineShowArray collects.
                m_dWin              = (double)m_nBingoLin [2];
                m_dTotalWin         += m_dWin;
                m_nShowBingoAry     = m_nBingoLin [1] as int [,];
                m_nShowLineIDAry    = GetLineShowArray ((int)m_nBingoLin [0], m_nShowBingoAry);
            }

            // Loads the award display with the lines and symbols, writes the total and plays the
            // award sequence once, then moves to RESULT after 3 s.
            SetBingoLineArray (m_nShowLineIDAry, m_nShowBingoAry);
            SetWinNum (m_dTotalWin);
            ShowBingoAndWinNum (m_dTotalWin);
            _Host.m_FeatureRemote.GetComponent<G34_FeatureRemote> ().IsFeverControl = false;
            Delay (3.0f, FeverState.RESULT);
            break;

        case FeverState.RESULT:
            // Ends the line display before deciding between the next spin and the result page.
            StopShowBingo ();
            if (m_nRespin <= 0)
            {
                _FeverGameBar.Display (false);
            }
            if (m_nRespin > 0)
            {	
		        // With m_nIsBegin at 1, GetFeverIndex collects the fever positions for a new
		        // intro. SwitchState(INIT) has no entry work, so the intro music starts on the
		        // next Update, after the spin music below has stopped.
		        if (m_nIsBegin == 1)
		        {
                    // fever extend.
                    GetFeverIndex (m_nResultAry);
                    SwitchState (FeverState.INIT);
                    _BgmManager.StopBgm ("FEVER_SpinSE");
		        }
                else
                {
                    SwitchState (FeverState.SPIN);
                }
            }
            else
            {
                _BgmManager.StopBgm ("FEVER_SpinSE");
                // Opens the result page; the round waits there until ClickMsgButton calls Delay
                // toward END.
                ShowResult ();
            }

            break;

        case FeverState.END:
            // Restores the normal win-line sound and clears round totals and data. It also
            // detaches the server handler, which EnterFeverGame attaches again on the next entry.
            ChangeWinSound (false);
            m_bIsRespin = false;
            _bIsEnding = true;
            m_dTotalWin = 0.0;
            m_nAllSpinTimes = 0;
            GameReset ();
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;

            if (GameData.Instance.IsTournament)
            {
                // Tournament WinScore to Zero
                SetTourSubWinScoreToZero();
                OpenTourSubWinObj(false);
            }

            // Going to NONE stops all per-frame processing until EnterFeverGame runs again.
            SwitchState (FeverState.NONE);
			break;

        case FeverState.RECOVERY:
            // Recovery ui related
            m_WheelControl.ChangeWheelSymbol (m_nResultAry,
                cons_nWheelLength, cons_nSymbolLength);

            _FeverGameBar.SetContent (m_nRespin.ToString ());
            _FeverGameBar.Display (true);

            // Sound
            ChangeWinSound (true);

            // tour
            OpenTourSubWinObj(GameData.Instance.IsTournament);

            // direct print out win num.
            SetWinNum (m_dTotalWin);
            Delay (2.0f, FeverState.SPIN); //  go spin to get next level at once.
            break;
        };
    }

    void SetFeverState (FeverState nState)
    {
        m_nFeverState = nState;
    }

    /// <summary>
    /// Delay(3.0f, BEGINANIM) stores BEGINANIM and a 3 s wait and enters DELAY; GameProcess later
    /// calls SwitchState(BEGINANIM).
    /// </summary>
    void Delay (float fTime, FeverState nNextState)
    {
        m_nNextFeverState = nNextState;
        m_fDelay = fTime;
        SwitchState (FeverState.DELAY, false);
    }

    //----------------------------------------- Button Function   -----------------------------------------

    public void ClickMsgButton ()
    {
        // Closes the result page and dark overlay, then finishes the round after 0.5 s.
        _BlackScreen.SetActive (false);
        _ResultPage.gameObject.SetActive (false);
        Delay(0.5f, FeverState.END);
    }

    //Tournament WinScore  Control
    private void OpenTourSubWinObj(bool bEnable)
    {
        // Each tournament helper does nothing when no TourSceneManager instance exists.
        if(TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
        }
    }

    private void SetTourSubWinScore(double dScore)
    {
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.SetTourSubWinScore(dScore);
        }
    }

    private void SetTourSubWinScoreToZero()
    {
        if(TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.SetTourSubWinScoreToZero();
        }
    }

    //----------------------------------------- File Function     -----------------------------------------

    void StartFeverSymbolAnim ()
    {
        // With no fever positions found, the scatter frames are left alone.
        if (m_nFeverIndexAry.Count <= 0)
        {
            return;
        }

		int[] feverFrame = new int[m_nFeverIndexAry.Count];
		for (int i = 0; i < m_nFeverIndexAry.Count; i++)
        {
			int scatterID = ConvertFeverScatter(m_nFeverIndexAry[i]);
			// Frame ids come from ConvertScatterFrame; the positions in rows 2 to 4 map to frames
			// 6 to 14.
			feverFrame[i] = ConvertScatterFrame(m_nFeverIndexAry[i]);
        }

		// Shows scatter frames once without line frames or looping, for the 3 s before BEGINANIM.
		m_AwardControl.ScatterFrameID = feverFrame;
        m_AwardControl.showScatterFrames = true;
        m_AwardControl.showLineAwardFrames = false;
        m_AwardControl.loopShowAward = false;

        m_AwardControl.StartScatterDisplaySequence ();
    }

    void PlayBeginFeverAnim ()
    {
        // Disabling, resetting and re-enabling replays the intro sprite animation from its first
        // frame.
        m_feverAnimPlus.enabled = false;
        m_feverAnimPlus.Reset ();
        m_feverAnimPlus.enabled = true;

        m_feverAnimSprite.enabled = true;
        m_feverAnimSprite.alpha = 1.0f;

        DisplayBlackScreen ();
        // Stops the scatter frames once the intro animation covers the screen.
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.StopScatterDisplaySequence ();
    }

    void FinshBeginFeverAnim ()
    {
        // Replays the intro object's alpha tween with the from and to values set on the component.
        m_feverAnimTWA.enabled = false;
        m_feverAnimTWA.Reset ();
        m_feverAnimTWA.enabled = true;

        HideBlackScreen ();
    }

    private void StopShowBingo ()
    {
        // Writes the final total before stopping the award display, so the shown win matches
        // m_dTotalWin.
        SetWinNum (m_dTotalWin);
        m_AwardControl.StopAwardDisplaySequence();
    }

    private void SetWinNum (double dMoney)
    {
        // In a tournament the win goes to the tournament score instead of GameData.WinNum; the win
        // display is refreshed either way.
        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScore (dMoney);
        }
        else
        {
            GameData.Instance.WinNum = dMoney;
        }
        m_AwardControl.UpdateWinNumbers (true, false);
    }

    private void ShowBingoAndWinNum (double dWinNum)
    {
        // A negative win skips the award display.
        if (dWinNum < 0)
        {
            return;
        }

        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScore (dWinNum);
        }

        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.showLineAwardFrames = false;

        m_AwardControl.StartAwardDisplaySequence();
    }

    /// <summary>
    /// Fades the dark overlay from 0 to 0.7 alpha; HideBlackScreen runs the reverse fade from 0.7
    /// to 0.
    /// </summary>
    private void DisplayBlackScreen ()
    {
        m_darkAnimTWA.enabled = false;
        m_darkAnimTWA.Reset ();
        m_darkAnimTWA.from = 0.0f;
        m_darkAnimTWA.to = 0.7f;
        m_darkAnimTWA.enabled = true;
    }

    private void HideBlackScreen ()
    {
        m_darkAnimTWA.enabled = false;
        m_darkAnimTWA.Reset ();
        m_darkAnimTWA.from = 0.7f;
        m_darkAnimTWA.to = 0.0f;
        m_darkAnimTWA.enabled = true;
    }

    private void ShowResult ()
    {
        // Shows the spin count and total win on the result page over the dark overlay, with the
        // result music.
        _ResultPage.setFreeGameMsg (m_nAllSpinTimes, m_dTotalWin);
        _BlackScreen.SetActive (true);
        _ResultPage.gameObject.SetActive (true);
        _BgmManager.PlayBgm ("FEVER_ResultSE");
    }

    private void ChangeWinSound (bool bIsFreeSpin)
    {
        // Copies the fever or normal win-line clip into the shared win-line audio, depending on
        // the flag.
        if (bIsFreeSpin)
        {
            AudioSource nAudioSource = _BgmManager.GetAudioSource (cons_WinLineFreeID);
            MainGameAudioManager.Instance.Win_Line_Audio.clip = nAudioSource.clip;
        }
        else
        {
            AudioSource nAudioSource = _BgmManager.GetAudioSource (cons_WinLineNormalID);
            MainGameAudioManager.Instance.Win_Line_Audio.clip = nAudioSource.clip;
        }
    }

    /// <summary>
    /// Maps a grid index in groups 2 to 4 and positions 1 to 3 to 0 to 8, as (position - 1) +
    /// (group - 2) * 3; for example, index 23 gives 2 + 6 = 8.
    /// </summary>
    int ConvertFeverScatter(int nIndex)
    {
		int nScatterID = (nIndex % 5) - 1;
		nScatterID += ( (nIndex / 5) - 2) * 3;
		return nScatterID;
    }

	/// <summary>
	/// Gives 3 * group + position - 1. For example, index 11 gives 11 - (2 * 2 + 1) = 6, and index
	/// 23 gives 23 - (4 * 2 + 1) = 14.
	/// </summary>
	int ConvertScatterFrame(int nIndex)
	{
		int nScatterFrameID = (nIndex / 5) * 2 + 1;
		nScatterFrameID = nIndex - nScatterFrameID;
		return nScatterFrameID;
	}

    //----------------------------------------- Control Function  -----------------------------------------
    public override bool CheckClientHaveFever (int [] nResultAry)
    {
        // Scans the 3 by 3 block of groups 2 to 4 and positions 1 to 3, comparing group g with
        // FeverSymbolID[g - 2]. Matches are appended to m_nFeverIndexAry, which is not cleared
        // here.
        int FeverIndex = 0;
        int nQ = 0;

        for (int i = 2; i < 5; i ++)
        {
            for (int j = 1; j < 4; j ++)
            {
                int nIndex = i * 5 + j;
                if (nResultAry [nIndex] == FeverSymbolID[FeverIndex])
                {
                    m_nFeverIndexAry.Add (nIndex);
                    nQ ++;
                }
            }
            FeverIndex ++;
        }

        // For example, matches at indexes 11, 17 and 23 give nQ = 3, which meets the threshold.
        if (nQ >= cons_nQualifica)
        {
            return true;
        }
        return false;
    }

    public override int [] GetClientAssignFeverData ()
    {
        // Fixed 25-symbol grid that local play uses in place of a server level.
        int [] nAry =  { 1 , 18,11,17,1 , 11,10,12,11,10 , 14,12,4,17,11 ,18,13,10,5,12 , 1,6,17,15,1};
        return nAry;
    }

    private int [] GetLineShowArray (int showCount, int [,] checkArray)
    {
        int [] nLineAry = new int [showCount];
        int showIndex = 0;
        for (int i = 0; i < m_AwardControl.Lines.Length; i ++)
        {
            if (checkArray [i, 0] != -1)
            {
                if (showIndex < showCount)
                {
                    nLineAry [showIndex] = i;
                    showIndex ++;
                    bool [] bAry = m_AwardControl.GetAwardFrameMatchList (i);
                    if (bAry != null)
                    {
                        for (int j = 0; j < bAry.Length; j ++)
                        {
                            if (checkArray [i, j] != -1)
                            {
                                bAry [j] = true;
                            }
                            else
                            {
                                bAry [j] = false;
                            }
                        }
                    }
                }
            }
        }
        return nLineAry;
    }

    private void SetBingoLineArray (int [] nShowLineAry, int [,] nCheckAry)
    {
        m_AwardControl.AwardLineIDAry = nShowLineAry;

        // Transposes the flat result into [position, group] order; for example, index 7 lands at
        // [2, 1].
        int [,] nFeverResultArray = new int [cons_nFeverWheel, cons_nFeverWheel];
        for (int i = 0; i < m_nResultAry.Length; i ++)
        {
            int Y = i / cons_nFeverWheel;
            int X = i % cons_nFeverWheel;
            nFeverResultArray [X,Y] = m_nResultAry [i];
        }
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID (nShowLineAry, nFeverResultArray, nCheckAry, null, null, cons_nFeverWheel);
    }


	/// <summary>
	/// For Local Sever
	/// </summary>
	private void FakeServerSendNextLevel()
	{
		// Local play takes the stop symbols from GameData instead of a server level.
		m_nResultAry = GameData.Instance.getStopReelSymbol();
	}

    private Dictionary<int,object> GetBingoAndWinNum (int [] nResultAry)
    {
        // Computes the bingo line data for the 5 by 5 grid, in the same layout that SHOWLINE reads
        // for local play.
        return GameData.Instance.GetBingoLineData (nResultAry, iFeverID, cons_nFeverWheel, cons_nFeverWheel);
    }
    
    /// <summary>
    /// Same block scan as CheckClientHaveFever, using cons_nFeverWheel for the bounds, but it only
    /// collects positions without counting them.
    /// </summary>
    void GetFeverIndex (int [] nResultAry)
    {
        int FeverIndex = 0;
        
        for (int i = 2; i < cons_nFeverWheel; i ++)
        {
            for (int j = 1; j < cons_nFeverWheel - 1; j ++)
            {
                int nIndex = i * cons_nFeverWheel + j;
                if (nResultAry [nIndex] == FeverSymbolID[FeverIndex])
                {
                    m_nFeverIndexAry.Add (nIndex);
                }
            }
            FeverIndex ++;
        }
    }

	/// <summary>
	/// Clears the per-round data so the next round starts from server or local data alone.
	/// </summary>
	private void GameReset()
	{
		if (m_nFeverIndexAry != null) { m_nFeverIndexAry.Clear(); }
		if (m_nBingoLin != null) { m_nBingoLin.Clear (); }
		m_nShowBingoAry = null;
		m_nShowLineIDAry = null;
		m_nResultAry = null;
	}

    //----------------------------------------- Net Function      -----------------------------------------
    public override void EnterFeverGame (IDictionary dataDic)
    {
        // Attaches the reply handler before any request is sent, so the reply to SendCmdNextLevel
        // has a receiver.
        _bIsEnding = false;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;
        GameReset ();

        if (m_bIsNetMode)
        {
            // if enter this game, and has recovery data?
            if (dataDic != null && dataDic.Count > 0)
            {
                // Recovery restores the wheels, total and respins, and RECOVERY then spins to ask
                // for the next level.
                RecoverGame (dataDic);
                SwitchState (FeverState.RECOVERY);
            }
            else
            {
                //-- Enter fever but no server create recovery data, so need resend fever id get data.
                SendCmdNextLevel (-1);
                SwitchState (FeverState.SUSPEND);
            }
        }
        else
        {
            // Local play starts from the fixed grid and goes straight to INIT.
            m_nResultAry = GetClientAssignFeverData ();
            SwitchState (FeverState.INIT);
        }
    }

    void ReceiveFeverNextLevelDelegate (object sender, EventArgs e)
    {
        // Expects the reply data to carry a "fever_map" list of key/value items and a "fever_id"
        // kind.
        NetworkConnt.ReceiveFeverNextLevelArgs nArgs = e as NetworkConnt.ReceiveFeverNextLevelArgs;

        IList nList = (IList)nArgs.m_FeverData ["fever_map"];
        if (nList != null)
        {
            int nFeverID = Convert.ToInt16(nArgs.m_FeverData ["fever_id"]);
            GetServerDataByKind (nFeverID, nList);
            Debug.Log("This receiveData respin: " + m_nRespin, Debug.PrintLevel.all);

            // An INIT reply plays the intro after 1.5 s. Any other kind comes after a SPIN, so the
            // spinning wheels stop on the new result after 1 s.
            if (nFeverID == (int)FeverDataKind.INIT)
            {
                Delay (1.5f, FeverState.INIT);
            }
            else
            {
                Delay (1.0f, FeverState.STOP);
            }
        }
        else
        {
            // Without a "fever_map" the state is not changed, so the round stays in SUSPEND.
            Debug.LogError ("FeverData error");
        }
    }

    private void RecoverGame (IDictionary dicData)
    {
        IList nList = (IList)dicData ["fever_map"];
        // With an empty list the fields keep their GameReset values, and EnterFeverGame still
        // enters RECOVERY.
        if (nList == null || nList.Count <= 0)
        {
            Debug.Log (" ===== No define recovery data can use!!!!", Debug.PrintLevel.all);
            return;
        }

        SetRecoverData (nList);
    }

    private void SendCmdNextLevel (int feverID)
    {
        // For Tournament
        if (GameData.Instance.IsTournament)
        {
            NetworkConnt.Instance.sendTourFeverGameNextLevel(feverID, PlayerData.Instance.m_iTicketSerialID);
        }
        else
        {
            NetworkConnt.Instance.sendFeverGameNextLevel(feverID);
        }
    }

    private void GetServerDataByKind (int nDataKind, IList lData)
    {
        // LEVEL, RESULT and INIT all go through SetLevelData; RECOVERY reads only the three
        // recovery keys. Any other kind is logged and ignored.
        switch ((FeverDataKind) nDataKind)
        {
        case FeverDataKind.LEVEL:
            SetLevelData (lData);
            break;
        case FeverDataKind.RECOVERY:
            SetRecoverData (lData);
            break;
        case FeverDataKind.RESULT:
            SetLevelData (lData);
            break;
        case FeverDataKind.INIT:
            SetLevelData (lData);
            break;
        default:
            Debug.LogError ("* This FeverDataKind type not define!!!");
            break;
        }

    }
   
    private void SetLevelData (IList lData)
    {
        // Each item holds "key" and "value". Unknown keys are ignored, and a later item with the
        // same key overwrites an earlier one.
        foreach (IDictionary dicData in lData)
        {
            int nKey = Convert.ToInt32 (dicData ["key"]);
            switch ((FeverDataKey)nKey)
            {
            case FeverDataKey.WHEEL:
                m_nResultAry = FeverData.Instance.GetWheelDataToArray ((IList)dicData ["value"]);
                break;

            case FeverDataKey.RESPINTIMES:
                m_nRespin = Convert.ToInt16 (dicData ["value"]);
                break;

            case FeverDataKey.BINGOLINE:
                m_nBingoLin = FeverData.Instance.GetBingoLineArray ((IList)dicData ["value"]);
                break;

            case FeverDataKey.WINS:
                m_dWin = Convert.ToDouble (dicData ["value"]);
                break;

            case FeverDataKey.TOTALWIN:
                m_dTotalWin = Convert.ToDouble (dicData ["value"]);
                break;

            case FeverDataKey.FEATURE:
                // Feature data is read into a 3 by 5 array for PlayShowTimeByResult.
                m_nFeatureAry = FeverData.Instance.GetFeatureDataToArray ((IList) dicData ["value"], 3, 5);
                break;

            case FeverDataKey.ISBEGIN:
                m_nIsBegin = Convert.ToInt16 (dicData ["value"]);
                break;

            case FeverDataKey.TOTALSPIN:
                m_nAllSpinTimes = Convert.ToInt16 (dicData ["value"]);
                break;
            }
        }
    }

    /// <summary>
    /// Reads only the wheel symbols, total win and respins left; all other keys are ignored.
    /// </summary>
    private void SetRecoverData (IList lData)
    {
         foreach (IDictionary dicData in lData)
         {
            int nKey = Convert.ToInt32 (dicData ["key"]);
            switch ((FeverDataKey)nKey)
            {
            case FeverDataKey.WHEEL:
                m_nResultAry = FeverData.Instance.GetWheelDataToArray ((IList)dicData ["value"]);
                break;

            case FeverDataKey.TOTALWIN:
                m_dTotalWin = Convert.ToDouble (dicData ["value"]);
                break;

            case FeverDataKey.RESPINTIMES:
                m_nRespin = Convert.ToInt16 (dicData ["value"]);
                break;
            }
        }
    }
}

/*
 * Drives a two-sided contest header by holding the player's and the opponent's scores, spins left
 * and time left, and pushing them into two score counters, a fighting bar, win particles, one
 * game-state panel per side and an opponent feature banner. The player's score arrives in two
 * stages: SetMyTopBarData or SyncMyScore stores it in m_fPlayerCurrentScore, and UpdateMyScore
 * copies it into the displayed m_fPlayerTargetScore. That copy happens at once in SetMyTopBarData,
 * after win animations finish via the win-number event, or on ForceUpdateWinNumberEvent. Opponent
 * data flows through SetOpponentTopBarData and FinishRound into UpdateOppoTopBar, which stops
 * refreshing once m_bFinishRound is set.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BattleTournament
{
    public class BattleTourContestTopBarCtrl : MonoBehaviour
    {
        // Component
        public BattleTourContestTopBarScore m_MyScore;
        public BattleTourContestTopBarScore m_OppoScore;
        public BattleTourContestTopBarFightingBar m_FightingBar;

        public BattleTourContestTopBarGameState m_LGameState;
        public BattleTourContestTopBarGameState m_RGameState;
        public BattleTourContestTopBarFeatureState m_OppoFeatureState;

        public GameObject m_LWinParticle;
        public GameObject m_RWinParticle;

        public UIAnchor m_Anchor;

        public BattleTourContestTopBarAnima[] m_TopBarAnima;

        public GameObject m_PKShieldObj;

        public UILabel m_RoundLabel;
        public GameObject m_RoundLightUI;
        public GameObject m_Round1to9AniGO;
        public GameObject m_RoundFinalAniGO;

        public AudioManager m_AudioMgr;
        /// <summary>
        /// Values are cast to int and passed as clip indices to m_AudioMgr.PlaySound.
        /// </summary>
        enum Sound { WELCOME = 11, STRAT = 24, FIREMOVE = 4, OTHER_SCORE_COUNT = 10, ROUND1 = 14, ROUND2 = 15, ROUND3 = 16, ROUND4 = 17, ROUND5 = 18, ROUND6 = 19,
           ROUND7 = 20, ROUND8 = 21, ROUND9 = 22, ROUND10 = 23 };

        // Parameter
        enum WhoWin { TIE, PLAYER, OPPONENT };
        [Header("Parameter Settings")]
        public float m_TopYPosition;
        /// <summary>
        /// SetOppoFeatureState calls SetFeatureSign only when the mapped sign differs from this
        /// value, so repeated opponent updates with the same win status do not restart the banner.
        /// </summary>
        private FeatureSignType m_LastFeatureWinState;
        /// <summary>
        /// The leader from the last SetWinParticle call; a change of leader plays the FIREMOVE
        /// sound.
        /// </summary>
        private WhoWin m_WhoWin;

        // Score data
        private float m_fPlayerTargetScore, m_fPlayerCurrentScore, m_fOpponentScore;
        /// <summary>
        /// A value of -1 means not given, and SetMyTopBarData skips negative time and spin values.
        /// </summary>
        private int m_iPlayerLeftSpin, m_iOpponentLeftSpin, m_iPlayerLeftTime, m_iOpponentLeftTime;
        /// <summary>
        /// In SetOppoFeatureState, win status 1, 2 and 3 select the big, mega and super win signs,
        /// and game status 1 shows the free-game sign.
        /// </summary>
        private int m_iOpponentGameStatus, m_iOpponentWinStatus;
        /// <summary>
        /// Handle of the pending CheckWinShowFinishCoroutine, kept so a newer event or a forced
        /// update can stop it.
        /// </summary>
        private Coroutine m_WaitAndUpdateScoreCoroutine;

        private int m_iRoundNum;
        /// <summary>
        /// Set from opponent_done in FinishRound; while true, UpdateOppoTopBar skips every opponent
        /// refresh.
        /// </summary>
        private bool m_bFinishRound;
        /// <summary>
        /// These flags guard first-call-only work: setting name, picture and flag, resetting the
        /// score label, and the welcome sound.
        /// </summary>
        private bool m_bIsInitPlayerData, m_bIsInitOppoData;

        public bool IsInitPlayerData { get { return m_bIsInitPlayerData; } }
        public bool IsInitOppoData { get { return m_bIsInitOppoData; } }

        void OnDestroy()
        {
            // UpdateWinNumberEvent is reached through the type name, so it outlives this component
            // and must drop this handler here.
            AwardDisplayControl.UpdateWinNumberEvent -= UpdateWinNumberInterface;
            m_WaitAndUpdateScoreCoroutine = null;
        }

        // Use this for initialization
        public void Start()
        {
            m_fPlayerTargetScore = 0;
            m_fOpponentScore = 0;

            m_iPlayerLeftSpin = -1;
            m_iOpponentLeftSpin = -1;

            m_iOpponentGameStatus = -1;
            m_iOpponentWinStatus = -1;

            m_bFinishRound = false;

            m_LWinParticle.SetActive(false);
            m_RWinParticle.SetActive(false);

            m_PKShieldObj.SetActive(false);

            // Only y is replaced; x and z of the local position are kept.
            Vector3 _singleTransform = this.transform.localPosition;
            _singleTransform.y = m_TopYPosition;
            this.transform.localPosition = _singleTransform;

            // Hands this bar to the tournament controller, so BattleTourCtrl.Instance must exist
            // by the time Start runs.
            BattleTourCtrl.Instance.StartGame(this);

            m_WaitAndUpdateScoreCoroutine = null;

            m_Anchor.enabled = true;

            m_LastFeatureWinState = FeatureSignType.NONE;
            m_WhoWin = WhoWin.TIE;
        }

        /// <summary>
        /// Restarts the wait on each event, so a burst of events leads to one score update from the
        /// latest one.
        /// </summary>
        private void UpdateWinNumberInterface(object sender, EventArgs e)
        {            
            if (m_WaitAndUpdateScoreCoroutine != null) {
                StopCoroutine(m_WaitAndUpdateScoreCoroutine);                
            }
            m_WaitAndUpdateScoreCoroutine = StartCoroutine(CheckWinShowFinishCoroutine(0.6f));
        }

        public void ForceUpdateWinNumberEvent()
        {
            if (m_WaitAndUpdateScoreCoroutine != null) {
                StopCoroutine(m_WaitAndUpdateScoreCoroutine);
            }
            UpdateMyScore();
        }

        public void ForceUpdateSpinTimes()
        {
            SetMyLeftSpin(m_iPlayerLeftSpin);
        }

        /// <summary>
        /// Waits waitTime, then checks every 0.5 s until the award win effect has stopped and the
        /// win-number animation is finished, and then applies the stored score. If no award
        /// controller is present, the score is applied on the first check. The loop still waits one
        /// more 0.5 s before it ends.
        /// </summary>
        IEnumerator CheckWinShowFinishCoroutine(float waitTime)
        {            
            bool bIsUpdateFinished = false;
            yield return new WaitForSeconds(waitTime);
            while (!bIsUpdateFinished) {
                if (NewAwardProcessCtrl.Instance != null && NewAwardProcessCtrl.Instance.m_AwardController != null) {
                    if (!NewAwardProcessCtrl.Instance.IsWinEffectPlaying() && NewAwardProcessCtrl.Instance.m_AwardController.WinNumber.IsFinishAnim) {
                        UpdateMyScore();
                        bIsUpdateFinished = true;
                    }
                } else {
                    UpdateMyScore();
                    bIsUpdateFinished = true;
                }
                yield return new WaitForSeconds(0.5f);            
            }
        }

        /// <summary>
        /// Round 10 is treated as the final round: it shows the final animation and a wider,
        /// flatter light (1.3 by 0.9), while rounds below 10 use a uniform 1.1. The round number is
        /// also the sprite index for the light and is passed to each top-bar animation.
        /// </summary>
        public void SetRound(int _roundNum)
        {   
            m_RoundLabel.text = _roundNum.ToString();
            m_RoundLightUI.GetComponent<NGUISpriteChange>().ChangeSprite(_roundNum);

            if (_roundNum < 10)
            {
                m_RoundLightUI.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            }
            else
            {
                m_RoundLightUI.transform.localScale = new Vector3(1.3f, 0.9f, 1f);
            }

            foreach (BattleTourContestTopBarAnima _topBarAnima in m_TopBarAnima)
            {
                _topBarAnima.SetInit(_roundNum);
            }

            if (_roundNum == 10)
            {
                m_Round1to9AniGO.SetActive(false);
                m_RoundFinalAniGO.SetActive(true);
            }
            else
            {
                m_Round1to9AniGO.SetActive(true);
                m_RoundFinalAniGO.SetActive(false);
            }
        }

        /// <summary>
        /// Every call replaces the opponent's score, statuses, time and spins. Name, picture and
        /// flag are set only on the first call.
        /// </summary>
        public void SetOpponentTopBarData(string _name, string _country, float _winScore, int _gameStatus, int _winStatus,
                                                int _leftTime = -1, int _leftSpin = -1, string _fbID = "")
        {
            m_fOpponentScore = _winScore;

            m_iOpponentGameStatus = _gameStatus;
            m_iOpponentWinStatus = _winStatus;

            m_iOpponentLeftTime = _leftTime;
            // Unlike the player path, the time is forwarded even when it is the default -1.
            UpdateOppoTopBarTime(m_iOpponentLeftTime);

            if (!m_bIsInitOppoData)
            {
                UpdateOppoInfo(_name, _fbID, _country);
            }

            m_iOpponentLeftSpin = _leftSpin;
            // The values above are stored even when UpdateOppoTopBar skips showing them because
            // the round has finished.
            UpdateOppoTopBar();

            m_bIsInitOppoData = true;
        }

        /// <summary>
        /// Also subscribes to the win-number event on every call, keeping a single
        /// handler.
        /// </summary>
        public void SetMyTopBarData(string _name, string _country, float _winScore, int _leftTime = -1, int _leftSpin = -1, string _fbID = "")
        {
            m_fPlayerCurrentScore = _winScore;
            // Does nothing when the new score equals the one already displayed.
            UpdateMyScore();

            // Left Time
            if (_leftTime >= 0)
            {
                m_iPlayerLeftTime = _leftTime;
                UpdateMyScoreTime(m_iPlayerLeftTime);
            }

            // Left Spin
            if (_leftSpin >= 0)
            {
                m_iPlayerLeftSpin = _leftSpin;
                SetMyLeftSpin(m_iPlayerLeftSpin);
            }

            if (!m_bIsInitPlayerData)
            {
                UpdateMyInfo(_name, _fbID, _country);
                // The welcome sound plays only on the first call.
                m_AudioMgr.PlaySound((int)Sound.WELCOME);
            }

            AwardDisplayControl.UpdateWinNumberEvent -= UpdateWinNumberInterface;
            AwardDisplayControl.UpdateWinNumberEvent += UpdateWinNumberInterface;
            m_bIsInitPlayerData = true;
        }

        public void SyncMyScore(float _score)
        {
            m_fPlayerCurrentScore = _score;
        }

        /// <summary>
        /// A new time is accepted only when a positive time is stored and the new one is more than
        /// 5 s lower. For example, with 120 stored, 118 is ignored and the panel's own countdown
        /// keeps running, while 110 is applied. Spins are pushed to the panel even when the input
        /// is negative; the last stored count is used then.
        /// </summary>
        public void SetMyLeftTimeAndSpinTimes(float _leftTime, float _spinTimes)
        {
            int _timeNum = (int)_leftTime;
            int _spinNum = (int)_spinTimes;

            // Left Time
            if (_timeNum >= 0 && m_iPlayerLeftTime > 0 && m_iPlayerLeftTime-_timeNum > 5)
            {
                m_iPlayerLeftTime = _timeNum;
                UpdateMyScoreTime(m_iPlayerLeftTime);
            }

            // Left Spin
            if (_spinNum >= 0)
            {
                m_iPlayerLeftSpin = _spinNum;
            }

            SetMyLeftSpin(m_iPlayerLeftSpin);
        }

        public bool IsPlayerDoneSpining()
        {
            return m_LGameState.IsDoneSpining();
        }

        public bool IsOpponentDoneSpining()
        {
            return m_RGameState.IsDoneSpining();
        }

        public void SetMyLeftTimesUpCallback(BattleTourContestTopBarGameState.TimesUpDelegate _delegate)
        {
            m_LGameState.SetTimesUpDelegate(_delegate);
        }

        public void ClickBackToLobbyBtn()
        {
            if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.ToPKLobby();
            }
        }

        /// <summary>
        /// The server's player_score goes straight into the displayed target without SetMyScore, so
        /// the counter is not started here, and the player panel is marked done. Opponent values
        /// are read only when opponent_user_info is present and has fields.
        /// </summary>
        public void FinishRound(JSON dataJson)
        {
            m_fPlayerTargetScore = dataJson.ToFloat("player_score");
            m_LGameState.ShowDoneSpinning();

            if (dataJson.fields.ContainsKey("opponent_user_info"))
            {
                JSON _opponentUserInfo = dataJson.ToJSON("opponent_user_info");

                if (_opponentUserInfo.fields.Count > 0)
                {
                    m_fOpponentScore = dataJson.ToFloat("opponent_score");
                    // Runs before m_bFinishRound is updated, so the opponent's closing score is
                    // still shown in the round that ends.
                    UpdateOppoTopBar();

                    m_bFinishRound = dataJson.ToBoolean("opponent_done");
                    m_FightingBar.FinishRound(m_bFinishRound);
                }
            }
        }

        public bool IsMyScoreCountFinish()
        {
            return m_MyScore.IsCountingFinish;
        }

        /// <summary>
        /// Pushes the opponent score, the bar, the particles, the spin count and the feature signs.
        /// All of it is skipped after the round has finished.
        /// </summary>
        private void UpdateOppoTopBar()
        {
            if (!m_bFinishRound)
            {
                SetOppoScore(m_fOpponentScore);
                SetFightingBar(m_fPlayerTargetScore, m_fOpponentScore);
                SetWinParticle(m_fPlayerTargetScore, m_fOpponentScore);

                SetOppoLeftSpin(m_iOpponentLeftSpin);

                SetOppoFeatureState(m_iOpponentGameStatus, m_iOpponentWinStatus);
            }
        }

        private void UpdateMyScore()
        {
            // An unchanged score returns at once. Because FinishRound writes the target directly,
            // a later update with that same value does nothing.
            if (m_fPlayerTargetScore != m_fPlayerCurrentScore)
            {
                m_fPlayerTargetScore = m_fPlayerCurrentScore;
                SetMyScore(m_fPlayerTargetScore);
                SetFightingBar(m_fPlayerTargetScore, m_fOpponentScore);
                SetWinParticle(m_fPlayerTargetScore, m_fOpponentScore); 
            }
        }

        private void SetOppoScore(float _oppoScore)
        {
            // Zero or negative scores never reach the counter, so its label keeps "0" from
            // SetInit.
            if (_oppoScore > 0)
            {
                m_OppoScore.UpdateScore(_oppoScore, true);
            }
        }

        private void SetMyScore(float _myScore)
        {
            if (_myScore > 0)
            {
                m_MyScore.UpdateScore(_myScore);
            }
        }

        private void SetOppoLeftSpin(int _oppoLeftSpin)
        {
            m_RGameState.SetLeftSpin(_oppoLeftSpin);
        }

        private void SetMyLeftSpin(int _myLeftSpin)
        {
            m_LGameState.SetLeftSpin(_myLeftSpin);
        }

        private void SetFightingBar(float _myScore, float _oppoScore)
        {
            m_FightingBar.SetFightingBar(_myScore, _oppoScore);
        }

        /// <summary>
        /// The particle shows on the leading side and on neither side for a tie. Starting from TIE,
        /// a first call with 0 against 0 stays silent. A move from PLAYER to OPPONENT, or any other
        /// change of leader, plays FIREMOVE.
        /// </summary>
        private void SetWinParticle(float _myScore, float _oppoScore)
        {
            WhoWin _whoWin;
            if (_myScore > _oppoScore)
            {
                _whoWin = WhoWin.PLAYER;
                m_LWinParticle.SetActive(true);
                m_RWinParticle.SetActive(false);
            }
            else if (_myScore < _oppoScore)
            {
                _whoWin = WhoWin.OPPONENT;
                m_LWinParticle.SetActive(false);
                m_RWinParticle.SetActive(true);
            }
            else
            {
                _whoWin = WhoWin.TIE;
                m_LWinParticle.SetActive(false);
                m_RWinParticle.SetActive(false);
            }

            if (_whoWin != m_WhoWin)
            {
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.FIREMOVE);
            }
            m_WhoWin = _whoWin;
        }

        private void SetOppoFeatureState(int _gameStatus, int _winStatus)
        {
            // Any win status other than 1 to 3 gives NONE, which makes the feature state slide out
            // the sign currently shown.
            FeatureSignType _featureSignType = FeatureSignType.NONE;
            if (_winStatus == 1)
            {
                _featureSignType = FeatureSignType.BIG_WIN;
            }
            else if(_winStatus == 2)
            {
                _featureSignType = FeatureSignType.MEGA_WIN;
            }
            else if(_winStatus == 3)
            {
                _featureSignType = FeatureSignType.SUPER_WIN;
            }

            if (m_LastFeatureWinState != _featureSignType)
            {
                m_OppoFeatureState.SetFeatureSign(_featureSignType);
                m_LastFeatureWinState = _featureSignType;
            }

            // Any game status other than 1 hides the free-game sign.
            if (_gameStatus == 1)
            {
                m_OppoFeatureState.SetFreeGameSign(true);
            }
            else
            {
                m_OppoFeatureState.SetFreeGameSign(false);
            }
        }

        /// <summary>
        /// Also resets the score label from "-" to "0".
        /// </summary>
        private void UpdateMyInfo(string _name, string _fbID, string _country)
        {
            m_LGameState.SetPlayerData(_name, _fbID, _country);
            m_MyScore.SetInit();
        }

        private void UpdateOppoInfo(string _name, string _fbID, string _country)
        {
            m_RGameState.SetPlayerData(_name, _fbID, _country);
            m_OppoScore.SetInit();
        }

        private void UpdateMyScoreTime(int _leftTime)
        {
            m_LGameState.SetLeftTime(_leftTime);
        }

        private void UpdateOppoTopBarTime(int _leftTime)
        {
            m_RGameState.SetLeftTime(_leftTime);
        }

    }
}

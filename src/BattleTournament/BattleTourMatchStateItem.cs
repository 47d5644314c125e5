/*
 * Defines the match state and result enums and drives one match row in the lobby list.
 * BattleTourMatchesStateCtrl creates or reuses a row per battle ID and calls UpdateMatchDisplay,
 * which copies the MatchStateData into the labels, picture, flag and room sprite. ShowResult then
 * picks the layout for the current MatchState. In Start the row subscribes to its own
 * BattleTourMatchResultBtn; when that button's countdown runs out it raises a new state, and
 * OnChangeState redraws the row through ShowResult. Clicks on the row's button go out through
 * three static events chosen by the current state, so every row shares the same subscribers.
 */
using UnityEngine;

namespace BattleTournament
{
    using static BattleTourDefine;

    /// <summary>
    /// 大廳玩家的對戰狀態
    /// </summary>
    public enum MatchState : int
    {
        /// <summary>
        /// 未完結
        /// </summary>
        NotFinish = 0,
        /// <summary>
        /// 等待對手
        /// </summary>
        WaitingOpponent = 1,
        /// <summary>
        /// 等待確認
        /// </summary>
        WaitConfirm = 2,
        /// <summary>
        /// 重試
        /// </summary>
        Retry = 3,
        /// <summary>
        /// 結束
        /// </summary>
        Finished = 99
    }

    /// <summary>
    /// 大廳玩家的對戰結果
    /// </summary>
    public enum ResultState : int
    {
        /// <summary>
        /// 失敗
        /// </summary>
        Lose = 0,
        /// <summary>
        /// 勝利
        /// </summary>
        Win = 1,
        /// <summary>
        /// 平局
        /// </summary>
        Tie = 2,
        /// <summary>
        /// 挑戰審核中
        /// </summary>
        Reviewing = 99,
        /// <summary>
        /// 待審定
        /// </summary>
        Pending = 100
    }
        


    /// <summary>
    /// 大廳對戰狀態Item的Controller
    /// </summary>
    public class BattleTourMatchStateItem : MonoBehaviour
    {
        
        #region 全域變數


        /// <summary>
        /// Match的ID
        /// </summary>
        [HideInInspector]
        public string m_strBattleID;
        /// <summary>
        /// 當前Match正在進行或當前Round中的GameID
        /// </summary>
        public int m_iGameID;
        /// <summary>
        /// Slots類型的圖示
        /// </summary>
        public GameObject m_MatchTypeSlotsObj;
        /// <summary>
        /// Fishing類型的圖示
        /// </summary>
        public GameObject m_MatchTypeFishingObj;

        /// <summary>
        /// 回合數標籤
        /// </summary>
        public UILabel m_RoundNumLabel;
        /// <summary>
        /// 當前對戰State
        /// </summary>
        public UILabel m_RoundTextLabel;

        /// <summary>
        /// 對方頭像
        /// </summary>
        public UserFBPic m_OpponentPic;
        /// <summary>
        /// 對方的人名標籤
        /// </summary>
        public UILabel m_OpponentNameLabel;

        /// <summary>
        /// 我方得分標籤
        /// </summary>
        public UILabel m_MyScoreLabel;

        /// <summary>
        /// "VS"的標籤
        /// </summary>
        public UILabel m_VSLabel;

        /// <summary>
        /// 對方得分標籤
        /// </summary>
        public UILabel m_OppoScoreLabel;

        /// <summary>
        /// 結果訊息
        /// </summary>
        public UILabel m_ResultMsg;

        /// <summary>
        /// 結果獎勵物件
        /// </summary>
        public GameObject m_ResultRewardObj;
        /// <summary>
        /// 結果的金錢標籤
        /// </summary>
        public UILabel m_ResultCoinLabel;


        /// <summary>
        /// 結果按鈕控制器
        /// </summary>
        public BattleTourMatchResultBtn m_ResultBtn;

        /// <summary>
        /// Item的底圖
        /// </summary>
        public UISprite m_BGSprite;
        /// <summary>
        /// Cup的物件
        /// </summary>
        public GameObject m_CupObj;

        /// <summary>
        /// 高級房間顯示的星星物件
        /// </summary>
        public GameObject m_HighRoomAllStarGO;
        /// <summary>
        /// 房間類型的底圖
        /// </summary>
        public UISprite m_RoomTypeBGSprite;
        /// <summary>
        /// 依房間類型排列的底圖名稱
        /// </summary>
        public string[] m_RoomTypeSpriteNameList;


        /// <summary>
        /// Flag sprite for the opponent's country; it is optional, since SetCountryFlag does
        /// nothing when it is not assigned.
        /// </summary>
        public UISprite m_PlayerCountryFlag;

        #endregion

        #region 區域變數

        /// <summary>
        /// 當前Match的回合數
        /// </summary>
        private int m_iRoundNum;
        /// <summary>
        /// 當前對戰狀態
        /// </summary>
        private MatchState m_CurrentState;
        /// <summary>
        /// 當前對戰結果狀態
        /// </summary>
        private ResultState m_CurrentResultState;
        /// <summary>
        /// 當前Match的資料
        /// </summary>
        private MatchStateData m_StateData;
        #endregion

        #region 全域委派制定
        /// <summary>
        /// These events are static and shared by all rows, so one subscriber
        /// (BattleTourMatchesStateCtrl, in its Start) receives clicks from every row; OnClickButton
        /// raises at most one of them, picked by m_CurrentState.
        /// </summary>
        public delegate void ClickResultBtnAction(string m_strMatchID);
        public static event ClickResultBtnAction OnClickResultBtnEvent;
        /// <summary>
        /// Resume also carries m_iGameID, which UpdateMatchDisplay fills from m_iResumeGameID.
        /// </summary>
        public delegate void ClickResumeBtnAction(string _strBattleID, int _iGameID);
        public static event ClickResumeBtnAction OnClickResumeBtnEvent;
        public delegate void ClickRetryBtnAction(string m_strMatchID);
        public static event ClickRetryBtnAction OnClickRetryBtnEvent;

        #endregion

        /// <summary>
        /// 在第一啟用之前，初始化
        /// </summary>
        public void Awake()
        {
            // The reward block stays hidden until ShowResult reaches Finished, the only state that
            // turns it on.
            m_ResultRewardObj.SetActive(false);
        }
        



        /// <summary>
        /// 在第一幀調用更新之後，初始化
        /// </summary>
        public void Start()
        {
            // Listens to this row's own result button, so the end of its countdown feeds a new
            // state back into ShowResult through OnChangeState.
            RegisterDelegateEvent();
        }

        /// <summary>
        /// 摧毀物件釋放記憶體
        /// </summary>
        public void Destory()
        {
            UnRegisterStaticDelegateEvent();
        }

        /// <summary>
        /// 註冊Delegate的方法
        /// </summary>
        private void RegisterDelegateEvent()
        {
            m_ResultBtn.OnChangeStateEvent += OnChangeState;
        }

        /// <summary>
        /// 解除註冊Delegate的方法
        /// </summary>
        private void UnRegisterStaticDelegateEvent()
        {
            m_ResultBtn.OnChangeStateEvent -= OnChangeState;
        }

        /// <summary>
        /// 更新Match的Display
        /// </summary>
        /// <param name="_data">當前Match的資料</param>
        /// <param name="isNewCreate">是否為第一次創建</param>
        public void UpdateMatchDisplay(MatchStateData _data, bool isNewCreate = true)
        {
            // Local Save 
            m_StateData = _data;

            // The battle ID and game ID are kept on the row because OnClickButton sends them with
            // the click events.
            m_strBattleID = m_StateData.m_strBattleID;
            m_iGameID = m_StateData.m_iResumeGameID;
            m_iRoundNum = m_StateData.m_iCurrentRound;
            // A round of zero or below shows as "0"; m_iRoundNum is also read later by ShowResult
            // for the cup check.
            m_RoundNumLabel.text = (m_iRoundNum <= 0) ? "0" : m_iRoundNum.ToString();

            // Picture and flag are set only when the controller has just instantiated this row; on
            // later refreshes of the same battle ID they stay as first drawn, while name, scores
            // and state are rewritten every time.
            if(isNewCreate)
            {
                m_OpponentPic.SetUserPic(m_StateData.m_sOpponentPicID, false, true);
                SetCountryFlag(m_StateData.m_sOpponentCountry);
            }
            // The label shows "-" whenever the opponent user ID is empty, even if a name is
            // present, because the check is on the ID and not the name.
            m_OpponentNameLabel.text = (string.IsNullOrEmpty(m_StateData.m_sOpponentUserID)) ? "-" : m_StateData.m_sOpponentName;

            // Scores of zero or below print "0"; positive scores go through ScoreAbbr, so 25000
            // becomes "25K".
            m_MyScoreLabel.text = (m_StateData.m_dMyScore <= 0) ? "0" : ScoreAbbr(m_StateData.m_dMyScore);
            m_OppoScoreLabel.text = (m_StateData.m_dOpponentScore <= 0) ? "0" : ScoreAbbr(m_StateData.m_dOpponentScore);

            // The sprite list is indexed by the numeric value of MatchRoomType, so it needs one
            // entry per room type in enum order; a value past its length throws
            // IndexOutOfRangeException.
            m_RoomTypeBGSprite.spriteName = m_RoomTypeSpriteNameList[(int)m_StateData.m_RoomType];
            // Only the High room type shows the stars; every other type hides them, so a reused
            // row does not keep stars from an earlier room type.
            if (m_StateData.m_RoomType == MatchRoomType.High)
            {
                m_HighRoomAllStarGO.SetActive(true);
            }
            else
            {
                m_HighRoomAllStarGO.SetActive(false);
            }

            // The state switch and the countdown and reward handling live in ShowResult, so
            // OnChangeState can reuse them without new match data.
            ShowResult(m_StateData.m_state, m_StateData.m_ResultState, m_StateData.m_iCountDownTime, m_StateData.m_dReward, isNewCreate);
        }

        /// <summary>
        /// 顯示Match的結果方法
        /// </summary>
        /// <param name="_state">Match當前狀態</param>
        /// <param name="_resultState">Match當前結果狀態</param>
        /// <param name="_countDown">倒數秒數</param>
        /// <param name="_reward">獎勵金幣</param>
        /// <param name="_isNewCreate">是否為第一次創建</param>
         private void ShowResult(MatchState _state, ResultState _resultState = ResultState.Pending, int _countDown = -1, double _reward = -1, bool _isNewCreate = true)
        {
            // ShowResult is the only place that sets these two fields; OnClickButton reads
            // m_CurrentState to decide which event to raise.
            m_CurrentState = _state;
            m_CurrentResultState = _resultState;

            // The cup is hidden first and shown again only for a Finished win in round 10, so it
            // never carries over into a redraw in another state.
            m_CupObj.SetActive(false);

            // The message is cleared up front; NotFinish and Finished set no message, so they
            // leave it blank.
            m_ResultMsg.text = string.Empty;
            switch (m_CurrentState)
            {
                //未完成
                case MatchState.NotFinish:
                    // A NotFinish match shows the resume button counting down _countDown seconds
                    // of time left; when that count reaches zero, the button raises
                    // WaitingOpponent with Pending.
                    HighlightPanel();
                    m_ResultBtn.ShowCountDownResultBtn("RESUME", "LEFT", _countDown, m_CurrentState, _isNewCreate);
                    break;
                //等待對手
                case MatchState.WaitingOpponent:
                    // While waiting for the opponent only the wait message is shown: both buttons
                    // and the reward are hidden.
                    HighlightPanel();
                    m_ResultRewardObj.SetActive(false);
                    m_ResultBtn.CloseAllBtn();

                    MultLang.SetLabel(m_ResultMsg, Txt.PK_HISTORY_RESULT_WAIT_TXT);
                    break;

                //等待確認
                case MatchState.WaitConfirm:
                    
                    //勝利
                    if (_resultState == ResultState.Win)
                    {
                        HighlightPanel();
                        MultLang.SetLabel(m_ResultMsg,Txt.PK_HISTORY_RESULT_WIN_TXT);
                        m_ResultBtn.ShowNormalResultBtn("RESULT", m_CurrentState);
                    }
                    
                    //失敗
                    else if(_resultState == ResultState.Lose)
                    {
                        HighlightPanel();
                        MultLang.SetLabel(m_ResultMsg, Txt.PK_HISTORY_RESULT_LOSE_TXT);
                        m_ResultMsg.color = new Color(0.8f, 0.8f, 0.8f);
                        m_ResultBtn.ShowNormalResultBtn("RESULT", m_CurrentState);
                    }

                    //平局
                    else
                    {
						// Any result other than Win or Lose, including Reviewing and Pending,
						// falls into this branch and shows the tie text.
						HighlightPanel();
                        MultLang.SetLabel(m_ResultMsg, Txt.PK_HISTORY_RESULT_TIE_TXT);
                        m_ResultBtn.ShowNormalResultBtn("RESULT", m_CurrentState);
                    }


                    break;

                    //Retry
                case MatchState.Retry:
                    // Retry shows the loss text and a result button counting down the retry time;
                    // at zero the button raises WaitConfirm with Lose, which redraws the row
                    // through the Lose branch above.
                    HighlightPanel();
                    MultLang.SetLabel(m_ResultMsg, Txt.PK_HISTORY_RESULT_LOSE_TXT);
                    m_ResultMsg.color = new Color(0.8f, 0.8f, 0.8f);
                    m_ResultBtn.ShowCountDownResultBtn("RESULT", "RETRY", _countDown, m_CurrentState,_isNewCreate);

                    break;

                //已結束(End Button)
                case MatchState.Finished:
                    // Finished is the only state drawn unhighlighted, with grey text and the other
                    // background sprite.
                    UnhighlightPanel();
                    m_ResultBtn.CloseAllBtn();
					m_ResultBtn.FinishBtn();
                    m_ResultRewardObj.SetActive(true);

                    // The reward prints with group separators and no decimals; for example
                    // 1234567.8 prints as 1,234,568 in the current culture's grouping.
                    m_ResultCoinLabel.text = string.Format("{0:N0}", _reward);

                    // The cup needs both round 10, as stored by the last UpdateMatchDisplay, and a
                    // Win result.
                    if (m_iRoundNum == 10 && _resultState == ResultState.Win)
                    {
                        m_CupObj.SetActive(true);
                    }
                    
                    break;

            }
        }

        /// <summary>
        /// 字體強調(適用於未完成、等待確認、Retry)
        /// </summary>
        private void HighlightPanel()
        {
            // Highlighted rows use this background and white text for the name, both scores and
            // the VS label.
            m_BGSprite.spriteName = "BT_O_bg_08";
            m_OpponentNameLabel.color = new Color(1f, 1f, 1f);
            m_MyScoreLabel.color = new Color(1f, 1f, 1f);
            m_VSLabel.color = new Color(1f, 1f, 1f);
            m_OppoScoreLabel.color = new Color(1f, 1f, 1f);
        }

		/// <summary>
		/// 取消強調顯示
		/// </summary>
		private void UnhighlightPanel()
		{
			m_BGSprite.spriteName = "BT_O_bg_07";
			m_OpponentNameLabel.color = new Color(0.47f, 0.47f, 0.47f);
			m_MyScoreLabel.color = new Color(0.47f, 0.47f, 0.47f);
			m_VSLabel.color = new Color(0.47f, 0.47f, 0.47f);
			m_OppoScoreLabel.color = new Color(0.47f, 0.47f, 0.47f);
		}

        /// <summary>
        /// 改變Match狀態
        /// </summary>
        /// <param name="_state">當前Match狀態</param>
        /// <param name="_resultState">當前Match結果狀態</param>
        private void OnChangeState(MatchState _state, ResultState _resultState)
        {
            // Called by the result button when its countdown ends. The countdown and reward of -1
            // go unread, because the two states the button raises, WaitingOpponent and
            // WaitConfirm, use neither value.
            ShowResult(_state, _resultState, -1, -1, true) ;
        }

        /// <summary>
        /// 點擊Result按鈕的方法
        /// </summary>
        public void OnClickButton()
        {
            // The event depends on the state last drawn; clicks while the state is WaitingOpponent
            // or Finished raise nothing.
            if(m_CurrentState == MatchState.WaitConfirm)
            {
                OnClickResultBtnEvent.Invoke(m_strBattleID);
            }
            else if(m_CurrentState == MatchState.Retry)
            {
                OnClickRetryBtnEvent.Invoke(m_strBattleID);
            }
            else if(m_CurrentState == MatchState.NotFinish)
            {
                OnClickResumeBtnEvent.Invoke(m_strBattleID, this.m_iGameID);
            }
        }

        /// <summary>
        /// 顯示得分的簡寫
        /// </summary>
        /// <param name="_dScore"></param>
        /// <returns></returns>
        private string ScoreAbbr(double dScore)
        {
            string _strScoreStr = string.Empty;
            // Millions are abbreviated only from 10,000,000 up and only for exact multiples, and
            // thousands only from 10,000 up and only for exact multiples. For example, 12,000,000
            // gives "12M"; 15,500,000 is not a whole million, so it gives "15,500K"; 25,000 gives
            // "25K"; 9,000 and 12,345 print in full.
            if (dScore >= 10000000 && dScore % 1000000 == 0)
            {
                int intScore = (int)(dScore / 1000000);
                _strScoreStr = string.Format("{0:N0}", intScore) + "M";
            }
            else if (dScore >= 10000 && dScore % 1000 == 0)
            {
                int intScore = (int)(dScore / 1000);
                _strScoreStr = string.Format("{0:N0}", intScore) + "K";
            }
            else
            {
                _strScoreStr = string.Format("{0:N0}", dScore);
            }

            return _strScoreStr;
        }

        private void SetCountryFlag(string _flagCode)
        {
            if (m_PlayerCountryFlag != null)
            {
                // An empty or unknown code, or a name the atlas lacks, falls back to the flag at
                // index 0; the flag ends up shown only if the final name exists in the atlas, and
                // is hidden otherwise.
                string _flag = FlagCtrl.Instance.GetFlagNameByCode(_flagCode);
                if (string.IsNullOrEmpty(_flag) || !BaseFunc.GetSpriteNameExist(m_PlayerCountryFlag.atlas, _flag))
                {
                    _flag = FlagCtrl.Instance.GetFlagNameByIndex(0);
                    m_PlayerCountryFlag.gameObject.SetActive(false);
                }

                if (BaseFunc.GetSpriteNameExist(m_PlayerCountryFlag.atlas, _flag))
                {
                    m_PlayerCountryFlag.spriteName = _flag;
                    m_PlayerCountryFlag.gameObject.SetActive(true);
                }
                else
                {
                    m_PlayerCountryFlag.gameObject.SetActive(false);
                }
            }
        }

        public void OnIconClick()
        {
            if (BattleTourWindowHandler.Instance != null)
            {
                // Reads m_StateData, so UpdateMatchDisplay must have run first; rows with no
                // opponent user ID do not open the player info.
                if (!string.IsNullOrEmpty(m_StateData.m_sOpponentUserID))
                {
                    BattleTourWindowHandler.Instance.ShowPlayerInfo(m_StateData.m_sOpponentUserID);
                }
                
            }
        }
    }

 


}

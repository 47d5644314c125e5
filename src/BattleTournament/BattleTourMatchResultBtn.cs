using UnityEngine;
using System.Collections;

namespace BattleTournament
{

    /// <summary>
    /// 對戰狀態Item上的顯示按鈕控制器
    /// </summary>
    public class BattleTourMatchResultBtn : MonoBehaviour
    {

        #region 全域變數


        /// <summary>
        /// 一般按鈕的物件
        /// </summary>
        public GameObject m_BtnNormalObj;
        /// <summary>
        /// 倒數計時按鈕的物件
        /// </summary>
        public GameObject m_BtnCDObj;
        /// <summary>
        /// 一般按鈕的標籤
        /// </summary>
        public UILabel m_BtnNormalText;
        /// <summary>
        /// 倒數計時按鈕的標籤
        /// </summary>
        public UILabel m_BtnCDText;
        /// <summary>
        /// 倒數計時按鈕倒數計時的標籤
        /// </summary>
        public UILabel m_BtnCDTimeText;
        /// <summary>
        /// 倒數計時低於特定秒數提示的秒數
        /// </summary>
        public int m_iHintLessThanSec;

        #endregion

        /// <summary>
        ///當前倒數計時中的剩餘時間
        /// </summary>
        private int m_iCurrentCountDownTime;
        /// <summary>
        /// Match當前狀態
        /// </summary>
        private MatchState m_CurrentState;
        /// <summary>
        /// 使否已經在倒數計時的flag
        /// </summary>
        private bool isCounting;

        #region 全域委派制定

        public delegate void ChangeStateAction(MatchState _state,ResultState _resultState);
        public event ChangeStateAction OnChangeStateEvent;

        #endregion


        /// <summary>
        /// 在第一幀啟用之前，初始化
        /// </summary>
        public void Awake()
        {
            m_BtnNormalObj.SetActive (false);
            m_BtnCDObj.SetActive (false);
            isCounting = false;
        }
    
        /// <summary>
        /// 顯示NormalButton
        /// </summary>
        /// <param name="_showText">顯示的文字</param>
        /// <param name="_state">Match當前狀態</param>
        public void ShowNormalResultBtn(string _showText, MatchState _state)
        {
        
            m_CurrentState = _state;

            m_BtnNormalObj.SetActive(true);
            m_BtnCDObj.SetActive(false);

            if (_showText == "RESULT")
            {
                MultLang.SetLabel(m_BtnNormalText, Txt.PK_HISTORY_BTN_RESULT_TXT);
            }
            
    
        }
    
        /// <summary>
        /// 展示CountDown按鈕
        /// </summary>
        /// <param name="_showText">顯示文字</param>
        /// <param name="_prefixString">前贅字串</param>
        /// <param name="_countDownTime">倒數秒數</param>
        /// <param name="_state">Match當前狀態</param>
        /// <param name="_isNewCreate">實否為第一次創建傳入</param>
        public void ShowCountDownResultBtn(string _showText, string _prefixString, int _countDownTime, MatchState _state, bool _isNewCreate = true)
        {
            m_CurrentState = _state;

            m_BtnNormalObj.SetActive (false);
            m_BtnCDObj.SetActive (true);

            m_BtnCDText.text = (string.IsNullOrEmpty(_showText)) ? "-" : _showText;
            if (_showText == "RESUME")
            {
                MultLang.SetLabel(m_BtnCDText, Txt.PK_HISTORY_BTN_RESUME_TXT);
            }
            else if (_showText == "RESULT")
            {
                MultLang.SetLabel(m_BtnCDText, Txt.PK_HISTORY_BTN_RESULT_TXT);
            }


            if (_prefixString == "LEFT")
            {
                MultLang.SetLabel(m_BtnCDTimeText,Txt.PK_HISTORY_LEFT_TXT);
            }
            else if (_prefixString == "RETRY")
            {
                MultLang.SetLabel(m_BtnCDTimeText, Txt.PK_HISTORY_RETRY_TXT);
            }


            m_iCurrentCountDownTime = _countDownTime;
            m_BtnCDTimeText.text += (" " + getTimeString(m_iCurrentCountDownTime));

            if (m_iCurrentCountDownTime < m_iHintLessThanSec)
            {
                m_BtnCDTimeText.color = new Color(1f, 0f, 0f);
            }
            else
            {
                m_BtnCDTimeText.color = new Color (0f, 1f, 0f);
            }

            if (!isCounting) 
            {
                StartCoroutine(CountDownTimer(_prefixString));
                isCounting = true;
            }
        }

        /// <summary>
        /// 全部按鈕Close
        /// </summary>
        public void CloseAllBtn()
        {
            m_BtnNormalObj.SetActive (false);
            m_BtnCDObj.SetActive (false);
        }

        /// <summary>
        /// Finish按鈕
        /// </summary>
        public void FinishBtn()
        {
            m_BtnNormalObj.SetActive (false);
            m_BtnCDObj.SetActive (false);
        }

        /// <summary>
        /// CountDown的演算方法
        /// </summary>
        /// <param name="_prefixString">CountDown的顯示狀態前贅字串</param>
        /// <returns></returns>
        private IEnumerator CountDownTimer(string _prefixString)
        {
            while(m_iCurrentCountDownTime > 0)
            {
                yield return new WaitForSeconds(1);
                m_iCurrentCountDownTime--;

                if (_prefixString == "LEFT")
                {
                    MultLang.SetLabel(m_BtnCDTimeText, Txt.PK_HISTORY_LEFT_TXT);
                }
                else if (_prefixString == "RETRY")
                {
                    MultLang.SetLabel(m_BtnCDTimeText, Txt.PK_HISTORY_RETRY_TXT);
                }

                m_BtnCDTimeText.text += (" " + getTimeString(m_iCurrentCountDownTime));

                if (m_iCurrentCountDownTime < m_iHintLessThanSec)
                {
                    m_BtnCDTimeText.color = new Color(1f, 0f, 0f);
                }
                else
                {
                    m_BtnCDTimeText.color = new Color(0f, 1f, 0f);
                }
            }

            yield return new WaitForSeconds (0.1f);

            ChangeCountDownToNormalBtn ();



        }

        /// <summary>
        /// 將倒數計時按鈕改為普通按鈕
        /// </summary>
        private void ChangeCountDownToNormalBtn()
        {
#if UNITY_EDITOR
            Debug.Log("Before Change State = " + m_CurrentState);
#endif

            isCounting = false;

            if(m_CurrentState == MatchState.NotFinish)
            {
                OnChangeStateEvent(MatchState.WaitingOpponent, ResultState.Pending);
            }
            else if(m_CurrentState == MatchState.Retry)
            {
#if UNITY_EDITOR
                Debug.Log("ChangeCountDownToNormalBtn InvokeEvent ");
#endif
                OnChangeStateEvent(MatchState.WaitConfirm, ResultState.Lose);
            }

#if UNITY_EDITOR
            Debug.Log("After Change State");
#endif

        }

        /// <summary>
        /// 轉換秒數為mm:ss格式字串
        /// </summary>
        /// <param name="iTime"></param>
        /// <returns></returns>
        private string getTimeString(int iTime)
        {
            if (iTime < 0)
                iTime = 0;

            int iSec = iTime % 60;

            int iMin = iTime / 60 % 60;


            return string.Format("{0:00}:{1:00}", iMin, iSec);
        }
    }
}

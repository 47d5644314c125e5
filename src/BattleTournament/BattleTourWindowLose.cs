/*
 * Result window for a lost round. SetData copies the server result into fields and fills the
 * labels for scores, names, round, prizes, retry cost and remaining retry time. It then chooses
 * between the Get Prize and Back to Lobby buttons and restarts the CountDownTimer coroutine. The
 * coroutine enables retry, counts the remaining time down once a second and recolors the timer.
 * When time runs out it disables retry and shows either the time-up text or the round-one-loss
 * text, depending on the accumulated prize. The buttons lead to a paid retry, collecting the
 * accumulated prize, or returning to the lobby.
 */
using UnityEngine;
using System.Collections;
using DeltaDNA;

namespace BattleTournament
{
    public class BattleTourWindowLose : BattleTourResultWindow
    {

        public UILabel m_MyScoreUI;
        public UILabel m_MyNameUI;
        public UserFBPic m_MyFBPic;

        public UILabel m_OppoScoreUI;
        public UILabel m_OppoNameUI;
        public UserFBPic m_OppoFBPic;

        public UILabel m_RoundUI;

        public UILabel m_AccuPrizeUI;
        /// <summary>
        /// Every label in these arrays gets the same value, so one number can appear in several
        /// places of the layout.
        /// </summary>
        public UILabel[] m_RetryTicketUI;
        public UILabel[] m_RetryLeftTimeUI;

        public UILabel[] m_WinRoundPrizeUI;

        //  變數
        string m_strBattleID;
        double m_MyScore;
        string m_MyName;
        /// <summary>
        /// Ticket balance from user_info.pkticket; it is only compared with m_RetryTicket to pick
        /// the retry button sprite.
        /// </summary>
        int m_iPlayerCurrentTickets;
        string m_strMyFBid;
        double m_OppoScore;
        string m_OppoName;
        string m_strOppoFBid;
        int m_round;
        double m_AccuPrize;
        /// <summary>
        /// Tickets a retry costs, from retry_pkticket, passed unchanged to RetryRound.
        /// </summary>
        int m_RetryTicket;
        /// <summary>
        /// Seconds left to retry. CountDownTimer lowers it in place, so after SetData it holds the
        /// live remaining time.
        /// </summary>
        int m_RetryLeftTime;
        double m_WinRoundPrize;

        JSON m_data;

        public GameObject[] m_UpperTextMultiLang;
        public GameObject[] m_LowerTextMultiLang;

        Coroutine m_CountDownTimer;
        public UIButton m_RetryBtn;
        public UILabel m_RetryBtnTextLabel;

        public UIButton m_LobbyBtn;
        public UIButton m_GetPrizeBtn;
        public GameObject m_WinnerTextLabel;

        public GameObject m_UpperTextGO;
        public GameObject m_LowerTextGO;
        public GameObject m_TimeUpShowTextGO;
        public GameObject m_LoseRoundOneTextGO;

        enum BtnDisplayType
        {
            BACK_TO_LOBBY,
            GET_PRIZE
        }

        /// <summary>
        /// Read from can_get_prize on each SetData and only consulted while the game is in the
        /// battle tournament lobby.
        /// </summary>
        public bool m_bIsAbleToGetPrize;

        /// <summary>
        /// The countdown text turns red once the remaining seconds fall below this value.
        /// </summary>
        public int m_iHintLessThanSec;

        public UISprite m_RetryBtnBG;
        public string m_RetryBtnEnoughSprite;
        public string m_RetryBtnDisactiveSprite;
        /// <summary>
        /// Retry button sprites: enough tickets, not enough tickets, and the greyed-out look after
        /// the retry time has run out.
        /// </summary>
        public string m_RetryBtnNotEnoughSprite;

        public override void InitData()
        {
            m_type = "LoseResult";
        }

        public override void SetData(JSON _data)
        {
            m_data = _data;

            m_strBattleID = m_data.ToString("battle_id");
            m_MyScore = m_data.ToDouble("player_score");
            JSON user_info = m_data.ToJSON("user_info");
            JSON user_third_party_info = user_info.ToJSON("third_party_info");
            // The picture and id are only set for facebook accounts; for other account types the
            // picture is not updated here.
            if (user_third_party_info.ToString("type") == "facebook") {
                m_strMyFBid = user_third_party_info.ToString("id");
                m_MyFBPic.SetUserPic(m_strMyFBid);
            }
            m_MyName = user_info.ToString("nickname");
            m_iPlayerCurrentTickets = user_info.ToInt("pkticket");

            m_OppoScore = m_data.ToDouble("opponent_score");
            JSON oppo_user_info = m_data.ToJSON("opponent_user_info");
            JSON oppo_user_third_party_info = oppo_user_info.ToJSON("third_party_info");
            if (oppo_user_third_party_info.ToString("type") == "facebook")
            {
                m_strOppoFBid = oppo_user_third_party_info.ToString("id");
                m_OppoFBPic.SetUserPic(m_strOppoFBid);
            }
            m_OppoName = oppo_user_info.ToString("nickname");

            m_round = m_data.ToInt("round_no");
            m_AccuPrize = m_data.ToDouble("pre_prize");
            m_RetryTicket = m_data.ToInt("retry_pkticket");
            m_RetryLeftTime = m_data.ToInt("retry_left_time");

            // The win-round prize labels show total_prize, while ClickGetPrize sends pre_prize
            // (m_AccuPrize) to the collect window.
            m_WinRoundPrize = m_data.ToDouble("total_prize");

            //  更新
            m_MyScoreUI.text = string.Format("{0:N0}", m_MyScore);
            m_MyNameUI.text = m_MyName;

            m_OppoScoreUI.text = string.Format("{0:N0}", m_OppoScore);
            m_OppoNameUI.text = m_OppoName;
            
            m_RoundUI.text = m_round.ToString();

            m_AccuPrizeUI.text = string.Format("{0:N0}", m_AccuPrize);
            foreach (UILabel retryUI in m_RetryTicketUI)
            {
                retryUI.text = m_RetryTicket.ToString();
            }
            foreach (UILabel retryTimeUI in m_RetryLeftTimeUI)
            {
                retryTimeUI.text = getTimeString(m_RetryLeftTime);
            }

            foreach (UILabel prizeUI in m_WinRoundPrizeUI)
            {
                prizeUI.text = string.Format("{0:N0}", m_WinRoundPrize);
            }

            m_bIsAbleToGetPrize = m_data.ToBoolean("can_get_prize");

            //  在大廳優先顯示GetPrize
            if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
            {
                if (m_bIsAbleToGetPrize)
                {
                    showButton(BtnDisplayType.GET_PRIZE);
                }
                else
                {
                    showButton(BtnDisplayType.BACK_TO_LOBBY);
                }
            }
            else
            {
                // Outside the lobby only Back to Lobby is offered, even when can_get_prize is
                // true.
                showButton(BtnDisplayType.BACK_TO_LOBBY);
            }

            // Both end-of-time texts are cleared here because EnableRetry does not hide
            // m_LoseRoundOneTextGO, so a reused window would otherwise keep it showing.
            m_TimeUpShowTextGO.SetActive(false);
            m_LoseRoundOneTextGO.SetActive(false);

            ShowMultiLangText();

            // SetData can run again while a countdown is still going; stopping the old coroutine
            // keeps two timers from lowering m_RetryLeftTime twice a second.
            if (m_CountDownTimer != null)
            {
                StopCoroutine(m_CountDownTimer);
            }

            m_CountDownTimer = StartCoroutine(CountDownTimer());

            ResetSizeOfWinnerText();

        }

        void ResetSizeOfWinnerText()
        {
            // Resets the winner text to a fixed 0.4 scale each time data is set.
            m_WinnerTextLabel.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        }

        void ShowMultiLangText()
        {
            foreach (GameObject itemGo in m_UpperTextMultiLang)
            {
                itemGo.SetActive(false);
            }

            foreach (GameObject itemGo in m_LowerTextMultiLang)
            {
                itemGo.SetActive(false);
            }

            // Both arrays are indexed en, zh_Hant, zh_Hans, ja, es, so each needs at least five
            // entries. Any other language falls back to index 0.
            switch (MultLang.NowLangType)
            {
                case MultLang.LangType.en:
                    m_UpperTextMultiLang[0].SetActive(true);
                    m_LowerTextMultiLang[0].SetActive(true);
                    break;
                case MultLang.LangType.zh_Hant:
                    m_UpperTextMultiLang[1].SetActive(true);
                    m_LowerTextMultiLang[1].SetActive(true);
                    break;
                case MultLang.LangType.zh_Hans:
                    m_UpperTextMultiLang[2].SetActive(true);
                    m_LowerTextMultiLang[2].SetActive(true);
                    break;
                case MultLang.LangType.ja:
                    m_UpperTextMultiLang[3].SetActive(true);
                    m_LowerTextMultiLang[3].SetActive(true);
                    break;
                case MultLang.LangType.es:
                    m_UpperTextMultiLang[4].SetActive(true);
                    m_LowerTextMultiLang[4].SetActive(true);
                    break;
                default:
                    m_UpperTextMultiLang[0].SetActive(true);
                    m_LowerTextMultiLang[0].SetActive(true);
                    break;
            }
        }

        void showButton(BtnDisplayType _type)
        {
            switch (_type)
            {
                case BtnDisplayType.BACK_TO_LOBBY:
                    m_GetPrizeBtn.gameObject.SetActive(false);
                    m_LobbyBtn.gameObject.SetActive(true);
                    break;

                case BtnDisplayType.GET_PRIZE:
                    m_GetPrizeBtn.gameObject.SetActive(true);
                    m_LobbyBtn.gameObject.SetActive(false);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Formats seconds as mm:ss. Negative input shows 00:00, and minutes wrap each hour: 3725
        /// gives s = 5 and m = 62 % 60 = 2, so it shows 02:05.
        /// </summary>
        string getTimeString(int iTime)
        {
            if (iTime < 0)
            {
                iTime = 0;
            }

            int s = iTime % 60;
            int m = (iTime / 60) % 60;

            return string.Format("{0:00}:{1:00}", m, s);
        }


        /// <summary>
        /// If m_RetryLeftTime is already zero or below, the loop never runs, so retry is enabled
        /// and then disabled inside the same StartCoroutine call.
        /// </summary>
        IEnumerator CountDownTimer()
        {
            EnableRetry();
            while (m_RetryLeftTime > 0)
            {
                yield return new WaitForSeconds(1.0f);
                m_RetryLeftTime--;

                foreach (UILabel retryTimeUI in m_RetryLeftTimeUI)
                {
                    retryTimeUI.text = getTimeString(m_RetryLeftTime);
                }

                // The color is checked after each tick. With m_iHintLessThanSec = 10 the label is
                // still green at 10 seconds and turns red at 9.
                if (m_RetryLeftTime < m_iHintLessThanSec)
                {
                    foreach (UILabel retryTimeUI in m_RetryLeftTimeUI)
                    {
                        retryTimeUI.color = new Color(1.0f, 0.0f, 0.0f);
                    }
                }
                else
                {
                    foreach (UILabel retryTimeUI in m_RetryLeftTimeUI)
                    {
                        retryTimeUI.color = new Color(0.0f, 1.0f, 0.0f);
                    }
                }

            }
            DisableRetry();
        }

        void DisableRetry()
        {
            m_UpperTextGO.SetActive(false);
            m_LowerTextGO.SetActive(false);
            m_TimeUpShowTextGO.SetActive(false);
            m_LoseRoundOneTextGO.SetActive(false);
            // With some accumulated prize the time-up text is shown; with m_AccuPrize at 0 the
            // round-one-loss text is shown instead.
            if (m_AccuPrize > 0.0f)
            {
                m_TimeUpShowTextGO.SetActive(true);
            }
            else
            {
                m_LoseRoundOneTextGO.SetActive(true);
            }

            // The retry button is disabled and greyed by sprite and by text color together;
            // EnableRetry restores all three.
            m_RetryBtn.isEnabled = false;
            m_RetryBtnBG.spriteName = m_RetryBtnDisactiveSprite;
            m_RetryBtnTextLabel.color = new Color(0.5f, 0.5f, 0.5f);
        }

        void EnableRetry()
        {
            m_UpperTextGO.SetActive(true);
            m_LowerTextGO.SetActive(true);
            m_TimeUpShowTextGO.SetActive(false);

            m_RetryBtn.isEnabled = true;
            m_RetryBtnTextLabel.color = new Color(1.0f, 1.0f, 1.0f);
            foreach (UILabel retryTimeUI in m_RetryLeftTimeUI)
            {
                retryTimeUI.color = new Color(0.0f, 1.0f, 0.0f);
            }

            // The button stays enabled when tickets are short; only the sprite shows that the
            // balance is below the retry cost.
            if (m_iPlayerCurrentTickets < m_RetryTicket)
            {
                m_RetryBtnBG.spriteName = m_RetryBtnNotEnoughSprite;
            }
            else
            {
                m_RetryBtnBG.spriteName = m_RetryBtnEnoughSprite;
            }
            
        }

        public void ClickBackToLobbyBtn()
        {
            PlayButtonClickSound();
            // In the lobby this window just closes and the battle list is reloaded; anywhere else
            // the controller switches to the PK lobby.
            if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
            {
                OnClickCloseWindow();
                BattleTourCtrl.Instance.ReloadUserBattleList();
            }
            else if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.ToPKLobby();
            }
        }

        /// <summary>
        /// This window is closed before the collect window opens, and the accumulated pre-prize is
        /// passed as its prize amount.
        /// </summary>
        public void ClickGetPrize()
        {
            OnClickCloseWindow();

            JSON jsonData = new JSON();
            jsonData["battle_id"] = m_strBattleID;
            jsonData["round"] = m_round;
            jsonData["prize"] = m_AccuPrize;

            BattleTourWindowHandler.Instance.OpenMsg("CollectPrize", jsonData);
        }

        public void ClickRetryBtn()
        {
            PlayButtonClickSound();
            BattleTourCtrl.Instance.RetryRound(m_strBattleID, m_RetryTicket);
        }

        private void PlayButtonClickSound() {
            if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.BUTTON_CLICK);
            }
        }

        /// <summary>
        /// Stops the countdown coroutine when the object is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            if (m_CountDownTimer != null)
            {
                StopCoroutine(m_CountDownTimer);
            }
        }
    }
}

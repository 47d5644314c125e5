/*
 * Result window for a won round. SetData reads both players' details, the round number and three
 * prize values (previous, this round, total) and shows them. It sets the round badge through
 * SetRoundNLight and picks the buttons from can_next_round and from whether the game is in the
 * battle tournament lobby. Round 10 shows the final-winner banner instead of the banner for rounds
 * 1 to 9. Each time the window is enabled, a coroutine restarts the laurel animations after a
 * short delay. The buttons lead to the next round, the collect window with the total prize, or the
 * lobby.
 */
using UnityEngine;
using System.Collections;
using DeltaDNA;

namespace BattleTournament
{
    public class BattleTourWindowWin : BattleTourResultWindow {

        public UILabel m_MyScoreUI;
        public UILabel m_MyNameUI;
        public UserFBPic m_MyFBPic;

        public UILabel m_OppoScoreUI;
        public UILabel m_OppoNameUI;
        public UserFBPic m_OppoFBPic;

        public UILabel m_RoundUI;
        public GameObject m_RoundLightUI;

        public UILabel m_PrePrizeUI;
        public UILabel m_CurPrizeUI;
        public UILabel m_TotalPrizeUI;

        public UIButton m_LobbyBtn;
        public UIButton m_NextRoundBtn;
        public UIButton m_GetPrizeBtn;

        /// <summary>
        /// Laurel sprite animations and alpha tweens; ResetLaurelAnimation restarts both sets
        /// together.
        /// </summary>
        public UISpriteAnimation[] m_LaurelSA;
        public TweenAlphaPlus[] m_LaurelTA;

        public GameObject m_ResultWinnerRound1to9GO;
        public GameObject m_ResultWinnerRoundFinalGO;

        //  變數
        string m_strBattleID;
        double m_MyScore;
        string m_MyName;
        string m_strMyFBid;
        double m_OppoScore;
        string m_OppoName;
        string m_strOppoFBid;
        int m_round;
        double m_PrePrize;
        double m_CurPrize;
        double m_TotalPrize;

        JSON m_data;

        enum BtnDisplayType
        {
            GET_PRIZE,
            NEXT_ROUND,
            ONLY_LOBBY
        }

        /// <summary>
        /// OnEnable runs on every activation, so the laurels replay each time the window is shown
        /// again, not only the first time.
        /// </summary>
        public void OnEnable()
        {
            StartCoroutine(ResetLaurelAnimation());
        }

        public override void InitData()
        {
            m_type = "WinResult";
        }

        public override void SetData(JSON _data)
        {
            m_data = _data;

            m_strBattleID = m_data.ToString("battle_id");
            m_MyScore = m_data.ToDouble("player_score");
            JSON user_info = m_data.ToJSON("user_info");
            JSON user_third_party_info = user_info.ToJSON("third_party_info");
            if (user_third_party_info.ToString("type") == "facebook")
            {
                m_strMyFBid = user_third_party_info.ToString("id");
                m_MyFBPic.SetUserPic(m_strMyFBid);
            }
            m_MyName = user_info.ToString("nickname");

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
            m_PrePrize = m_data.ToDouble("pre_prize");
            m_CurPrize = m_data.ToDouble("cur_prize");
            m_TotalPrize = m_data.ToDouble("total_prize");


            //  更新
            m_MyScoreUI.text = string.Format("{0:N0}", m_MyScore);
            m_MyNameUI.text = m_MyName;

            m_OppoScoreUI.text = string.Format("{0:N0}", m_OppoScore);
            m_OppoNameUI.text = m_OppoName;

            m_RoundUI.text = m_round.ToString();
            SetRoundNLight(m_round);
            
            m_PrePrizeUI.text = string.Format("{0:N0}", m_PrePrize);
            m_CurPrizeUI.text = string.Format("{0:N0}", m_CurPrize);
            m_TotalPrizeUI.text = string.Format("{0:N0}", m_TotalPrize);

            bool bIsNextRound = m_data.ToBoolean("can_next_round");

            //  單純在大廳優先顯示Get Price
            if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
            {
                // Next Round wins whenever can_next_round is true. Without it, the lobby offers
                // Get Prize, while elsewhere only the lobby button is left.
                if (bIsNextRound)
                {
                    showButton(BtnDisplayType.NEXT_ROUND);
                }
                else
                {
                    showButton(BtnDisplayType.GET_PRIZE);
                }
            } else {

                if (bIsNextRound) {
                    showButton(BtnDisplayType.NEXT_ROUND);
                } else {
                    showButton(BtnDisplayType.ONLY_LOBBY);
                }
            }

            // Round 10 swaps to the final-winner banner; any other round number shows the banner
            // for rounds 1 to 9.
            if (m_round == 10)
            {
                m_ResultWinnerRound1to9GO.SetActive(false);
                m_ResultWinnerRoundFinalGO.SetActive(true);
            }
            else
            {
                m_ResultWinnerRound1to9GO.SetActive(true);
                m_ResultWinnerRoundFinalGO.SetActive(false);
            }
        }

        IEnumerator ResetLaurelAnimation()
        {
            // If the object is deactivated during this wait, Unity stops the coroutine, and the
            // next OnEnable starts a fresh one.
            yield return new WaitForSeconds(0.27f);
            foreach (TweenAlphaPlus laurelTA in m_LaurelTA)
            {
                laurelTA.ResetToBeginning();
                laurelTA.PlayForward();
            }

            foreach (UISpriteAnimation laurelSA in m_LaurelSA)
            {
                laurelSA.ResetToBeginning();
                laurelSA.Play();
            }
        }

        void SetRoundNLight(int _roundNum)
        {
            // The badge sprite is picked by the round number itself. Rounds below 10 use a uniform
            // 1.4 scale, and round 10 or above uses a wider, flatter 1.6 by 1.11 scale.
            m_RoundLightUI.GetComponent<NGUISpriteChange>().ChangeSprite(_roundNum);
            if (_roundNum < 10)
            {
                m_RoundLightUI.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
            }
            else
            {
                m_RoundLightUI.transform.localScale = new Vector3(1.6f, 1.11f, 1f);
            }
        }
        
        /// <summary>
        /// Only the Get Prize and Next Round buttons are toggled and the lobby button is never
        /// hidden. ONLY_LOBBY centres the lobby button at x = 0, and the other cases do not restore
        /// its position.
        /// </summary>
        void showButton(BtnDisplayType _type)
        {
            switch (_type)
            {
                case BtnDisplayType.GET_PRIZE:
                    m_GetPrizeBtn.gameObject.SetActive(true);
                    m_NextRoundBtn.gameObject.SetActive(false);
                    break;
                case BtnDisplayType.NEXT_ROUND:
                    m_GetPrizeBtn.gameObject.SetActive(false);
                    m_NextRoundBtn.gameObject.SetActive(true);
                    break;
                case BtnDisplayType.ONLY_LOBBY:
                    m_GetPrizeBtn.gameObject.SetActive(false);
                    m_NextRoundBtn.gameObject.SetActive(false);
                    Vector3 vPos = m_LobbyBtn.gameObject.transform.localPosition;
                    vPos.x = 0;
                    m_LobbyBtn.gameObject.transform.localPosition = vPos;
                    break;
                default:
                    break;
            }
        }

        public void ClickBackToLobbyBtn()
        {
            PlayButtonClickSound();
            if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
            {
                OnClickCloseWindow();
            }
            else if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.ToPKLobby();
            }
        }

        /// <summary>
        /// Closes this window and opens the collect window with the total prize. The collect window
        /// runs its round-10 effects when round is 10.
        /// </summary>
        public void ClickGetPrize()
        {
            OnClickCloseWindow();

            JSON jsonData = new JSON();
            jsonData["battle_id"] = m_strBattleID;
            jsonData["round"] = m_round;
            jsonData["prize"] = m_TotalPrize;

            BattleTourWindowHandler.Instance.OpenMsg("CollectPrize", jsonData);
        }

        /// <summary>
        /// NextRound gets only the battle id stored by the last SetData.
        /// </summary>
        public void ClickNextRoundBtn()
        {
            PlayButtonClickSound();
            BattleTourCtrl.Instance.NextRound(m_strBattleID);
        }

        private void PlayButtonClickSound() {
            if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.BUTTON_CLICK);
            }
        }
    }
}

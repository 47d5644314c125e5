/*
 * Result window for a round that has not finished yet. SetData fills both players' names,
 * pictures, the round and the accumulated prize. It shows each score only when it is zero or more
 * and puts "0" in place of a negative value. UpdateOppoScore applies the same rule to a new
 * opponent score while the window is open. Back to Lobby closes the window inside the battle
 * tournament lobby and otherwise asks BattleTourCtrl to go to the PK lobby.
 */
using UnityEngine;
using DeltaDNA;

namespace BattleTournament
{
    public class BattleTourWindowUnfinish : BattleTourResultWindow {

        public UILabel m_MyScoreUI;
        public UILabel m_MyNameUI;
        public UserFBPic m_MyFBPic;

        public UILabel m_OppoScoreUI;
        public UILabel m_OppoNameUI;
        public UserFBPic m_OppoFBPic;

        public UILabel m_RoundUI;

        public UILabel m_AccuPrizeUI;

        //  變數
        double m_MyScore;
        string m_MyName;
        string m_strMyFBid;
        double m_OppoScore;
        string m_OppoName;
        string m_strOppoFBid;
        int m_round;
        double m_AccuPrize;

        JSON m_data;

        public override void InitData()
        {
            m_type = "UnfinishResult";
        }

        public override void SetData(JSON _data)
        {
            m_data = _data;

            //  依照Result有更新到的玩家分數為準 還沒有則為0
            m_MyScore = m_data.ToDouble("player_score");
            JSON user_info = m_data.ToJSON("user_info");
            JSON user_third_party_info = user_info.ToJSON("third_party_info");
            // Pictures and ids are set only for facebook accounts; other account types leave them
            // unchanged.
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
            // No battle id is read here, and none of this window's actions uses one.
            m_AccuPrize = m_data.ToDouble("pre_prize");

            //  更新
            if (m_MyScore >= 0)
            {
                m_MyScoreUI.text = string.Format("{0:N0}", m_MyScore);
            }
            else
            {
                // A negative score, for example -1, is shown as "0" instead of being formatted.
                m_MyScoreUI.text = "0";
            }
            m_MyNameUI.text = m_MyName;

            if (m_OppoScore >= 0)
            {
                m_OppoScoreUI.text = string.Format("{0:N0}", m_OppoScore);
            }
            else
            {
                // Same rule for the opponent, which UpdateOppoScore repeats for later updates.
                m_OppoScoreUI.text = "0";
            }
            m_OppoNameUI.text = m_OppoName;

            m_RoundUI.text = m_round.ToString();

            m_AccuPrizeUI.text = string.Format("{0:N0}", m_AccuPrize);
        }
        
        public void ClickBackToLobbyBtn()
        {
            PlayButtonClickSound();
            // Inside the lobby this window just closes; elsewhere the lobby change goes through
            // BattleTourCtrl, and only when it exists.
            if (GameManager.Instance.Status == GameManager.State.BattleTourLobby)
            {
                OnClickCloseWindow();
            }
            else if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.ToPKLobby();
            }
        }

        private void PlayButtonClickSound() {
            if (BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.BUTTON_CLICK);
            }
        }

        /// <summary>
        /// Refreshes only the opponent's score after SetData: -5 shows "0" and 1500 shows "1,500";
        /// the other labels stay as they are.
        /// </summary>
        public void UpdateOppoScore(double dScore)
        {
            m_OppoScore = dScore;
            if (m_OppoScore >= 0)
            {
                m_OppoScoreUI.text = string.Format("{0:N0}", m_OppoScore);
            }
            else
            {
                m_OppoScoreUI.text = "0";
            }
        }
        
    }
}

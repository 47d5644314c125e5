/*
 * Result window for a tied round. SetData reads the battle id, both players' scores, nicknames and
 * facebook ids, the round number and the accumulated prize, and writes them to the labels. Back to
 * Lobby just closes the window when the game is already in the battle tournament lobby, and
 * otherwise asks BattleTourCtrl to go to the PK lobby. Play Again asks BattleTourCtrl to replay
 * the round for the battle id stored by SetData.
 */
using UnityEngine;
using DeltaDNA;

namespace BattleTournament
{
    public class BattleTourWindowTie : BattleTourResultWindow
    {

        public UILabel m_MyScoreUI;
        public UILabel m_MyNameUI;
        public UserFBPic m_MyFBPic;

        public UILabel m_OppoScoreUI;
        public UILabel m_OppoNameUI;
        public UserFBPic m_OppoFBPic;

        public UILabel m_RoundUI;

        public UILabel m_AccuPrizeUI;

        //  變數
        string m_strBattleID;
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
            m_type = "TieResult";
        }

        public override void SetData(JSON _data)
        {
            m_data = _data;

            m_strBattleID = m_data.ToString("battle_id");
            m_MyScore = m_data.ToDouble("player_score");
            JSON user_info = m_data.ToJSON("user_info");
            JSON user_third_party_info = user_info.ToJSON("third_party_info");
            // Profile pictures are loaded only for facebook accounts; for other types the id field
            // and the picture are not updated.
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
            m_AccuPrize = m_data.ToDouble("pre_prize");

            //  更新
            m_MyScoreUI.text = string.Format("{0:N0}", m_MyScore);
            m_MyNameUI.text = m_MyName;

            m_OppoScoreUI.text = string.Format("{0:N0}", m_OppoScore);
            m_OppoNameUI.text = m_OppoName;

            m_RoundUI.text = m_round.ToString();

            // N0 rounds to whole units and adds group separators, so 12345.6 shows as 12,346 under
            // an English culture.
            m_AccuPrizeUI.text = string.Format("{0:N0}", m_AccuPrize);
        }

        public void ClickBackToLobbyBtn()
        {
            PlayButtonClickSound();
            // Inside the lobby only this window closes; the lobby change happens only through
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

        public void ClickPlayAgainBtn()
        {
            PlayButtonClickSound();
            // Uses the battle id from the last SetData call, so data has to be set before this
            // button is used.
            BattleTourCtrl.Instance.PlayAgainRound(m_strBattleID);
        }

        private void PlayButtonClickSound() {
            if (BattleTourCtrl.Instance != null)
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.BUTTON_CLICK);
        }
        
    }
}

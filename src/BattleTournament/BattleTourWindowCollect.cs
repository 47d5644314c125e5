/*
 * Prize collection window. OnOpenWindowEvent reads battle_id, round and prize from the window
 * data, turns the firework and coin fountain on only for round 10, and shows the prize as a whole
 * number with group separators. It then starts the matching sound. ClickGetPrize asks
 * BattleTourCtrl to pay out toward the coin object and closes the window 1.5 seconds later, when
 * CloseWindow stops the sound that was chosen at open time.
 */
using UnityEngine;
using DeltaDNA;

namespace BattleTournament
{
    public class BattleTourWindowCollect : BattleTourMsgBase
    {

        public UILabel m_PrizrUI;
        public GameObject m_CoinGO;

        public GameObject m_Firework;
        public GameObject m_CoinFountain;

        string m_strBattleID;
        int m_round;
        double m_Prize;

        public override void OnOpenWindowEvent()
        {
            base.OnOpenWindowEvent();

            m_strBattleID = m_data.ToString("battle_id");
            m_round = m_data.ToInt("round");
            m_Prize = m_data.ToDouble("prize");

            //  烟花板画和音乐
            if (m_round == 10)
            {
                m_Firework.SetActive(true);
                m_CoinFountain.SetActive(true);
            }
            else
            {
                m_Firework.SetActive(false);
                m_CoinFountain.SetActive(false);
            }

            m_PrizrUI.text = string.Format("{0:N0}", m_Prize);
            PlayWindowSound(m_round);
        }

        public void ClickGetPrize()
        {
            BattleTourCtrl.Instance.GetPrize(m_strBattleID, m_CoinGO.transform);

            // Invoke finds the method by its name string, so renaming CloseWindow without changing
            // this string leaves the window open.
            Invoke("CloseWindow", 1.5f);
        }

        void CloseWindow()
        {
            // Mirrors PlayWindowSound: round 10 started the winner sound and stopped the music, so
            // both are undone here, and the winner list is refreshed only if the lobby exists.
            // Other rounds only stop the normal-win sound.
            if (m_round == 10)
            {
                BattleTourCtrl.Instance.StopSound(BattleTourDefine.SOUND.COLLECT_WINNER);
                BattleTourCtrl.Instance.PlayMusic(BattleTourDefine.BGM.PK_LOBBY);
                //  強制 Update Winner List，避免 WINNER 還沒更新就 FUCK YOU 永遠不會出現
                if (BattleTourLobby.Instance != null)
                {
                    BattleTourLobby.Instance.ForceUpdateWinnerList();
                }
            }
            else
            {
                BattleTourCtrl.Instance.StopSound(BattleTourDefine.SOUND.COLLECT_NORMALWIN);
            }

            OnClose();
        }
        
        //  依照領獎金額決定音樂/聲音播放
        void PlayWindowSound(int _round) {

            // Only the round-10 winner sound gets true as its second argument, and it also stops
            // the background music, which CloseWindow later restarts as the PK lobby theme.
            if (_round == 10)
            {
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.COLLECT_WINNER, true);
                BattleTourCtrl.Instance.StopMusic();
            }
            else
            {
                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.COLLECT_NORMALWIN, false);
            }
        }

    }
}

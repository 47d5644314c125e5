/*
 * HUD pop-up announcing a tournament winner: ReceiveHUDMsg reads the coin amount and the winner's
 * nickname and third-party ID from the message JSON, fills the labels and picture, then plays the
 * winner sound through the HUD manager it was handed.
 */
using UnityEngine;

namespace BattleTournament
{
    using static BattleTourDefine;

    public class BattleTourPopUpHUDWinnerItem : HUDBase
    {
        #region 全域變數

        public UILabel m_ResultCoinLabel = null;
        public UserFBPic m_PlayerPic = null;
        public UILabel m_PlayerNameLabel = null;

        #endregion

        private HUDManager m_HUDManager = null;

        public override void ReceiveHUDMsg(JSON _HUDMsg, HUDManager _HUDManager)
        {
            this.m_HUDManager = _HUDManager;
            double _winCoin = _HUDMsg.ToDouble("win_coin");
            JSON _userInfo = _HUDMsg.ToJSON("winner_user_info");
            string _playerName = _userInfo.ToString("nickname");

            JSON _thirdPartyInfo = _userInfo.ToJSON("third_party_info");
            string _fbID = string.Empty;
            // Without a third_party_info object, the picture is requested with an empty ID.
            if (_thirdPartyInfo != null)
            {
                 _fbID = _thirdPartyInfo.ToString("id");
            }

            // Shown with group separators, so 1500000 prints as 1,500,000.
            m_ResultCoinLabel.text =  string.Format("{0:N0}", _winCoin);
            m_PlayerPic.SetUserPic(_fbID, false, true);
            m_PlayerNameLabel.text = _playerName;
            PlayNotifySound();

        }

        public override void Reset()
        {
        }

        public void PlayNotifySound()
        {
            if (m_HUDManager != null)
            {
                m_HUDManager.PlaySound(NOTIFY_SOUND.WINNER_APPEAR);
            }
        }
    }
}

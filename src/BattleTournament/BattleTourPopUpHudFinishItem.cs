/*
 * HUD pop-up for a finished battle: on receiving its message it keeps the HUD manager only to play
 * the battle-finish sound, and its lobby action forwards to BattleTourCtrl when that controller
 * exists.
 */
using UnityEngine;

namespace BattleTournament
{
    using static BattleTourDefine;

    public class BattleTourPopUpHUDFinishItem : HUDBase
    {
        private HUDManager m_HUDManager = null;

        public override void ReceiveHUDMsg(JSON _HUDMsg, HUDManager _HUDManager)
        {
            this.m_HUDManager = _HUDManager;
            PlayNotifySound();
        }

        public override void Reset()
        {
        }

        public void GoToPKLobby()
        {
            if(BattleTourCtrl.Instance != null)
            {
                BattleTourCtrl.Instance.ToPKLobby();
            }
        }

        public void PlayNotifySound()
        {
            if (m_HUDManager != null)
            {
             m_HUDManager.PlaySound(NOTIFY_SOUND.BATTLE_FINISH);
            }
        }

    }
}

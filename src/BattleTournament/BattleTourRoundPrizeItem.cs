/*
 * Sets up one row of a per-round prize list. InitData stores the round and prize, prints the prize
 * with thousands separators, and hides the background on even rounds. It then waits one physics
 * step before filling the round number into the label's format text and aligning the coin and
 * number transforms horizontally with those of the owning BattleTourMsgRoomPrizeInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

namespace BattleTournament
{
    public class BattleTourRoundPrizeItem : MonoBehaviour
    {
        public UILabel m_BattleRoundLabel;
        public UILabel m_WinPrizeLabel;
        public UISprite m_BGSprite;

        public Transform m_CoinTrans;
        public Transform m_NumTrans;

        private int m_iRound;
        private double m_dPrize;

        private BattleTourMsgRoomPrizeInfo m_btmrp;
        public void InitData(int _round, double _prize, BattleTourMsgRoomPrizeInfo _btmrp)
        {
            m_iRound = _round;
            m_dPrize = _prize;
            // N0 rounds to whole units with group separators, so 1234567.8 shows as 1,234,568.
            m_WinPrizeLabel.text = string.Format("{0:N0}", m_dPrize);
            // Rounds 0, 2, 4 and so on hide the background, so rows alternate.
            if (_round % 2 == 0)
            {
                m_BGSprite.gameObject.SetActive(false);
            }

            m_btmrp = _btmrp;
            StartCoroutine(RecorrectNextFrame());
        }

        public IEnumerator RecorrectNextFrame()
        {
            // The label text is read as a format template only after this wait, not at InitData
            // time.
            yield return new WaitForFixedUpdate();
            RecorrectMultiLang();
            RecorrectPosition();
        }

        private void RecorrectPosition()
        {
            // Only x is copied. y and z stay where the row placed them.
            Vector3 _tempPos = m_CoinTrans.position;
            _tempPos.x = m_btmrp.m_finalCoinTrans.position.x;
            m_CoinTrans.position = _tempPos;
            
            _tempPos = m_NumTrans.position;
            _tempPos.x = m_btmrp.m_finalNumTrans.position.x;
            m_NumTrans.position = _tempPos;
        }

        private void RecorrectMultiLang()
        {
            try
            {
                // With label text "Round {0}" and round 3 the result is "Round 3". A malformed
                // template shows "-" instead.
                m_BattleRoundLabel.text = string.Format(m_BattleRoundLabel.text, m_iRound);
            }
            catch
            {
                m_BattleRoundLabel.text = "-";
                Debug.LogError("Format Exception");
            }
        }
    }
}

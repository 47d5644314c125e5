/*
 * Shows one tournament room as a list entry and reports clicks on it. The entry stays hidden until
 * InitRoomDisplay fills its labels, background, stars and free-pass badge from a RoomData. The
 * button handlers then raise static events carrying the stored room ID, so one subscriber hears
 * every entry.
 */
using UnityEngine;

namespace BattleTournament
{
    public class BattleTourRoomItem : MonoBehaviour
    {

        public UILabel m_RoomName;
        public UILabel m_NeedTicketNum;
        public UILabel m_MaxPrizeCoinNum;
        public UISprite m_RoomBG;
        public string[] m_RoomBGSpriteNameAry;
        public GameObject[] m_HighRoomStarAry;
        public GameObject m_FreePass;

        public delegate void ClickJoinRoomBtnAction(string _sRoomID);
        public static event ClickJoinRoomBtnAction OnClickJoinRoomBtnEvent;

        public delegate void ClickPrizeInfoBtnAction(string _sRoomID);
        public static event ClickPrizeInfoBtnAction OnClickPrizeInfoBtnEvent;

        /// <summary>
        /// Set by InitRoomDisplay; the click handlers send null before that call.
        /// </summary>
        private string m_strRoomID;

        /// <summary>
        /// 隱藏
        /// </summary>
        public void Awake()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 更新顯示
        /// </summary>
        public void InitRoomDisplay(RoomData _data)
        {
            m_strRoomID = _data.m_sRoomID;
            m_RoomName.text = string.IsNullOrEmpty(_data.m_sRoomName) ? "-" : _data.m_sRoomName;

            try
            {
                // The label's current text serves as the format template. A negative ticket count
                // shows "-", and a bad template also falls back to "-".
                m_NeedTicketNum.text = (_data.m_iNeedTicket < 0) ? "-" : string.Format(m_NeedTicketNum.text, _data.m_iNeedTicket);
            }
            catch
            {
                m_NeedTicketNum.text = "-";
                Debug.LogError("Format Exception");
            }

            // N0 rounds and adds group separators, e.g. 1234567.6 becomes "1,234,568" under an
            // English culture.
            m_MaxPrizeCoinNum.text = (_data.m_dPrizePool < 0) ? "-" : string.Format("{0:N0}", _data.m_dPrizePool);

            // The room type's enum value indexes the sprite array, so the array needs an entry for
            // each type used.
            m_RoomBG.spriteName = m_RoomBGSpriteNameAry[(int)_data.m_matchRoomType];

            if (_data.m_matchRoomType == MatchRoomType.High)
            {
                foreach (GameObject _go in m_HighRoomStarAry)
                {
                    _go.SetActive(true);
                }
            }

            if (_data.m_iNeedTicket == 0)
            {
                // Only a ticket count of exactly zero shows the badge.
                m_FreePass.SetActive(true);
            }
            else
            {
                m_FreePass.SetActive(false);
            }

            this.gameObject.SetActive(true);
        }

        public void ClickJoinRoomBtn()
        {
            if (OnClickJoinRoomBtnEvent != null)
                OnClickJoinRoomBtnEvent(m_strRoomID);
        }

        public void ClickPrizeInfoBtn()
        {
            if (OnClickPrizeInfoBtnEvent != null)
                OnClickPrizeInfoBtnEvent(m_strRoomID);
        }
    }
}

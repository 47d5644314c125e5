using UnityEngine;

namespace BattleTournament
{
    /// <summary>
    /// 排行榜資料的單一Player Model
    /// </summary>
    public class LeaderBoardPlayerData
    {
        /// <summary>
        /// 對戰ID
        /// </summary>
        public string m_strBattleID;
        /// <summary>
        /// 使用者ID
        /// </summary>
        public string m_strUserID;
        /// <summary>
        /// 使用者名稱
        /// </summary>
        public string m_strName;
        /// <summary>
        /// 使用者的FacebookID
        /// </summary>
        public string m_strFBID;

        /// <summary>
        /// 使用者國籍
        /// </summary>
        public string m_strCountry;

        /// <summary>
        /// Match所屬的房間分類
        /// </summary>
        public MatchRoomType m_matchRoomType;
    }

    /// <summary>
    /// 大廳排行榜面板的Controller
    /// </summary>
    public class BattleTourLeaderBoardCtrl : MonoBehaviour
    {
        #region 全域變數
        /// <summary>
        /// 大廳中排行榜上的Item
        /// </summary>
        public BattleTourLeaderBoardItem[] m_LeaderBoardItemObj;

        /// <summary>
        /// 沒有排行榜資料時顯示的文字
        /// </summary>
        public GameObject m_EmptyTextGO;

        #endregion

        #region 程序方法
        /// <summary>
        /// 第一幀呼叫之前，初始化數值
        /// </summary>
        public void Start()
        {
            // The empty text stays hidden until the first UpdateData.
            m_EmptyTextGO.SetActive(false);
        }

        /// <summary>
        /// 更新顯示排行榜開資訊
        /// </summary>
        /// <param name="_leaderBoardPlayerData">排行榜資料陣列</param>
        public void UpdateData(LeaderBoardPlayerData[] _leaderBoardPlayerData)
        {
            // A null array throws here; callers must pass an empty array for "no data".
            if (_leaderBoardPlayerData.Length == 0)
            {
                m_EmptyTextGO.SetActive(true);
                for (int i = 0; i < m_LeaderBoardItemObj.Length;i++)
                {
                    m_LeaderBoardItemObj[i].Close();
                }

            }
            else
            {
                m_EmptyTextGO.SetActive(false);
                // Fills slots in order; extra data beyond the slot count is dropped.
                for (int i = 0; i < m_LeaderBoardItemObj.Length; i++)
                {
                    if (i < _leaderBoardPlayerData.Length)
                    {
                        m_LeaderBoardItemObj[i].SetPlayerData(_leaderBoardPlayerData[i]);
                    }
                    else
                    {
                        // Slots past the data length are closed so they show nothing.
                        m_LeaderBoardItemObj[i].Close();
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Keeps two lists in local storage as JSON, so tournament pop-ups can tell which winners and
 * finished battles were already shown, and forwards pop-up messages to the HUD manager. Each Get
 * parses the saved string into a new collection, and each Set serializes a whole collection over
 * the saved value, so an update means reading the full collection, changing it and writing all of
 * it back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleTournament
{
    using static BattleTourDefine;

    public class BattleTourPopUpHUDCtrl : MonoBehaviour
    {
        
        #region 全域變數
                
        /// <summary>
        /// Refreshed from HUDManager.Instance on each ShowPopUp call.
        /// </summary>
        private HUDManager m_HUDManager = null;
        private GameObject m_PopUpPrefab = null;



        #endregion


        #region 程序方法

        public List<string> GetAlreadyShowWinnerList()
        {
            string _jsonwinnerList = Local.GetString(SaveType.PK_TOUR_WINNER_LIST_SHOW);
            JSON _winnerListJson = new JSON();
            List<string> _returnList = new List<string>();
            // An empty saved string yields an empty list; otherwise every string under
            // "winner_list_show" is copied in stored order.
            if (_jsonwinnerList != string.Empty)
            {
                _winnerListJson.serialized = _jsonwinnerList;
                string[] _winnerList = _winnerListJson.ToArray<string>("winner_list_show");

                for (int i = 0; i < _winnerList.Length; i++)
                {
                    _returnList.Add(_winnerList[i]);
                }
            }

            return _returnList;

        }

        public void SetAlreadyShowWinnerList(List<string> _winnerListShow)
        {
            JSON _winnerListShowJson = new JSON();
            // Replaces the whole saved list with the one passed in.
            _winnerListShowJson["winner_list_show"] = _winnerListShow;

            Local.SetString(SaveType.PK_TOUR_WINNER_LIST_SHOW, _winnerListShowJson.serialized);
        }
        


        public Dictionary<string, int> GetAlreadyShowFinishList()
        {
            string _jsonFinishList = Local.GetString(SaveType.PK_TOUR_FINISH_LIST_SHOW);
            JSON _finishListJson = new JSON();
            Dictionary<string, int> _returnList = new Dictionary<string, int>();
            if (_jsonFinishList != string.Empty)
            {
                _finishListJson.serialized = _jsonFinishList;
                JSON[] _winnerList = _finishListJson.ToArray<JSON>("finish_list_show");

                for (int i = 0; i < _winnerList.Length; i++)
                {
                    // Each entry maps a battle ID ("bid") to an integer status. Entries written by
                    // SetAlreadyShowFinishList come from a dictionary, so their IDs are unique; a
                    // repeated ID in the saved text would make Add throw ArgumentException.
                    _returnList.Add(_winnerList[i].ToString("bid"), _winnerList[i].ToInt("status"));
                }
            }

            return _returnList;

        }

        public void SetAlreadyShowFinishList(Dictionary<string, int> _winnerListShow)
        {
            List<JSON> _showFinishList = new List<JSON>();
            
            foreach(KeyValuePair<string,int> _data in _winnerListShow)
            {
                JSON _json = new JSON();
                _json["bid"] = _data.Key;
                _json["status"] = _data.Value;
                _showFinishList.Add(_json);
            }

            JSON _winnerListShowJson = new JSON();
            // Saved as an array of bid and status objects under "finish_list_show", the shape
            // GetAlreadyShowFinishList reads back.
            _winnerListShowJson["finish_list_show"] = _showFinishList;

            Local.SetString(SaveType.PK_TOUR_FINISH_LIST_SHOW, _winnerListShowJson.serialized);
        }


        public void ShowPopUp(HUDManager.HUD_MSG_TYPE msgType, JSON _data)
        {
            m_HUDManager = HUDManager.Instance;

            // When there is no HUD manager instance, the message is dropped.
            if (m_HUDManager != null)
            {
                
                HUDManager.AddHUDMsgFormat _msgFormat = new HUDManager.AddHUDMsgFormat(msgType, _data, HUDManager.HUD_MSG_PRIORITY.HIGH, true);

                // The message is queued at high priority, and LoopPlayHUD is then called to play
                // the queue.
                m_HUDManager.AddHUDMsg(_msgFormat, true);
                m_HUDManager.LoopPlayHUD();
            }
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace BattleTournament
{
    /// <summary>
    /// 大廳對戰狀態單一Data Model
    /// </summary>
    public class MatchStateData
    {
        /// <summary>
        /// Match的ID
        /// </summary>
        public string m_strBattleID;
        /// <summary>
        /// Match的類型
        /// </summary>
        public MatchType m_type;
        /// <summary>
        /// Match的狀態
        /// </summary>
        public MatchState m_state;
        /// <summary>
        /// Match的結果狀態
        /// </summary>
        public ResultState m_ResultState;
        /// <summary>
        /// Match的房間類型
        /// </summary>
        public MatchRoomType m_RoomType;
        /// <summary>
        /// 當前Match的Round數
        /// </summary>
        public int m_iCurrentRound;
        /// <summary>
        /// 對手的UserID
        /// </summary>
        public string m_sOpponentUserID;
        /// <summary>
        /// 對手的名稱
        /// </summary>
        public string m_sOpponentName;

        public string m_sOpponentCountry;

        public string m_sOpponentThirdPartyType;
        /// <summary>
        /// 對手FB頭像的ID
        /// </summary>
        public string m_sOpponentPicID;
        /// <summary>
        /// 對手得分
        /// </summary>
        public double m_dOpponentScore;
        /// <summary>
        /// 我的得分
        /// </summary>
        public double m_dMyScore;
        /// <summary>
        /// 獎勵的金幣
        /// </summary>
        public double m_dReward;
        /// <summary>
        /// CountDown計時時間
        /// </summary>
        public int m_iCountDownTime;
        /// <summary>
        /// 續玩時回到的GameID
        /// </summary>
        public int m_iResumeGameID;
    }


    public class BattleTourMatchesStateCtrl : MonoBehaviour
    {
        public GameObject m_MatchStatePrefab;
        public GameObject m_GridObj;

        public GameObject m_EmptyTextGO;

        public UIScrollView m_ScrollView;

        private UIGrid m_Grid;

        Dictionary<string, GameObject> m_MatchStateItemData = new Dictionary<string, GameObject>();

        /// <summary>
        ///  註冊Delegate事件
        /// </summary>
        private void RegisterDelegateEvent()
        {
            BattleTourMatchStateItem.OnClickResultBtnEvent += ClickResultBtn;
            BattleTourMatchStateItem.OnClickRetryBtnEvent += ClickRetryBtn;
            BattleTourMatchStateItem.OnClickResumeBtnEvent += ClickResumeBtn;
        }

        /// <summary>
        ///  解除註冊Delegate事件
        /// </summary>
        private void UnRegisterStaticDelegateEvent()
        {
            BattleTourMatchStateItem.OnClickResultBtnEvent -= ClickResultBtn;
            BattleTourMatchStateItem.OnClickRetryBtnEvent -= ClickRetryBtn;
            BattleTourMatchStateItem.OnClickResumeBtnEvent -= ClickResumeBtn;
        }

        /// <summary>
        /// 在第一幀調用更新之前，先初始化
        /// </summary>
        public void Start()
        {
            RegisterDelegateEvent();
            m_EmptyTextGO.SetActive(false);
            m_Grid = m_GridObj.GetComponent<UIGrid>();
        }

        /// <summary>
        /// 銷毀物件初始化
        /// </summary>
        public void OnDestroy()
        {
            UnRegisterStaticDelegateEvent();
            if(m_MatchStateItemData != null)
            {
                foreach(string _strKey in m_MatchStateItemData.Keys)
                {
                    if(m_MatchStateItemData[_strKey] != null)
                    {
                        GameObject.Destroy(m_MatchStateItemData[_strKey]);
                    }
                }

                m_MatchStateItemData.Clear();

                m_MatchStateItemData = null;
            }
        }

        /// <summary>
        /// 依照matchesData陣列更新所有Match的state物件
        /// </summary>
        /// <param name="_matchesData"></param>
        public void UpdateData(MatchStateData[] _matchesData)
        {
            if (_matchesData == null)
            {
                Debug.LogError("[BattleTourMatchesStateCtrl] Init Error :  _matchesData is null");
                return;
            }

            List<string> _removeKeyList = new List<string>();
            foreach (string _strKey in m_MatchStateItemData.Keys)
            {
                _removeKeyList.Add(_strKey);
            }



            for (int i = 0; i < _matchesData.Length; i++)
            {
                string _strMatchID = _matchesData[i].m_strBattleID;

                GameObject _matchStateGo;
                bool isNewCreate = false;

                if (!m_MatchStateItemData.ContainsKey(_strMatchID))
                {
                    _matchStateGo = GameObject.Instantiate(m_MatchStatePrefab);
                    _matchStateGo.transform.parent = m_GridObj.transform;
                    _matchStateGo.transform.localPosition = Vector3.zero;
                    _matchStateGo.transform.localScale = Vector3.one;
                    _matchStateGo.transform.SetSiblingIndex(i);

                    m_MatchStateItemData.Add(_strMatchID, _matchStateGo);
                    isNewCreate = true;
                }
                else
                {
                    _matchStateGo = m_MatchStateItemData[_strMatchID];
                    _matchStateGo.transform.SetSiblingIndex(i);
                    _removeKeyList.Remove(_strMatchID);
                }

                BattleTourMatchStateItem _matchState = _matchStateGo.GetComponent<BattleTourMatchStateItem>();
                _matchState.UpdateMatchDisplay(_matchesData[i],isNewCreate);
            }

            foreach (string _strKey in _removeKeyList)
            {
                GameObject _matchStateGo = m_MatchStateItemData[_strKey];
                GameObject.Destroy(_matchStateGo);
                m_MatchStateItemData.Remove(_strKey);
            }

            ///判斷是否出現Empty Text
            if (_matchesData.Length == 0)
            {
                m_EmptyTextGO.SetActive(true);
            }
            else
            {
                m_EmptyTextGO.SetActive(false);
            }

            ///判斷是否啟動ScrollBar
            if (_matchesData.Length <= 4)
            {
                m_ScrollView.enabled = false;
            }
            else
            {
                m_ScrollView.enabled = true;
            }

            StartCoroutine(GridReposition());
        }

        IEnumerator GridReposition()
        {
            yield return new WaitForEndOfFrame();
            m_Grid.Reposition();
        }

        /// <summary>
        /// 點擊Result按鈕的方法
        /// </summary>
        /// <param name="_strBattleID">Batle的ID</param>
        public void ClickResultBtn(string _strBattleID)
        {
#if UNITY_EDITOR
            Debug.Log("[BattleTourMatchesStateCtrl] ClickResultBtn");
#endif
            //直接取回勝敗結果
            BattleTourLobby.Instance.ShowBattleResultCmd(_strBattleID);

        }

        /// <summary>
        /// 點大重玩
        /// </summary>
        /// <param name="_strBattleID"></param>
        public void ClickRetryBtn(string _strBattleID)
        {
#if UNITY_EDITOR
            Debug.Log("[BattleTourMatchesStateCtrl] ClickRetryBtn");
#endif
            //直接取回勝敗結果
            BattleTourLobby.Instance.ShowBattleResultCmd(_strBattleID);

        }

        public void ClickResumeBtn(string _strBattleID, int _iResumeGameID)
        {
            BattleTourCtrl.Instance.ResumeRound(_strBattleID, _iResumeGameID);
        }

       

    }
}

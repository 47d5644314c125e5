/*
 * Manages the tournament's message windows as parallel arrays of names and objects. OpenMsg and
 * CloseMsg find a window by name, load and attach it from Resources on first use, pass it data and
 * an external close callback, and keep a shared dark backdrop shown while any window is active.
 * Several update methods look up a named window and forward to it only while it is open. The class
 * also shows a lazily loaded loading circle, system error messages and a player info panel.
 * Instance is set in Start, so calls made before then find it null.
 */
using UnityEngine;

namespace BattleTournament
{
    public class BattleTourWindowHandler : MonoBehaviour
    {
        public static BattleTourWindowHandler Instance;
        /// <summary>
        /// The values match positions in the two arrays; MsgSetOpen receives the found index cast
        /// to this type, including positions that have no named value.
        /// </summary>
        public enum Msg
        {
            AppVersionUpdate = 0,
            GameNotExits,
        };
        /// <summary>
        /// Entries start as assigned objects or null. A null entry is replaced by a created
        /// instance on first open, so from then on the slot holds the live window, not the asset.
        /// </summary>
        public GameObject[] m_MsgPrefabList;
        /// <summary>
        /// Paired by index with m_MsgPrefabList; the name is also used as the Resources path when
        /// the slot is empty.
        /// </summary>
        public string[] m_MsgNameList;
        /// <summary>
        /// These two names must match entries in m_MsgNameList, or the result and ticket forwarding
        /// methods cannot find their windows.
        /// </summary>
        private string m_strResultPrefabNm = "BattleResult";
        private string m_strTicketPay = "TicketPay";

        public GameObject m_Dark;
        /// <summary>
        /// Created on the first ShowLoadingCircle call and kept for reuse.
        /// </summary>
        GameObject m_Loading;
        public Transform m_MsgRoot;

        void Start()
        {
            Instance = this;

            // The backdrop is loaded here if it is unassigned, so it exists and is hidden from the
            // start.
            DarkSetActive(false);
            // Close callbacks are wired here for entries that exist at Start. Windows loaded later
            // from Resources get this callback when they are created.
            SetupCloseCallback();
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public void OpenMsg(string name, JSON data = null, MsgCallback closeCallback = null)
        {
            TrySetActive(name, true, data, closeCallback);
        }

        public void CloseMsg(string name)
        {
            TrySetActive(name, false);
        }

        void SetupCloseCallback()
        {
            //初始化connect All Close CB
            for (int i = 0; i < m_MsgPrefabList.Length; i++)
            {
                if (m_MsgPrefabList[i] != null
                    && m_MsgPrefabList[i].GetComponent<BattleTourMsgBase>() != null)
                {
                    m_MsgPrefabList[i].GetComponent<BattleTourMsgBase>().SetCloseInternalCallback
                        (CloseCallback);
                }
            }
        }

        /// <summary>
        /// Windows call this when they close themselves. The name is not used, and the backdrop
        /// hides once no slot is active.
        /// </summary>
        void CloseCallback(string name)
        {
            //關閉所有對話窗時關閉黑色底板
            if (HaveMsgOpen() == false)
            {
                //關閉對話窗時示意關閉底板
                DarkSetActive(false);
            }
        }

        void TrySetActive(string name, bool active, JSON data = null, MsgCallback closeCallback = null)
        {
            //search Msg
            int nIndex = -1;
            // The search stops at the shorter array, so a name without a matching object slot is
            // not found and the call does nothing.
            for (int i = 0; i < m_MsgNameList.Length && i < m_MsgPrefabList.Length; i++)
            {
                if (m_MsgNameList[i] == name)
                {
                    nIndex = i;
                    break;
                }

            }


            if (nIndex != -1)
            {
                //Generate GameObj
                if( m_MsgPrefabList[nIndex] == null )
                {
                    UnityEngine.Object res = Resources.Load(name);
                    GameObject msg = res as GameObject;
                    if( msg != null )
                    {
                        // The new window is parented under m_MsgRoot with its local position and
                        // scale reset. It is given the internal close callback so it can hide the
                        // backdrop itself.
                        m_MsgPrefabList[nIndex] = Instantiate(msg) as GameObject;
                        m_MsgPrefabList[nIndex].transform.parent = m_MsgRoot;
                        m_MsgPrefabList[nIndex].transform.localPosition = Vector3.zero;
                        m_MsgPrefabList[nIndex].transform.localScale = Vector3.one;
                        BattleTourMsgBase msgBase = m_MsgPrefabList[nIndex].GetComponent<BattleTourMsgBase>();
                        if (msgBase != null)
                        {
                            msgBase.SetCloseInternalCallback(CloseCallback);
                        }
                        // Logged at error level each time a window is created.
                        Debug.LogError("[pk競賽館製作期log]create " + name,this);
                    }
                }
                MsgSetOpen((Msg)nIndex, active, data, closeCallback);
            }
        }

        void MsgSetOpen(Msg msg, bool active, JSON data = null, MsgCallback closeCallback = null)
        {
            int nTemp = (int)msg;
            if (nTemp < m_MsgPrefabList.Length)
            {
                // The external callback is only replaced when a new one is given; a call without
                // one keeps the window's previous callback.
                if (closeCallback != null)
                {
                    m_MsgPrefabList[nTemp].GetComponent<BattleTourMsgBase>().
                        SetCloseExternalCallback(closeCallback);
                }
                // Without data, SetOpen is not called and the tween does not replay, so an open
                // call with null data only affects the backdrop here. CloseMsg always passes null
                // data.
                if (data != null)
                {
                    //fill data
                    m_MsgPrefabList[nTemp].GetComponent<BattleTourMsgBase>().SetOpen(data);
                    //Enable Tween_Scale
                    TweenScale TS = m_MsgPrefabList[nTemp].GetComponent<TweenScale>();
                    if( TS != null )
                    {
                        //Enable effect
                        TS.Reset();
                        TS.PlayForward();
                    }
                }
                if (active == true)
                {
                    //First Open Dark BG
                    DarkSetActive(true);
                }
                else
                {
                    //Close MsgBox
                    m_MsgPrefabList[nTemp].GetComponent<BattleTourMsgBase>().OnClose();
                    // The backdrop hides only if no slot is still active after OnClose.
                    if (HaveMsgOpen() == false)
                    {
                        //Last Close Dark BG
                        DarkSetActive(false);
                    }
                }
            }
        }

        bool HaveMsgOpen()
        {
            bool bOpen = false;
            //檢查是否還有Open的頁面
            for (int i = 0; i < m_MsgPrefabList.Length; i++)
            {
                // Only active slots count; null slots that were never loaded and hidden windows
                // are treated as closed.
                if (m_MsgPrefabList[i] != null && m_MsgPrefabList[i].activeSelf == true)
                {
                    //其中一個為Open
                    bOpen = true;
                    break;
                }
            }
            return bOpen;
        }

        void DarkSetActive(bool active)
        {
            if( m_Dark == null )
            {
                //Generate GameObj
                UnityEngine.Object res = Resources.Load("PKDarkScreenBlocker");
                GameObject msg = res as GameObject;
                if( msg != null )
                {
                    m_Dark = Instantiate(msg) as GameObject;
                    m_Dark.transform.parent = m_MsgRoot;
                    m_Dark.transform.localPosition = Vector3.zero;
                    m_Dark.transform.localScale = Vector3.one;
                }
            }
            if( m_Dark != null )
            {
                if (m_Dark.activeSelf != active)
                {
                    m_Dark.SetActive(active);
                }
            }
        }

        //==============================
        //        Update Result
        //==============================
        //match結束回傳對手分數
        public void UpdateResult(JSON data)
        {
            //search msg
            int nIndex = -1;

            for (int i = 0; i < m_MsgNameList.Length && i < m_MsgPrefabList.Length; i++)
            {
                if (m_MsgNameList[i] == m_strResultPrefabNm)
                {
                    nIndex = i;
                    break;
                }

            }

            if (nIndex != -1)
            {
                // Only an open result window is updated; when it is closed or missing, the score
                // is dropped.
                if (m_MsgPrefabList[nIndex] != null && m_MsgPrefabList[nIndex].activeSelf == true)
                {
                    //pk結算畫面由對手遊戲中斷，尋找BattleResult物件去得到BattleTourWindowUnfinish元件
                    BattleTourWindowUnfinish result = m_MsgPrefabList[nIndex].GetComponentInChildren<BattleTourWindowUnfinish>();
                    //拆開JSON封包，塞值進去BattleTourWindowUnfinish元件
                    if (result != null && data.fields.ContainsKey("opponent_score"))
                    {
                        double opponentScore = data.ToDouble("opponent_score");
                        result.UpdateOppoScore(opponentScore);
                    }
                }
            }
        }

        //==============================
        //    Update Ticket Number
        //==============================
        public void UpdateTicketNum(int _ticketNum)
        {
            //search msg
            int nIndex = -1;

            for (int i = 0; i < m_MsgNameList.Length && i < m_MsgPrefabList.Length; i++)
            {
                if (m_MsgNameList[i] == m_strTicketPay)
                {
                    nIndex = i;
                    break;
                }

            }

            if (nIndex != -1)
            {
                // As with the result window, the new count reaches the ticket window only while it
                // is open.
                if (m_MsgPrefabList[nIndex] != null && m_MsgPrefabList[nIndex].activeSelf == true)
                {
                    BattleTourMsgTicketPay ms = m_MsgPrefabList[nIndex].GetComponentInChildren<BattleTourMsgTicketPay>();

                    if (ms != null)
                    {
                        ms.UpdateTicketNum(_ticketNum);
                    }
                }
            }
        }

        //==============================
        //   Play Ticket Animation
        //==============================
        public void ShowTicketAnimation()
        {
            //search msg
            int nIndex = -1;

            for (int i = 0; i < m_MsgNameList.Length && i < m_MsgPrefabList.Length; i++)
            {
                if (m_MsgNameList[i] == m_strTicketPay)
                {
                    nIndex = i;
                    break;
                }

            }

            if (nIndex != -1)
            {
                // The animation uses the cost saved by the ticket window's last join request.
                if (m_MsgPrefabList[nIndex] != null && m_MsgPrefabList[nIndex].activeSelf == true)
                {
                    BattleTourMsgTicketPay ms = m_MsgPrefabList[nIndex].GetComponentInChildren<BattleTourMsgTicketPay>();

                    if (ms != null)
                    {
                        ms.ShowTicketAnimation();
                    }
                }
            }

        }

        public void ResetTicketCanPress ()
        {
            //search msg
            int nIndex = -1;
            
            for (int i = 0; i < m_MsgNameList.Length && i < m_MsgPrefabList.Length; i++)
            {
                if (m_MsgNameList[i] == m_strTicketPay)
                {
                    nIndex = i;
                    break;
                }
                
            }
            
            if (nIndex != -1)
            {
                // Clears the join lock only on an open ticket window; a closed one is unlocked
                // anyway when it next opens.
                if (m_MsgPrefabList[nIndex] != null && m_MsgPrefabList[nIndex].activeSelf == true)
                {
                    BattleTourMsgTicketPay ms = m_MsgPrefabList[nIndex].GetComponentInChildren<BattleTourMsgTicketPay>();
                    
                    if (ms != null)
                    {
                        ms.ResetCanPress ();
                    }
                }
            }
        }

        public void ShowLoadingCircle(bool active , bool showTips = false, string strTip = "" )
        {
            if( m_Loading == null )
            {
                //Generate GameObj
                UnityEngine.Object res = Resources.Load("PKLoadingWithTip");
                GameObject msg = res as GameObject;
                if( msg != null )
                {
                    m_Loading = Instantiate(msg) as GameObject;
                    m_Loading.transform.parent = m_MsgRoot;
                    m_Loading.transform.localPosition = Vector3.zero;
                    m_Loading.transform.localScale = Vector3.one;
                }
            }

            if( m_Loading != null )
            {
                // The tip is applied only when the circle's state changes. Calling again with
                // active true and a new tip while the circle is already shown keeps the old text.
                if (m_Loading.activeSelf != active)
                {
                    m_Loading.SetActive(active);
                    // Includes inactive children, because an earlier call may have hidden the tip
                    // label.
                    UILabel label = m_Loading.GetComponentInChildren<UILabel>(true);
                    if( label != null )
                    {
                        if( active == true )
                        {
                            // A shown circle gets the tip label only when showTips is true and the
                            // text is non-null; otherwise the label is hidden. Hiding the circle
                            // leaves the label as it was.
                            if (showTips == true && strTip != null)
                            {
                                label.text = strTip;
                                label.gameObject.SetActive(true);
                            }
                            else
                            {
                                label.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }

        public void ShowErrorMessage(string context, PushBtnEventType vPushBtnEvent = PushBtnEventType.None)
        {
            // Empty text is ignored, and so is any message sent while another system message is
            // showing; it is not queued.
            if( string.IsNullOrEmpty(context) == false && SystemMessageControl.IsMsgShow == false )
            {
                SystemMessageControl.SystemMsgShow(
                    this.m_MsgRoot.gameObject,
                    SystemMessageControl.MsgKind.StringMsg,
                    context,
                    vPushBtnEvent,
                    string.Empty,
                    string.Empty,
                    true,
                    true);
            }
        }

        /// <summary>
        /// Same as ShowErrorMessage, except that OK is passed where that method passes an empty
        /// string.
        /// </summary>
        public void ShowErrorMessageNoBtn(string context, PushBtnEventType vPushBtnEvent = PushBtnEventType.None)
        {
            if( string.IsNullOrEmpty(context) == false && SystemMessageControl.IsMsgShow == false )
            {
                SystemMessageControl.SystemMsgShow(
                    this.m_MsgRoot.gameObject,
                    SystemMessageControl.MsgKind.StringMsg,
                    context,
                    vPushBtnEvent,
                    string.Empty,
                    "OK",
                    true,
                    true);
            }
        }

        public void ShowPlayerInfo( string strUserID )
        {
            GameObject result = SystemMessageControl.ShowPlayerInfoUI( this.m_MsgRoot.gameObject );
            if( result != null )
            {
                // An empty ID hides the system message again instead of filling the panel.
                if( string.IsNullOrEmpty(strUserID) == false )
                {
                    SocialPlayerInfoUI SPI = result.GetComponent<SocialPlayerInfoUI>();
                    SPI.SetPlayerAutoID(strUserID);
                }
                else
                {
                    SystemMessageControl.SystemMsgHide(true);
                }
            }
        }

    }
}

/*
 * Queues popup messages and shows them one at a time on cloned HUD objects. Prefabs registered in
 * m_HUDBaseList are cloned under this object by Init and stored by name. Each message type is
 * mapped to an object name by its enum value and queued in one of three priority lists.
 * LoopPlayHUD takes the head of the highest non-empty list, passes its data to the matching clone
 * and plays it. The clone's finish callback then clears m_HUDIsPlay and loops again. OnDisable
 * destroys the clones and empties every list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleTournament;

public class HUDManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and OnEnable, cleared in OnDisable.
    /// </summary>
    public static HUDManager Instance = null;
    /// <summary>
    /// Values line up by position with HUD_MSG_GOBJ_NAME, which HUDTypeToName depends on.
    /// </summary>
    public enum HUD_MSG_TYPE
    {
        DEFAULT,
        PK_TOUR_WINNER,
        PK_TOUR_FINISH
    };

    public enum HUD_MSG_PRIORITY
    {
        HIGH,
        MID,
        LOW
    }

    public enum HUD_MSG_GOBJ_NAME
    {
        DEFAULT,
        BattleTournamentPopUp,
        BattleTournamentFinishPopUp
    };

    /// <summary>
    /// One enqueue request; m_bInsertFirst puts it at the head of its priority list, ahead of older
    /// entries with the same priority.
    /// </summary>
    public class AddHUDMsgFormat
    {
        public HUD_MSG_TYPE m_HUD_MSG_TYPE;
        public JSON m_Data;
        public HUD_MSG_PRIORITY m_HUD_MSG_PRIORITY = HUD_MSG_PRIORITY.LOW;
        public bool m_bInsertFirst;

        public AddHUDMsgFormat(HUD_MSG_TYPE _HUD_MSG_TYPE, JSON _Data, HUD_MSG_PRIORITY _HUD_MSG_PRIORITY, bool _bInsertFirst)
        {
            m_HUD_MSG_TYPE = _HUD_MSG_TYPE;
            m_Data = _Data;
            m_HUD_MSG_PRIORITY = _HUD_MSG_PRIORITY;
            m_bInsertFirst = _bInsertFirst;
        }
    }

    public List<HUDBase> m_HUDBaseList = new List<HUDBase>();
    /// <summary>
    /// Keyed by prefab name; holds the clones that actually play, not the prefabs.
    /// </summary>
    private Dictionary<string, HUDBase> m_HUDGobjDic = new Dictionary<string, HUDBase>();

    public UIAnchor  m_Anchor;

    public struct HUDMsg
    {
        public HUD_MSG_GOBJ_NAME m_HUD_MSG_OBJ_NAME;
        public JSON m_HUDMsgJson;

        public HUDMsg(HUD_MSG_GOBJ_NAME _HUD_MSG_OBJ_NAME, JSON _HUDMsgJson)
        {
            m_HUD_MSG_OBJ_NAME = _HUD_MSG_OBJ_NAME;
            m_HUDMsgJson = _HUDMsgJson;
        }
    };

    private List<HUDMsg> m_HighHUDMsgList = new List<HUDMsg>();
    private List<HUDMsg> m_MidHUDMsgList = new List<HUDMsg>();
    private List<HUDMsg> m_LowHUDMsgList = new List<HUDMsg>();
    /// <summary>
    /// True from dequeue until the HUD calls back or PauseHUD runs, so that only one HUD plays at
    /// once.
    /// </summary>
    private bool m_HUDIsPlay = false;
    private HUDBase m_NowPlayHUDBase = null;
    public AudioManager m_audioManager;

    public void Awake()
    {
        Instance = this;
        m_Anchor = this.GetComponent<UIAnchor>();
    
    }

    /// <summary>
    /// Read when the component is created, before Awake, so a GameManager.Instance assigned later
    /// is not seen here, and a null one makes PlaySound throw.
    /// </summary>
    private GameManager gameManager = GameManager.Instance;

    /// <summary>
    /// 播放Hud音效
    /// </summary>
    /// <param name="soundID">NOTIFY_SOUND</param>
    public void PlaySound(BattleTourDefine.NOTIFY_SOUND soundID)
    {
        if (!gameManager.m_bIsSoundOn)
        {
            return;
        }

        if (m_audioManager != null)
            m_audioManager.PlaySound((int)soundID);

    }

    /// <summary>
    /// 新增HudObj
    /// </summary>
    public void AddHUDGobj(GameObject _HUDGobj)
    {
        // Accepted only when the object has a HUDBase and its name equals an enum member, because
        // messages find their clone by that name.
        HUDBase m_HUD = _HUDGobj.GetComponent<HUDBase>();
        if (m_HUD == null || !Enum.IsDefined(typeof(HUD_MSG_GOBJ_NAME), _HUDGobj.name))
        {
            return;
        }

        if (m_HUDBaseList.Contains(m_HUD) == true)
        {
            return;
        }

        m_HUDBaseList.Add(m_HUD);
        // Init skips names already in the dictionary, so only the newly added prefab gets cloned.
        Init();
    }

    public void AddHUDMsgList(List<AddHUDMsgFormat> _AddHUDMsgFormatList)
    {
        if (_AddHUDMsgFormatList.Count == 0)
        {
            return;
        }

        // The whole batch is queued before a single LoopPlayHUD, so the first play is chosen by
        // priority across every entry.
        for (int i = 0; i < _AddHUDMsgFormatList.Count; i++)
        {
            AddHUDMsg(_AddHUDMsgFormatList[i], false);
        }

        LoopPlayHUD();
    }

    /// <summary>
    /// 新增HUD訊息
    /// </summary>
    /// <param name="_AddHUDMsgFormat"></param>
    /// <param name="_bIsLoopPlayHUD">是否播放HUD</param>
    public void AddHUDMsg(AddHUDMsgFormat _AddHUDMsgFormat, bool _bIsLoopPlayHUD = true)
    {
        HUD_MSG_GOBJ_NAME _HUD_MSG_OBJ_NAME = HUDTypeToName(_AddHUDMsgFormat.m_HUD_MSG_TYPE);

        string _HudObjKey = _HUD_MSG_OBJ_NAME.ToString();
        // A message whose HUD has no clone is dropped without notice.
        if (m_HUDGobjDic.ContainsKey(_HudObjKey) == false)
        {
            return;
        }

        HUDMsg _TmpHUDMsg = new HUDMsg(_HUD_MSG_OBJ_NAME, _AddHUDMsgFormat.m_Data);

        if (_AddHUDMsgFormat.m_HUD_MSG_PRIORITY == HUD_MSG_PRIORITY.HIGH)
        {
            if(_AddHUDMsgFormat.m_bInsertFirst)
            {
                m_HighHUDMsgList.Insert(0, _TmpHUDMsg);
            }
            else
            {
                m_HighHUDMsgList.Add(_TmpHUDMsg);
            }
        }
        else if (_AddHUDMsgFormat.m_HUD_MSG_PRIORITY == HUD_MSG_PRIORITY.MID)
        {
            if(_AddHUDMsgFormat.m_bInsertFirst)
            {
                m_MidHUDMsgList.Insert(0, _TmpHUDMsg);
            }
            else
            {
                m_MidHUDMsgList.Add(_TmpHUDMsg);
            }
        }
        else if (_AddHUDMsgFormat.m_HUD_MSG_PRIORITY == HUD_MSG_PRIORITY.LOW)
        {
            if(_AddHUDMsgFormat.m_bInsertFirst)
            {
                m_LowHUDMsgList.Insert(0, _TmpHUDMsg);
            }
            else
            {
                m_LowHUDMsgList.Add(_TmpHUDMsg);
            }
        }

        if (_bIsLoopPlayHUD)
        {
            LoopPlayHUD();
        }
    }

    public void LoopPlayHUD()
    {
        // Returns while a HUD is playing; that HUD's finish callback comes back here for the next
        // message.
        if (m_HUDIsPlay ||
            (m_HighHUDMsgList.Count <= 0 && m_MidHUDMsgList.Count <= 0 && m_LowHUDMsgList.Count <= 0))
        {
            return;
        }

        m_HUDIsPlay = true;
        HUDMsg _TmpHUDMsg = GetNextHUD();
        string _HudObjKey = _TmpHUDMsg.m_HUD_MSG_OBJ_NAME.ToString();

        // The message has already been dequeued; if the lookup fails it is lost, and the queue
        // waits for the next call.
        if (m_HUDGobjDic.ContainsKey(_HudObjKey))
        {
            // Data is given before PlayHUD so the popup is filled before it becomes visible.
            m_HUDGobjDic[_HudObjKey].ReceiveHUDMsg(_TmpHUDMsg.m_HUDMsgJson, this);
            m_HUDGobjDic[_HudObjKey].PlayHUD(CallBackRotatePlayHUD);
            m_NowPlayHUDBase = m_HUDGobjDic[_HudObjKey];
        }
        else
        {
            m_HUDIsPlay = false;
        }
    }

    /// <summary>
    /// Needs a HUD that has played at least once, since m_NowPlayHUDBase stays null until then.
    /// True hides it at once. False leaves it to finish its animation on screen. In both cases its
    /// callback is dropped, so the queue does not advance from it.
    /// </summary>
    public void PauseHUD(bool _bPauseNowHUD)
    {
        if (_bPauseNowHUD)
        {
            m_NowPlayHUDBase.gameObject.SetActive(false);
            m_NowPlayHUDBase.PauseHUD();
        }
        else
        {
            m_NowPlayHUDBase.PauseHUD();
        }

        m_HUDIsPlay = false;
    }

    void Start()
    {
        Init();
    }

    private void Init()
    {
        //複製Hud Obj 的記憶體
        GameObject _TmpGobj = null;
        for (int i = 0; i < m_HUDBaseList.Count; i++)
        {
            if (m_HUDBaseList[i] == null || 
                m_HUDGobjDic.ContainsKey(m_HUDBaseList[i].name) == true )
            {
                continue;
            }

            // The clone is parented here and its scale reset to one. The original prefab is
            // disabled so that only clones ever show.
            _TmpGobj = Instantiate(m_HUDBaseList[i].gameObject);
            _TmpGobj.transform.SetParent(this.transform);
            _TmpGobj.transform.localScale = Vector3.one;
            _TmpGobj.SetActive(false);
            m_HUDBaseList[i].gameObject.SetActive(false);             //關閉原始assets
            m_HUDGobjDic.Add(m_HUDBaseList[i].name, _TmpGobj.GetComponent<HUDBase>());
        }
    }

    /// <summary>
    /// Passed to PlayHUD; runs when the exit phase ends and chains into the next queued message.
    /// </summary>
    private void CallBackRotatePlayHUD()
    {
        m_HUDIsPlay = false;
        LoopPlayHUD();
    }

    private HUD_MSG_GOBJ_NAME HUDTypeToName(HUD_MSG_TYPE _HUD_MSG_TYPE)
    {
        // The cast works by number: PK_TOUR_WINNER (1) becomes BattleTournamentPopUp (1), and
        // DEFAULT (0) becomes DEFAULT (0).
        return (HUD_MSG_GOBJ_NAME)_HUD_MSG_TYPE;
    }

    /// <summary>
    /// Strict priority: lower lists wait while any higher list has entries, and each list is first
    /// in, first out. When all lists are empty it returns a default struct with DEFAULT and null
    /// data, which LoopPlayHUD checks for first.
    /// </summary>
    private HUDMsg GetNextHUD()
    {
        HUDMsg _TmpHUDMsg;

        _TmpHUDMsg = new HUDMsg();

        if (m_HighHUDMsgList.Count > 0)
        {
            _TmpHUDMsg = m_HighHUDMsgList[0];
            m_HighHUDMsgList.RemoveAt(0);
        }
        else if (m_MidHUDMsgList.Count > 0)
        {
            _TmpHUDMsg = m_MidHUDMsgList[0];
            m_MidHUDMsgList.RemoveAt(0);
        }
        else if (m_LowHUDMsgList.Count > 0)
        {
            _TmpHUDMsg = m_LowHUDMsgList[0];
            m_LowHUDMsgList.RemoveAt(0);
        }

        return _TmpHUDMsg;
    }

    private void OnEnable()
    {
        Instance = this;
        // Resets the flag so playback can start again after re-enabling; OnDisable has already
        // emptied the queues.
        m_HUDIsPlay = false;
    }

    /// <summary>
    /// The prefab list is cleared as well, and Start runs only once, so HUDs must be added again
    /// through AddHUDGobj after re-enabling.
    /// </summary>
    void OnDisable()
    {
        //釋出記憶體
        string[] strArray = Enum.GetNames(typeof(HUD_MSG_GOBJ_NAME));
        for (int i = 0; i < strArray.Length; i++)
        {
            if (m_HUDGobjDic.ContainsKey(strArray[i]))
            {
                Destroy(m_HUDGobjDic[strArray[i]].gameObject);
            }
        }
        m_HUDBaseList.Clear();
        m_HUDGobjDic.Clear();

        m_HighHUDMsgList.Clear();
        m_MidHUDMsgList.Clear();
        m_LowHUDMsgList.Clear();

        Instance = null;
    }

}

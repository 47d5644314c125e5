/*
 * Connects the skill icons under this object to the skill system. Start collects the child
 * SkillIcon components and subscribes to the system's events, which supply each icon's data, mark
 * skills as in use or finished, and lock or unlock clicking; OnDestroy removes the same
 * subscriptions. OnClickItem runs a chain of checks (UI lock, VIP level, summon limit, a short
 * throttle on some skills, usage state and gem cost). Only when all of them pass does it update
 * the icon, show its cooldown and send the use request. The Test region skips these checks and
 * sends through SkillTester.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ValriZo;
using EntityLibrary;
using System;
using System.Collections.Generic;
using UnitySteer2D.Behaviors;
namespace OceanTreasure
{
    public class SkillUIManager : MonoBehaviour
    {
        SkillSystem m_SkillSys;
        SkillIcon[] m_Items = null;
        SkillIconTips m_Tips;

        /// <summary>
        /// m_IsUnLockUI starts false and becomes true once icon data arrives; the ClickEnabled
        /// event can switch it either way.
        /// </summary>
        bool m_IsInit = false;
        bool m_IsUnLockUI = false;
        public string RegisterName { get { return GetType().Name; } }
        /// <summary>
        /// Set while the 0.5-second throttle shared by Lock, Laser and MultiBomb is running.
        /// </summary>
        private bool m_bRejectSkUsing = false;
        #region -Unity Life Circle-
        void Start()
        {
            Init();
        }
        /// <summary>
        /// Coroutines stop when the object is disabled, so a throttle cut short starts again here.
        /// </summary>
        void OnEnable()
        {
            if (m_bRejectSkUsing)
                StartCoroutine(DelayRejectSkill());
        }
        void OnDestroy()
        {
            m_SkillSys.Event_GetSkillIconList -= OnInitInfoMessage;
            m_SkillSys.Event_UseSkill -= OnUseSkillMessage;
            m_SkillSys.Event_SKillStart -= OnSkillStartMessage;
            m_SkillSys.Event_SkillFinish -= OnSkillFinishMessage;
            m_SkillSys.Event_ClickEnabled -= SetClickEnabled;
        }
        #endregion

        #region -Init-
        void Init()
        {
            m_IsInit = false;
            m_IsUnLockUI = false;
            // GetComponentsInChildren without arguments skips inactive children, so only icons
            // active at this point are handled.
            m_Items = GetComponentsInChildren<SkillIcon>();
            m_SkillSys = GameClient.Instance.getSkillSystem();
            SetListener();
        }
        
        /// <summary>
        /// 如果GameClient未被宣告完成，則等待下一個frame再次檢查
        /// </summary>
        IEnumerator WaitSkillSystem()
        {
            //Wait For System
            while (GameClient.Instance == null)
                yield return new WaitForEndOfFrame();
            m_SkillSys = GameClient.Instance.getSkillSystem();
            SetListener();
        }

        void SetListener()
        {
            m_SkillSys.Event_GetSkillIconList += OnInitInfoMessage;
            m_SkillSys.Event_UseSkill += OnUseSkillMessage;
            m_SkillSys.Event_SKillStart += OnSkillStartMessage;
            m_SkillSys.Event_SkillFinish += OnSkillFinishMessage;
            m_SkillSys.Event_ClickEnabled += SetClickEnabled;
        }

        /// <summary>
        /// Matches each icon to the entry whose SkillID equals its IconID. The icon receives the
        /// entry's position in DataList, not its own position in m_Items. An icon without an entry
        /// only logs a warning and is left as it was.
        /// </summary>
        void OnInitInfoMessage(SkillIconData[] DataList)
        {
            for (int i = 0; i < m_Items.Length; i++)
            {
                SkillIcon _Item = m_Items[i];
                int ID= (int)_Item.IconID;
                int Index = Array.FindIndex<SkillIconData>(DataList, _Obj => _Obj.SkillID == ID);

                SkillIconData _Data = Index >= 0 ? DataList[Index] : null;

                if (_Data != null)
                    _Item.Init(Index, _Data);
                else
                    Debug.LogWarning("[" + RegisterName + "] Get Icon Data " + ID + " is NULL");

            }
            
            // Clicking is unlocked only after the first icon data has arrived.
            m_IsInit = true;
            m_IsUnLockUI = true;
        }
        #endregion

        #region --- Receive Esure Message ----
        public void OnUseSkillMessage(ESkillType SkillID, SkillIconData IconData)
        {
            Debug.Log("[" + RegisterName + "] ItemIcon " + SkillID.ToString() + " Is Use!", Debug.PrintLevel.all);
            // Icons are looked up by skill type on each message; with duplicates, only the first
            // match is updated.
            SkillIcon _Icon = Array.Find<SkillIcon>(m_Items, _Item => _Item.IconID == SkillID);

            if (_Icon == null)
            {
                Debug.LogWarning("[" + RegisterName + "] ItemIcon " + SkillID.ToString() + " = null");
                return;
            }
            _Icon.SetData(IconData);
        }

        public void OnStopUseSkillMessage(ESkillType SkillID)
        {
            Debug.Log("[" + RegisterName + "] ItemIcon " + SkillID.ToString() + " is STOP !", Debug.PrintLevel.all);
            SkillIcon _Icon = Array.Find<SkillIcon>(m_Items, _Item => _Item.IconID == SkillID);

            if (_Icon == null)
            {
                Debug.LogWarning("[" + RegisterName + "] ItemIcon " + SkillID.ToString() + " = null");
                return;
            }
            _Icon.UnLock();
        }

        public void OnSkillStartMessage(ESkillType SkillID)
        {
            SkillIcon _Icon = Array.Find<SkillIcon>(m_Items, _Item => _Item.IconID == SkillID);

            if (_Icon == null)
            {
                Debug.LogWarning("[" + RegisterName + "] Icon " + SkillID.ToString() + " = null");
                return;
            }

            // IsUsing blocks further clicks on this icon in OnClickItem until the finish message
            // clears it.
            _Icon.IsUsing = true;
        }

        public void OnSkillFinishMessage(ESkillType SkillID)
        {
            SkillIcon _Icon = Array.Find<SkillIcon>(m_Items, _Item => _Item.IconID == SkillID);
            if (_Icon == null)
            {
                Debug.LogWarning("[" + RegisterName + "] Icon " + SkillID.ToString() + " = null");
                return;
            }
            _Icon.IsUsing = false;
        }
        #endregion

        #region -Behavior-
        public void OnClickItem(SkillIcon Icon)
        {
            // While the UI is locked, only Freeze and Summon can still be clicked.
            if(!m_IsUnLockUI && Icon.IconID != ESkillType.Freeze && Icon.IconID != ESkillType.Summon)
            {
                SystemMsgManager.Instance.UpdateSystemMsg("SYS_SKILL_REJECT", ESystemMsgType.NormaldMsg);
                return;
            }

            if (Icon.VipNotEnough)
            {
                SystemMsgManager.Instance.UpdateSystemMsg("SYS_VIP_NOTREACHED");
                return;
            }

            // Summon stops silently when FishMaintainer does not exist yet, and with a message
            // when the teleport limit is reached.
            if (Icon.IconID == ESkillType.Summon)
            {
                if (FishMaintainer.Instance == null)
                {
                    return;
                }
                else if (FishMaintainer.Instance.IsTeleportLimit())
                {
                    SystemMsgManager.Instance.UpdateSystemMsg("SYS_SKILL_SUMMON_MAX");
                    return;
                }
            }

          
            // Lock, Laser and MultiBomb share one throttle, so a second click on any of them
            // within 0.5 seconds is refused.
            if (Icon.IconID == ESkillType.Lock || 
                Icon.IconID == ESkillType.Laser || 
                Icon.IconID == ESkillType.MultiBomb)
            {
                if (m_bRejectSkUsing)
                {
                    SystemMsgManager.Instance.UpdateSystemMsg("SYS_SKILL_COOLDOWN");
                    return;
                }
                else
                {
                    // The throttle starts before the checks below, so even a click that fails them
                    // blocks these three skills for 0.5 seconds.
                    m_bRejectSkUsing = true;
                    StartCoroutine(DelayRejectSkill());
                }
            }



            bool _IsEnough = false;

            // _IsEnough stays false unless the type is set, the system does not reject the icon's
            // index, and the icon is neither click-locked nor in use.
            if (Icon.IconID != ESkillType.None)
            {
                if (m_SkillSys.CheckNotRejectSkill(Icon.IconIndex) &&
                    !Icon.IsClickLocked &&
                    !Icon.IsUsing)
                {
                    // With no quantity left the skill is paid in gems, so the main player's gem
                    // count must pass CheckDimond.
                    if (Icon.IsQentityZero)
                    {
                        GameSystem _GameSys = m_SkillSys.getGameSystem();
                        ValriZo.Player _MainPlayer = _GameSys.getMainPlayer();

                        if (!Icon.CheckDimond(_MainPlayer.gem))
                        {
                            SystemMsgManager.Instance.UpdateSystemMsg("SYS_GEM_NOT_ENOUGH", ESystemMsgType.RequestMsg);
                        }
                        else
                            _IsEnough = true;
                    }
                    else
                        _IsEnough = true;
                }
            }
            else
            {
                Debug.LogWarning("[" + RegisterName + "] Item " + Icon.gameObject.name + " is Type = NONE!");
            }

            if (_IsEnough)
            {
                //Show Picture Icon
                SkillIconData UseIconData = m_SkillSys.CheckSkillIconUsing(Icon.IconIndex);
                Icon.SetData(UseIconData);

                //Show CD
                Icon.ShowCDEffect();

                //Send To Server
                m_SkillSys.SendUseSkill((int)Icon.IconID, null);
            }
        }

        /// <summary>
        /// Releases the shared throttle after the delay, 0.5 seconds by default.
        /// </summary>
        IEnumerator DelayRejectSkill(float delay = 0.5f)
        {
            yield return new WaitForSeconds(delay);
            m_bRejectSkUsing = false;
            yield break;
        }


        public void OnHoverIcon(SkillIcon Icon)
        {
        }

        /// <summary>
        /// Subscribed to Event_ClickEnabled; when false, OnClickItem refuses every skill except
        /// Freeze and Summon.
        /// </summary>
        public void SetClickEnabled(bool IsEnable)
        {
            m_IsUnLockUI = IsEnable;
        }
        #endregion

        #region -Test-

        /// <summary>
        /// Skips every check in OnClickItem and hands the skill straight to SkillTester.
        /// </summary>
        public void OnClickItemClient(SkillIcon Item)
        {
            if (Item.IconID != ESkillType.None)
            {
                SendItemSkillToClient(Item.IconID);
            }
            else
            {
                Debug.LogWarning("[" + RegisterName + "] Item " + Item.gameObject.name + " is Type = NONE!");
            }
        }

        void SendItemSkillToClient(ESkillType SkillID)
        {
            SkillTester.SendSkill(SkillID);
            SkillTester.SendSkillIconUse(SkillID);
        }

        #endregion
    }

}

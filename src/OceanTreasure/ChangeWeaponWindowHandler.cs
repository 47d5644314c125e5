/*
 * Runs a weapon-picker carousel. Six instantiated WeaponSelect views sit on named anchor slots
 * (L2, L1, M, R1, R2 and a spare Temp) and show the owned-gun list centred on one gun. Init
 * filters and orders the JSON item data into m_WeaponList and m_WeaponDict, then loads the view
 * prefab six times; once every load has returned, SetViewList builds a five-entry window around
 * the equipped gun and ShowView fills the slots. An arrow press recentres that window on the
 * neighbouring gun, loads the gun entering from the edge into the Temp view, and MoveWeapon tweens
 * every view one slot over. TweenCounts waits for all six tween completions before LoadChangeData
 * renames each view's m_PosName to its new slot and input is turned back on. OnPressWeapon equips
 * the middle gun and hides the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using ValriZo;
using EntityLibrary;
using ArkCrossEngine;
using Spine;
namespace OceanTreasure
{
    public class ChangeWeaponWindowHandler : MonoBehaviour
    {
        /// <summary>
        /// Parent transform for the instantiated views; they are added with worldPositionStays
        /// false, so the anchors' localPosition values can be copied onto them directly.
        /// </summary>
        [SerializeField]
        private GameObject m_Grid = null;
        /// <summary>
        /// Anchor transforms, one per carousel slot. LoadWeaponPosition copies their localPosition,
        /// and MoveWeapon tweens toward their world position.
        /// </summary>
        [SerializeField]
        private Transform m_Pos_M = null;
        [SerializeField]
        private Transform m_Pos_R1 = null;
        [SerializeField]
        private Transform m_Pos_R2 = null;
        [SerializeField]
        private Transform m_Pos_L1 = null;
        [SerializeField]
        private Transform m_Pos_L2 = null;
        /// <summary>
        /// Slot that holds the sixth, recycled view at startup. LoadWeaponPosition hides that
        /// view's sprites there.
        /// </summary>
        [SerializeField]
        private Transform m_Pos_Temp = null;
        /// <summary>
        /// Outer anchors beyond R2 and L2. During a move, the view leaving one edge tweens onto one
        /// of them, and the Temp view is snapped onto the other before it slides in.
        /// </summary>
        [SerializeField]
        private Transform m_Pos_R3 = null;
        [SerializeField]
        private Transform m_Pos_L3 = null;

        /// <summary>
        /// Confirm and arrow buttons. Their interactable state is switched by SetWeaponClick,
        /// CheckArrowBtn and CheckConfirmBtn.
        /// </summary>
        [SerializeField]
        private GameObject m_OKBtn = null;
        [SerializeField]
        private GameObject m_LeftBtn = null;
        [SerializeField]
        private GameObject m_RightBtn = null;

        /// <summary>
        /// Effects shown behind or in front of the middle gun. SetMidEffect picks which of the
        /// three are active from the gun id.
        /// </summary>
        [SerializeField]
        private GameObject m_Effect_F1 = null;
        [SerializeField]
        private GameObject m_Effect_F2 = null;
        [SerializeField]
        private GameObject m_Effect_B2 = null;


        [SerializeField]
        private GameObject m_Effect = null;

        /// <summary>
        /// One view per entry of m_GunPosName, filled by index in LoadWeaponView. Every loop in
        /// this class walks all of its entries and dispatches on each view's current m_PosName.
        /// </summary>
        public WeaponSelect[] m_WeaponViewList = null;

        /// <summary>
        /// Enabled item ids, in the order SortGunData left them, minus the entries filtered out in
        /// GetGunData. The carousel steps through this list by index.
        /// </summary>
        private List<int> m_WeaponList = null;
        /// <summary>
        /// Keys are ids of enabled items with a positive limit_time. Within this class only key
        /// presence is read; the bool value is changed by ChangeLock and passed on to
        /// WeaponSelect.ChangeStatus.
        /// </summary>
        private Dictionary<int, bool> m_WeaponDict = null;
        /// <summary>
        /// Slot names in array order. Index i of m_WeaponViewList starts at slot m_GunPosName[i],
        /// so its Length of six is also the number of views and of tweens per move.
        /// </summary>
        private string[] m_GunPosName = { "L2", "L1", "M", "R1", "R2", "Temp" };
        /// <summary>
        /// False while a move is tweening; the arrow handlers only start MoveWeapon when it is
        /// true.
        /// </summary>
        private bool m_TweenOk = true;
        /// <summary>
        /// Completed tweens in the current move, compared with MOVETYPE.MAXMOVE in TweenCounts.
        /// </summary>
        private int m_TweenCounts = 0;
        private enum VIEWORDER
        { L2, L1, M, R1, R2 };
        private WeaponUIManager m_WeaponUIManager;
        /// <summary>
        /// Five gun ids for slots L2, L1, M, R1, R2 in that order, with 0 where the list runs out.
        /// Index 2 is the gun OnPressWeapon equips.
        /// </summary>
        private List<int> m_ShowList = null;
        /// <summary>
        /// Id of the equipped gun, taken from the main player's weapon and updated when a different
        /// gun is confirmed.
        /// </summary>
        private int m_EquipGunName;
        /// <summary>
        /// Reset to 0 in GetGunData. A view whose gun id equals it gets its lock shown and disables
        /// the confirm button.
        /// </summary>
        private int m_VipGunID;
        /// <summary>
        /// Id of the gun that is moving into the middle, kept so its effect can be switched on
        /// after the tweens end.
        /// </summary>
        private int m_MidGunID;
        /// <summary>
        /// Set from the arrow handlers' argument. While true, a finished move chains one more move
        /// in the same direction and skips re-enabling input.
        /// </summary>
        private bool m_ChangeAagain = false;
        /// <summary>
        /// View currently in the middle slot, re-checked by CheckConfirmBtn when a move finishes.
        /// </summary>
        private WeaponSelect m_MidScript;
        /// <summary>
        /// LEFT (0) and RIGHT (1) are passed as ints to pick a move direction. MAXMOVE (6) is the
        /// number of tween completions that end one move, one per view.
        /// </summary>
        private enum MOVETYPE
        {
            LEFT,
            RIGHT,
            MAXMOVE = 6
        }
        public delegate void ChangeWeaponDelegate(int iIndex);
        public static event ChangeWeaponDelegate ChangeWeaponEvent;

        /// <summary>
        /// Entry point. The manager is stored first because the load callbacks started by
        /// LoadWeaponView copy it into every view.
        /// </summary>
        public void Init(JSON[] data, WeaponUIManager UIManager)
        {
            m_WeaponUIManager = UIManager;
            // DOTween settings: no default tween recycling, safe mode on, and only errors logged.
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

            GetGunData(data);
            LoadWeaponView();
        }
        /// <summary>
        /// Rebuilds m_WeaponList and m_WeaponDict from the item data. It sorts the array in place,
        /// so the caller's array is reordered too.
        /// </summary>
        public void GetGunData(JSON[] data)
        {
            // The filtering below depends on this order, because the 51009 counter cuts the list
            // off at a position in the sorted data.
            data = SortGunData(data);
            m_VipGunID = 0;

            // Both branches copy the player's current weapon, so the carousel starts centred on
            // it.
            Player Player = GameClient.Instance.getGameSystem().getMainPlayer();

            if (Player.weapon <= 50000)
            {
                m_EquipGunName = Player.weapon;
            }
            else
            {
                m_EquipGunName = Player.weapon;
            }
            // Fresh collections each call, so stale ids from an earlier load do not remain.
            m_WeaponList = new List<int>();
            m_WeaponDict = new Dictionary<int, bool>();
            m_WeaponList.Clear();
            m_WeaponDict.Clear();

            // Counts entries with id 51009. From the second such entry on, enabled entries are
            // kept out of m_WeaponList.
            int index = 0;
            foreach (JSON v in data)
            {
                // Entries whose item_id is 51010 or 0 are dropped before either collection sees
                // them.
                if (v.ToInt("item_id") == 51010 || v.ToInt("item_id") == 0)
                    continue;
                if (v.ToBoolean("enable"))
                {
                    // Timed items go into the dictionary before the cut-off check below. Entries
                    // past the second 51009 therefore still register in m_WeaponDict even though
                    // they never reach the list.
                    if (m_WeaponDict.ContainsKey(v.ToInt("item_id")) == false && v.ToInt("limit_time") > 0)
                    {
                        m_WeaponDict.Add(v.ToInt("item_id"), true);
                    }
                    if (v.ToInt("item_id") == 51009)
                    {
                        index++;
                    }

                    // Example: enabled ids [50001, 51009, 51009, 51011] give list [50001, 51009].
                    // The second 51009 raises index to 2, and so does everything after it.
                    if (index > 1)
                    {
                        continue;
                    }
                    m_WeaponList.Add(v.ToInt("item_id"));
                }
            }
        }
        /// <summary>
        /// Updates the flag of a gun already in m_WeaponDict. It never adds a key; an unknown id is
        /// only logged.
        /// </summary>
        public void ChangeLock(int GunID, bool Lock)
        {
            if (m_WeaponDict.ContainsKey(GunID))
            {
                m_WeaponDict[GunID] = Lock;
            }
            else
            {
                  Debug.LogError("CheckLock GunID NULL");
            }
        }

        /// <summary>
        /// Loads the view prefab six times through a callback. The views can be filled in any
        /// order, and the carousel is only built after the last callback.
        /// </summary>
        private void LoadWeaponView()
        {
            m_WeaponViewList = new WeaponSelect[m_GunPosName.Length];

            int ArrayCounts = 0;
            for (int i = 0; i < m_GunPosName.Length; ++i)
            {
                // Per-iteration copy, so each callback writes its own slot name and array index
                // and does not see the loop's final i.
                int ii = i;
                SourceManager.Instance.LoadWeapon("WeaponView", (obj) =>
                {
                    GameObject ObjView = Instantiate(obj);
                    ObjView.transform.SetParent(m_Grid.transform, false);

                    // The handler is assigned through a separate GetComponent call made before the
                    // null check on the next lines.
                    ObjView.GetComponent<WeaponSelect>().m_Handler = this;
                    WeaponSelect ObjScript = ObjView.GetComponent<WeaponSelect>();
                    if (ObjScript == null)
                    {
                        Debug.LogError("WeaponSelect not found");
                        return;
                    }

                    ObjScript.m_WeaponUIManager = m_WeaponUIManager;
                    // The name must be set before LoadWeaponPosition, which picks the anchor from
                    // m_PosName.
                    ObjScript.m_PosName = m_GunPosName[ii];

                    LoadWeaponPosition(ObjView);
                    // Stored by the original index, so the array keeps m_GunPosName order whatever
                    // order the loads finish in.
                    m_WeaponViewList[ii] = ObjScript;

                    ObjView.transform.localScale = Vector3.one;
                    ObjView.transform.rotation = Quaternion.identity;

                    // This return and the one above it leave the method before ArrayCounts is
                    // incremented. If either runs, the count never reaches six and
                    // SetViewList/ShowView are not called.
                    if (m_WeaponUIManager == null)
                    {
                        Debug.LogError("m_WeaponUIManager Null");
                        return;
                    }

                    // The starting middle view gets its gun and name drawn at double size.
                    // MoveWeapon later scales views up or down as they enter or leave the middle.
                    if (ObjScript.m_PosName == "M")
                    {
                        Vector3 FrameScale = new Vector3(2, 2, 1);
                        ObjScript.m_Gun.transform.localScale = FrameScale;                       
                        ObjScript.m_GunName.transform.localScale = FrameScale;                        
                    }


                    // The counter is shared by all six closures. The sixth completed callback
                    // builds the show list around the equipped gun and fills the views.
                    ArrayCounts++;
                    if (ArrayCounts >= m_GunPosName.Length)
                    {
                        SetViewList(m_EquipGunName, m_WeaponList);
                        ShowView();
                    }
                });

            }
        }
        /// <summary>
        /// Builds the five-slot window around MidGunID in m_WeaponList, writing 0 for positions
        /// outside the list. Example: list [A, B, C] with MidGunID = A (i = 0) gives [0, 0, A, B,
        /// C]. With MidGunID = C (i = 2) it gives [A, B, C, 0, 0].
        /// </summary>
        private void SetViewList(int MidGunID, List<int> WeaponList)
        {
            m_ShowList = new List<int>();
            m_ShowList.Clear();

            // Each matching entry appends five ids. With no match the list stays empty, and with
            // duplicates it grows in groups of five; callers read only indices 0 to 4.
            for (int i = 0; i < WeaponList.Count; ++i)
            {
                if (WeaponList[i] == MidGunID)
                {

                    if (i - 2 < 0)
                    {
                        m_ShowList.Add(0);
                    }
                    else
                    {
                        m_ShowList.Add(WeaponList[i - 2]);
                    }


                    if (i - 1 < 0)
                    {
                        m_ShowList.Add(0);
                    }
                    else
                    {
                        m_ShowList.Add(WeaponList[i - 1]);
                    }

                    m_ShowList.Add(WeaponList[i]);

                    if (i + 1 > WeaponList.Count - 1)
                    {
                        m_ShowList.Add(0);
                    }
                    else
                    {
                        m_ShowList.Add(WeaponList[i + 1]);
                    }

                    if (i + 2 > WeaponList.Count - 1)
                    {
                        m_ShowList.Add(0);
                    }
                    else
                    {
                        m_ShowList.Add(WeaponList[i + 2]);
                    }
                }
            }
        }
        /// <summary>
        /// Chooses the effects for the middle gun. Enable false or id 50001 hides all three. Ids
        /// above 51000 and below 51003 (51001 and 51002) show only F1. Any other id shows F2 and
        /// B2.
        /// </summary>
        private void SetMidEffect(int GunID,bool Enable)
        {
            if (Enable==false || GunID==50001)
            {
                m_Effect_F1.SetActive(false);
                m_Effect_F2.SetActive(false);
                m_Effect_B2.SetActive(false);
            }
            else
            {
                if (GunID > 51000 && GunID < 51003)
                {
                    m_Effect_F1.SetActive(true);
                    m_Effect_F2.SetActive(false);
                    m_Effect_B2.SetActive(false);
                }
                else
                {
                    m_Effect_F1.SetActive(false);
                    m_Effect_F2.SetActive(true);
                    m_Effect_B2.SetActive(true);
                }
            }

        }
        /// <summary>
        /// Fills the five visible slots from m_ShowList[0..4] by slot name. The Temp view hits the
        /// default case and gets no gun here. Ids of 0 load the "NoGun" view and leave m_GunID
        /// unchanged.
        /// </summary>
        private void ShowView()
        {           
            for (int i = 0; i < m_WeaponViewList.LongLength; ++i)
            {
                // Dispatches on the slot name, not the array index, so this stays correct after
                // moves have renamed the views.
                switch (m_WeaponViewList[i].m_PosName)
                {
                    case "L2":
                        if (m_ShowList[0] != 0)
                        {
                            m_WeaponViewList[i].m_GunID = m_ShowList[0];
                            m_WeaponViewList[i].LoadGun(TableManager.GetGunTemplate((uint)m_ShowList[0]).PrefabName, m_ShowList[0]);

                        }
                        else
                        {
                            m_WeaponViewList[i].LoadGun("NoGun", 0);
                        }
                        break;
                    case "L1":
                        if (m_ShowList[1] != 0)
                        {
                            m_WeaponViewList[i].m_GunID = m_ShowList[1];
                            m_WeaponViewList[i].LoadGun(TableManager.GetGunTemplate((uint)m_ShowList[1]).PrefabName, m_ShowList[1]);

                        }
                        else
                        {
                            m_WeaponViewList[i].LoadGun("NoGun", 0);
                        }
                        break;
                    // Besides loading its gun, the middle slot hides its frame and equip images
                    // (alpha 0), draws the gun at double size and lifts the name label by 60
                    // units. It also becomes m_MidScript and sets the confirm button and effects.
                    case "M":
                        if (m_ShowList[2] != 0)
                        {
                            m_WeaponViewList[i].m_GunID = m_ShowList[2];
                            m_WeaponViewList[i].LoadGun(TableManager.GetGunTemplate((uint)m_ShowList[2]).PrefabName, m_ShowList[2]);
                            // Color is a struct, so the copy is changed and then written back to
                            // the Image.
                            Color FrameColor = m_WeaponViewList[i].m_Frame.GetComponent<Image>().color;
                            Color EquipColor = m_WeaponViewList[i].m_Equip.GetComponent<Image>().color;
                            FrameColor.a = 0;
                            m_WeaponViewList[i].m_Frame.GetComponent<Image>().color = FrameColor;
                            EquipColor.a = 0;
                            m_WeaponViewList[i].m_Equip.GetComponent<Image>().color = EquipColor;

                            Vector3 FrameScale= new Vector3(2, 2, 2);
                            m_WeaponViewList[i].m_Gun.transform.localScale = FrameScale;
                            Vector3 GunPosition = new Vector3();
                            GunPosition = m_WeaponViewList[i].m_GunName.transform.position;
                            GunPosition.y += 60f;
                            m_WeaponViewList[i].m_GunName.transform.position = GunPosition;
                            m_MidScript = m_WeaponViewList[i];
                            CheckConfirmBtn(m_WeaponViewList[i]);
                            SetMidEffect(m_WeaponViewList[i].m_GunID,true);
                        }
                        else
                        {
                            m_WeaponViewList[i].LoadGun("NoGun", 0);
                        }
                        break;
                    case "R1":
                        if (m_ShowList[3] != 0)
                        {
                            m_WeaponViewList[i].m_GunID = m_ShowList[3];
                            m_WeaponViewList[i].LoadGun(TableManager.GetGunTemplate((uint)m_ShowList[3]).PrefabName, m_ShowList[3]);
                        }
                        else
                        {
                            m_WeaponViewList[i].LoadGun("NoGun", 0);
                        }
                        break;
                    case "R2":
                        if (m_ShowList[4] != 0)
                        {
                            m_WeaponViewList[i].m_GunID = m_ShowList[4];
                            m_WeaponViewList[i].LoadGun(TableManager.GetGunTemplate((uint)m_ShowList[4]).PrefabName, m_ShowList[4]);
                        }
                        else
                        {
                            m_WeaponViewList[i].LoadGun("NoGun", 0);
                        }
                        break;
                    default:
                        break;
                }
                // Runs for every view, the Temp view included, so status, lock and equip markers
                // reflect m_EquipGunName and m_WeaponDict.
                m_WeaponViewList[i].ChangeStatus(m_EquipGunName, m_WeaponDict);
                SetNextVipGunLock(m_WeaponViewList[i]);


                // Both arrows are enabled and then re-checked each iteration. Only the state left
                // after the last view counts, and by then CheckArrowBtn has seen every slot's
                // final gun id.
                m_LeftBtn.GetComponent<Button>().interactable = true;
                m_RightBtn.GetComponent<Button>().interactable = true;
                CheckArrowBtn();
            }
        }
        /// <summary>
        /// Shows the equip marker on the view holding the equipped gun but never hides it on
        /// others; OnPressWeapon and SetTempView do the hiding. A view named M gets its frame alpha
        /// zeroed again.
        /// </summary>
        private void SetEquip(WeaponSelect GunScript)
        {
            if (GunScript.m_GunID == m_EquipGunName)
            {
                GunScript.m_Equip.SetActive(true);
            }
            if (GunScript.m_PosName == "M")
            {
                Color FrameColor = GunScript.m_Frame.GetComponent<Image>().color;
                FrameColor.a = 0;
                GunScript.m_Frame.GetComponent<Image>().color = FrameColor;
            }
        }
        /// <summary>
        /// Turns on the lock of the view whose gun id matches m_VipGunID and leaves every other
        /// lock as it is.
        /// </summary>
        private void SetNextVipGunLock(WeaponSelect GunScript)
        {
            if (GunScript.m_GunID == m_VipGunID)
            {
                GunScript.m_Lock.SetActive(true);
            }
        }
        /// <summary>
        /// An empty L1 means nothing lies to the left, so Right (which pulls L1 into the middle) is
        /// disabled. An empty R1 disables Left in the same way. Both arrows can be turned off.
        /// </summary>
        private void CheckArrowBtn()
        {
            // This only disables buttons. Callers that want them back on set interactable first,
            // as ShowView and SetWeaponClick(true) do.
            for (int i = 0; i < m_WeaponViewList.Length; ++i)
            {
                if (m_WeaponViewList[i].m_PosName == "L1" && m_WeaponViewList[i].m_GunID == 0)
                {
                    m_RightBtn.GetComponent<Button>().interactable = false;
                }
                else if (m_WeaponViewList[i].m_PosName == "R1" && m_WeaponViewList[i].m_GunID == 0)
                {
                    m_LeftBtn.GetComponent<Button>().interactable = false;
                }
            }
        }
        /// <summary>
        /// Decides whether the confirm button is usable for the view entering the middle. The
        /// second block below runs in every case, so its result is the final state.
        /// </summary>
        private void CheckConfirmBtn(WeaponSelect Obj)
        { 
            // For a timed gun, SetTiming is called first so the view's timing data is current.
            if (m_WeaponDict.ContainsKey(Obj.m_GunID) == true)
            {
                Obj.SetTiming();
                if (m_WeaponDict.ContainsKey(Obj.m_GunID) == false)
                {                    
                    m_OKBtn.GetComponent<Button>().interactable = false;
                }
                else
                {
                    if (m_ChangeAagain == false)
                    {
                        m_OKBtn.GetComponent<Button>().interactable = true;
                    }
                }
            }
            // A gun equal to m_VipGunID always ends with confirm disabled. Otherwise confirm is
            // enabled unless a chained move is still pending.
            if (Obj.m_GunID == m_VipGunID)
            {
                m_OKBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                if (m_ChangeAagain == false)
                {
                    m_OKBtn.GetComponent<Button>().interactable = true;
                }
            }
        }
        /// <summary>
        /// Right arrow: the L1 gun becomes the middle. Input is turned off for the whole animation,
        /// and SetWeaponClick(true) in TweenCounts turns it back on.
        /// </summary>
        public void OnRigthBtn(bool Again)
        {
            SetWeaponClick(false);
            m_ChangeAagain = Again;
            CheckArrowBtn();
            AudioManager.Instance.PlayOneShot("click");
            for (int i = 0; i < m_WeaponViewList.Length; ++i)
            {
                // Recentres m_ShowList on the L1 gun before any tween starts, so index 0 is the
                // gun two places left of the new middle. That gun enters at L2.
                if (m_WeaponViewList[i].m_PosName == "L1")
                {
                    SetViewList(m_WeaponViewList[i].m_GunID, m_WeaponList);
                }
                SetEquip(m_WeaponViewList[i]);
            }
            for (int i = 0; i < m_WeaponViewList.Length; ++i)
            {
                // The spare Temp view gets the entering gun, or is hidden and cleared when there
                // is none (id 0), so an empty slot can slide in.
                if (m_WeaponViewList[i].m_PosName == "Temp")
                {
                    m_WeaponViewList[i].m_GunID = m_ShowList[0];
                    if (m_WeaponViewList[i].m_GunID != 0)
                    {
                        string _weaponID = TableManager.GetGunTemplate((uint)m_WeaponViewList[i].m_GunID).PrefabName;
                        if (_weaponID == null)
                        {
                            Debug.LogError("_weaponID null");
                        }
                        m_WeaponViewList[i].LoadGun(_weaponID, m_WeaponViewList[i].m_GunID);
                        SetTempView(m_WeaponViewList[i]);
                    }
                    else
                    {
                        m_WeaponViewList[i].m_View.SetActive(false);
                        m_WeaponViewList[i].ClearGun();
                    }
                }
            }
            // A move starts only when no tween is running. The 0.8 values are the durations for
            // moves and for fades/scales.
            if (m_TweenOk)
            {
                MoveWeapon((int)MOVETYPE.RIGHT,0.8f,0.8f);

            }
        }
        /// <summary>
        /// Mirror of OnRigthBtn: the R1 gun becomes the middle and the Temp view enters from the
        /// right with m_ShowList[4], the gun two places right of the new middle.
        /// </summary>
        public void OnLeftBtn(bool Again)
        {
            SetWeaponClick(false);
            m_ChangeAagain = Again;
            CheckArrowBtn();
            AudioManager.Instance.PlayOneShot("click");
            for (int i = 0; i < m_WeaponViewList.Length; ++i)
            {
                // Recentring on R1 here means that after the move, m_ShowList[2] is the gun
                // standing in the middle slot.
                if (m_WeaponViewList[i].m_PosName == "R1")
                {
                    SetViewList(m_WeaponViewList[i].m_GunID, m_WeaponList);
                }
                SetEquip(m_WeaponViewList[i]);
            }

            for (int i = 0; i < m_WeaponViewList.Length; ++i)
            {
                if (m_WeaponViewList[i].m_PosName == "Temp")
                {
                    m_WeaponViewList[i].m_GunID = m_ShowList[4];
                    if (m_WeaponViewList[i].m_GunID != 0)
                    {
                        string _weaponID = TableManager.GetGunTemplate((uint)m_WeaponViewList[i].m_GunID).PrefabName;
                        if (_weaponID == null)
                        {
                            Debug.LogError("_weaponID null");
                        }
                        m_WeaponViewList[i].LoadGun(_weaponID, m_WeaponViewList[i].m_GunID);
                        SetTempView(m_WeaponViewList[i]);
                    }
                    else
                    {
                        m_WeaponViewList[i].m_View.SetActive(false);
                        m_WeaponViewList[i].ClearGun();
                    }
                }
            }
            

            if (m_TweenOk)
            {
                MoveWeapon((int)MOVETYPE.LEFT,0.8f,0.8f);
               
            }
        }
        /// <summary>
        /// Starts one carousel step. Every view tweens to the next anchor and registers one
        /// OnComplete with TweenCounts, so a move ends after exactly six callbacks. The middle view
        /// also fades in its frame and equip images and shrinks; the incoming view does the
        /// reverse.
        /// </summary>
        private void MoveWeapon(int type,float moveSpeed,float ScaleSpeed)
        {
            // m_TweenOk stays false until TweenCounts has counted all six completions.
            m_TweenOk = false;
            m_TweenCounts = 0;
            Vector3 FrameScaleM = new Vector3(1, 1, 1);
            // Target scales for a move: 1 for the view leaving the middle, 2 for the gun entering
            // it, 1.5 for the entering name label.
            Vector3 FrameScaleR = new Vector3(2,2,2);
            Vector3 GunScaleM = new Vector3(1.5f, 1.5f, 1.5f);

            // Name-label positions taken before any tween starts. The outgoing middle label tweens
            // to its neighbour's label position, which sits relative to a normal-size view.
            Vector3 CheckMMove = new Vector3();
            Vector3 CheckRMove = new Vector3();
            Vector3 CheckLMove = new Vector3();

            for (int i = 0; i < m_WeaponViewList.Length; ++i)
            {
                switch (m_WeaponViewList[i].m_PosName)
                {
                    case "M":
                        CheckMMove = m_WeaponViewList[i].m_GunName.transform.position;
                        break;
                    case "R1":
                        CheckRMove = m_WeaponViewList[i].m_GunName.transform.position;
                        break;
                    case "L1":
                        CheckLMove = m_WeaponViewList[i].m_GunName.transform.position;
                        break;

                }
            }

            switch (type)
            {
                case (int)MOVETYPE.RIGHT:
                    for (int i = 0; i < m_WeaponViewList.Length; ++i)
                    {

                        switch (m_WeaponViewList[i].m_PosName)
                        {
                            case "M":
                                m_WeaponViewList[i].m_GunName.transform.DOMove(CheckRMove, moveSpeed).SetEase(Ease.InOutBack);
                                m_WeaponViewList[i].m_Frame.GetComponent<Image>().DOFade(1, ScaleSpeed).SetEase(Ease.InExpo);
                                m_WeaponViewList[i].m_Equip.GetComponent<Image>().DOFade(1, ScaleSpeed).SetEase(Ease.InExpo);
                                m_WeaponViewList[i].m_Gun.transform.DOScale(FrameScaleM, ScaleSpeed).SetEase(Ease.InOutBack);
                                m_WeaponViewList[i].m_GunName.transform.DOScale(FrameScaleM, ScaleSpeed).SetEase(Ease.InOutBack);
                                // Only the whole-view move reports completion. The label, fade and
                                // scale tweens have no callback and are not counted.
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_R1.position, moveSpeed).SetEase(Ease.InOutBack).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.RIGHT);
                                });
                                break;
                            case "R1":
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_R2.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.RIGHT);
                                }); ;
                                break;
                            case "R2":
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_R3.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.RIGHT);
                                }); ;
                                break;
                            // The incoming view's label goes 280 units above the middle anchor and
                            // its frame and equip images fade out, matching the middle-slot look
                            // set in ShowView. Its effect is off until the move ends.
                            case "L1":
                                Vector3 GunPosition = m_Pos_M.position;
                                GunPosition.y += 280f;
                                m_WeaponViewList[i].m_GunName.transform.DOMove(GunPosition, moveSpeed).SetEase(Ease.InOutBack);
                                m_WeaponViewList[i].m_Frame.GetComponent<Image>().DOFade(0,ScaleSpeed).SetEase(Ease.OutExpo);
                                m_WeaponViewList[i].m_Equip.GetComponent<Image>().DOFade(0, ScaleSpeed).SetEase(Ease.OutExpo);
                                m_WeaponViewList[i].m_Gun.transform.DOScale(FrameScaleR, ScaleSpeed).SetEase(Ease.InOutQuart);                                
                                m_WeaponViewList[i].m_GunName.transform.DOScale(GunScaleM, ScaleSpeed).SetEase(Ease.InOutBack);
                                

                                SetMidEffect(m_WeaponViewList[i].m_GunID,false);
                                // Remembered so TweenCounts can switch this gun's effect on when
                                // all tweens finish.
                                m_MidGunID = m_WeaponViewList[i].m_GunID;                                
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_M.position, moveSpeed).SetEase(Ease.InOutBack).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.RIGHT);
                                    AudioManager.Instance.PlayOneShot("seat");
                                });
                                break;
                            case "L2":
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_L1.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.RIGHT);
                                }); ;
                                break;
                            // The Temp view is snapped to the far-left outer anchor first, so it
                            // slides into L2 from outside instead of from wherever it was left.
                            case "Temp":
                                m_WeaponViewList[i].gameObject.transform.localPosition = m_Pos_L3.transform.localPosition;
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_L2.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.RIGHT);
                                }); ;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // Mirror of the RIGHT case: views shift one slot left, R1 moves into the middle,
                // and L2 leaves for the far-left anchor.
                case (int)MOVETYPE.LEFT:
                    for (int i = 0; i < m_WeaponViewList.Length; ++i)
                    {

                        switch (m_WeaponViewList[i].m_PosName)
                        {
                            case "M":
                                m_WeaponViewList[i].m_GunName.transform.DOMove(CheckLMove, moveSpeed).SetEase(Ease.InOutBack);
                                m_WeaponViewList[i].m_Frame.GetComponent<Image>().DOFade(1, ScaleSpeed).SetEase(Ease.InExpo);
                                m_WeaponViewList[i].m_Equip.GetComponent<Image>().DOFade(1, ScaleSpeed).SetEase(Ease.InExpo);
                                m_WeaponViewList[i].m_Gun.transform.DOScale(FrameScaleM, ScaleSpeed).SetEase(Ease.InOutQuart);
                                m_WeaponViewList[i].m_GunName.transform.DOScale(FrameScaleM, ScaleSpeed).SetEase(Ease.InOutBack);
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_L1.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.LEFT);
                                });

                                break;
                            case "R1":
                                // Same middle-slot treatment as the RIGHT case, applied to the R1
                                // view entering the middle.
                                Vector3 GunPosition = m_Pos_M.position;
                                GunPosition.y += 280f;
                                m_WeaponViewList[i].m_GunName.transform.DOMove(GunPosition, moveSpeed).SetEase(Ease.InOutBack);
                                m_WeaponViewList[i].m_Frame.GetComponent<Image>().DOFade(0, ScaleSpeed).SetEase(Ease.OutExpo);
                                m_WeaponViewList[i].m_Equip.GetComponent<Image>().DOFade(0, ScaleSpeed).SetEase(Ease.OutExpo);
                                m_WeaponViewList[i].m_Gun.transform.DOScale(FrameScaleR, ScaleSpeed).SetEase(Ease.InOutQuart);
                                m_WeaponViewList[i].m_GunName.transform.DOScale(GunScaleM, ScaleSpeed).SetEase(Ease.InOutBack);

                                SetMidEffect(m_WeaponViewList[i].m_GunID,false);
                                m_MidGunID = m_WeaponViewList[i].m_GunID;                            
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_M.position, moveSpeed).SetEase(Ease.InOutBack).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.LEFT);
                                    AudioManager.Instance.PlayOneShot("seat");

                                });
                                break;
                            case "R2":
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_R1.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.LEFT);
                                }); ;
                                break;
                            case "L1":
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_L2.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.LEFT);
                                }); ;
                                break;
                            case "L2":
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_L3.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.LEFT);
                                }); ;
                                break;
                            // The Temp view is snapped to the far-right outer anchor and slides
                            // into R2.
                            case "Temp":
                                m_WeaponViewList[i].gameObject.transform.localPosition = m_Pos_R3.transform.localPosition;
                                m_WeaponViewList[i].gameObject.transform.DOMove(m_Pos_R2.position, moveSpeed).SetEase(Ease.InOutQuart).OnComplete(() =>
                                {
                                    TweenCounts((int)MOVETYPE.LEFT);
                                }); ;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Renames each view's m_PosName to the slot it now occupies. The view that left the
        /// carousel becomes the new Temp. Example for RIGHT: M→R1, R1→R2, R2→Temp, L1→M, L2→L1,
        /// Temp→L2.
        /// </summary>
        private void LoadChangeData(int type)
        {
            switch (type)
            {
                case (int)MOVETYPE.RIGHT:
                    for (int i = 0; i < m_WeaponViewList.Length; ++i)
                    {
                        switch (m_WeaponViewList[i].m_PosName)
                        {
                            case "M":
                                m_WeaponViewList[i].m_PosName = "R1";
                                break;
                            case "R1":
                                m_WeaponViewList[i].m_PosName = "R2";
                                break;
                            case "R2":
                                m_WeaponViewList[i].m_PosName = "Temp";
                                break;
                            // The new middle becomes m_MidScript and is checked for confirm right
                            // away.
                            case "L1":
                                m_WeaponViewList[i].m_PosName = "M";
                                m_MidScript = m_WeaponViewList[i];
                                CheckConfirmBtn(m_WeaponViewList[i]);
                                break;
                            case "L2":
                                m_WeaponViewList[i].m_PosName = "L1";
                                break;
                            case "Temp":
                                m_WeaponViewList[i].m_PosName = "L2";
                                break;
                            default:
                                break;
                        }
                    }
                    // Chained step: starts the next move right away. TweenCounts set m_TweenOk to
                    // true before calling here, so MoveWeapon runs.
                    if (m_ChangeAagain)
                    {
                        OnRigthBtn(true);
                    }
                    break;
                case (int)MOVETYPE.LEFT:
                    for (int i = 0; i < m_WeaponViewList.Length; ++i)
                    {
                        switch (m_WeaponViewList[i].m_PosName)
                        {
                            case "M":
                                m_WeaponViewList[i].m_PosName = "L1";
                                break;
                            case "R1":
                                m_WeaponViewList[i].m_PosName = "M";
                                m_MidScript = m_WeaponViewList[i];
                                CheckConfirmBtn(m_WeaponViewList[i]);
                                break;
                            case "R2":
                                m_WeaponViewList[i].m_PosName = "R1";
                                break;
                            case "L1":
                                m_WeaponViewList[i].m_PosName = "L2";
                                break;
                            case "L2":
                                m_WeaponViewList[i].m_PosName = "Temp";
                                break;
                            case "Temp":
                                m_WeaponViewList[i].m_PosName = "R2";
                                break;
                            default:
                                break;
                        }
                    }
                    if (m_ChangeAagain)
                    {
                        OnLeftBtn(true);
                    }
                    break;
                default:
                    break;
            }

            // The rename changes which view is L1 and R1, so the arrows are checked against the
            // new neighbours.
            CheckArrowBtn();
        }
        /// <summary>
        /// Called once per finished view tween. On the sixth call it ends the move: it resets the
        /// counter, allows new moves, and renames the slots.
        /// </summary>
        private void TweenCounts(int direction)
        {
            m_TweenCounts++;
            // The counter must reach exactly six, one per view, which matches MOVETYPE.MAXMOVE.
            if (m_TweenCounts == (int)MOVETYPE.MAXMOVE)
            {
                m_TweenCounts = 0;
                m_TweenOk = true;
                switch (direction)
                {
                    case (int)MOVETYPE.LEFT:
                        LoadChangeData((int)MOVETYPE.LEFT);
                        break;
                    case (int)MOVETYPE.RIGHT:
                        LoadChangeData((int)MOVETYPE.RIGHT);
                        break;
                    default:
                        break;
                }
                // Trace of Again = true: the first move ends, LoadChangeData calls the arrow
                // handler again, which sets the flag and starts move two. Back here the flag is
                // cleared, so move two ends in the else branch. One press with Again = true
                // therefore moves two slots.
                if (m_ChangeAagain == true)
                {
                    m_ChangeAagain = false;
                }
                else
                {
                    // Only at the end of the last move: the middle effect is switched on, input
                    // restored, and confirm and arrows re-evaluated for the new middle.
                    SetMidEffect(m_MidGunID,true);
                    SetWeaponClick(true);
                    CheckConfirmBtn(m_MidScript);
                    CheckArrowBtn();
                }
            }
        }
        /// <summary>
        /// Places a freshly instantiated view on the anchor named by its m_PosName, copying local
        /// positions under the shared grid parent.
        /// </summary>
        private void LoadWeaponPosition(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("GameObject Null");
                return;
            }
            switch (obj.GetComponent<WeaponSelect>().m_PosName)
            {
                case "M":
                    obj.transform.localPosition = m_Pos_M.localPosition;
                    break;
                case "R1":
                    obj.transform.localPosition = m_Pos_R1.localPosition;
                    break;
                case "R2":
                    obj.transform.localPosition = m_Pos_R2.localPosition;
                    break;
                case "L1":
                    obj.transform.localPosition = m_Pos_L1.localPosition;
                    break;
                case "L2":
                    obj.transform.localPosition = m_Pos_L2.localPosition;
                    break;
                // The spare view starts with every child SpriteRenderer at alpha 0, so it is
                // invisible until it is used.
                case "Temp":
                    obj.transform.localPosition = m_Pos_Temp.localPosition;
                    SpriteRenderer[] spRenderers = obj.GetComponentsInChildren<SpriteRenderer>();
                    for (int i = 0; i < spRenderers.Length; ++i)
                    {
                        Color tempColor = spRenderers[i].color;
                        tempColor.a = 0;
                        spRenderers[i].color = tempColor;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Status true confirms the middle gun; false only hides the window. The window is
        /// deactivated on every path, including the early return.
        /// </summary>
        public void OnPressWeapon(bool Status)
        {
            if (Status)
            {
                // m_ShowList is recentred on every arrow press, so index 2 is the gun in the
                // middle slot.
                int GunUpgrade = m_ShowList[2];
                bool HaveSkill = WeaponManager.Instance.GetSkillType(ESkillType.Drill) || WeaponManager.Instance.GetSkillType(ESkillType.Electric);

                // The gun change is not sent to the weapon manager while a Drill or Electric skill
                // is active. Equip bookkeeping below still runs.
                if (!HaveSkill)
                {
                    m_WeaponUIManager.ChangeGun(GunUpgrade);
                }
                this.gameObject.SetActive(false);
                Player MainPlayer = GameClient.Instance.getGameSystem().getMainPlayer();

                // A gun matching m_VipGunID returns here. m_EquipGunName and the player's weapon
                // are left unchanged, though the ChangeGun call above may already have run.
                if (m_VipGunID == GunUpgrade)
                {
                    return;
                }

                if (m_EquipGunName == GunUpgrade)
                {
                    AudioManager.Instance.PlayOneShot("click");
                }
                else
                {
                    // Clears the equip marker of the previously equipped gun, since SetEquip only
                    // ever turns markers on.
                    for (int i = 0; i < m_WeaponViewList.Length; i++)
                    {
                        if (m_WeaponViewList[i].m_GunID == m_EquipGunName)
                        {
                            m_WeaponViewList[i].m_Equip.SetActive(false);
                        }
                    }

                    AudioManager.Instance.PlayOneShot("click");
                    m_EquipGunName = GunUpgrade;
                    MainPlayer.weapon = GunUpgrade;

                    // After the local state and the player's weapon are updated, a bet update
                    // request with argument 0 is sent.
                    GameClient.Instance.getPlayerSystem().sendUpdateBetRequest(0);
                }
                this.gameObject.SetActive(false);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Sets lock, timer and equip markers on the Temp view before it slides in, because it did
        /// not pass through ShowView with its new gun.
        /// </summary>
        private void SetTempView(WeaponSelect Temp)
        {
            if (m_WeaponDict.ContainsKey(Temp.m_GunID) == true)
            {
                Temp.SetTiming();
                // A timed gun whose m_Timing is already past shows the lock instead of the timer.
                if (Temp.m_Timing < System.DateTime.Now)
                {
                    Temp.m_Lock.SetActive(true);
                    Temp.m_Time.SetActive(false);
                }
                else
                {
                    Temp.m_Lock.SetActive(false);
                    Temp.m_Time.SetActive(true);
                }
            }
            else
            {
                Temp.m_Time.SetActive(false);
                Temp.m_Lock.SetActive(false);
            }
            if (m_EquipGunName == Temp.m_GunID)
            {
                Temp.m_Equip.SetActive(true);
            }
            else
            {
                Temp.m_Equip.SetActive(false);
            }
            // Runs last, so a gun equal to m_VipGunID shows its lock whatever the timing check
            // decided.
            if (Temp.m_GunID == m_VipGunID)
            {
                Temp.m_Lock.SetActive(true);
            }
        }
        /// <summary>
        /// Reorders the array in place by swapping entries whose item_id compares lower. The array
        /// passed in is itself changed and is also returned.
        /// </summary>
        private JSON[] SortGunData(JSON[] data)
        {
            int Length = data.Length;
            JSON tempJSON = null;
            for (int i = 0; i < Length; i++)
            {
                for (int j = 0; j < Length - 1; j++)
                {
                    if (data[i].ToInt("item_id") < data[j].ToInt("item_id"))
                    {
                        tempJSON = data[i];
                        data[i] = data[j];
                        data[j] = tempJSON;
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Switches all three buttons and every view's frame Button together. Frames use enabled
        /// rather than interactable, so they stop taking clicks without any change to how the
        /// Button looks.
        /// </summary>
        public void SetWeaponClick(bool Status)
        {
            if (Status)
            {
                m_LeftBtn.GetComponent<Button>().interactable = true;
                m_RightBtn.GetComponent<Button>().interactable = true;
                m_OKBtn.GetComponent<Button>().interactable = true;
                for (int i = 0; i < m_WeaponViewList.Length; ++i)
                {
                    m_WeaponViewList[i].m_Frame.GetComponent<Button>().enabled = true;
                }
            }
            else
            {
                m_LeftBtn.GetComponent<Button>().interactable = false;
                m_RightBtn.GetComponent<Button>().interactable = false;
                m_OKBtn.GetComponent<Button>().interactable = false;
                for (int i = 0; i < m_WeaponViewList.Length; ++i)
                {
                    m_WeaponViewList[i].m_Frame.GetComponent<Button>().enabled = false;
                }
            }
        }
    }
}

/*
 * Coordinates the game's skill features on the client. It asks the server for the skill icon list
 * and keeps the reply as SkillIconData entries. It sends skill-use and hit requests, and routes
 * incoming skill messages to one per-skill object each. Init must run first: it fetches the
 * GameSystem, builds the "SkillSystemRoot" GameObject that every spawned SkillModel is parented
 * under, and creates the per-skill objects that the receive handlers call into. Spawned skills are
 * found again by scanning that root's children for a matching SkillType and seat, and UI listeners
 * learn of state changes through the public Action events. SkillTester builds fake payloads and
 * pushes them through the same reflection-based OnReceiveMessage path, so skills can be tested
 * without a server.
 */
using ValriZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnitySteer2D.Behaviors;
using DG.Tweening;
using DG.Tweening.Core;

namespace OceanTreasure
{
    /// <summary>
    /// 技能統一接口
    /// </summary>
    public class SkillSystem : BaseSystem
    {
        #region Events

        /// <summary>
        /// Raised with the whole icon array once the list has been rebuilt, either from a server
        /// reply in OnGetItemsReceive or from the local defaults in InitInLocal.
        /// </summary>
        public System.Action<SkillIconData[]> Event_GetSkillIconList;
        public System.Action<ESkillType, SkillIconData> Event_UseSkill;
        /// <summary>
        /// Raised by SendUsingOnMe when one of the main player's skills becomes active;
        /// Event_SkillFinish is its counterpart, raised by SendUnuseOnMe.
        /// </summary>
        public System.Action<ESkillType> Event_SKillStart;
        public System.Action<ESkillType> Event_SkillFinish;
        /// <summary>
        /// Raised by CheckAndDoCoverSkill for each active skill that a newly used skill pushes
        /// aside.
        /// </summary>
        public System.Action<ESkillType> Event_StopSkill;
        /// <summary>
        /// Raised by UnuseSkill with the model and its seat, so listeners can tidy up after a skill
        /// ends.
        /// </summary>
        public System.Action<SkillModel, int> Event_SkillDestroy;
        /// <summary>
        /// Receives false from SetLockUIClick and true from SetUnLockUIClick.
        /// </summary>
        public System.Action<bool> Event_ClickEnabled;
        public System.Action<System.EventArgs> Event_SmallAward;
        /// <summary>
        /// Raised by SendShowFishAward with a FishDieEventArgs that holds exactly one dead fish.
        /// </summary>
        public System.Action<System.EventArgs> Event_SingleFishAward;

        #endregion Events

        #region Private Variables

        /// <summary>
        /// Set in Init. IsHaveMoneyToAttack, AddSkill and every main-seat lookup dereference it, so
        /// they can only run after Init.
        /// </summary>
        private GameSystem m_GameSystem = null;

        /// <summary>
        /// Parent of every spawned skill GameObject. FindSkill, StopSkill, OnLeaveTable and
        /// GetSkillByName all search its children, and AddSkill recreates it if it is null.
        /// </summary>
        public GameObject m_SkillRoot;
        public List<JSON> m_ElectricDataList;

        //技能物件
        private List<SkillIconData> m_IconList = null;
        /// <summary>
        /// Per-skill handlers created in SetSkillObjects and cleared by DeactiveSkillListener. The
        /// On...Receive methods and the Send helpers call straight into them.
        /// </summary>
        private SkillLockObject m_Lock;
        private SkillLaserObject m_Laser;
        private SkillFreezeObject m_Freeze;
        private SkillSummonObject m_Summon;
        private SkillWindObject m_Wind;
        private SkillFlashObject m_Flash;
        private SkillBombObject m_BombCrab;
        private SkillElectricObject m_Electric;
        private SkillDrillObject m_Drill;

        public FishFormationConfig m_FishFormationConfig = new FishFormationConfig();
        private WeaponData m_WeaponData = new WeaponData();

        #endregion Private Variables

        #region Constructors

        public SkillSystem(GameClient gameClient) : base(gameClient, "skill")
        {

        }

        public GameSystem getGameSystem()
        {
            return m_GameSystem;
        }

        /// <summary>
        /// True only when the money shown in the main player's UI is strictly greater than one bet.
        /// For example, 100 shown against a bet of 100 gives false, and 101 gives true.
        /// </summary>
        public bool IsHaveMoneyToAttack
        {
            get
            {
                Player mainPlayer = m_GameSystem.getMainPlayer();
                return PlayerUIManager.Instance.GetPlayerUICtrl(mainPlayer.seat).GetUiMoney() > mainPlayer.bet_value;
            }
        }

        /// <summary>
        /// Evaluates to "SkillSystem" and is used as the prefix in receive log lines.
        /// </summary>
        public string RegisterName
        {
            get { return this.GetType().Name; }
        }
        #endregion Constructors

        #region Deconsturctors

        /// <summary>
        /// Finalizer: when the object is collected it empties the icon list and drops the event and
        /// per-skill references through DeactiveSkillListener.
        /// </summary>
        ~SkillSystem()
        {
            if (m_IconList != null)
            {
                m_IconList.Clear();
            }
            DeactiveSkillListener();
        }

        #endregion Deconsturctors

        #region Non Public Methods
        #region Extends
        /// <summary>
        /// Requests the icon list each time the player joins a table; the reply is handled by
        /// OnGetItemsReceive.
        /// </summary>
        public void OnJoinTable()
        {
            SendSkillItemsMessage();
        }

        /// <summary>
        /// 玩家離開處發(同座位有下一位玩家的時候不會觸發)
        /// </summary>
        /// <param name="SeatID"></param>
        public void OnLeaveTable(int SeatID)
        {
            //技能root有確實建立的情況下
            if (m_SkillRoot == null) return;

            // GetComponentsInChildren is called without includeInactive, so only models on active
            // GameObjects are returned.
            SkillModel[] _Skills = m_SkillRoot.GetComponentsInChildren<SkillModel>();
            for (int i = 0; i < _Skills.Length; i++)
            {
                // Every skill that belongs to the leaving seat is ended, not just the first one
                // found.
                if (_Skills[i].SeatID == SeatID)
                {
                    //移除因他產生的技能
                    _Skills[i].UnuseSkill();
                }
            }
        }
        #endregion Extends

        #region Init

        /// <summary>
        /// Order matters: GameSystem is fetched first, then the root is built, then the per-skill
        /// objects are created. Later calls assume all three are in place.
        /// </summary>
        public override void Init()
        {
            m_GameSystem = m_GameClient.getGameSystem();

            CreateSkillRoot();

            SetSkillObjects();
        }

        private void CreateSkillRoot()
        {
            m_SkillRoot = new GameObject();
            m_SkillRoot.name = "SkillSystemRoot";
            // The layer is looked up by name, so the "WEAPON_ZORDER" layer must exist in the
            // project settings.
            m_SkillRoot.layer = LayerMask.NameToLayer("WEAPON_ZORDER");
        }

        private void SetSkillObjects()
        {
            // Binds "sk_icons" replies to OnGetItemsReceive, which pairs with
            // SendSkillItemsMessage sending on the same command.
            Register("sk_icons", OnGetItemsReceive);
            // Each per-skill object gets a reference to this system and to the game client, so it
            // can reach both.
            m_Lock = new SkillLockObject(this, base.m_GameClient);
            m_Laser = new SkillLaserObject(this, base.m_GameClient);
            m_Freeze = new SkillFreezeObject(this, base.m_GameClient);
            m_Summon = new SkillSummonObject(this, base.m_GameClient);
            m_Wind = new SkillWindObject(this, base.m_GameClient);
            m_Flash = new SkillFlashObject(this, base.m_GameClient);
            m_BombCrab = new SkillBombObject(this, base.m_GameClient);
            m_Electric = new SkillElectricObject(this, base.m_GameClient);
            m_Drill = new SkillDrillObject(this, base.m_GameClient);
        }

        /// <summary>
        /// Clears five of the events and all nine per-skill objects. Event_StopSkill,
        /// Event_ClickEnabled and both award events keep their subscribers.
        /// </summary>
        private void DeactiveSkillListener()
        {
            Event_SkillFinish = null;
            Event_SKillStart = null;
            Event_UseSkill = null;
            Event_GetSkillIconList = null;
            Event_SkillDestroy = null;

            m_Lock = null;
            m_Laser = null;
            m_Freeze = null;
            m_Summon = null;
            m_Wind = null;
            m_Flash = null;
            m_BombCrab = null;
            m_Electric = null;
            m_Drill = null;
        }

        /// <summary>
        /// Only raises Event_SkillDestroy; it does not touch the skill's GameObject. The seat
        /// defaults to 0 when the caller leaves it out.
        /// </summary>
        public void UnuseSkill(SkillModel Skill, int SeatID = 0)
        {
            if (Event_SkillDestroy != null)
            {
                Event_SkillDestroy(Skill, SeatID);
            }
        }
        #endregion Init

        #region Skill Method

        /// <summary>
        /// 把技能生出來
        /// </summary>
        /// <param name="Choice"></param>
        /// <param name="PlayerSeat"></param>
        /// <param name="Time"></param>
        public void AddSkill(ESkillType Choice, int PlayerSeat, float Time, int SkillLv, Action<SkillModel> OnSkillAdded)
        {
            // For Choice Lock and seat 2, the object is named "SkillLock2" and the prefab looked
            // up is "Skill_Lock".
            string _SkillObjName = GetObjectName(Choice.ToString(), PlayerSeat);
            string _SkillPrefabName = string.Format("Skill_{0}", Choice.ToString());
            UnityEngine.GameObject _SkillObject = null;
            // Loading finishes in a callback, so the new model is only available through
            // OnSkillAdded, not when AddSkill returns.
            SourceManager.Instance.Load("games", _SkillPrefabName, (GameObject _SkillPrefabs) =>
            {
                if (_SkillPrefabs != null)
                {
                    _SkillObject = UnityEngine.GameObject.Instantiate(_SkillPrefabs);
                }
                else
                {
                    // Fallback when no prefab loads: an empty object gets the component type named
                    // "Skill" plus the choice, for example "SkillLaser", found through reflection.
                    _SkillObject = new GameObject();
                    string _SkillToLoad = string.Format("Skill{0}", Choice.ToString());
                    System.Type _SkillType = System.Type.GetType(_SkillToLoad);
                    _SkillObject.AddComponent(_SkillType);
                }

                // Rebuilds the root if it was never made or has been cleared, so that the
                // parenting below always has a target.
                if (m_SkillRoot == null)
                {
                    CreateSkillRoot();
                }

                _SkillObject.transform.parent = m_SkillRoot.transform;
                _SkillObject.name = _SkillObjName;

                SkillModel _Model = _SkillObject.GetComponent<SkillModel>();
                // The final argument tells the model whether this seat is the main player's, so it
                // can treat its own skills differently from other players'.
                _Model.Init(Choice, this, PlayerSeat, Time, SkillLv, PlayerSeat == m_GameSystem.getMainPlayerSeat());

                if (OnSkillAdded != null)
                {
                    OnSkillAdded(_Model);
                }
            });
        }

        /// <summary>
        /// 取得已產生技能
        /// </summary>
        /// <param name="SkillID"></param>
        /// <param name="SeatID"></param>
        /// <returns></returns>
        public SkillModel FindSkill(ESkillType SkillID, int SeatID)
        {
            // Returns the first child model that matches both type and seat. If none matches, it
            // logs an error and returns null, so callers must check for null.
            SkillModel[] _Skills = m_SkillRoot.GetComponentsInChildren<SkillModel>();
            SkillModel _Skill = System.Array.Find<SkillModel>(_Skills, (s) => s.SkillType == SkillID && s.SeatID == SeatID);
            if (_Skill == default(SkillModel))
            {
                Debug.LogError("Skill Findn't SkillID:" + SkillID);
                return null;
            }
            return _Skill;
        }


        /// <summary>
        /// Does nothing when no matching model exists. Otherwise it hides the model's declared
        /// board before ending the skill.
        /// </summary>
        public void StopSkill(ESkillType SkillID, int SeatID)
        {
            SkillModel[] _Skills = m_SkillRoot.GetComponentsInChildren<SkillModel>();
            SkillModel _Skill = System.Array.Find<SkillModel>(_Skills, (s) => s.SkillType == SkillID && s.SeatID == SeatID);
            if (_Skill != default(SkillModel))
            {
                _Skill.HideDeclaredBoard(false);
                _Skill.UnuseSkill();
            }
        }


        /// <summary>
        /// Stops a skill of the given type that belongs to the main player's seat.
        /// </summary>
        public void CallStopSkillBySelf(ESkillType SkillID)
        {
            int _Seat = m_GameSystem.getMainPlayerSeat();
            StopSkill(SkillID, _Seat);
        }
        #endregion Skill Method

        #region Send Method
        /// <summary>
        /// 送技能列表的封包
        /// </summary>
        public void SendSkillItemsMessage()
        {
            // The request lists the four enum skill IDs followed by five literal IDs; the server
            // answers on "sk_icons".
            List<int> _ListID = new List<int>();
            _ListID.Add((int)ESkillType.Lock);
            _ListID.Add((int)ESkillType.Summon);
            _ListID.Add((int)ESkillType.Freeze);
            _ListID.Add((int)ESkillType.Laser);
            _ListID.Add(30041);
            _ListID.Add(31001);
            _ListID.Add(31002);
            _ListID.Add(31003);
            _ListID.Add(31004);

            JSON _Data = new JSON();
            _Data["icons"] = _ListID;
            Send("sk_icons", _Data);
        }

        /// <summary>
        /// A null reply logs an error and returns. With status 0, the list is rebuilt from "items".
        /// Any other status logs a warning and keeps the previous list.
        /// </summary>
        private void OnGetItemsReceive(JSON Data)
        {
            if (Data == null)
            {
                Debug.LogError("[" + RegisterName + "][Receive : sk_icon] json data is NULL!");
                return;
            }

            Global.DebugLog("[" + RegisterName + "][Receive : sk_icons]  Callback = " + Data.serialized);
            var _JSON = Data;
            if (_JSON.ToInt("status") == 0)
            {
                // A new list replaces the old one, so the indexes passed to CheckSkillIconUsing
                // and CheckNotRejectSkill follow the order of "items" in the latest reply.
                m_IconList = new List<SkillIconData>();
                foreach (JSON _SkillIconData in _JSON.ToArray<JSON>("items"))
                {
                    m_IconList.Add(new SkillIconData(_SkillIconData));
                }

                if (Event_GetSkillIconList != null)
                {
                    Event_GetSkillIconList(m_IconList.ToArray());
                }
            }
            else
            {
                Debug.LogWarning("[Item][Init] Status Problem");
                return;
            }
        }

        /// <summary>
        /// Chooses the command from the ID and always writes "id" into data, overwriting any "id"
        /// the caller set. An ID outside the five handled cases sends nothing.
        /// </summary>
        public void SendUseSkill(int SkillID, JSON data = null)
        {
            int _Seat = m_GameSystem.getMainPlayerSeat();
            if (data == null) data = new JSON();

            data["id"] = SkillID;
            if (SkillID == (int)ESkillType.Summon)
            {
                Send("sk_summon", data);
                Global.DebugLog("[Send Skill Use][Send : sk_summon] " + data.serialized);
            }
            else if (SkillID == (int)ESkillType.Lock)
            {
                Send("sk_lock", data);
                Global.DebugLog("[Send Skill Use][Send : sk_lock] " + data.serialized);
            }
            else if (SkillID == (int)ESkillType.Freeze)
            {
                Send("sk_freeze", data);
                Global.DebugLog("[Send Skill Use][Send : sk_freeze] " + data.serialized);
            }
            else if (SkillID == (int)ESkillType.Laser)
            {
                Send("sk_laser", data);
                Global.DebugLog("[Send Skill Use][Send : sk_laser] " + data.serialized);
            }
            else if (SkillID == 10007)
            {
                // Only this branch adds the "sys" and "seat" fields, and it sends on
                // "sk_railgun_use".
                data["sys"] = "skill";
                data["seat"] = _Seat;
                Send("sk_railgun_use", data);
                Global.DebugLog("[Send Skill Use][Send : sk_electric] " + data.serialized);
            }

        }

        /// <summary>
        /// The index must be valid for m_IconList, or the List indexer throws. Other skills are
        /// covered first and the cost is charged afterwards: either one item through Cost(1), or
        /// the icon's Diamond subtracted from the main player's local gem count.
        /// </summary>
        public SkillIconData CheckSkillIconUsing(int Index)
        {
            SkillIconData _SkillData = m_IconList[Index];
            //-- 使用技能時要檢查需不需要覆蓋掉其他的技能
            CheckAndDoCoverSkill(_SkillData);

            //-- 使用技能消耗道具
            if (!_SkillData.IsCostDiamond)
            {
                _SkillData.Cost(1);
            }
            else
            {
                m_GameSystem.getMainPlayer().gem -= _SkillData.Diamond;
            }

            return _SkillData;
        }

        /// <summary>
        /// For each rejected type, only the first icon with that ID and a strictly lower Diamond
        /// than the new skill is checked. If it is active, it is marked unused, Event_StopSkill is
        /// raised, and its spawned model on the main seat is stopped. Example: a new skill at 20
        /// stops an active rejected skill at 10, but leaves one at 20 running.
        /// </summary>
        public void CheckAndDoCoverSkill(SkillIconData SkillData)
        {
            if (SkillData.RejectList != null)
            {
                for (int i = 0; i < SkillData.RejectList.Length; i++)
                {
                    ESkillType _Type = SkillData.RejectList[i];
                    int _Index = m_IconList.FindIndex(obj => obj.SkillID == (int)_Type && obj.Diamond < SkillData.Diamond);
                    if (_Index > -1)
                    {
                        SkillIconData _IconData = m_IconList[_Index];
                        if (_IconData.IsUsing)
                        {
                            _IconData.IsUsing = false;
                            if (Event_StopSkill != null)
                            {
                                Event_StopSkill((ESkillType)_IconData.SkillID);
                            }
                            //-- 這個技能有被其他技能蓋到 把它消失掉
                            StopSkill((ESkillType)_IconData.SkillID, m_GameSystem.getMainPlayerSeat());
                            //--
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mirror of CheckAndDoCoverSkill: use is blocked when a rejected skill with a strictly
        /// higher Diamond is active. Example: a skill at 10 is refused while a rejected skill at 20
        /// runs; at an equal Diamond it is neither blocked nor covering.
        /// </summary>
        public bool CheckNotRejectSkill(int Index)
        {
            bool _Enabled = true;
            SkillIconData _SkillData = m_IconList[Index];
            if (_SkillData.RejectList != null)
            {
                for (int i = 0; i < _SkillData.RejectList.Length; i++)
                {
                    ESkillType _Type = _SkillData.RejectList[i];
                    int _Index = m_IconList.FindIndex(obj => obj.SkillID == (int)_Type && obj.Diamond > _SkillData.Diamond);
                    if (_Index > -1)
                    {
                        SkillIconData _IconData = m_IconList[_Index];
                        if (_IconData.IsUsing)
                        {
                            _Enabled = false;
                            break;
                        }
                    }
                }
            }
            return _Enabled;
        }

        public void SetLockUIClick()
        {
            if (Event_ClickEnabled != null)
            {
                Event_ClickEnabled(false);
            }
        }

        public void SetUnLockUIClick()
        {
            if (Event_ClickEnabled != null)
            {
                Event_ClickEnabled(true);
            }
        }

        /// <summary>
        /// Requires an icon with this ID in the list. It flags that icon as in use, which is the
        /// state CheckAndDoCoverSkill and CheckNotRejectSkill read.
        /// </summary>
        public void SendUsingOnMe(ESkillType Type)
        {
            SkillIconData _Icon = m_IconList.Find(i => i.SkillID == (int)Type);
            _Icon.IsUsing = true;

            if (Event_SKillStart != null)
            {
                Event_SKillStart(Type);
            }
        }

        /// <summary>
        /// Clears the in-use flag that SendUsingOnMe set, so this skill no longer covers or blocks
        /// other skills.
        /// </summary>
        public void SendUnuseOnMe(ESkillType Type)
        {
            SkillIconData _Icon = m_IconList.Find(i => i.SkillID == (int)Type);
            _Icon.IsUsing = false;

            if (Event_SkillFinish != null)
            {
                Event_SkillFinish(Type);
            }
        }

        public void SendShowBigAward(Fish2D.enumFishSubType SubType, double TotalWin, int PlaySeat, int Odds, UnityEngine.Vector3 Pos, bool IsDrop = true, float Delay = (float)1.4, CreditType creditType = CreditType.None)
        {

        }

        public void SendShowSmallAward(Fish2D.enumFishSubType SubType, double TotalWin, int PlaySeat, int Odds, bool IsDrop = true, float Delay = (float)1.4, CreditType creditType = CreditType.None)
        {
        }

        /// <summary>
        /// 顯示大獎或單獎
        /// </summary>
        public void SendShowFishAward(int player, DieFishData dieFishData, bool ShowAwardUI = true, CreditType creditType = CreditType.None)
        {
            // Arguments are built only when someone is subscribed. The list is cleared before the
            // add so that it carries exactly this one fish, and its Wins become the credited
            // amount.
            if (this.Event_SingleFishAward != null)
            {
                var _Arg = new FishDieEventArgs();
                _Arg.DieFishDataList.Clear();
                _Arg.DieFishDataList.Add(dieFishData);
                _Arg.PlaySeat = player;
                _Arg.ShowUI = ShowAwardUI;
                _Arg.creditType = creditType;
                _Arg.FishCredits = dieFishData.Wins;
                Event_SingleFishAward(_Arg);
            }
        }
        #endregion Send Method

        #region Some Functional Method

        /// <summary>
        /// Example: Type "Laser" with Seat 1 gives "SkillLaser1". AddSkill uses this to name
        /// objects, and GetSkillByName can look them up by that name.
        /// </summary>
        public static string GetObjectName(string Type, int Seat)
        {
            string _ObjName = "Skill";
            return _ObjName + Type + Seat.ToString();
        }

        /// <summary>
        /// 將字串轉為ESkillType
        /// </summary>
        /// <param name="Cmd"></param>
        /// <returns></returns>
        private ESkillType ConvertCmdToType(string Cmd)
        {
            string _CheckStr = Cmd.Replace("sk_", string.Empty);
            object _Result = Enum.Parse(typeof(ESkillType), _CheckStr, true);
            if (_Result != null)
            {
                return (ESkillType)_Result;
            }
            return ESkillType.None;
        }

        /// <summary>
        /// 以技能名稱搜尋場面上的技能物件
        /// </summary>
        /// <param name="SkillName"></param>
        /// <returns></returns>
        private SkillModel GetSkillByName(string SkillName)
        {
            int _ChildCount = m_SkillRoot.transform.childCount;
            for (int i = 0; i < _ChildCount; i++)
            {
                Transform _Child = m_SkillRoot.transform.GetChild(i);
                if (_Child.name == SkillName)
                {
                    return _Child.GetComponent<SkillModel>();
                }
            }
            return null;
        }

        #endregion Some Functional Method

        /// <summary>
        /// 送範圍魚 掉錢的訊號
        /// </summary>
        public void SendRangeFishes(ESkillType SkillType, int SkillFishID, int[] FishIDs)
        {
            // Only Flash is forwarded; any other skill type is ignored.
            switch (SkillType)
            {
                case ESkillType.Flash:
                    m_Flash.SendFlashRangeFishes(SkillFishID, FishIDs);
                    break;
            }
        }

        /// <summary>
        /// 送巨大爆炸
        /// </summary>
        public void SendExplosion(ESkillType SkillType, int[] FishIDs)
        {
            // Only Drill is forwarded; any other skill type is ignored.
            switch (SkillType)
            {
                case ESkillType.Drill:
                    m_Drill.SendExplosion(FishIDs);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 送雷射打死魚的請求
        /// </summary>
        /// <param name="SkillType"></param>
        /// <param name="HitFishID"></param>
        public void SendHit(ESkillType SkillType, int HitFishID)
        {
            // A fish ID of 0 is refused. Drill forwards the ID as is, while Laser wraps it in a
            // one-element array along with the main player's seat.
            if (HitFishID == 0)
            {
                Debug.LogWarning("[Skill][SendHit] Fish ID is 0!!!!!!!!!!!!!!");
                return;
            }
            if (SkillType == ESkillType.Drill)
            {
                m_Drill.SendHit(HitFishID);
            }
            if (SkillType == ESkillType.Laser)
            {
                m_Laser.SendShoot(m_GameSystem.getMainPlayerSeat(), new int[] { HitFishID });
            }
        }

        public bool SendHitWithMoney(ESkillType SkillType, string BulletID, int Fish)
        {
            // Both checks must pass before anything is charged. After them, twice the bet is
            // recorded as a negative amount, for example bet 50 gives -100, and true is returned
            // only for Laser.
            if (Fish == 0)
            {
                Debug.LogWarning("[Skill][Send: sk_hit] Fish ID is 0!!!!!!!!!!!!!!");
                return false;
            }
            if (!IsHaveMoneyToAttack)
            {
                Debug.LogWarning("[Skill][Send: sk_hit] You don't have enough money.");
                return false;
            }

            var _Player = Global.Instance.GameClient().getGameSystem().getMainPlayer();
            m_GameSystem.AddMoneyToList(-_Player.bet_value * 2, true);

            List<int> _FishIDs = new List<int>();
            _FishIDs.Add(Fish);

            if (SkillType == ESkillType.Laser)
            {
                m_Laser.SendHit(m_GameSystem.getMainPlayerSeat(), BulletID, _FishIDs);
                return true;
            }

            return false;
        }

        public void SendSpecialFishDead(ESkillType SkillType, int FishID)
        {
            // The command comes from the lower-cased type name, so Bomb sends "sk_bomb" with the
            // fish ID under "id".
            string _Cmd = "sk_" + SkillType.ToString().ToLower();
            JSON _Json = new JSON();
            _Json["id"] = FishID;
            Send(_Cmd, _Json);
            Global.DebugLog("[SkillSystem][Send : " + _Cmd + "] " + _Json.serialized);
        }

        /// <summary>
        /// 模擬serve擦拭圖示資料
        /// </summary>
        private void InitInLocal()
        {
            // Builds five local icons, each with quantity 5. The price is 2+i, so Lock 2, Freeze
            // 3, Summon 4, Laser 5 and Bombing 6. Freeze and Summon get a cooldown of 1 and the
            // rest get 10, and only Bombing is locked. It then notifies listeners the same way a
            // server reply does.
            m_IconList = new List<SkillIconData>();

            ESkillType[] _ESkillInitList = { ESkillType.Lock, ESkillType.Freeze, ESkillType.Summon, ESkillType.Laser, ESkillType.Bombing };
            for (int i = 0; i < _ESkillInitList.Length; i++)
            {
                JSON _Data = new JSON();
                _Data["item_id"] = (int)_ESkillInitList[i];
                _Data["qty"] = 5;
                _Data["bind_qty"] = 0;
                _Data["buy"] = 2 + i;
                if (_ESkillInitList[i] == ESkillType.Freeze || _ESkillInitList[i] == ESkillType.Summon)
                {
                    _Data["cd"] = 1.0f;
                }
                else
                {
                    _Data["cd"] = 10.0f;
                }

                if (_ESkillInitList[i] == ESkillType.Bombing)
                {
                    _Data["lock"] = true;
                }
                else
                {
                    _Data["lock"] = false;
                }

                SkillIconData _SkillData = new SkillIconData(_Data);
                m_IconList.Add(_SkillData);
            }

            if (Event_GetSkillIconList != null)
            {
                Event_GetSkillIconList(m_IconList.ToArray());
            }
        }
        #endregion Non Public Methods

        public GameObject TestGet_SkillRoot()
        {
            return m_SkillRoot;
        }

        //=-=-=-=-=-=-=-=-=-=  這邊以下全是收受 -=-=-=-=-=-=-=-=-=

        #region OnReceiveMessage
        public void OnReceiveMessage(string Cmd, JSON JsonData)
        {
            Global.DebugLog("[Skill][Message] cmd = " + Cmd + " | Json = " + JsonData.serialized);
            // Looks up a private instance method whose name equals Cmd exactly and that takes one
            // JSON, so "OnLaserReceive" reaches OnLaserReceive. Unmatched commands are ignored
            // silently, and exceptions inside the handler come out wrapped in a
            // TargetInvocationException.
            MethodInfo _HandleFunction = this.GetType().GetMethod(Cmd, BindingFlags.NonPublic | BindingFlags.Instance, null, new System.Type[] { typeof(JSON) }, null);
            if (_HandleFunction != null)
                _HandleFunction.Invoke(this, new object[] { JsonData });
        }

        /// <summary>
        /// Each On...Receive handler passes the raw JSON to its per-skill object, so Init must
        /// already have created those objects; OnBombReceive feeds m_BombCrab.
        /// </summary>
        private void OnLockReceive(JSON JsonData)
        {
            /***** skill(技能) lock(鎖定技能)*****/
            m_Lock.OnInfoReceive(JsonData);
        }

        private void OnFreezeReceive(JSON JsonData)
        {
            /***** skill(技能) Freeze(冰凍術)*****/
            m_Freeze.OnInfoReceive(JsonData);
        }

        private void OnSummonReceive(JSON JsonData)
        {
            /*****skill(技能)summon(召喚技能)******/
            m_Summon.OnInfoReceive(JsonData);
        }

        private void OnLaserReceive(JSON JsonData)
        {
            /*****skill(技能)laser(激光)******/
            m_Laser.OnInfoReceive(JsonData);
        }

        private void OnWindReceive(JSON JsonData)
        {
            /*****skill(技能)wind(旋風)******/
            m_Wind.OnInfoReceive(JsonData);
        }

        private void OnFlashReceive(JSON JsonData)
        {
            /*****skill(技能)flash(閃電)*****/
            m_Flash.OnInfoReceive(JsonData);
        }

        private void OnBombReceive(JSON JsonData)
        {
            /*****skill(技能)bomb(炸彈)*****/
            m_BombCrab.OnInfoReceive(JsonData);
        }

        private void OnDrillReceive(JSON JsonData)
        {
            /*****skill(技能)drill(鑽頭)*****/
            m_Drill.OnInfoReceive(JsonData);
        }

        private void OnElectricReceive(JSON JsonData)
        {
            /*****skill(技能)electric(電擊)*****/
            m_Electric.OnInfoReceive(JsonData);
        }

        /// <summary>
        /// 被死亡魚生點燃特效
        /// </summary>
        /// <param name="DieFish"></param>
        public void CreateDieFishBurneffect(Fish2D DieFish)
        {
            Fish2D _Fish = DieFish;
            if (_Fish == null)
            {
                return;
            }
            if (_Fish.isBurn)
            {
                return;
            }
            _Fish.CreateBurnEffect();
            #region second way old

            SpriteLayerHandler _Render = _Fish.gameObject.GetComponentInChildren<SpriteLayerHandler>();
            if (_Render == null)
            {
                return;
            }
            //具體做事
            Bounds _Bounds = _Render.GetBounds();
            //1. 先算烈焰要產生的數目(小圖感覺 4個 中圖 五個 大圖 六個)
            //1. 先計算魚的面積大小
            //1. 判斷魚有沒有很大
            float _FireCount, _Size;
            Vector3 _ExpVec, _Pos;
            int _Index;
            Vector3 _Offset = Vector3.zero;
            Vector3 _FireScale = Vector3.zero;
            float _Scale;
            _Size = _Bounds.size.x * _Bounds.size.y;

            //1. 判斷魚有沒有很大
            _FireCount = _Bounds.extents.x > 150f ? 6 : _Bounds.extents.x > 100f ? 5 : 4;

            // Offsets stay within 35% of the half-extents. Extents of (120, 80) put x in ±42 and y
            // in ±28 around the fish.
            _ExpVec = _Bounds.extents * 0.35f;
            //爆炸生成
            for (_Index = 0; _Index < _FireCount; _Index++)
            {
                _Pos = Vector3.zero;
                _Offset = Vector3.zero;
                _Offset.x = UnityEngine.Random.Range(-_ExpVec.x, _ExpVec.x);
                _Offset.y = UnityEngine.Random.Range(-_ExpVec.y, _ExpVec.y);
                // The centre is the fish's craft position converted with cocos2Unity, not the
                // bounds centre.
                _Pos = Fish2D.cocos2Unity(_Fish.craft.vPosition) + _Offset;
                // Scale uses the same thresholds as the count: 2.0, 1.2 or 0.5.
                _Scale = _Bounds.extents.x > 150f ? 2.0f : _Bounds.extents.x > 100f ? 1.2f : 0.5f;
                Vector3 _ScaleVec = new Vector3(_Scale, _Scale, 1f); //縮放物件
                SourceManager.Instance.SpawnEffect("FireExplosionEffect", _Pos, Quaternion.identity, (GameObject _Obj) =>
                {
                    GameObject _Effect = _Obj;
                    _Effect.transform.localScale = _ScaleVec;
                    FishBurnEffect _Burneffect = _Effect.GetComponent<FishBurnEffect>();
                    // Each spawned effect gets its scale set and is initialised with 3.0.
                    _Burneffect.Init(3.0f);
                }, null);
            }


            #endregion

        }

        /// <summary>
        /// 被死亡魚生點燃特效
        /// </summary>
        /// <param name="DieFish"></param>
        public void CreateDieFishBurneffect(List<Fish2D> DieFishList)
        {
            // Applies the single-fish overload to each fish, which skips null or already burning
            // entries.
            for (int i = 0; i < DieFishList.Count; i++)
            {
                Fish2D _Fish = DieFishList[i];
                CreateDieFishBurneffect(_Fish);
            }
        }

        /// <summary>
        /// 講IDS轉魚的類別，再把魚的類別放地點燃
        /// </summary>
        /// <param name="DieFishList"></param>
        public void CreateDieFishBurneffect(int[] DieFishList)
        {
            for (int i = 0; i < DieFishList.Length; i++)
            {
                // Resolves each server ID to a fish; the single-fish overload then skips null or
                // burning results.
                Fish2D _Fish = FishMaintainer.Instance.GetFishBySID(DieFishList[i]);
                CreateDieFishBurneffect(_Fish);
            }
        }
        #endregion
    }

    /// <summary>
    /// Test helpers that build skill payloads and feed them straight into OnReceiveMessage, with no
    /// network round trip.
    /// </summary>
    public class SkillTester
    {
        public SkillTester()
        {
        }

        public static void SendSkill(ESkillType SkillID, JSON Data = null)
        {
            JSON _JSON = new JSON();
            // When no payload is given, it falls back to the defaults from TestForSwitchSkill.
            _JSON = Data == null ? TestForSwitchSkill(SkillID) : Data;
            Debug.Log("[LOCAL TEST MODE]" + SkillID.ToString() + " = " + _JSON.serialized, Debug.PrintLevel.all);
            // The handler name is built as "On" plus the type plus "Receive", for example
            // "OnFreezeReceive", to match the private handlers.
            GameClient.Instance.getSkillSystem().OnReceiveMessage("On" + SkillID.ToString() + "Receive", _JSON);
        }

        public static void SendSkillIconUse(ESkillType SkillID)
        {
            JSON _JSON = new JSON();
            _JSON["item_id"] = (int)SkillID;
            JSON _FullJson = new JSON();
            _FullJson["data"] = _JSON;
            GameClient.Instance.getSkillSystem().OnReceiveMessage("OnUseSkillReceive", _FullJson);
        }

        public static JSON TestForSwitchSkill(ESkillType SkillID)
        {
            // Every default payload gets time 10 and the main seat. Freeze adds up to five live
            // fish IDs and Laser adds speed 2.
            JSON _JSON = new JSON();
            _JSON["time"] = 10f;
            _JSON["seat"] = Global.Instance.GameClient().getGameSystem().getMainPlayerSeat();
            switch (SkillID)
            {
                case ESkillType.Lock: // "sk_lock"  
                    break;
                case ESkillType.Freeze://  "sk_freeze"
                    int[] _IDS = GetFishesID(5);
                    _JSON["fish"] = _IDS;
                    break;
                case ESkillType.Summon:   // "sk_summon"
                    break;
                case ESkillType.Laser:
                    _JSON["speed"] = 2f;
                    break;
                default:
                    break;
            }
            return _JSON;
        }

        public static void SendWindSkill(int[] IDS)
        {
            JSON _JSON = new JSON();
            _JSON["time"] = 10f;
            _JSON["seat"] = Global.Instance.GameClient().getGameSystem().getMainPlayerSeat();
            _JSON["fish"] = IDS;
            // The win is 1000 per fish, so three IDs give 3000.
            _JSON["win"] = IDS.Length * 1000;
            SendSkill(ESkillType.Wind, _JSON);
        }

        public static void SendFlashSkill(int[] IDS)
        {
            JSON _JSON = new JSON();
            _JSON["seat"] = Global.Instance.GameClient().getGameSystem().getMainPlayerSeat();
            _JSON["fish"] = IDS;
            _JSON["win"] = IDS.Length * 1000;
            SendSkill(ESkillType.Flash, _JSON);
        }

        public static void SendBombSkill(int BombID)
        {
            JSON _JSON = new JSON();
            _JSON["seat"] = Global.Instance.GameClient().getGameSystem().getMainPlayerSeat();
            _JSON["fish"] = BombID;
            SendSkill(ESkillType.Bomb, _JSON);
        }

        public static void SendDrillSkill(int DrillID)
        {
            JSON _JSON = new JSON();
            _JSON["seat"] = Global.Instance.GameClient().getGameSystem().getMainPlayerSeat();
            _JSON["crab"] = DrillID;
            _JSON["time"] = 5;
            SendSkill(ESkillType.Drill, _JSON);
        }

        /// <summary>
        /// 送電擊技能(測試用)
        /// </summary>
        public static void SendElectricSkill(int CrabID)
        {
            JSON _JSON = new JSON();
            _JSON["seat"] = Global.Instance.GameClient().getGameSystem().getMainPlayerSeat();
            _JSON["crab"] = CrabID;
            SendSkill(ESkillType.Electric, _JSON);
        }

        #region Get Fish IDS

        public static Fish2D[] GetSameFishes(int FishSid)
        {
            List<Fish2D> _Fishes = new List<Fish2D>();
            // Collects every live fish whose type matches the fish with this server ID, including
            // that fish itself.
            Fish2D _OriFish = FishMaintainer.Instance.GetFishBySID(FishSid);
            foreach (Fish2D _Fish in FishMaintainer.Instance.FishServerIDs.Values)
            {
                if (_Fish.type == _OriFish.type)
                {
                    _Fishes.Add(_Fish);
                }
            }
            return _Fishes.ToArray();
        }

        private static Fish2D[] GetFishes(int count = 3, bool OutSpecial = false)
        {
            // Fills at most count slots in the maintainer's enumeration order and stops once full.
            // Slots stay null when fewer fish qualify.
            Fish2D[] _IDS = new Fish2D[count];
            int _PointIndex = 0;
            foreach (Fish2D _Fish in FishMaintainer.Instance.FishServerIDs.Values)
            {
                if (OutSpecial)
                {
                    // With OutSpecial set, only SpecialFish_None fish are taken.
                    if (_Fish.SubType != Fish2D.enumFishSubType.SpecialFish_None)
                    {
                        continue;
                    }
                }

                _IDS[_PointIndex] = _Fish;
                _PointIndex++;

                if (_PointIndex >= count)
                {
                    break;
                }
            }
            return _IDS;
        }

        public static int[] GetFishesID(int count = 3, bool OutSpecial = false)
        {
            Fish2D[] _Fish = GetFishes(count, OutSpecial);
            List<int> _IDS = new List<int>();
            // Null slots are dropped, so the result may be shorter than count, for example 2 IDs
            // when only two fish exist.
            for (int i = 0; i < count; i++)
            {
                if (_Fish[i] != null)
                {
                    _IDS.Add(_Fish[i].sid);
                }
            }
            return _IDS.ToArray();
        }

        public static int[] GetFishesID(Fish2D[] _Fishes)
        {
            List<int> _IDS = new List<int>();
            // Keeps the server IDs of the non-null fish, in input order.
            for (int i = 0; i < _Fishes.Length; i++)
            {
                if (_Fishes[i] != null)
                {
                    _IDS.Add(_Fishes[i].sid);
                }
            }

            return _IDS.ToArray();
        }
        #endregion

        private static JSON SetFishData()
        {
            JSON _JSON = new JSON();
            return _JSON;
        }

    }

}

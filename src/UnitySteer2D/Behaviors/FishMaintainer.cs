/*
 * Keeps the scene's live fish and the server ids they are known by. Spawn requests from
 * FishActive, CreateFish, the army generators and InitFishScript all go through SpawnFish, which
 * loads the asset asynchronously and hands the object to a callback. Each callback places the fish
 * and registers it in FishServerIDs and FishList, which the targeting, area-hit, kill and lock
 * methods then query. Ocean kings are tracked separately through OnFishSpawned and
 * OnFishDesSpawned and react to leave events from the fish system subscription made in Start. A
 * native object created in Awake does the 2D vector rotations used to lay out formations, writing
 * into the shared rotateV buffer.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System;
using static OceanTreasure.PathScript;
using ValriZo;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// Scene component reached through the static Instance property; Start stores this object there
    /// and OnDestroy clears it, so lookups between those points need no scene search.
    /// </summary>
    public class FishMaintainer : MonoBehaviour
    {
        /// <summary>
        /// Offset of one Nemo follower from the leader, before it is rotated by the formation
        /// orientation.
        /// </summary>
        public struct _NemoPos
        {
            public float x;
            public float y;
            public _NemoPos(float x_, float y_) { x = x_; y = y_; }
        };

        /// <summary>
        /// Offset of one Gurnard follower from the leader, before it is rotated by the formation
        /// orientation.
        /// </summary>
        public struct _GurnardPos
        {
            public float x;
            public float y;
            public _GurnardPos(float x_, float y_) { x = x_; y = y_; }
        };

        /// <summary>
        /// Seat count used to wrap the KingLacoste seat index, so an orientation of 450 gives
        /// 450/90 = 5 and 5 % 4 = 1.
        /// </summary>
        private const int TOTAL_PLAYER = 4;
        /// <summary>
        /// Handle from FishRbDll_Wrapper.CreateInstance, set in Awake and passed to every
        /// fishDLL_VRotate2D call; Dispose sets it back to IntPtr.Zero so a second Dispose skips
        /// the release.
        /// </summary>
        private IntPtr _pNativeObject;
        /// <summary>
        /// Set from PathManager.Instance in Start.
        /// </summary>
        OceanTreasure.PathScript.PathManager m_pathMgr;
        /// <summary>
        /// Fish spawned by CreateFish; DoAllFishPathUpdate advances each of them with the game
        /// time.
        /// </summary>
        public List<Fish2D> m_pathFishList;
        /// <summary>
        /// Countdown in seconds until Update drops the oldest recorded left position; it restarts
        /// at LeftPositionRecordTime after each drop and on each RemoveTempPositionData.
        /// </summary>
        private float m_LeftPositionTimer;
        /// <summary>
        /// Sids in the order AddTempPositionData recorded them, so Update can always drop the
        /// oldest entry by taking index 0; it must stay in step with m_SpecialFishLeftPositionDict.
        /// </summary>
        private List<int> m_TempSpecialFishIDList;
        /// <summary>
        /// Last recorded position for each special fish sid, filled by AddTempPositionData and
        /// emptied by Update or RemoveTempPositionData.
        /// </summary>
        public Dictionary<int, Vector3> m_SpecialFishLeftPositionDict;
        /// <summary>
        /// Timer reset value; because the timer is shared, at most one entry expires per interval,
        /// so three stored positions are all gone after about 15 seconds.
        /// </summary>
        private const float LeftPositionRecordTime = 5f;

        [SerializeField]
        public GameObject _FishPrefab;
        /// <summary>
        /// Pool objects spawned by SetUp, stored in blocks by fish type in enum order; FishUse
        /// finds a type's block by summing earlier MaxCount values, and FishInit sets each id to
        /// the list index.
        /// </summary>
        List<GameObject> _FishObjs = new List<GameObject>();
        public List<GameObject> FishObjs { get { return _FishObjs; } }
        /// <summary>
        /// Number of pool objects created; SetUp adds to it without resetting while SetUpCorutine
        /// starts again from zero, and FishInit loops up to this count.
        /// </summary>
        [SerializeField]
        int max_fish;
        /// <summary>
        /// The four corners of a 1280 by 720 field.
        /// </summary>
        int[,] SturgeonPos = new int[,] { { 0, 0 }, { 0, 720 }, { 1280, 0 }, { 1280, 720 } };
        /// <summary>
        /// Resources path that LoadConfig reads the army formation text from.
        /// </summary>
        string m_FileName = "fish_army";
        /// <summary>
        /// Army formation data; FishArmyGenerate reads one array per ARMY_xx key from it.
        /// </summary>
        private JSON m_FishArmyJson = new JSON();
        static Dictionary<string, int> anm;
        static Dictionary<string, int> ann;

        /// <summary>
        /// Invoked by OnFishSpawned with each fish whose kind FishRules.IsOceanKing accepts.
        /// </summary>
        public System.Action<Fish2D> OceanKingSpawnedEvent;
        /// <summary>
        /// Invoked by OnFishDesSpawned with each ocean king being despawned, after it has left
        /// m_OceanKingList.
        /// </summary>
        public System.Action<Fish2D> OceanKingDespawnedEvent;
        /// <summary>
        /// Invoked by InitFishSyncFinish once m_NeedSyncCount reaches zero or below.
        /// </summary>
        public System.Action InitFishScripDone;
        /// <summary>
        /// Set by outside code; every RemoveFishServerID while it is positive lowers it by one
        /// through InitFishSyncFinish.
        /// </summary>
        public int m_NeedSyncCount;

        /// <summary>
        /// Server id to fish; AddFishServerID refuses a second fish with the same sid, so the first
        /// fish registered under an id keeps it.
        /// </summary>
        public Dictionary<int, Fish2D> FishServerIDs = new Dictionary<int, Fish2D>();
        /// <summary>
        /// Registered fish in the order they were added; the range, hit and nearest-fish queries
        /// walk this list rather than the dictionary.
        /// </summary>
        public List<Fish2D> FishList = new List<Fish2D>();
        /// <summary>
        /// Ocean kings currently alive, maintained by OnFishSpawned and OnFishDesSpawned.
        /// </summary>
        List<Fish2D> m_OceanKingList = new List<Fish2D>();
        /// <summary>
        /// Sids of fish brought in with TeleportFish; they leave the list on despawn, and
        /// IsTeleportLimit compares its size with TELEPORT_LIMIT.
        /// </summary>
        List<int> m_TeleportFishes = new List<int>();
        public readonly int TELEPORT_LIMIT = 8;
        public float repeatRate1 = 10f;
        public float repeatRate2 = 20f;
        static FishMaintainer _instance = null;
        /// <summary>
        /// Searches the scene path /Managers/FishMaintainer only while no instance is stored, and
        /// returns null when that object does not exist.
        /// </summary>
        public static FishMaintainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject gameObj = GameObject.Find("/Managers/FishMaintainer");
                    if (gameObj != null)
                    {
                        _instance = gameObj.GetComponent<FishMaintainer>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Set true at the end of SetUp and of SetUpCorutine; SetUpCorutine keeps it false while it
        /// is running.
        /// </summary>
        public bool FinishedSetup;

        public static int[] CntFishType = new int[77];           //每種魚數量，順序綁死請別亂改

        #region Unity Methods
        /// <summary>
        /// Creates the native rotation helper before any Start runs, so formation layout always has
        /// a handle; it also fixes the target frame rate at 30.
        /// </summary>
        protected virtual void Awake()
        {
            _pNativeObject = FishRbDll_Wrapper.CreateInstance();
            Application.targetFrameRate = 30;
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Releases the native instance through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Frees the native object only while the handle is non-zero and then clears it, so calling
        /// this more than once does nothing further.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (_pNativeObject != IntPtr.Zero)
            {
                FishRbDll_Wrapper.DisposeInstance(_pNativeObject);
                _pNativeObject = IntPtr.Zero;
            }

            if (bDisposing)
                GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Counts one fish sync as done; with m_NeedSyncCount at 3, the third call brings it to 0
        /// and fires InitFishScripDone, if a handler is set.
        /// </summary>
        public void InitFishSyncFinish()
        {
            m_NeedSyncCount--;

            if (m_NeedSyncCount <= 0 && null != InitFishScripDone)
            {
                InitFishScripDone();
            }
        }

        /// <summary>
        /// Registers as the instance, subscribes OnFishEvent to fish system string events, loads
        /// the army data and creates the left-position containers. Update reads those containers,
        /// and Unity runs Start before the first Update.
        /// </summary>
        void Start()
        {
            _instance = this;
            ValriZo.Global.Instance.GameClient().getFishSystem().FishStringEvent += OnFishEvent;
            LoadConfig();
            m_pathMgr = PathManager.Instance;
            m_pathFishList = new List<Fish2D>();
            m_LeftPositionTimer = LeftPositionRecordTime;
            m_TempSpecialFishIDList = new List<int>();
            m_SpecialFishLeftPositionDict = new Dictionary<int, Vector3>();
        }

        /// <summary>
        /// Removes the subscription made in Start and clears the instance, so the next Instance
        /// access searches the scene again.
        /// </summary>
        void OnDestroy()
        {           
            ValriZo.Global.Instance.GameClient().getFishSystem().FishStringEvent -= OnFishEvent;
            _instance = null;
        }

        /// <summary>
        /// Fills the pool type by type: for each type it spawns MaxCount objects from FishPool, so
        /// types with MaxCount 3 and 2 take indices 0 to 2 and 3 to 4. Each object is parked off
        /// screen and deactivated, then FishInit numbers them all.
        /// </summary>
        public void SetUp()
        {
            for (int i = 0; i < Fish2D.FishType.Length; i++)
            {
                Fish2D.enumFishType fish_type = (Fish2D.enumFishType)i;
                int max_count = Fish2D.FishType[i].MaxCount;
                for (int count = 0; count < max_count; count++)
                {
                    var fishObj = PoolManager.Pools["FishPool"].Spawn(_FishPrefab.transform).gameObject;
                    fishObj.GetComponent<Fish2D>().SetType(fish_type);
                    // Twice the ocean width and height puts the parked object well outside the
                    // visible area.
                    fishObj.transform.localPosition = new Vector3(OceanKingGameData.conOceanWidth * 2.0f, OceanKingGameData.conOceanHeight * 2.0f, 0);
                    FishObjs.Add(fishObj);
                    fishObj.SetActive(false);
                    ++max_fish;
                }
            }
            FishInit();
            FinishedSetup = true;
        }

        /// <summary>
        /// Reads the army text asset; if it is missing, it logs an error and leaves the army data
        /// unset.
        /// </summary>
        private void LoadConfig() {
            UnityEngine.Object asset_ = Resources.Load(m_FileName);
            if (asset_ == null) {
                Debug.LogError(m_FileName + " not exist");
                return;
            }
            TextAsset txt_asset = asset_ as TextAsset;
            m_FishArmyJson.serialized = txt_asset.text;
        }

        /// <summary>
        /// Fish initial function
        /// </summary>
        void FishInit()
        {
            // Gives each pool object an id equal to its list index and puts it in the idle state,
            // which is the state FishUse looks for.
            for (int i = 0; i < max_fish; ++i)
            {
                FishObjs[i].GetComponent<Fish2D>().id = i;//編號綁死
                FishObjs[i].GetComponent<Fish2D>().state = Fish2D.enumFishState.enumFishIdle;
                FishObjs[i].SetActive(false);
            }
        }


        /// <summary>
        /// Only toggles FinishedSetup and leaves it true; it does not start SetUpCorutine.
        /// </summary>
        public void CorutineSetup()
        {
            FinishedSetup = false;
            FinishedSetup = true;
        }


        /// <summary>
        /// Does the same filling as SetUp as a coroutine, pausing 0.1 seconds after each type and
        /// around FishInit, so the work is spread over frames. With 10 types it takes about 1.0 +
        /// 0.2 seconds before FinishedSetup turns true.
        /// </summary>
        IEnumerator SetUpCorutine()
        {
            FinishedSetup = false;
            yield return null;
            max_fish = 0;
            for (int i = 0; i < Fish2D.FishType.Length; i++)
            {
                Fish2D.enumFishType fish_type = (Fish2D.enumFishType)i;
                int max_count = Fish2D.FishType[i].MaxCount;
                for (int count = 0; count < max_count; count++)
                {
                    var fishObj = PoolManager.Pools["FishPool"].Spawn(_FishPrefab.transform).gameObject;
                    fishObj.GetComponent<Fish2D>().SetType(fish_type);
                    fishObj.transform.localPosition = new Vector3(OceanKingGameData.conOceanWidth * 2.0f, OceanKingGameData.conOceanHeight * 2.0f, 0);
                    FishObjs.Add(fishObj);
                    fishObj.SetActive(false);
                    ++max_fish;
                }
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.1f);
            FishInit();
            yield return new WaitForSeconds(0.1f);
            FinishedSetup = true;
        }

        /// <summary>
        /// Asks the source manager for the asset that GetFishAssetName builds. The responder is
        /// called even when the result is null, after an error is logged, so every responder must
        /// check for null itself.
        /// </summary>
        void SpawnFish(Fish2D.enumFishType type, Fish2D.enumFishSubType SubType, Action<GameObject> responder)
        {
            var _AssetName = GetFishAssetName(type, SubType);
            OceanTreasure.SourceManager.Instance.SpawnFish(_AssetName, (GameObject _FishPrefab) =>
                {
                    if (null == _FishPrefab)
                    {
                        Debug.LogError("Null Fish !!!!!!!!!!!!!!!!!!!! " + _AssetName);
                    }
                    responder(_FishPrefab);
                });
        }

        /// <summary>
        /// Builds the asset name: single and line variants reuse their base fish's asset. The
        /// enumType_ prefix is then removed and the subtype key appended, so
        /// enumType_LinePufferFish becomes PufferFish followed by FishRules.GetSubTypeKey(SubType).
        /// </summary>
        string GetFishAssetName(Fish2D.enumFishType FishType, Fish2D.enumFishSubType SubType)
        {
            var LogicType = FishType;

            switch (FishType)
            {
                case Fish2D.enumFishType.enumType_SingleGurnard:
                    LogicType = Fish2D.enumFishType.enumType_Gurnard;
                    break;
                case Fish2D.enumFishType.enumType_SingleNemo:
                    LogicType = Fish2D.enumFishType.enumType_Nemo;
                    break;
                case Fish2D.enumFishType.enumType_LinePufferFish:
                    LogicType = Fish2D.enumFishType.enumType_PufferFish;
                    break;
                case Fish2D.enumFishType.enumType_LineButterfly:
                    LogicType = Fish2D.enumFishType.enumType_Butterfly;
                    break;
                case Fish2D.enumFishType.enumType_LineDrillCrab:
                    LogicType = Fish2D.enumFishType.enumType_DrillCrab;
                    break;
                case Fish2D.enumFishType.enumType_LineBombCrab:
                    LogicType = Fish2D.enumFishType.enumType_BombCrab;
                    break;
            }

            var FishName = LogicType.ToString().Replace("enumType_", string.Empty);
            var SubTypeKey = FishRules.GetSubTypeKey(SubType);
            var AssetName = FishName + SubTypeKey;

            return AssetName;
        }

        /// <summary>
        /// Finds a free pool slot for a type: with MaxCount 4 for type 0 and 3 for type 1, type 1
        /// searches indices 4 to 6. It returns the first idle slot of that type, or -1 when all of
        /// them are busy.
        /// </summary>
        int FishUse(Fish2D.enumFishType type)
        {
            int start_idx = 0;
            int end_idx = 0;

            for (int i = 0; i < (int)type; ++i)
            {
                start_idx += Fish2D.FishType[i].MaxCount;
            }
            end_idx = start_idx + Fish2D.FishType[(int)type].MaxCount;

            for (int iter = start_idx; iter < end_idx; ++iter)
            {
                if (FishObjs[iter].GetComponent<Fish2D>().state == Fish2D.enumFishState.enumFishIdle &&
                    FishObjs[iter].GetComponent<Fish2D>().type == type)
                {
                    return iter;
                }
            }
            return -1;
        }
        #region army generating
        /// <summary>
        /// Expires left-position records one at a time: while any exist, the timer counts down, and
        /// after it drops below zero the oldest sid is removed from both containers and the timer
        /// restarts.
        /// </summary>
        void Update()
        {
            // 處理退場記錄時間
            if (m_SpecialFishLeftPositionDict.Count > 0)
            {
                if (m_LeftPositionTimer > 0)
                {
                    m_LeftPositionTimer -= Time.deltaTime;

                }
                if (m_LeftPositionTimer < 0)
                {
                    m_LeftPositionTimer = LeftPositionRecordTime;

                    m_SpecialFishLeftPositionDict.Remove(m_TempSpecialFishIDList[0]);
                    m_TempSpecialFishIDList.RemoveAt(0);
                }
            }            
        }

        /// <summary>
        /// Places eight copies of a FishArmy group around the centre (960, 540), each pushed out by
        /// the formation length and turned in 45 degree steps from 0 to 315. With an array length
        /// of 200, the first group starts at (960, 740) facing 0 and the third at (760, 540) facing
        /// 90.
        /// </summary>
        public void FishArmyFellower01(Fish2D.enumFishType fishType_, Fish2D.enumFishType armyType_, float fPrepareTime_, float syncTime_, float fInitTime_, int cnt_, ref int base_id)
        {
            float fTmpArrayLength = Fish2D.FishKind[(int)fishType_].fArrayLength;   //隊形長度
            float fTmpArrayWidth = Fish2D.FishKind[(int)fishType_].fArrayWidth; //隊形寬度

            //箭頭朝下
            float fPosX = 960f;
            float fPosY = 540f + fTmpArrayLength;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 0.0f, base_id, fInitTime_, true);


            //箭頭朝左
            fPosX = 960f - (fTmpArrayLength * 0.5f);
            fPosY = 540f + (fTmpArrayLength * 0.5f);
            // Each group takes the next cnt_ ids. With base_id 100 and cnt_ 5, the groups use 100,
            // 105 and so on up to 135; base_id is left at 135, and the caller's own += cnt_ brings
            // it to 140.
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 45, base_id, fInitTime_, true);

            //箭頭朝右
            fPosX = 960f - fTmpArrayLength;
            fPosY = 540f;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 90, base_id, fInitTime_, true);

            //箭頭朝左上
            fPosX = 960f - (fTmpArrayLength * 0.5f);
            fPosY = 540f - (fTmpArrayLength * 0.5f);
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 135, base_id, fInitTime_, true);

            //箭頭朝上
            fPosX = 960f;
            fPosY = 540f - fTmpArrayLength;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 180, base_id, fInitTime_, true);

            //箭頭朝右上
            fPosX = 960f + (fTmpArrayLength * 0.5f);
            fPosY = 540f - (fTmpArrayLength * 0.5f);
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 225, base_id, fInitTime_, true);

            //箭頭朝右
            fPosX = 960f + fTmpArrayLength;
            fPosY = 540f;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 270, base_id, fInitTime_, true);

            //箭頭朝右下
            fPosX = 960f + (fTmpArrayLength * 0.5f);
            fPosY = 540f + (fTmpArrayLength * 0.5f);
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 315, base_id, fInitTime_, true);
        }

        /// <summary>
        /// Places eight FishArmy groups on a circle of radius radius_, each offset by 15 degrees
        /// (PI/12) from the axes and turned in 45 degree steps. For radius 400, fTmpPosX is about
        /// 386.4 and fTmpPosY about 103.5, so the first group starts near (856.5, 926.4).
        /// </summary>
        public void FishArmyFellower02(Fish2D.enumFishType fishType_, Fish2D.enumFishType armyType_, float fPrepareTime_, float syncTime_, float fInitTime_, int cnt_, ref int base_id, float radius_)
        {
            float fTmpPosX = radius_ * Mathf.Cos(Mathf.PI / 12);
            float fTmpPosY = radius_ * Mathf.Sin(Mathf.PI / 12);
            float fTmpArrayLength = Fish2D.FishKind[(int)fishType_].fArrayLength;   //隊形長度
            float fTmpArrayWidth = Fish2D.FishKind[(int)fishType_].fArrayWidth; //隊形寬度

            //箭頭朝左上
            float fPosX = 960f - fTmpPosY;
            float fPosY = 540f + fTmpPosX;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 45, base_id, fInitTime_, true);

            //箭頭朝正左
            fPosX = 960f + fTmpPosY;
            fPosY = 540f + fTmpPosX;
            // Like FishArmyFellower01, base_id is advanced before each group after the first,
            // leaving it at the last group's first id for the caller to advance.
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 90, base_id, fInitTime_, true);

            //箭頭朝正上
            fPosX = 960f - fTmpPosX;
            fPosY = 540f + fTmpPosY;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 135, base_id, fInitTime_, true);

            //箭頭朝右上
            fPosX = 960f - fTmpPosX;
            fPosY = 540f - fTmpPosY;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 180, base_id, fInitTime_, true);

            //箭頭朝右下
            fPosX = 960f - fTmpPosY;
            fPosY = 540f - fTmpPosX;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 225, base_id, fInitTime_, true);

            //箭頭朝正下
            fPosX = 960f + fTmpPosY;
            fPosY = 540f - fTmpPosX;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 270, base_id, fInitTime_, true);

            //箭頭朝右上
            fPosX = 960f + fTmpPosX;
            fPosY = 540f - fTmpPosY;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 315, base_id, fInitTime_, true);

            //箭頭朝正右
            fPosX = 960f + fTmpPosX;
            fPosY = 540f + fTmpPosY;
            base_id = base_id + cnt_;
            FishArmy(fishType_, armyType_, cnt_, fPrepareTime_, syncTime_, fPosX, fPosY, 0, base_id, fInitTime_, true);

        }

        /// <summary>
        /// Spawns cnt fish at one point and orientation with sids sid to sid + cnt - 1, and
        /// staggers their start by index * fPrepareTime. With sid 20, cnt 3 and fPrepareTime 0.5,
        /// the ids are 20, 21 and 22 with prepare times 0, 0.5 and 1.0.
        /// </summary>
        public void FishArmy(Fish2D.enumFishType fishType, Fish2D.enumFishType armyType, int cnt, float fPrepareTime, float syncTime, float x, float y, float fOrientation, int sid, float fInitTime = 0.0f, bool isScaleIn = false)
        {
            // A fresh int array is zero-filled, so each fish gets the subtype whose value is 0.
            int[] subTypeArray = new int[cnt];
            Vector3 pos = new Vector3(x, y, 0);
            for (int arrayCnt = 0; arrayCnt < cnt; arrayCnt++)
            {
                // Copies the loop values into locals declared inside the loop, so each
                // asynchronous callback keeps its own index and id.
                int _index = arrayCnt;
                int id = sid + _index;
                Fish2D.enumFishSubType _ArraySubType = (Fish2D.enumFishSubType)subTypeArray[_index];
                SpawnFish(fishType, _ArraySubType, (GameObject _ArrayFishObj) =>
                {
                    if (_ArrayFishObj == null)
                        return;
                    Fish2D _ArrayFish = _ArrayFishObj.GetComponent<Fish2D>();

                    // The fish is first set up as fishType for its kind and movement, and SetType
                    // then relabels it with the army type before registration.
                    _ArrayFish.Init(fishType, pos, fOrientation, _ArraySubType, 0);
                    _ArrayFish.sid = id;
                    _ArrayFish.syncTime = syncTime;
                    _ArrayFish.catchTime = 0;
                    _ArrayFish.SetForce(0);
                    _ArrayFish.fPrepareTime = _index * fPrepareTime;
                    _ArrayFish.fInitTime = fInitTime;

                    // Scale-in fish start invisible at zero scale; the Fellower patterns always
                    // request this.
                    if (isScaleIn)
                    {
                        _ArrayFish.transform.localScale = Vector3.zero;
                    }

                    _ArrayFish.SetType(armyType);
                    AddFishServerID(_ArrayFish);
                }
                );
            }
        }

        /// <summary>
        /// 根據ArmyKey 與JSON 建立魚陣
        /// </summary>
        private void FishArmyGenerate(string armyKey, float syncTime, ref int base_id)
        {
            // Maps the army key to its army type; an unrecognised key falls back to Army01.
            Fish2D.enumFishType _Army;

            switch (armyKey)
            {
                case "ARMY_01":
                    _Army = Fish2D.enumFishType.enumType_Army01;
                    break;
                case "ARMY_02":
                    _Army = Fish2D.enumFishType.enumType_Army02;
                    break;
                case "ARMY_03":
                    _Army = Fish2D.enumFishType.enumType_Army03;
                    break;
                case "ARMY_04":
                    _Army = Fish2D.enumFishType.enumType_Army04;
                    break;
                case "ARMY_05":
                    _Army = Fish2D.enumFishType.enumType_Army05;
                    break;
                case "ARMY_06":
                    _Army = Fish2D.enumFishType.enumType_Army06;
                    break;
                case "ARMY_07":
                    _Army = Fish2D.enumFishType.enumType_Army07;
                    break;
                case "ARMY_08":
                    _Army = Fish2D.enumFishType.enumType_Army08;
                    break;
                case "ARMY_09":
                    _Army = Fish2D.enumFishType.enumType_Army09;
                    break;
                case "ARMY_10":
                    _Army = Fish2D.enumFishType.enumType_Army10;
                    break;
                default:
                    _Army = Fish2D.enumFishType.enumType_Army01;
                    break;
            }


            // Each entry of the key's array is one placement. "Army" and any unknown funcType read
            // x, y and o for a single group, while the two Fellower types build their own
            // eight-group patterns. Every branch moves base_id past the ids it used, so a Fellower
            // entry consumes 8 * cnt ids in total.
            foreach (JSON _FishArmy in m_FishArmyJson.ToArray<JSON>(armyKey))
            {
                string _FuncType = _FishArmy.ToString("funcType");
                switch (_FuncType)
                {
                    case "Army":
                    default:
                        int fishType = _FishArmy.ToInt("fishType");
                        float x = _FishArmy.ToFloat("x");
                        float y = _FishArmy.ToFloat("y");
                        float o = _FishArmy.ToFloat("o");
                        int cnt = _FishArmy.ToInt("cnt");
                        float initTime = _FishArmy.ToFloat("initTime");
                        float prepareTime = _FishArmy.ToFloat("prepareTime");
                        FishArmy((Fish2D.enumFishType)fishType, _Army, cnt, prepareTime, syncTime, x, y, o, base_id, initTime);
                        base_id += cnt;
                        break;
                    case "ArmyFellower01":
                        fishType = _FishArmy.ToInt("fishType");
                        cnt = _FishArmy.ToInt("cnt");
                        initTime = _FishArmy.ToFloat("initTime");
                        prepareTime = _FishArmy.ToFloat("prepareTime");
                        FishArmyFellower01((Fish2D.enumFishType)fishType, _Army, prepareTime, syncTime, initTime, cnt, ref base_id);
                        base_id += cnt;
                        break;
                    case "ArmyFellower02":
                        fishType = _FishArmy.ToInt("fishType");
                        cnt = _FishArmy.ToInt("cnt");
                        initTime = _FishArmy.ToFloat("initTime");
                        prepareTime = _FishArmy.ToFloat("prepareTime");
                        float radius = _FishArmy.ToFloat("radius");
                        FishArmyFellower02((Fish2D.enumFishType)fishType, _Army, prepareTime, syncTime, initTime, cnt, ref base_id, radius);
                        base_id += cnt;
                        break;
                }
            }
        }
        /// <summary>
        /// Spawns LoopCount + 1 waves of FishCount fish of one kind along a line path. Position,
        /// orientation, sid and prepare time stay at fixed defaults, and the actual motion comes
        /// from AddMoveBehavior with the line data and a per-fish start time.
        /// </summary>
        public void CreateFish(LineData lineData)
        {
            int FishKind = lineData.FishKind;
            int FishCount = lineData.FishCount;
            int LoopCount = lineData.LoopCount + 1;
            float LoopIntervalTime = lineData.LoopIntervalTime;
            float DelayTime = lineData.DelayTime;
            float FishIntervalTime = lineData.FishIntervalTime;
            int fishType = FishKind;
            Vector3 pos = Vector3.zero;
            float fOrientation = 0.0f;
            int id = 0;
            float syncTime = 0.0f;
            float fPrepareTime = 0.0f;
            int index = 0;
            float fInitTime = 0.0f;
            int armyType = (int)Fish2D.enumFishType.enumType_Default_Line;
            bool isScaleIn = false;
            for (int j = 0; j < LoopCount; j++)
            {
                for (int i = 0; i < FishCount; i++)
                {                    
                    // Start time in seconds: with delay 1, fish interval 0.5 and loop interval 10,
                    // fish i = 2 of wave j = 1 starts at 1 + 1 + 10 = 12.
                    var StartTime = DelayTime + FishIntervalTime * i + LoopIntervalTime * j;

                    Fish2D.enumFishSubType subType = Fish2D.enumFishSubType.SpecialFish_None;
                    SpawnFish((Fish2D.enumFishType)fishType, subType, (GameObject fishObj) =>
                    {
                        if (fishObj == null)
                            return;
                        Fish2D _fish = fishObj.GetComponent<Fish2D>();
                        _fish.Init((Fish2D.enumFishType)fishType, pos, fOrientation, subType, 0);
                        _fish.sid = id;
                        _fish.syncTime = syncTime;
                        _fish.catchTime = 0;
                        _fish.SetForce(0);
                        _fish.fPrepareTime = index * fPrepareTime;
                        _fish.fInitTime = fInitTime;

                        if (isScaleIn)
                        {
                            _fish.transform.localScale = Vector3.zero;
                        }

                        _fish.SetType((Fish2D.enumFishType)armyType);
                        AddFishServerID(_fish);                        
                        // The move behaviour needs the start time computed for this fish; adding
                        // it to m_pathFishList lets DoAllFishPathUpdate drive it each update.
                        _fish.AddMoveBehavior(lineData, StartTime);


                        m_pathFishList.Add(_fish);
                    });
                }
            }
        }
        #endregion
        #region SyncFish
        /// <summary>
        /// Spawns one requested fish and, depending on its type, a formation. fishSubType holds one
        /// subtype per member, with the leader first. sid is the leader's server id and followers
        /// count up from it. sCnt overrides the default member count, isTeleport selects scale-in
        /// instead of moving out from the edge, and syncTime is stored on registered fish.
        /// </summary>
        public void FishActive(
            Fish2D.enumFishType type, float x, float y, float fOrientation,
            int[] fishSubType = null, int CombineType = 0, int sid = -1, int sCnt = -1, bool isTeleport = false, float syncTime = 0.0f)
        {
            /*修改隊形大小可以修改這裡的股數*/
            int cnt = 0;         //陣法每層股數
            float fTime = 1.0f;  //陣法每股延遲時間

            Fish2D.enumFishSubType _SubType = Fish2D.enumFishSubType.SpecialFish_None;
            // A null or zero first entry leaves the leader without a subtype.
            if (fishSubType != null && fishSubType[0] != 0)
            {
                _SubType = (Fish2D.enumFishSubType)fishSubType[0];
            }

            Fish2D.enumFishType tmpType = type; ;

            // These range tests rely on the enum order: every Nemo or Gurnard special variant from
            // Bomb3X to Lightning is spawned with the single Nemo or single Gurnard asset.
            if (type >= Fish2D.enumFishType.enumType_Nemo01Bomb3X && type <= Fish2D.enumFishType.enumType_NemoLightning)
            {
                tmpType = Fish2D.enumFishType.enumType_SingleNemo;
            }

            if (type >= Fish2D.enumFishType.enumType_Gurnard01Bomb3X && type <= Fish2D.enumFishType.enumType_GurnardLightning)
            {
                tmpType = Fish2D.enumFishType.enumType_SingleGurnard;
            }

            SpawnFish(tmpType, _SubType, (GameObject _FishObj) =>
            {
                if (null == _FishObj)
                {
                    Debug.LogError("FishActive SpawnFish fail Type:" + type.ToString());
                    return;
                }

                var FishObject = _FishObj;
                Fish2D fish = FishObject.GetComponent<Fish2D>();                

                if (null == fish)
                {
                    Debug.LogError("FishActive SpawnFish Fish2D is null! Type:" + type.ToString());
                    return;
                }               

                {
                    // Army ids start one after the requested sid, because the spawned fish is only
                    // a carrier and is despawned.
                    int _sid = sid + 1;

                    // The first branch registers any type outside the Nemo special range; the
                    // second registers types in that range that also lie outside the Gurnard
                    // special range.
                    if (type < Fish2D.enumFishType.enumType_Nemo01Bomb3X || type > Fish2D.enumFishType.enumType_NemoLightning)
                    {
                        fish.sid = sid;
                        fish.syncTime = syncTime;
                        fish.catchTime = 0;
                        AddFishServerID(fish);
                    } else if (type < Fish2D.enumFishType.enumType_Gurnard01Bomb3X || type > Fish2D.enumFishType.enumType_GurnardLightning)
                    {
                        fish.sid = sid;
                        fish.syncTime = syncTime;
                        fish.catchTime = 0;
                        AddFishServerID(fish);
                    }


                    Vector3 pos;

                    switch (type)
                    {
                        // A plain single fish: placed at (x, y) facing fOrientation, then either
                        // scaled in as a teleport or sent on its way out of the screen.
                        default:
                            pos = new Vector3(x, y, 0);
                            fish.Init(type, pos, fOrientation, _SubType, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }
                            break;

                        // For army types, the spawned fish is despawned at once and the formation
                        // is built from the matching army data.
                        case Fish2D.enumFishType.enumType_Army01:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_01", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army02:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_02", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army03:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_03", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army04:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_04", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army05:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_05", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army06:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_06", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army07:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_07", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army08:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_08", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army09:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_09", syncTime, ref _sid);
                            break;
                        case Fish2D.enumFishType.enumType_Army10:
                            fish.Despawn();
                            FishArmyGenerate("ARMY_10", syncTime, ref _sid);
                            break;

                        // Butterfly and lobster formations: the leader plus cnt - 1 followers at
                        // the same point, starting one after another. The defaults are 5 members
                        // with a 0.55 second step and 6 members with a 1.65 second step, so the
                        // fourth lobster (index 3) waits 4.95 seconds.
                        case Fish2D.enumFishType.enumType_Butterfly:
                        case Fish2D.enumFishType.enumType_Lobster:
                            if (type == Fish2D.enumFishType.enumType_Butterfly)
                            {
                                cnt = (sCnt == -1) ? 5 : sCnt;
                                fTime = 0.55f;
                            }
                            if (type == Fish2D.enumFishType.enumType_Lobster)
                            {
                                cnt = (sCnt == -1) ? 6 : sCnt;
                                fTime = 1.65f;
                            }

                            pos = new Vector3(x, y, 0);
                            fish.Init(type, pos, fOrientation, _SubType, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }

                            for (var index = 1; index < cnt; ++index)//這裡index從1開始是因為原本的魚以建立在場景上
                            {
                                int _index = index;
                                // fishSubType must hold at least cnt entries, because each
                                // follower reads its own slot.
                                Fish2D.enumFishSubType _ArraySubType = (Fish2D.enumFishSubType)fishSubType[_index];

                                SpawnFish(type, _ArraySubType, (GameObject _ArrayFishObj) =>
                                {
                                    if (_ArrayFishObj == null)
                                        return;

                                    Fish2D _ArrayFish = _ArrayFishObj.GetComponent<Fish2D>();

                                    _ArrayFish.Init(type, pos, fOrientation, _ArraySubType, 0);
                                    // The callbacks increment the captured sid itself, so
                                    // followers get sid + 1, sid + 2 and so on, in the order their
                                    // spawn callbacks run.
                                    sid++;
                                    _ArrayFish.sid = sid;
                                    _ArrayFish.syncTime = syncTime;
                                    _ArrayFish.catchTime = 0;
                                    if (isTeleport)
                                    {
                                        TeleportFish(_ArrayFish);
                                    }
                                    else
                                    {
                                        _ArrayFish.MoveToScreenOut();
                                    }
                                    _ArrayFish.SetForce(0);
                                    _ArrayFish.fPrepareTime = _index * fTime;

                                    AddFishServerID(_ArrayFish);
                                });

                            }
                            break;
                        // Crabs and ink fish always turn to face the ocean centre and never carry
                        // a subtype.
                        case Fish2D.enumFishType.enumType_BombCrab:
                        case Fish2D.enumFishType.enumType_LaserCrab:
                        case Fish2D.enumFishType.enumType_DrillCrab:
                        case Fish2D.enumFishType.enumType_InkFish:
                        case Fish2D.enumFishType.enumType_MultiBombCrab:
                            pos = new Vector3(x, y, 0);
                            Vector3 HeadPos = new Vector3(OceanKingGameData.conOceanWidth / 2, OceanKingGameData.conOceanHeight / 2, 0);
                            Vector3 vTmp = HeadPos - pos;
                            // Heading in degrees, shifted by -90 and wrapped into 0 to 360: a
                            // vector of (100, 100) toward the centre gives 45 - 90 = -45, which
                            // becomes 315.
                            float angle = FishRigidBody2D.RadiansToDegrees(Mathf.Atan2(vTmp.y, vTmp.x)) - 90;
                            if (angle < 0)
                            {
                                angle = 360 + angle;
                            }
                            fish.Init(type, pos, angle, Fish2D.enumFishSubType.SpecialFish_None, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }
                            break;
                        // KingLacoste heads toward a player's seat: the seat comes from
                        // fOrientation / 90 wrapped over four seats, so 270 gives seat 3. That
                        // seat's position is converted with Fish2D.unity2Cocos before the heading
                        // is taken.
                        case Fish2D.enumFishType.enumType_KingLacoste:
                            pos = new Vector3(x, y, 0);
                            int _seatIndex = ((int)fOrientation / 90) % TOTAL_PLAYER;
                            vTmp = Fish2D.unity2Cocos(OceanTreasure.MainGameHandler.Instance.GetPlayerPos(_seatIndex)) - pos;
                            angle = FishRigidBody2D.RadiansToDegrees(Mathf.Atan2(vTmp.y, vTmp.x)) - 90;
                            if (angle < 0)
                            {
                                angle = 360 + angle;
                            }
                            fish.Init(type, pos, angle, _SubType, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }
                            fish.PlayerSeatID = _seatIndex;
                            // The chase point is (0, 2, 0) rotated by the same heading through the
                            // native helper; rotateV holds the result only until the next rotation
                            // call.
                            vTmp = new Vector3(0, 2, 0);
                            FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, angle, vTmp, rotateV);
                            fish.ChasePosition = new Vector3(rotateV[0], rotateV[1], rotateV[2]);
                            break;

                        // KingSpiderCrab ignores x, y and fOrientation: it starts at (640, 360)
                        // with a random angle. That angle is also stored in radians, with fixed
                        // values for rx and ry, and this branch makes no teleport or move-out
                        // call.
                        case Fish2D.enumFishType.enumType_KingSpiderCrab:
                            pos = new Vector3(640.0f, 360.0f, 0);
                            angle = UnityEngine.Random.Range(0f, 360f);
                            fish.Init(type, pos, angle, _SubType, 0);
                            fish.th = angle * Mathf.PI / 180;
                            fish.rx = 720;
                            fish.ry = 300;
                            break;
                        // DragonTurtle faces the ocean centre; after Init and the teleport or
                        // move-out call, vMove takes the craft velocity direction scaled to length
                        // 24.
                        case Fish2D.enumFishType.enumType_DragonTurtle:
                            pos = new Vector3(x, y, 0);

                            vTmp = new Vector3(OceanKingGameData.conOceanWidth / 2.0f - x, OceanKingGameData.conOceanHeight / 2.0f - y, 0);
                            angle = FishRigidBody2D.RadiansToDegrees(Mathf.Atan2(vTmp.y, vTmp.x)) - 90;
                            angle = FishRigidBody2D.RadiansToDegrees(Mathf.Atan2(vTmp.y, vTmp.x)) - 90;
                            fish.Init(type, pos, angle, _SubType, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }
                            fish.vMove = fish.craft.vVelocity;
                            fish.vMove.Normalize();
                            fish.vMove *= 24.0f;
                            break;
                        // All six KingTaco variants are only initialised at (x, y) with the given
                        // orientation; this branch makes no teleport or move-out call.
                        case Fish2D.enumFishType.enumType_KingTaco_01:
                        case Fish2D.enumFishType.enumType_KingTaco_02:
                        case Fish2D.enumFishType.enumType_KingTaco_03:
                        case Fish2D.enumFishType.enumType_KingTaco_04:
                        case Fish2D.enumFishType.enumType_KingTaco_05:
                        case Fish2D.enumFishType.enumType_KingTaco_06:
                            pos = new Vector3(x, y, 0);
                            fish.Init(type, pos, fOrientation, _SubType, 0);
                            break;
                        // Nemo formation: the leader and by default 5 followers, one per entry of
                        // nemoPosArray, so sCnt must not exceed 6. Each offset is rotated by
                        // fOrientation and added to the leader's craft position.
                        case Fish2D.enumFishType.enumType_Nemo:
                            var nemoPosArray = new _NemoPos[]
                            {
                    new _NemoPos(-50,-50),
                    new _NemoPos(50,-50),
                    new _NemoPos(0,-100),
                    new _NemoPos(-50,-150),
                    new _NemoPos(50,-150),
                            };
                            pos = new Vector3(x, y, 0);
                            fish.Init(type, pos, fOrientation, _SubType, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }
                            cnt = (sCnt == -1)? 6 : sCnt;

                            // The leader is already placed, so only cnt - 1 followers remain; the
                            // follower at i takes subtype fishSubType[i + 1].
                            cnt--;
                            for (int i = 0; i < cnt; ++i)
                            {
                                vTmp = new Vector3(nemoPosArray[i].x, nemoPosArray[i].y, 0);//新的身長差
                                FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, fOrientation, vTmp, rotateV);
                                pos.x = fish.craft.vPosition.x + rotateV[0];
                                pos.y = fish.craft.vPosition.y + rotateV[1];
                                pos.z = fish.craft.vPosition.z + rotateV[2];

                                int _index = i;
                                Fish2D.enumFishSubType _ArraySubType = (Fish2D.enumFishSubType)fishSubType[_index + 1];
                                // The callbacks capture pos and sid themselves, not copies, so
                                // each follower reads their values at the moment its callback
                                // runs.
                                SpawnFish(type, _ArraySubType, (GameObject _ArrayFishObj) =>
                                {
                                    if (_ArrayFishObj == null)
                                        return;

                                    Fish2D _ArrayFish = _ArrayFishObj.GetComponent<Fish2D>();

                                    _ArrayFish.Init(type, pos, fOrientation, _ArraySubType, 0);
                                    sid++;
                                    _ArrayFish.sid = sid;
                                    _ArrayFish.syncTime = syncTime;
                                    _ArrayFish.catchTime = 0;

                                    AddFishServerID(_ArrayFish);
                                }
                                );


                            }
                            break;
                        // Gurnard formation: the leader and by default 13 followers from
                        // gurPosArray, two rows of five at y -60 and -120 and three more along x =
                        // 0 behind them, so sCnt must not exceed 14.
                        case Fish2D.enumFishType.enumType_Gurnard:
                            var gurPosArray = new _GurnardPos[]
                            {
                    new _GurnardPos(- 180,- 60),
                    new _GurnardPos(- 90,- 60),
                    new _GurnardPos(0,- 60),
                    new _GurnardPos(90,- 60),
                    new _GurnardPos(180,- 60),
                    new _GurnardPos(- 180,- 120),
                    new _GurnardPos(- 90,- 120),
                    new _GurnardPos(0,- 120),
                    new _GurnardPos(90,- 120),
                    new _GurnardPos(180,- 120),
                    new _GurnardPos(0,- 180),
                    new _GurnardPos(0,- 240),
                    new _GurnardPos(0,- 300),
                            };
                            pos = new Vector3(x, y, 0);
                            fish.Init(type, pos, fOrientation, _SubType, 0);
                            if (isTeleport)
                            {
                                TeleportFish(fish);
                            }
                            else
                            {
                                fish.MoveToScreenOut();
                            }
                            cnt = (sCnt == -1) ? 14 : sCnt;

                            cnt--;
                            for (int i = 0; i < cnt; ++i)
                            {
                                vTmp = new Vector3(gurPosArray[i].x, gurPosArray[i].y, 0);//新的身長差
                                FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, fOrientation, vTmp, rotateV);
                                pos.x = fish.craft.vPosition.x + rotateV[0];
                                pos.y = fish.craft.vPosition.y + rotateV[1];
                                pos.z = fish.craft.vPosition.z + rotateV[2];

                                int _index = i;
                                Fish2D.enumFishSubType _ArraySubType = (Fish2D.enumFishSubType)fishSubType[_index + 1];
                                SpawnFish(type, _ArraySubType, (GameObject _ArrayFishObj) =>
                                {
                                    if (_ArrayFishObj == null)
                                        return;

                                    Fish2D _ArrayFish = _ArrayFishObj.GetComponent<Fish2D>();

                                    _ArrayFish.Init(type, pos, fOrientation, _ArraySubType, 0);
                                    sid++;
                                    _ArrayFish.sid = sid;
                                    _ArrayFish.syncTime = syncTime;
                                    _ArrayFish.catchTime = 0;

                                    AddFishServerID(_ArrayFish);
                                }
                                );
                            }
                            break;
                    }
                }
            }
            );
        }
        #endregion
        #region map func
        /// <summary>
        /// Objects without a Fish2D component are ignored.
        /// </summary>
        public void AddFishServerID(GameObject Fish)
        {
            Fish2D fishCs = Fish.GetComponent<Fish2D>();
            if (fishCs != null)
            {
                AddFishServerID(fishCs);
            }
        }
        /// <summary>
        /// On a duplicate sid it logs both object names and returns, leaving the earlier fish
        /// registered and FishList untouched. Otherwise the fish goes into the dictionary and, once
        /// only, into FishList.
        /// </summary>
        public void AddFishServerID(Fish2D Fish)
        {
            if (FishServerIDs.ContainsKey(Fish.sid))
            {
                var _Fish = FishServerIDs[Fish.sid];
                Debug.LogError("AddFishServerID :" + Fish.sid + " already exit ObjectName:" + Fish.name + "Conflic Fish ObjectName" + _Fish.name);
                return;
            }
            FishServerIDs.Add(Fish.sid, Fish);
            if (!FishList.Contains(Fish))
            {
                FishList.Add(Fish);
            }
        }
        /// <summary>
        /// Removes the fish from both lookups; while an initial sync is pending, each removal also
        /// counts toward m_NeedSyncCount.
        /// </summary>
        public void RemoveFishServerID(Fish2D Fish)
        {
            FishServerIDs.Remove(Fish.sid);
            FishList.Remove(Fish);

            if (m_NeedSyncCount > 0)
            {
                InitFishSyncFinish();
            }
        }
        /// <summary>
        /// An unknown sid only produces the warning from GetFishBySID.
        /// </summary>
        public void RemoveFishServerID(int FishSid)
        {
            var Fish = GetFishBySID(FishSid);
            if (Fish != null)
            {
                RemoveFishServerID(Fish);
            }
        }
        public GameObject GetFishObjectBySID(int FishSid)
        {
            var Fish = GetFishBySID(FishSid);
            if (Fish != null)
            {
                return Fish.gameObject;
            }
            Debug.LogWarning("[FishMaintainer] client fish not have this server id. server id : " + FishSid);
            return null;
        }
        /// <summary>
        /// Returns null, with a warning, when the sid is not registered.
        /// </summary>
        public Fish2D GetFishBySID(int FishSid)
        {
            Fish2D Fish;
            if (FishServerIDs.TryGetValue(FishSid, out Fish))
            {
                return Fish;
            }
            Debug.LogWarning("[FishMaintainer] client fish not have this server id. server id : " + FishSid);
            return null;
        }
        /// <summary>
        /// Returns the first targetable fish in dictionary enumeration order, not the nearest or
        /// the most valuable one.
        /// </summary>
        public Fish2D GetTargetableFish()
        {
            foreach (KeyValuePair<int, Fish2D> kvp in FishServerIDs)
            {
                Fish2D fish = kvp.Value;
                if (fish.IsTargetable())
                    return fish;
            }
            return null;
        }
        public Fish2D GetTargetableOddsFish()
        {
            return GetTargetableOddsFish(OceanTreasure.BoundCalculater.WorldBounds);
        }
        /// <summary>
        /// Picks the targetable fish inside Bound with the highest OddsMax for its kind, adding 10
        /// for any subtype. A normal fish at 30 loses to a special fish at 25 + 10 = 35. Ties keep
        /// the earlier fish, and odds of 0 or less are never chosen, since the best value starts at
        /// 0.
        /// </summary>
        public Fish2D GetTargetableOddsFish(Bounds Bound)
        {
            int MaxOdds = 0;
            Fish2D MaxFish = null;
            foreach (KeyValuePair<int, Fish2D> kvp in FishServerIDs)
            {
                Fish2D fish = kvp.Value;
                if (!OceanTreasure.BoundCalculater.Contains2D(Bound, fish.transform.position))
                    continue;
                if (fish.IsTargetable())
                {
                    int odds = FishRules.OddsMax(fish.kind);
                    if (fish.SubType != Fish2D.enumFishSubType.SpecialFish_None)
                        odds += 10;
                    if (odds > MaxOdds)
                    {
                        MaxOdds = odds;
                        MaxFish = fish;
                    }
                }
            }
            return MaxFish;
        }
        /// <summary>
        /// Same choice as the two-argument form, but skips every fish in IgnoreList first.
        /// </summary>
        public Fish2D GetTargetableOddsFish(Bounds Bound, List<Fish2D> IgnoreList)
        {
            int MaxOdds = 0;
            Fish2D MaxFish = null;
            foreach (KeyValuePair<int, Fish2D> kvp in FishServerIDs)
            {
                Fish2D fish = kvp.Value;
                if (IgnoreList.Contains(fish))
                    continue;
                if (!OceanTreasure.BoundCalculater.Contains2D(Bound, fish.transform.position))
                    continue;
                if (fish.IsTargetable())
                {
                    int odds = FishRules.OddsMax(fish.kind);
                    if (fish.SubType != Fish2D.enumFishSubType.SpecialFish_None)
                        odds += 10;
                    if (odds > MaxOdds)
                    {
                        MaxOdds = odds;
                        MaxFish = fish;
                    }
                }
            }
            return MaxFish;
        }
        /// <summary>
        /// Compares squared distances, so no square root is taken; a fish exactly Range away is
        /// included.
        /// </summary>
        public List<Fish2D> GetRangeAttackable(Vector3 Point, float Range)
        {
            float sqrRange = Range * Range;
            var FishObjs = new List<Fish2D>();
            for (int i = 0; i < FishList.Count; ++i)
            {
                if (FishList[i].IsAttackable() == false)
                    continue;
                if ((FishList[i].transform.position - Point).sqrMagnitude <= sqrRange)
                {
                    FishObjs.Add(FishList[i]);
                }
            }
            return FishObjs;
        }
        /// <summary>
        /// Returns the sids of up to Max attackable fish within Range, in FishList order. With
        /// ExcludeFeature set, fish whose subtype FishRules.IsFeatureFish accepts are left out.
        /// </summary>
        public List<int> GetRangeAttackableID(Vector3 Point, float Range, int Max = 10, bool ExcludeFeature = true)
        {
            var sqrRange = Range * Range;
            var FishObjs = new List<int>();
            for (int i = 0; i < FishList.Count; ++i)
            {
                var _Fish = FishList[i];

                if (_Fish.IsAttackable() == false)
                    continue;
                if (ExcludeFeature && FishRules.IsFeatureFish(_Fish.SubType))//排除金龍魚普通魚偽裝的金龍魚/漁場中特殊魚
                    continue;
                if ((_Fish.transform.position - Point).sqrMagnitude <= sqrRange)
                {
                    FishObjs.Add(_Fish.sid);
                }
                if (FishObjs.Count >= Max)
                    break;
            }
            return FishObjs;
        }

        List<int> m_FlockFishIDs = new List<int>();
        List<int> m_DoubleFishIDs = new List<int>();
        List<int> m_HitFishIDs = new List<int>();
        /// <summary>
        /// Collects attackable fish within Range into flock and double lists; other kinds are
        /// ignored. The returned list is the reused m_HitFishIDs field and is cleared on the next
        /// call, so callers must copy it if they keep it.
        /// </summary>
        public List<int> GetHitFishsID(Vector3 Point, float Range)
        {
            var sqrRange = Range * Range;
            m_FlockFishIDs.Clear();
            m_DoubleFishIDs.Clear();
            m_HitFishIDs.Clear();
            for (int i = 0; i < FishList.Count; ++i)
            {
                var _Fish = FishList[i];

                if (_Fish.IsAttackable() == false)
                    continue;
                var Distance = _Fish.transform.position - Point;
                if (Distance.sqrMagnitude <= sqrRange)
                {
                    if (FishRules.IsFlockFish(_Fish.kind))
                    {
                        m_FlockFishIDs.Add(_Fish.sid);
                    }
                    else if (FishRules.IsDoubleFish(_Fish.kind))
                    {
                        m_DoubleFishIDs.Add(_Fish.sid);
                    }
                    else
                    {

                    }
                }
            }
            // Random.Range with ints yields 0 to 99, so a gate of 30 lets values 0 to 29 pass a
            // below-gate test.
            var Random = UnityEngine.Random.Range(0, 100);
            // Double fish win first: with at least two in range and no hit award showing, one roll
            // against THREE_HIT_GATE can take three of them. Otherwise a second roll against
            // TWO_HIT_GATE can take two. The first fish in FishList order are used, and a non-zero
            // choice returns at once.
            if (m_DoubleFishIDs.Count >= 2 && !OceanTreasure.ShowAwardsManager.Instance.m_CurrentIsHitsShowAwards)
            {
                var DoubleFishCount = 0;
                if (m_DoubleFishIDs.Count >= 3 && Random < ValriZo.Global.Instance.THREE_HIT_GATE)
                {
                    DoubleFishCount = 3;
                }
                else
                {
                    Random = UnityEngine.Random.Range(0, 100);
                    if (Random < ValriZo.Global.Instance.TWO_HIT_GATE)
                    {
                        DoubleFishCount = 2;
                    }
                }

                for (int i = 0; i < DoubleFishCount; ++i)
                {
                    m_HitFishIDs.Add(m_DoubleFishIDs[i]);
                }

                if (DoubleFishCount != 0)
                {
                    return m_HitFishIDs;
                }
            }

            // Flock fish need at least two in range and a roll above FLOCK_MULTIPLE_GATE; each one
            // is then kept on its own roll above the gate. With a gate of 70, each fish has 29
            // chances in 100.
            Random = UnityEngine.Random.Range(0, 100);
            if (m_FlockFishIDs.Count >= 2 && Random > ValriZo.Global.Instance.FLOCK_MULTIPLE_GATE)
            {
                for (int i = 0; i < m_FlockFishIDs.Count; ++i)
                {
                    Random = UnityEngine.Random.Range(0, 100);
                    if (Random > ValriZo.Global.Instance.FLOCK_MULTIPLE_GATE)
                    {
                        m_HitFishIDs.Add(m_FlockFishIDs[i]);
                    }
                }
            }
            return m_HitFishIDs;
        }
        /// <summary>
        /// Nearest registered fish by squared distance, whether or not it is attackable; null when
        /// FishList is empty.
        /// </summary>
        public Fish2D GetClosestFish(Vector3 Pos)
        {
            float Closest = float.MaxValue;
            Fish2D ClosestFish = null;
            for (int i = 0; i < FishList.Count; ++i)
            {
                var _Pos = FishList[i].transform.position - Pos;
                var _Closest = _Pos.sqrMagnitude;
                if (_Closest < Closest)
                {
                    Closest = _Closest;
                    ClosestFish = FishList[i];
                }
            }
            return ClosestFish;
        }
        /// <summary>
        /// As above, skipping fish in Ignore.
        /// </summary>
        public Fish2D GetClosestFish(Vector3 Pos, List<Fish2D> Ignore)
        {
            float Closest = float.MaxValue;
            Fish2D ClosestFish = null;
            for (int i = 0; i < FishList.Count; ++i)
            {
                if (Ignore.Contains(FishList[i]))
                    continue;
                var _Pos = FishList[i].transform.position - Pos;
                var _Closest = _Pos.sqrMagnitude;
                if (_Closest < Closest)
                {
                    Closest = _Closest;
                    ClosestFish = FishList[i];
                }
            }
            return ClosestFish;
        }

        /// <summary>
        /// Does nothing for a null or empty list; otherwise passes each entry to KillFish.
        /// </summary>
        public void KillFishes(int Seat, int Bet, List<DieFishData> FishDatas)
        {
            if (FishDatas == null)
            {
                return;
            }
            if (FishDatas.Count == 0)
            {
                return;
            }
            for (int i = 0; i < FishDatas.Count; ++i)
            {
                DieFishData FishData = FishDatas[i];
                KillFish(Seat, Bet, FishData);
            }
        }

        /// <summary>
        /// Stay time rises with odds whenever it is a hit or not a winnings fish. With
        /// DOUBLE_FISH_RANGE of [50, 100], odds 120 give 7.4, 80 give 5.6 and 30 give 3.8. A
        /// winnings fish without hits always gets 3.8.
        /// </summary>
        public float GetFishStayTime(bool IsHits, bool IsWinningsFish, int MaxOdds)
        {
            if (IsHits || !IsWinningsFish)
            {
                if (MaxOdds > ValriZo.Global.Instance.DOUBLE_FISH_RANGE[1])
                    return 7.4f;
                if (MaxOdds > ValriZo.Global.Instance.DOUBLE_FISH_RANGE[0])
                    return 5.6f;
                return 3.8f;
            }
            return 3.8f;
        }

        /// <summary>
        /// Plays the kill on the local fish if present, with a sound for odds of 50 and above. The
        /// sid is unregistered even when no local fish has it.
        /// </summary>
        public void KillFish(int Seat, int Bet, DieFishData FishData)
        {
            if (FishData == null)
            {
                return;
            }
            int FishID = FishData.Sid;
            int FishOdds = FishData.Odds;
            Fish2D Fish = this.GetFishBySID(FishID);
            if (Fish != null)
            {
                Fish.Kill(Seat, true, FishData.ShowAwardsTime);
                if (FishOdds >= 150)
                {
                    OceanTreasure.AudioManager.Instance.PlayOneShot("catch_01");
                }
                else if (FishOdds >= 50)
                {
                    OceanTreasure.AudioManager.Instance.PlayOneShot("catch_01");
                }
            }
            RemoveFishServerID(FishID);
        }

        /// <summary>
        /// Locks each listed sid for the seat, one after another.
        /// </summary>
        public void FishLockByServerIDs(int[] _fish_server_ids, int _seat_id)
        {
            for (int i = 0; i < _fish_server_ids.Length; i++)
            {
                FishLockByServerID(_fish_server_ids[i], _seat_id);
            }
        }
        /// <summary>
        /// Puts the fish into the caught state, stops its force and sets a die steer force of 100
        /// aimed at the seat; a missing sid only logs warnings.
        /// </summary>
        public void FishLockByServerID(int _fish_server_id, int _seat_id)
        {
            GameObject fishObj = GetFishObjectBySID(_fish_server_id);
            if (fishObj != null)
            {
                fishObj.GetComponent<Fish2D>().state = Fish2D.enumFishState.enumFishCatched;
                fishObj.GetComponent<Fish2D>().SetForce(0);
                fishObj.GetComponent<Fish2D>().DieSteerForce = 100.0f;
                fishObj.GetComponent<Fish2D>().KillPlayerSeatID = _seat_id;
            }
        }
        /// <summary>
        /// Marks the killer seat and turns off the collider so no further hits register; returns
        /// null for an unknown sid.
        /// </summary>
        public Fish2D SetFishKillPlayerByServerID(int _fish_server_id, int _seat_id)
        {
            Fish2D Fish = GetFishBySID(_fish_server_id);
            if (Fish != null)
            {
                Fish.KillPlayerSeatID = _seat_id;
                Fish.EnableCollider(false);
                return Fish;
            }
            return null;
        }
        /// <summary>
        /// Picks pool fish worth less than the target in total. It returns null for an empty pool
        /// or odds of 0 or less. It considers only active, moving fish that are not leaving, not
        /// one of the three crab kinds and without a subtype.
        /// </summary>
        public List<int> CatchOddsFishs(int odds)
        {
            if (FishObjs == null || FishObjs.Count == 0 || odds <= 0)
            {
                return null;
            }
            int sum_odds = 0;
            List<int> ret = new List<int>();
            for (int i = 0; i < FishObjs.Count; ++i)
            {
                GameObject fish_obj = FishObjs[i];
                Fish2D fish_fs = fish_obj.GetComponent<Fish2D>();
                if (fish_obj.activeSelf == false)
                    continue;
                if (fish_fs.state != Fish2D.enumFishState.enumFishMoving)
                    continue;
                if (fish_fs.type == Fish2D.enumFishType.enumLineOff_Leave)
                    continue;
                if (fish_fs.kind == Fish2D.enumFishKind.enumFishBombCrab)
                    continue;
                if (fish_fs.kind == Fish2D.enumFishKind.enumFishLaserCrab)
                    continue;
                if (fish_fs.kind == Fish2D.enumFishKind.enumFishDrillCrab)
                    continue;
                if (fish_fs.SubType != Fish2D.enumFishSubType.SpecialFish_None)
                    continue;
                // A fish is added only if the running total stays below the target: for a target
                // of 100 and odds 40, 50, 30, it takes 40 and 50 (total 90) and skips the 30,
                // which would make 120.
                if (sum_odds + fish_fs.odds < odds)
                {
                    sum_odds += fish_fs.odds;
                    ret.Add(fish_fs.sid);
                }
                if (sum_odds >= odds)
                {
                    break;
                }
            }
            return ret;
        }


        /// <summary>
        /// Returns the sids of pool fish that pass the same filter as CatchOddsFishs, that pass
        /// FishInEdge(1), and whose type is not in iExceptKind. A null list excludes nothing; null
        /// is returned only for an empty pool.
        /// </summary>
        public List<int> CatchFishsExcept(int[] iExceptKind)
        {
            if (FishObjs == null || FishObjs.Count == 0)
            {
                return null;
            }

            List<int> ret = new List<int>();
            for (int i = 0; i < FishObjs.Count; ++i)
            {
                GameObject fish_obj = FishObjs[i];
                Fish2D fish_fs = fish_obj.GetComponent<Fish2D>();
                if (fish_fs == null || fish_obj.activeSelf == false)
                    continue;
                if (fish_fs.state != Fish2D.enumFishState.enumFishMoving)
                    continue;
                if (fish_fs.type == Fish2D.enumFishType.enumLineOff_Leave)
                    continue;
                if (fish_fs.kind == Fish2D.enumFishKind.enumFishBombCrab)
                    continue;
                if (fish_fs.kind == Fish2D.enumFishKind.enumFishLaserCrab)
                    continue;
                if (fish_fs.kind == Fish2D.enumFishKind.enumFishDrillCrab)
                    continue;
                if (fish_fs.SubType != Fish2D.enumFishSubType.SpecialFish_None)
                    continue;
                if (!fish_fs.FishInEdge(1))
                    continue;
                if (iExceptKind != null)
                {
                    bool bExcept = false;
                    // j always equals k, so each fish's type is compared against every entry of
                    // iExceptKind.
                    for (int k = 0, j = 0; k < iExceptKind.Length; k++, j++)
                    {
                        if (iExceptKind[j] == (int)fish_fs.type)
                        {
                            bExcept = true;
                            break;
                        }
                    }
                    if (bExcept)
                        continue;
                    ret.Add(fish_fs.sid);
                }
                else
                {
                    ret.Add(fish_fs.sid);
                }
            }

            return ret;
        }

        /// <summary>
        /// Passes a fixed set of five enum values as the types to leave out.
        /// </summary>
        public List<int> CatchFishsExceptBigFish()
        {
            int[] exceptArray = new int[] { 16, 17, 18, 19, 20 };
            return CatchFishsExcept(exceptArray);
        }
        /// <summary>
        /// Any king leave event flags every tracked ocean king with isSpecialLeave, whichever king
        /// the event names; FISH_LEAVE hurries all attackable fish off screen.
        /// </summary>
        void OnFishEvent(int FishEvent)
        {
            switch ((FishRules.EFishEventType)FishEvent)
            {
                case FishRules.EFishEventType.KING_SPIDERCRAB_LEAVE:
                case FishRules.EFishEventType.KING_TACO_LEAVE:
                case FishRules.EFishEventType.KING_LACOSTE_LEAVE:
                case FishRules.EFishEventType.KING_ANGLER_LEAVE:
                    for (int i = 0; i < m_OceanKingList.Count; ++i)
                    {
                        m_OceanKingList[i].isSpecialLeave = true;
                    }
                    break;

                case FishRules.EFishEventType.FISH_LEAVE:
                    FishesLeave();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only fish whose kind FishRules.IsOceanKing accepts are tracked and announced.
        /// </summary>
        public void OnFishSpawned(Fish2D Fish)
        {
            if (FishRules.IsOceanKing(Fish.kind))
            {
                m_OceanKingList.Add(Fish);
                if (null != OceanKingSpawnedEvent)
                {
                    OceanKingSpawnedEvent(Fish);
                }
            }
        }
        /// <summary>
        /// Clears the teleport record for this sid, then removes and announces the fish if it is an
        /// ocean king.
        /// </summary>
        public void OnFishDesSpawned(Fish2D Fish)
        {
            if (m_TeleportFishes.Contains(Fish.sid))
            {
                Debug.LogWarning("Teleport Fish Despawned " + Fish.sid);
                m_TeleportFishes.Remove(Fish.sid);
                Debug.LogWarning("Teleport Fish Count " + m_TeleportFishes.Count);
            }

            if (FishRules.IsOceanKing(Fish.kind))
            {
                m_OceanKingList.Remove(Fish);

                if (null != OceanKingDespawnedEvent)
                {
                    OceanKingDespawnedEvent(Fish);
                }
            }
        }
        /// <summary>
        /// Scales the fish in and counts it as teleported until it despawns; the limit is checked
        /// only where IsTeleportLimit is called.
        /// </summary>
        void TeleportFish(Fish2D Fish)
        {
            Fish.ScaleIn(0.1f, 1f, 5);
            m_TeleportFishes.Add(Fish.sid);
            Debug.LogWarning("Teleport Fish Spawned " + Fish.sid + " Teleport FishCount " + m_TeleportFishes.Count);
        }
        /// <summary>
        /// True once 8 or more teleported fish are alive.
        /// </summary>
        public bool IsTeleportLimit()
        {
            return m_TeleportFishes.Count >= TELEPORT_LIMIT;
        }
        /// <summary>
        /// Raises each attackable fish's thrust to at least 1500 and turns off its drag;
        /// KingLacoste also gets a leaving acceleration ratio of 6.
        /// </summary>
        public void FishesLeave()
        {
            for (int i = 0; i < FishList.Count; i++)
            {
                if (FishList[i].IsAttackable() == false)
                    continue;
                if(FishList[i].ThrustForce < 1500)
                {
                    FishList[i].setThrustForce(1500);
                }
                FishList[i].setDisableDragForce(true);

                if(FishList[i].type == Fish2D.enumFishType.enumType_KingLacoste)
                {
                    FishList[i].leavingAcceRatio = 6;
                }
            }
        }

        /// <summary>
        /// Spawns one lobster formation at a random point at least 100 units inside each edge, with
        /// a random orientation.
        /// </summary>
        void FishButtonEvent3()
        {
            FishActive(Fish2D.enumFishType.enumType_Lobster,
               UnityEngine.Random.Range(100, OceanKingGameData.conOceanWidth - 100),
               UnityEngine.Random.Range(100, OceanKingGameData.conOceanHeight - 100),
               UnityEngine.Random.Range(0, 359), null);
        }
        /// <summary>
        /// Spawns two Nemo formations at independent random points and orientations.
        /// </summary>
        void FishButtonEvent410()
        {
            FishActive(Fish2D.enumFishType.enumType_Nemo,
                       UnityEngine.Random.Range(100, OceanKingGameData.conOceanWidth - 100),
                       UnityEngine.Random.Range(100, OceanKingGameData.conOceanHeight - 100),
                       UnityEngine.Random.Range(0, 359), null);
            FishActive(Fish2D.enumFishType.enumType_Nemo,
                       UnityEngine.Random.Range(100, OceanKingGameData.conOceanWidth - 100),
                       UnityEngine.Random.Range(100, OceanKingGameData.conOceanHeight - 100),
                       UnityEngine.Random.Range(0, 359), null);
        }
        /// <summary>
        /// Spawns one Nemo formation at a random point and orientation.
        /// </summary>
        void FishButtonEvent420()
        {
            FishActive(Fish2D.enumFishType.enumType_Nemo,
                       UnityEngine.Random.Range(100, OceanKingGameData.conOceanWidth - 100),
                       UnityEngine.Random.Range(100, OceanKingGameData.conOceanHeight - 100),
                       UnityEngine.Random.Range(0, 359), null);
        }

        /// <summary>
        /// Converts a position by rotating it 180 degrees about the x axis, which flips y and z,
        /// and then shifting it by half the ocean size while keeping the input z. For example, (10,
        /// 20, 5) becomes (10 + W/2, H/2 - 20, 5).
        /// </summary>
        private Vector3 unity2Cocos(Vector3 unityPos)
        {
            Vector3 cocosPos;
            float tmpZ = -180;
            float tmpX = 0;
            float tmpY = 0;
            Quaternion qZ = Quaternion.AngleAxis(tmpZ, Vector3.right);
            Quaternion qX = Quaternion.AngleAxis(tmpX, Vector3.up);
            Quaternion qY = Quaternion.AngleAxis(tmpY, Vector3.forward);
            Quaternion rotate = qZ * qX * qY;
            cocosPos = rotate * unityPos;
            cocosPos = new Vector3(cocosPos.x + OceanKingGameData.conOceanWidth / 2.0f, cocosPos.y + OceanKingGameData.conOceanHeight / 2.0f, unityPos.z);
            return cocosPos;
        }

        #endregion
        #region FishScript
        /// <summary>
        /// Rebuilds fish from a script snapshot. Each field key is the fish's sid, parsed with
        /// int.Parse, and each value gives type, position, orientation and start time. The elapsed
        /// time current - start becomes the fish's syncTime.
        /// </summary>
        public void InitFishScript(int current, JSON fish_script)
        {
            float max_time = 0;
            foreach (KeyValuePair<string, object> entry in fish_script.fields)
            {
                string key = entry.Key;
                JSON val = (JSON)entry.Value;
                int _fish_type = val.ToInt("type");
                int _fish_x = val.ToInt("x");
                int _fish_y = val.ToInt("y");
                int _fish_o = val.ToInt("o");
                int _fish_start = val.ToInt("start");
                float diff_time = (current - _fish_start) * 1.0f;
                if (diff_time > max_time)
                {
                    max_time = diff_time;
                }

                // Maps coordinates given on a 0 to 1000 scale into the video rectangle with
                // integer arithmetic, multiplying before dividing: with a width range of 0 to
                // 1280, x = 500 gives 640.
                _fish_x = ValriZo.FishSystem.minVideoWidth + _fish_x * (ValriZo.FishSystem.maxVideoWidth - ValriZo.FishSystem.minVideoWidth) / 1000;
                _fish_y = ValriZo.FishSystem.minVideoHeight + _fish_y * (ValriZo.FishSystem.maxVideoHeight - ValriZo.FishSystem.minVideoHeight) / 1000;

                int fish_kind = _fish_type;
                int fish_cnt = 0;
                // Member counts come from the FishRbDefines type values compared with the numeric
                // type. Any type not listed gets 1, so a Nemo or Gurnard entry here yields only
                // its leader, since cnt drops to 0 followers.
                if (fish_kind == (int)ValriZo.FishRbDefines.FishType.FISH_TYPE_ARMY01)
                {
                    fish_cnt = 14;
                }
                else if(fish_kind == (int)ValriZo.FishRbDefines.FishType.FISH_TYPE_LOBSTER)
                {
                    fish_cnt = 6;
                }
                else if(fish_kind == (int)ValriZo.FishRbDefines.FishType.FISH_TYPE_BUTTERFLY)
                {
                    fish_cnt = 5;
                }
                else if(fish_kind == (int)ValriZo.FishRbDefines.FishType.FISH_TYPE_KING_TACO)
                {
                    fish_cnt = 6;
                }
                else
                {
                    fish_cnt = 1;
                }
                int[] fish_subType = new int[fish_cnt];
                // Entries of the FishSchoolNemo type are skipped; the zero-filled subtype array
                // leaves every member without a subtype.
                if (_fish_type != (int)Fish2D.enumFishType.enumType_FishSchoolNemo)
                {
                    FishActive((Fish2D.enumFishType)_fish_type,_fish_x, _fish_y, _fish_o, fish_subType, 0, int.Parse(key), fish_cnt, false, diff_time);
                }
            }            
        }
        #endregion
        /// <summary>
        /// Returns null when no object tagged tacopoint exists or it lacks a TacoPoint component.
        /// </summary>
        public Transform GetTacoPoint(Fish2D.enumFishType TacoType)
        {
            var gameObj = GameObject.FindGameObjectWithTag("tacopoint");
            if (gameObj == null)
                return null;
            var _TacoPoint = gameObj.GetComponent<TacoPoint>();
            if (_TacoPoint == null)
                return null;
            return _TacoPoint.GetPoint(TacoType);
        }
        #region AnglerFish
        /// <summary>
        /// True while any tracked ocean king has the KingAnglerFish type.
        /// </summary>
        public bool HaveKingAngler()
        {
            for (int i = 0; i < m_OceanKingList.Count; ++i)
            {
                if (m_OceanKingList[i].type == Fish2D.enumFishType.enumType_KingAnglerFish)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region KingLacoste
        /// <summary>
        /// True while any tracked ocean king has the KingLacoste type.
        /// </summary>
        public bool HaveKingLacoste()
        {
            for (int i = 0; i < m_OceanKingList.Count; ++i)
            {
                if (m_OceanKingList[i].type == Fish2D.enumFishType.enumType_KingLacoste)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region KingTaco
        /// <summary>
        /// True while any tracked ocean king has a type from KingTaco_01 to KingTaco_06; this
        /// relies on those values being contiguous in the enum.
        /// </summary>
        public bool HaveKingTaco()
        {
            for (int i = 0; i < m_OceanKingList.Count; ++i)
            {
                if (m_OceanKingList[i].type >= Fish2D.enumFishType.enumType_KingTaco_01 &&
                    m_OceanKingList[i].type <= Fish2D.enumFishType.enumType_KingTaco_06)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region KingSpiderCrab
        /// <summary>
        /// True while any tracked ocean king has the KingSpiderCrab type.
        /// </summary>
        public bool HaveKingSpiderCrab()
        {
            for (int i = 0; i < m_OceanKingList.Count; ++i)
            {
                if (m_OceanKingList[i].type == Fish2D.enumFishType.enumType_KingSpiderCrab)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region ForceLeave
        /// <summary>
        /// Unfreezes every tracked ocean king and calls KingTacoLeave on each one, whatever its
        /// type.
        /// </summary>
        public void ForceLeaveOceanKing()
        {
            for (int i = 0; i < m_OceanKingList.Count; ++i)
            {
                m_OceanKingList[i].RemoveFrozenState();
                m_OceanKingList[i].KingTacoLeave();
            }
        }
        #endregion
        #region Path
        /// <summary>
        /// Advances every path fish created by CreateFish to the given game time, in list order.
        /// </summary>
        public void DoAllFishPathUpdate(float gameTime)
        {
            for (int i = 0; i < m_pathFishList.Count; i++)
            {
                Fish2D fish2 = m_pathFishList[i];
                fish2.DoPathUpdate(gameTime);
            }
        }
        #endregion
        #region SpecialFish
        /// <summary>
        /// Records a special fish's current craft position under its sid. Dictionary.Add throws if
        /// the sid is already recorded, so each sid must be removed before it is recorded again.
        /// </summary>
        public void AddTempPositionData(Fish2D _fish)
        {

            if (null == _fish)
            {
                return;
            }

            m_TempSpecialFishIDList.Add(_fish.sid);
            m_SpecialFishLeftPositionDict.Add(_fish.sid, _fish.craft.vPosition);

        }

        /// <summary>
        /// Removes a record early and restarts the expiry timer, so the next automatic removal
        /// comes a full interval later.
        /// </summary>
        public void RemoveTempPositionData(int Key)
        {
            if (!m_SpecialFishLeftPositionDict.ContainsKey(Key))
            {
                return;
            }
            m_LeftPositionTimer = LeftPositionRecordTime;
            m_TempSpecialFishIDList.Remove(Key);

            m_SpecialFishLeftPositionDict.Remove(Key);
        }
        #endregion

        #region Rotate
        /// <summary>
        /// Output buffer for fishDLL_VRotate2D, shared by every rotation; its three values are read
        /// right after each call, before the next rotation overwrites them.
        /// </summary>
        float[] rotateV = new float[3];
        #endregion
    }


}

/*
 * Turns fish-kill events from the weapon and skill systems into award visuals: coin bursts with
 * camera shake, dead fish flying to pull-back slots, jump-money numbers, floating win text, item
 * drops, and dragon and declared-board sequences. NormalShowAwards picks a path from the first
 * dead fish's kind and the ShowUI flag. Most paths start coroutines that wait on ShowAwardsTime,
 * WinType delays and DelayAwardsTime before raising the public events and delegates other
 * components subscribe to. Shared state is the pull-back slot counters, the multi-hit-in-progress
 * flag and the list of open declared boards. Start must run after the GameClient systems exist,
 * since it fetches them and wires the handlers that OnDestroy removes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnitySteer2D.Behaviors;
using static ValriZo.GameClient;
using GarnoRix;
using static ValriZo.TweenObjectManager;

namespace OceanTreasure
{
    /// <summary>
    /// Raises award events instead of drawing most effects itself, so listeners set on
    /// ShowNormalEvent, ShowSmallEvent, ShowMegaEvent, ShowMultipleHitEvent, ShowJumpMoneyEvent and
    /// DropItemEvent decide what appears; with no listener most paths only log an error.
    /// </summary>
    public class ShowAwardsManager : MonoBehaviour
    {
        /// <summary>
        /// Listener signatures: each gets the win amount, and most also get a world position or
        /// seat plus flags that choose the style and timing of the effect.
        /// </summary>
        public delegate void ShowNormalDelegate(double _win, Vector3 _pos, bool _isotherplayer, bool IsFeatureKill = false, bool IsMoneyFlyEffect = false, float StayTime = 0.5F);
        public delegate void ShowDoubleDelegate(double _win, int _odds, Vector3 _pos, int _count, int _Type);
        public delegate void ShowSmallDelegate(double _win, Vector3 _pos, bool _isotherplayer, int _Type, float Delay = 0f);
        public delegate void ShowMegaDelegate(double _win, float Delay);
        public delegate void ShowJumpMoneyDelegate(double _win, int _odds, int _index, int _seat, float _stayTime, int _pullbackPos, bool IsDoubleFish = true, bool IsFeatureKill = false);
        public event ShowNormalDelegate ShowNormalEvent;
        public event ShowSmallDelegate ShowSmallEvent;
        public event ShowMegaDelegate ShowMegaEvent;
        public event ShowDoubleDelegate ShowDoubleEvent;

        /// <summary>
        /// Holds the first instance that runs Awake; a later instance logs an error and does not
        /// replace it, and OnDestroy clears it only when the destroyed object is the holder.
        /// </summary>
        public static ShowAwardsManager Instance;

        #region Sets/Gets
        /// <summary>
        /// Uses the runtime type, so a subclass reports its own name.
        /// </summary>
        public string RegisterName { get { return GetType().Name; } }
        #endregion

        /// <summary>
        /// Placed at the main player's slot 3 pull-back position by JoinTable, then handed each
        /// main-player multi-hit batch to animate.
        /// </summary>
        public TornadoByDoTween m_tornado;

        /// <summary>
        /// Raised with total wins, fish count, a fixed 0.5 second value and the shooter's seat.
        /// </summary>
        public System.Action<double, int, float, int> ShowMultipleHitEvent;
        /// <summary>
        /// Receives the kill arguments and a delay in seconds before items drop.
        /// </summary>
        public System.Action<ValriZo.FishDieEventArgs, float> DropItemEvent;
        /// <summary>
        /// A plain delegate field rather than an event, so outside code can assign or invoke it
        /// directly; ShowJumpMoney skips it silently when unset.
        /// </summary>
        public ShowAwardsManager.ShowJumpMoneyDelegate ShowJumpMoneyEvent;
        public System.Action<int, GameObject> CreateSpecialDeclaredEvent;

        public double SmallThreshold = 45d;
        public double MegaThreshold = 135d;
        /// <summary>
        /// Passed as the delay to ShowSmallEvent for every feature-fish reward.
        /// </summary>
        public float FeatureDelay = 2.0f;

        WeaponSystem m_WeaponSystem;
        ValriZo.GameSystem m_GameSystem;

        /// <summary>
        /// Rebuilt for each main-player multi-hit and read by the tornado 0.5 seconds later, so a
        /// second main-player multi-hit inside that window would replace it; the flag below blocks
        /// that case.
        /// </summary>
        MultiHItFishArgs m_MultiHitFishArgs;

        [HideInInspector]
        public List<int> m_PullBackFishPosList = new List<int>();
        /// <summary>
        /// Round-robin cursor kept in the range 0 to 2.
        /// </summary>
        int m_CurrentPullBackPosIndex;
        /// <summary>
        /// True from the start of a main-player multi-hit until one second after its money award;
        /// while it is set, a further main-player multi-kill led by a double fish takes the single
        /// double-fish path instead.
        /// </summary>
        public bool m_CurrentIsHitsShowAwards;

        /// <summary>
        /// Boards are added when spawned in ShowSpecialDeclare and removed when they report
        /// Event_HideFinished.
        /// </summary>
        List<PlayerDeclaredBoard> m_SpecialDeclareBoardList = new List<PlayerDeclaredBoard>();

        #region Mono life cycle
        void Awake()
        {
            if (null == Instance)
            {
                Instance = this;
            }
            else
            {
                Debug.LogError("ShowAwardManager has more than one file");
            }
        }

        void Start()
        {
            // An explicit cast, so a "weapon" system of another type throws here; the
            // subscriptions below use the cached systems.
            m_WeaponSystem = (WeaponSystem)ValriZo.GameClient.Instance.getSystem("weapon");
            m_GameSystem = ValriZo.GameClient.Instance.getGameSystem();

            //魚死亡Reward
            //一般魚死亡Reward

            m_WeaponSystem.FishDieEvent += NormalShowAwards;
            // Feature-fish kills get the small-award display, while single-fish skill kills reuse
            // the normal kill path.
            ValriZo.GameClient.Instance.getSkillSystem().Event_SmallAward += FeatureFishShowReward;
            //跑碰一網打盡
            ValriZo.GameClient.Instance.getSkillSystem().Event_SingleFishAward += NormalShowAwards;

            // Deferred to game init, because the tornado position depends on the main player's
            // seat.
            ValriZo.GameClient.Instance.getGameSystem().OnGameInitAction += JoinTable;

            // One counter per pull-back position, all starting at zero.
            for (int i = 0; i < 4; ++i)
            {
                m_PullBackFishPosList.Add(0);
            }

            if (null == m_SpecialDeclareBoardList)
            {
                m_SpecialDeclareBoardList = new List<PlayerDeclaredBoard>();
            }
            else
            {
                m_SpecialDeclareBoardList.Clear();
            }
        }

        private void JoinTable()
        {
            // Seats above 1 sit on the far side of the table, so for example seat 2 or 3 mirrors
            // the world position before the tornado is placed.
            bool IsFlip = m_GameSystem.getMainPlayerSeat() > 1;
            Vector3 WorldPos = MainGameHandler.Instance.GetFishPullbackPos(m_GameSystem.getMainPlayerSeat(), 3);
            WorldPos = IsFlip ? MainGameHandler.Instance.GetFlipPosWorld(WorldPos) : WorldPos;
            m_tornado.Init(WorldPos, m_GameSystem.getMainPlayerSeat());
        }

        /// <summary>
        /// Removes exactly the handlers added in Start; it reads GameClient.Instance again, so that
        /// instance must still exist when this object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }

            m_WeaponSystem.FishDieEvent -= NormalShowAwards;
            ValriZo.GameClient.Instance.getSkillSystem().Event_SmallAward -= FeatureFishShowReward;
            ValriZo.GameClient.Instance.getSkillSystem().Event_SingleFishAward -= NormalShowAwards;
            ValriZo.GameClient.Instance.getGameSystem().OnGameInitAction -= JoinTable;
        }
        #endregion

        #region Normal Show Awards

        /// <summary>
        /// 一般魚獎勵特效管理
        /// </summary>
        /// <param name="arg"></param>
        public void NormalShowAwards(System.EventArgs e)
        {
            // An argument that is not FishDieEventArgs leaves _arg null, and the next line then
            // throws.
            ValriZo.FishDieEventArgs _arg = e as ValriZo.FishDieEventArgs;
            int count = _arg.DieFishDataList.Count;

            if (count <= 0)
            {
                Debug.LogError("ShowAwardManager.cs: DieFishDataList.Count = " + count);
                return;
            }

            // Only the first entry is checked for a negative win and for the fish kind; later
            // entries follow whatever path it picks.
            ValriZo.DieFishData _diefishdatafirst = _arg.DieFishDataList[0];

            if (_diefishdatafirst.Wins < 0)
            {
                Debug.LogError("ShowAwardManager.cs: DieFishData.Wins < 0");
                return;
            }

            bool IsOtherPlayer = m_GameSystem.getMainPlayerSeat() != _arg.PlaySeat;
            if (_arg.ShowUI)
            {
                //同時命中多種魚
                if (count >= 2
                    && FishRules.IsDoubleFish((Fish2D.enumFishKind)_diefishdatafirst.Kind)
                    && (IsOtherPlayer || !m_CurrentIsHitsShowAwards))
                {
                    // Needs at least two fish, a double-fish first entry, and either another
                    // player's kill or no main-player multi-hit already playing; for example, a
                    // main player's second three-fish hit during the first falls through to
                    // ShowDoubleFishAward.
                    ShowMultiFishAward(_arg, IsOtherPlayer);
                }
                //雙倍魚
                else if (FishRules.IsDoubleFish((Fish2D.enumFishKind)_diefishdatafirst.Kind))
                {
                    ShowDoubleFishAward(_arg);
                }
                //龍魚
                else if (FishRules.IsDragonFish((Fish2D.enumFishKind)_diefishdatafirst.Kind))
                {
                    ShowDragonFishAward(_arg, IsOtherPlayer);
                }
                else if (FishRules.IsTreasureFish(_diefishdatafirst.SubType))
                {
                    // The treasure subtype is tested before the winnings kind, and both share one
                    // handler; in this branch their IsFeatureKill is left false.
                    ShowWinningsFishAward(_arg);
                }
                //赢利鱼
                else if (FishRules.IsWinningsFish((Fish2D.enumFishKind)_diefishdatafirst.Kind))
                {
                    ShowWinningsFishAward(_arg);
                }
                //一般魚
                else
                {
                    ShowMoneyAward(_arg, IsOtherPlayer);
                }
            }
            else
            {
                //双倍魚
                if (FishRules.IsDoubleFish((Fish2D.enumFishKind)_diefishdatafirst.Kind))
                {
                    // Without UI there is no multi-hit, dragon or treasure path, and every branch
                    // passes IsFeatureKill true, which lengthens text stay time and drop delay in
                    // ShowMoneyAward.
                    ShowDoubleFishAward(_arg, true);
                }
                //赢利鱼
                else if (FishRules.IsWinningsFish((Fish2D.enumFishKind)_diefishdatafirst.Kind))
                {
                    ShowWinningsFishAward(_arg, true);
                }
                else
                {
                    ShowMoneyAward(_arg, IsOtherPlayer, true);
                }
            }

        }

        /// <summary>
        /// 雙倍魚 百搭獎勵特效管理
        /// </summary>
        /// <param name="arg"></param>
        private void ShowDoubleFishAward(ValriZo.FishDieEventArgs arg, bool IsFeatureKill = false)
        {
            // Sends every dead fish to a pull-back point, then schedules one shared money award
            // that lands when the jump-money display ends.
            List<ValriZo.DieFishData> _diefishdataList = arg.DieFishDataList;
            bool isFlip = m_GameSystem.getMainPlayerSeat() > 1;
            bool IsOtherPlayer = m_GameSystem.getMainPlayerSeat() != arg.PlaySeat;

            for (int i = 0; i < _diefishdataList.Count; ++i)
            {
                Vector3 _pullbackpos;
                int pullbackposition = -1;

                if (!IsOtherPlayer)
                {
                    if (AudioManager.Instance != null)
                    {
                        AudioManager.Instance.PlayOneShot("bomb", 1.0f);
                    }
                    // The main player's fish get a slot from the round-robin picker and bump its
                    // counter; another player's fish all go to that seat's single point and keep
                    // index -1, which later makes MoveFishToPerson shrink them.
                    pullbackposition = GetPullBackPositionIndex();
                    m_PullBackFishPosList[pullbackposition]++;
                    _pullbackpos = MainGameHandler.Instance.GetFishPullbackPos(arg.PlaySeat, pullbackposition, isFlip);
                }
                else
                {
                    _pullbackpos = MainGameHandler.Instance.GetOtherPullBackPos(arg.PlaySeat);
                }

                ShowBurst("burst_coin_small", _diefishdataList[i].Pos, 15);

                // The burst above uses the original kill position, so this overwrite must come
                // after it; the money text then appears at the pull-back point.
                _diefishdataList[i].Pos = _pullbackpos;

                //雙倍 簡單獎勵特效管理
                if (i == 0)
                {
                    // Scheduled on the first fish only, so one award covers the whole list.
                    StartCoroutine(DelayShowMoneyAward(arg, IsOtherPlayer));
                }

                // The sign flips the spin direction for mirrored seats; MoveFishToPerson
                // multiplies it by 270 or 360 degrees.
                int angle = m_GameSystem.getMainPlayerSeat() > 1 ? -1 : 1;

                bool Is = IsFeatureKill;
                StartCoroutine(MoveFishToPerson(_pullbackpos, _diefishdataList[i], angle, arg.PlaySeat, pullbackposition, isDoubleFish: true, IsFeatureKill: Is));
            }
        }

        /// <summary>
        /// 一網打盡 獎勵特效管理 
        /// </summary>
        /// <param name="arg"></param>
        private void ShowMultiFishAward(ValriZo.FishDieEventArgs arg, bool IsOtherPlayer)
        {
            // The large burst plays once at the first fish's position before any positions are
            // overwritten.
            ValriZo.DieFishData _diefishdata = arg.DieFishDataList[0];
            ShowBurst("burst_coin_large", _diefishdata.Pos, 15);

            bool isFlip = m_GameSystem.getMainPlayerSeat() > 1;
            // Sums all wins for the multi-hit banner; for example wins of 30, 50 and 20 give 100.
            double _win = 0;

            if (!IsOtherPlayer)
            {
                // Only the main player's hits fill a tornado batch; another player's fish fly
                // individually to their seat's pull-back point.
                m_MultiHitFishArgs = new MultiHItFishArgs();
            }
            int angle = m_GameSystem.getMainPlayerSeat() > 1 ? -1 : 1;

            for (int i = 0; i < arg.DieFishDataList.Count; ++i)
            {
                _win += arg.DieFishDataList[i].Wins;
                if (!IsOtherPlayer)
                {
                    if (AudioManager.Instance != null)
                    {
                        AudioManager.Instance.PlayOneShot("bomb", 1.0f);
                    }

                    m_MultiHitFishArgs.fishObj.Add(FishMaintainer.Instance.GetFishBySID(arg.DieFishDataList[i].Sid).gameObject);
                    m_MultiHitFishArgs.Wins.Add(arg.DieFishDataList[i].Wins);
                    m_MultiHitFishArgs.Odds.Add(arg.DieFishDataList[i].Odds);
                    m_MultiHitFishArgs.StayTimeList.Add(arg.DieFishDataList[i].ShowAwardsTime);

                    // Text goes 150 units above slot 3 on the near side and 150 below it on a
                    // flipped table, which is where the tornado gathers fish.
                    Vector3 offset = isFlip ? new Vector3(0, -150, 0) : new Vector3(0, 150, 0);
                    arg.DieFishDataList[i].Pos = MainGameHandler.Instance.GetFishPullbackPos(arg.PlaySeat, 3, isFlip) + offset;
                }
                else
                {
                    int PullBackPosIndex = -1;
                    arg.DieFishDataList[i].Pos = MainGameHandler.Instance.GetOtherPullBackPos(arg.PlaySeat);
                    StartCoroutine(MoveFishToPerson(MainGameHandler.Instance.GetOtherPullBackPos(arg.PlaySeat),
                        arg.DieFishDataList[i], angle, arg.PlaySeat, PullBackPosIndex, isDoubleFish: true));
                }
            }

            // The main player's money award is fired from DelayShowMutltiFishAward after the
            // tornado, so only other players schedule it here.
            if (!IsOtherPlayer)
            {
                m_CurrentIsHitsShowAwards = true;
            }
            else
            {
                StartCoroutine(DelayShowMoneyAward(arg, IsOtherPlayer));
            }
            StartCoroutine(DelayShowMutltiFishAward(arg, _diefishdata.Pos, _win, arg.DieFishDataList.Count, angle));
        }

        /// <summary>
        /// Main-player timeline with ShowAwardsTime 4: banner now, tornado at 0.5 s, money award
        /// and drops at 3.5 s, flag cleared at 4.5 s. For another player it only raises the banner
        /// event.
        /// </summary>
        private IEnumerator DelayShowMutltiFishAward(ValriZo.FishDieEventArgs arg, Vector3 pos, double wins, int count, int angle)
        {
            bool IsOther = m_GameSystem.getMainPlayerSeat() != arg.PlaySeat;

            if (null != ShowMultipleHitEvent)
            {
                ShowMultipleHitEvent(wins, count, 0.5f, arg.PlaySeat);
            }
            else
            {
                Debug.LogError("ShowMegaAward Error");
            }

            if (!IsOther)
            {
                yield return new WaitForSeconds(0.5f);    //waiting for jump number over;

                m_tornado.AppendTweenObject(m_MultiHitFishArgs, angle);

                // Timed from the first fish only; the extra second elapses before the flag is
                // cleared below.
                float DelayTime = arg.DieFishDataList[0].ShowAwardsTime - 1f;
                yield return new WaitForSeconds(DelayTime);

                ShowMoneyAward(arg, m_GameSystem.getMainPlayerSeat() != arg.PlaySeat, false, false);

                yield return new WaitForSeconds(1.0f);    //waiting for jump number over;
                m_CurrentIsHitsShowAwards = false;
            }
        }

        /// <summary>
        /// 赢利魚獎勵特效管理 
        /// </summary>
        /// <param name="arg"></param>
        private void ShowWinningsFishAward(ValriZo.FishDieEventArgs arg, bool IsFeatureKill = false)
        {
            // Same flow as ShowDoubleFishAward, but the sound plays once per kill for every player
            // and the jump money is flagged as not from a double fish.
            List<ValriZo.DieFishData> _diefishdataList = arg.DieFishDataList;

            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayOneShot("bomb", 1.0f);
            }

            bool isFlip = m_GameSystem.getMainPlayerSeat() > 1;

            for (int i = 0; i < _diefishdataList.Count; ++i)
            {
                Vector3 _pullbackpos;
                int pullbackposition = -1;

                if (arg.PlaySeat == m_GameSystem.getMainPlayerSeat())
                {
                    pullbackposition = GetPullBackPositionIndex();
                    m_PullBackFishPosList[pullbackposition]++;
                    _pullbackpos = MainGameHandler.Instance.GetFishPullbackPos(arg.PlaySeat, pullbackposition, isFlip);
                }
                else
                {
                    _pullbackpos = MainGameHandler.Instance.GetOtherPullBackPos(arg.PlaySeat);
                }

                ShowBurst("burst_coin_small", _diefishdataList[i].Pos, 15);

                _diefishdataList[i].Pos = _pullbackpos;

                if (i == 0)
                {
                    StartCoroutine(DelayShowMoneyAward(arg, m_GameSystem.getMainPlayerSeat() != arg.PlaySeat));
                }

                int angle = m_GameSystem.getMainPlayerSeat() > 1 ? -1 : 1;

                StartCoroutine(MoveFishToPerson(_pullbackpos, _diefishdataList[i], angle, arg.PlaySeat, pullbackposition, isDoubleFish: false, IsFeatureKill: IsFeatureKill));
            }
        }

        /// <summary>
        /// BigWinTreasureFish 獎勵特效管理 
        /// </summary>
        /// <param name="arg"></param>
        private void ShowBigWinFishAward(ValriZo.FishDieEventArgs arg, bool IsOtherPlayer)
        {
            // Plays the large burst, the mega or small banner through MegaShow, and the money text
            // and drops at once with no delay.
            ValriZo.DieFishData _diefishdata = arg.DieFishDataList[0];
            ShowBurst("burst_coin_large", _diefishdata.Pos, 15);
            MegaShow(_diefishdata.Wins, arg.PlaySeat, IsOtherPlayer, _diefishdata.Type, arg.Delay);
            ShowMoneyAward(arg, IsOtherPlayer);
        }

        /// <summary>
        /// SmallWinTreasureFish 獎勵特效管理
        /// </summary>
        /// <param name="arg"></param>
        private void ShowSmallWinFishAward(ValriZo.FishDieEventArgs arg, bool IsOtherPlayer)
        {
            // Small burst, then ShowSmallEvent at the seat's effect position with the kill's own
            // delay, then immediate money text and drops.
            ValriZo.DieFishData _diefishdata = arg.DieFishDataList[0];

            ShowBurst("burst_coin_small", _diefishdata.Pos, 15);

            if (null != ShowSmallEvent)
            {
                ShowSmallEvent(_diefishdata.Wins, MainGameHandler.Instance.GetEffectPos(arg.PlaySeat), IsOtherPlayer, _diefishdata.Type, arg.Delay);
            }
            else
            {
                Debug.LogError("ShowSmallAward Error");
            }

            ShowMoneyAward(arg, IsOtherPlayer);
        }

        /// <summary>
        /// With ShowAwardsTime 3, a Bomb WinType (3.5) and DelayAwardsTime 0, the wait is 3 - 0.5 +
        /// 3.5 + 0 = 6 s, matching MoveFishToPerson: a 3.5 s wait, a 1 s spin and a 1.5 s
        /// jump-money stay.
        /// </summary>
        private IEnumerator DelayShowMoneyAward(ValriZo.FishDieEventArgs arg, bool IsOtherPlayer)
        {
            float DelayTime = arg.DieFishDataList[0].ShowAwardsTime - .5f;
            DelayTime += GetWinTypeDelayTime(arg.DieFishDataList[0].WinType);
            DelayTime += arg.DieFishDataList[0].DelayAwardsTime;
            yield return new WaitForSeconds(DelayTime);
            // isShowMoneyText false means only the drop event fires; the jump money already shows
            // the amount.
            ShowMoneyAward(arg, IsOtherPlayer, false, false);
        }

        /// <summary>
        /// 一般的数字飞字显示
        /// </summary>
        /// <param name="arg"></param>
        /// <param name="IsOtherPlayer"></param>
        /// <param name="IsFeatureKill"></param>
        /// <param name="isShowMoneyText"></param>
        public void ShowMoneyAward(ValriZo.FishDieEventArgs arg, bool IsOtherPlayer, bool IsFeatureKill = false, bool isShowMoneyText = true)
        {
            // Feature kills without wind credit stay 3 s and drop after 1.5 s; wind credit stays 1
            // s and drops after the first fish's DelayAwardsTime; any other kill stays 1 s and
            // drops at once.
            bool isWindCredit = arg.creditType == ValriZo.CreditType.skWind;
            float stayTime = IsFeatureKill && !isWindCredit ? 3f : 1f;

            //掉零食
            float delayTime = IsFeatureKill && !isWindCredit ? 1.5f : (isWindCredit ? arg.DieFishDataList[0].DelayAwardsTime : 0f);

            if (isShowMoneyText)
            {
                if (ShowNormalEvent != null)
                {
                    for (int i = 0; i < arg.DieFishDataList.Count; ++i)
                    {
                        // Each fish's text waits for its own DelayAwardsTime, and the wind-credit
                        // flag is passed as the money-fly effect flag.
                        StartCoroutine(ShowAwardsMoneyText(arg.DieFishDataList[i].Wins, arg.DieFishDataList[i].Pos, IsOtherPlayer, IsFeatureKill, isWindCredit, stayTime, arg.DieFishDataList[i].DelayAwardsTime));
                    }
                }
                else
                {
                    Debug.LogError("ShowNormalAward Error");
                }
            }

            // Drops fire whether or not text is shown, once per kill rather than per fish.
            if (DropItemEvent != null)
            {
                DropItemEvent(arg, delayTime);
            }
        }

        /// <summary>
        /// Returns the first of slots 0 to 2 whose counter is zero, or the cursor slot if none is;
        /// for example, counters [1,0,0] give slot 1 and leave the cursor at 2, and counters
        /// [2,1,1] with cursor 2 give slot 2 and wrap the cursor to 0.
        /// </summary>
        int GetPullBackPositionIndex()
        {
            int find = -1;
            for (int i = 0; i < 3; ++i)
            {
                if (m_PullBackFishPosList[i] == 0)
                {
                    m_CurrentPullBackPosIndex = i;
                    find = i;
                    break;
                }
            }

            if (-1 == find)
            {
                find = m_CurrentPullBackPosIndex;
            }

            ++m_CurrentPullBackPosIndex;
            m_CurrentPullBackPosIndex %= 3;   //0, 1 , 2 (MAX_FISH_REWARD)

            return find;
        }

        /// <summary>
        /// Waits the WinType delay, moves the fish to its point over one second while spinning it,
        /// then raises jump money with a stay time of ShowAwardsTime minus 1.5 s.
        /// </summary>
        IEnumerator MoveFishToPerson(Vector3 pos, ValriZo.DieFishData diefishData, int angle, int seat, int pullbackpos, bool isDoubleFish = true, bool IsFeatureKill = false)
        {
            GameObject fish = FishMaintainer.Instance.GetFishBySID(diefishData.Sid).gameObject;
            double wins = diefishData.Wins;
            int odds = diefishData.Odds;

            float DelayTime = GetWinTypeDelayTime(diefishData.WinType);
            yield return new WaitForSeconds(DelayTime);

            fish.transform.DOMove(pos, 1f).SetEase(Ease.OutCubic);

            if (-1 == pullbackpos)
            {
                // Index -1 marks another player's fish, which are scaled to 0.9 during the move.
                fish.transform.DOScale(0.9f, 1f);
            }

            if (FishRules.IsTreasureFish(diefishData.SubType))
            {
                // Move, scale and rotate share the one-second duration, so waiting on the rotation
                // waits for all of them; treasure fish spin a full turn, others three quarters.
                yield return fish.transform.DORotate(new Vector3(0f, 0f, angle * 360), 1f).SetEase(Ease.OutCubic).WaitForCompletion();
            }
            else
            {
                yield return fish.transform.DORotate(new Vector3(0f, 0f, angle * 270), 1f).SetEase(Ease.OutCubic).WaitForCompletion();
            }

            ShowJumpMoney(wins, odds, 0, seat, diefishData.ShowAwardsTime - .5f - 1.0f, pullbackpos, isDoubleFish: isDoubleFish, IsFeature: IsFeatureKill);
        }

        /// <summary>
        /// Bomb, Drill and Electric wait 3.5 s and Flash 2.5 s; any other value, including numbers
        /// outside the enum, waits 0.5 s.
        /// </summary>
        private float GetWinTypeDelayTime(int wintype)
        {
            ESkillType watype = (ESkillType)wintype;
            switch (watype)
            {
                case ESkillType.Bomb:
                    return 3.5f;

                case ESkillType.Flash:
                    return 2.5f;

                case ESkillType.Drill:
                    return 3.5f;

                case ESkillType.Electric:
                    return 3.5f;
            }

            return 0.5f;
        }

        /// <summary>
        /// ShowNormalEvent is null-checked by the caller only before the wait, so it is raised here
        /// without another check.
        /// </summary>
        IEnumerator ShowAwardsMoneyText(double _win, Vector3 _pos, bool _isotherplayer, bool IsFeatureKill = false, bool IsMoneyFlyEffect = false, float StayTime = 0.5F, float DelayTime = 0.0f)
        {
            yield return new WaitForSeconds(DelayTime);
            ShowNormalEvent(_win, _pos, _isotherplayer, IsFeatureKill, IsMoneyFlyEffect, StayTime);
        }
        #endregion

        // Feature Fish--small
        public void FeatureFishShowReward(System.EventArgs e)
        {
            // An argument that is not FishDieEventArgs leaves _arg null and the next line throws.
            ValriZo.FishDieEventArgs _arg = e as ValriZo.FishDieEventArgs;

            if (_arg.ShowUI)
            {
                Vector3 _pos = MainGameHandler.Instance.GetEffectPos(_arg.PlaySeat);
                bool isOtherPlayer = _arg.PlaySeat != m_GameSystem.getMainPlayerSeat();

                #region Specific code for feature fish
                int Count = _arg.DieFishDataList.Count;
                // With UI, anything but exactly one fish logs and returns before the drop below;
                // without UI the count is not checked.
                if (Count != 1)
                {
                    Debug.LogError("ShowAwardsManager.cs: Number of die fish is incorrect!");
                    return;
                }

                ValriZo.DieFishData diefishdata = _arg.DieFishDataList[0];

                // Raised without a null check, with the subtype as the type and FeatureDelay as
                // the delay.
                ShowSmallEvent(
                    diefishdata.Wins,
                    _pos,
                    isOtherPlayer, diefishdata.SubType, FeatureDelay);
                #endregion
            }

            if (_arg.IsDrop && DropItemEvent != null)
            {
                // Drops use a fixed two-second delay here, independent of the kill's own delay
                // fields.
                DropItemEvent(_arg, 2.0f);
            }
        }

        public void ShowDragonFishAward(ValriZo.FishDieEventArgs arg, bool IsOtherPlayer)
        {
            ValriZo.DieFishData _diefishdata = arg.DieFishDataList[0];
            Fish2D _fish = FishMaintainer.Instance.GetFishBySID(_diefishdata.Sid);

            AudioManager.Instance.PlaySound("42_dragon_blow", false, 1.0f);

            // 魚會往頭上的專屬宣告區份飛
            Vector3 _targetPosition = PlayerUIManager.Instance.GetPlayerUICtrl(arg.PlaySeat).SpecialDeclaredAnchor.transform.position;
            // The declared anchor is a UI position, so it is converted to world space and pushed
            // 170 units toward the table centre, downward for seats above 1.
            _targetPosition = MainGameHandler.Instance.UIToWorld(_targetPosition) + (arg.PlaySeat > 1 ? new Vector3(0f, -170f, 0f) : new Vector3(0f, 170f, 0f));

            StartCoroutine(ShowDragonBallFly(arg, _targetPosition, _fish, IsOtherPlayer));
        }

        /// <summary>
        /// Timeline: coin bursts at 1.7 s, the totem spawns at 2.2 s, the declared board at 4.7 s,
        /// and the totem starts a 1.5 s flight at 6.2 s, despawning 6 s after it arrives.
        /// </summary>
        private IEnumerator ShowDragonBallFly(ValriZo.FishDieEventArgs arg, Vector3 pos, Fish2D fish, bool IsOtherPlayer)
        {
            // 扣完龍的血後，隔一段時間才會噴噴噴....
            yield return new WaitForSeconds(1.7f);

            // 爆幣一波
            List<Collider2D> colliders = new List<Collider2D>();
            Collider2D _collider;
            // Bursts go on every collider under the parent of the targetable collider; if none is
            // targetable the list stays empty and no coins burst.
            if (fish.ColliderHandler.TargetableCollider(out _collider))
            {
                colliders = new List<Collider2D>(_collider.transform.parent.GetComponentsInChildren<Collider2D>());
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D burst = colliders[i];
                SourceManager.Instance.SpawnEffect("DragonCoinBurstPrefab", (GameObject _Prefab) =>
                {
                    _Prefab.transform.position = burst.transform.position;
                    _Prefab.transform.localScale = new Vector2(2f, 2f);
                    SourceManager.Instance.EffectDespawn(_Prefab, 1.5f);
                });
            }

            // 底層冒氣泡
            AudioManager.Instance.PlaySound("41_catch_bigfish", false, 1.0f);

            yield return new WaitForSeconds(.5f);

            GameObject Ball = null;
            SourceManager.Instance.SpawnEffect("GoldenDragonTotem", (GameObject _Prefab) =>
            {
                _Prefab.transform.ResetLocal();
                if (m_GameSystem.getMainPlayerSeat() > 1)
                {
                    // This quaternion is a 180 degree turn about Z, so the totem faces the main
                    // player on a flipped table.
                    _Prefab.transform.localRotation = new Quaternion(0f, 0f, 1f, 0f);
                }
                Ball = _Prefab;
            });

            yield return new WaitForSeconds(2.5f);
            // Shows the dragon's win and odds from the first fish, tied to the dragon's sid.
            DragonFishShowAward.Instance.ShowDeclaredBoard("SpecialDeclare_BlazingDragon", arg.PlaySeat, 19, !IsOtherPlayer, string.Empty, 0f,
                arg.DieFishDataList[0].Wins, arg.DieFishDataList[0].Odds, 0, 2.5f, fish.sid);

            yield return new WaitForSeconds(1.5f);

            Ball.transform.DOMove(pos, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                SourceManager.Instance.EffectDespawn(Ball, 6f, true);
            });
        }

        /// <summary>
        /// The main player gets the mega banner; another player gets the small banner at that
        /// seat's effect position.
        /// </summary>
        private void MegaShow(double win, int Seat, bool isother, int Type, float Delay = 0f)
        {
            if (!isother)
            {
                if (ShowMegaEvent != null)
                {
                    ShowMegaEvent(win, Delay);
                }
                else
                {
                    Debug.LogError("ShowMegaAward Error");
                }
            }
            else
            {
                if (null != ShowSmallEvent)
                {
                    ShowSmallEvent(win, MainGameHandler.Instance.GetEffectPos(Seat), isother, Type, Delay);
                }
                else
                {
                    Debug.LogError("ShowSmallAward Error");
                }
            }
        }
        /// <summary>
        /// Spawns the effect, despawns it after 2 s, and shakes the camera for 0.4 s with strength
        /// ShackLv on X and Y before resetting the camera's X and Y when the shake ends.
        /// </summary>
        private void ShowBurst(string EFString, Vector3 Pos, int ShackLv)
        {
            SourceManager.Instance.SpawnEffect(EFString, Pos, transform.rotation, (GameObject obj) =>
            {
                GameObject Main = obj;
                SourceManager.Instance.EffectDespawn(Main, 2f, false);
                Vector3 _shakeStrenght = new Vector3(ShackLv, ShackLv, 0f);
                Camera.main.DOShakePosition(.4f, _shakeStrenght, 22, 90, false).SetEase(Ease.InOutQuart).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY);
            });
        }

        /// <summary>
        /// With no listener this does nothing and logs nothing, unlike the other award paths.
        /// </summary>
        public void ShowJumpMoney(double wins, int odds, int _index, int seat, float StayTime, int pullbackPos, bool isDoubleFish = true, bool IsFeature = false)
        {
            if (null != ShowJumpMoneyEvent)
            {
                ShowJumpMoneyEvent(wins, odds, _index, seat, StayTime, pullbackPos, IsDoubleFish: isDoubleFish, IsFeatureKill: IsFeature);
            }
        }

        #region Special Show Awards
        /// <summary>
        /// Everything inside the spawn callback runs once the board exists, so Responder gets the
        /// configured board at that point rather than when this method returns.
        /// </summary>
        public void ShowSpecialDeclare(System.EventArgs e, System.Action<PlayerDeclaredBoard> Responder)
        {
            SpecialDeclareEventArgs _Args = e as SpecialDeclareEventArgs;
            SourceManager.Instance.SpawnEffect(_Args.EffectType, new Vector3(0, 0), Quaternion.identity,
                (GameObject obj) =>
                {
                    GameObject Board = obj;
                    PlayerDeclaredBoard _Ctrl = Board.GetComponent<PlayerDeclaredBoard>();
                    if (_Ctrl == null)
                    {
                        // Adds the controller when the spawned prefab lacks one, so the setup
                        // below always has a component to configure.
                        _Ctrl = Board.AddComponent<PlayerDeclaredBoard>();
                    }

                    if (CreateSpecialDeclaredEvent != null)
                    {
                        CreateSpecialDeclaredEvent(_Args.Seat, Board);
                    }

                    _Ctrl.IsMainPlayer = _Args.IsMainPlayer;
                    // Lets the board remove itself from the list and despawn once its hide
                    // animation finishes.
                    _Ctrl.Event_HideFinished += HideSpecialDeclare;
                    _Ctrl.Show(_Args.Seat, _Args.LangID, _Args.AudioName, _Args.NarrowDelay);

                    if (_Args.IsShowMoney)
                    {
                        // The final coin is TotalWin, and the third argument is 60 percent of it;
                        // for example a TotalWin of 1000 passes 600.
                        _Ctrl.SetDeclaredBoardFinalCoin(_Args.TotalWin, _Args.TotalOdds, _Args.TotalWin * 0.6f);
                        _Ctrl.AddUpdateMoneyToList(_Args.TotalWin, 0, _Args.ScrollingDelay, 3.5f);
                    }

                    m_SpecialDeclareBoardList.Add(_Ctrl);

                    if (Responder != null)
                    {
                        Responder(_Ctrl);
                    }
                });
        }

        public void HideSpecialDeclare(PlayerDeclaredBoard Board)
        {
            // Unsubscribing before despawn keeps the same object from holding a stale handler if
            // it is shown again.
            Board.Event_HideFinished -= HideSpecialDeclare;
            m_SpecialDeclareBoardList.Remove(Board);
            SourceManager.Instance.EffectDespawn(Board.gameObject);
        }

        /// <summary>
        /// Returns the earliest-added open board for the seat, or null when that seat has none.
        /// </summary>
        public PlayerDeclaredBoard FindSpecialDeclare(int SeatID)
        {
            for (int i = 0; i < m_SpecialDeclareBoardList.Count; i++)
            {
                if (m_SpecialDeclareBoardList[i].SeatID == SeatID)
                {
                    return m_SpecialDeclareBoardList[i];
                }
            }

            return null;
        }
        #endregion

    }
}

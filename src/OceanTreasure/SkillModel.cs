/*
 * Base for a pooled skill effect owned by one seat. Init stores the seat, level, time limit and
 * owning SkillSystem. UseSkill registers the skill with WeaponManager and starts a coroutine that
 * calls UnuseSkill when the limit runs out, and UnuseSkill unregisters the skill, hides its sign
 * and despawns it. While the skill runs, a subclass can slide a sign in near the seat's weapon,
 * drive a declared board that ShowAwardsManager hands back through a callback, and space out award
 * showings with a wait list that Update counts down every frame.
 */
using UnityEngine;
using UnitySteer2D.Behaviors;
using ValriZo;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
namespace OceanTreasure
{
	public class SkillModel : IPoolObeject
    {
        protected const float m_SIGN_SHOW_TIME = 2.5f;          // 特效秀時間
        /// <summary>
        /// Minimum gap in seconds that GetQueueStayTime keeps between queued award times.
        /// </summary>
        private const float MinWaitIntervalTime = 1.5f;         // 延遲間隔最小值
        //==============
        // Set Value
        //==============
        [System.NonSerialized]
        public int SeatID;                                    // 技能使用者位置
        public ESkillType SkillType;                           // 技能類型
        //==============
        // Check
        //==============
        protected bool m_IsPlayerSelf;                          // 是否是自己的技能
        protected bool m_IsUnuse;                               // 避免動畫的逾時
        //==============
        // Set Obj.
        //==============
        [Header("Sign")]
        [SerializeField]
        protected GameObject m_SkillSign;
        [SerializeField]
        private SpriteRenderer m_SkillSignTitle;                // 秀Sign的主體
        [SerializeField]
        private SpriteRenderer m_SkillSignLight;                // 秀Sign的光從中間射開
        [SerializeField, Header("Others")]
        protected GameObject m_GunEffect;
        //==============
		protected SkillSystem m_SkillSystem;
        protected GameSystem m_GameSystem;
        /// <summary>
        /// Set only inside the ShowDeclaredBoard callback, and every board method below does
        /// nothing while it is still null.
        /// </summary>
        protected PlayerDeclaredBoard m_DeclaredBoard;      // 由各Skill 管理自己該的宣告板的時機
        /// <summary>The skill's own declared board (null until the award manager hands it over).</summary>
        public PlayerDeclaredBoard DeclaredBoard { get { return m_DeclaredBoard; } }
        /// <summary>
        /// A value of 0 or below makes UseSkill start no timer, so the skill then ends only through
        /// an explicit UnuseSkill call.
        /// </summary>
        protected float m_LimitTime = 10f;                      // 技能時間
        protected int m_SkillLv = 1;                           // 技能等級
        //==============
        // Wait Queue.
        //==============
        protected List<float> m_ShowArardsWaitList = new List<float>();

        #region Skill Control
        /// <summary>
        /// Counts each queued award time down by the frame time. An entry that drops below zero is
        /// removed, and i steps back so the element that slid into that slot is checked in the same
        /// pass. All entries fall at the same rate, so the gaps that GetQueueStayTime set between
        /// them stay the same. An entry of exactly 0 is neither decremented nor removed.
        /// </summary>
        protected virtual void Update()
        {
            for (int i = 0; i < m_ShowArardsWaitList.Count; i++)
            {
                if (m_ShowArardsWaitList[i] > 0)
                {
                    m_ShowArardsWaitList[i] -= Time.deltaTime;
                }

                if(m_ShowArardsWaitList[i] < 0)
                {
                    m_ShowArardsWaitList[i] = 0;
                    m_ShowArardsWaitList.RemoveAt(i--);
                }
            }
        }
        void OnDestroy()
		{
            Destroy();
		}
        /// <summary>
        /// 啟動技能
        /// </summary>
        public virtual void UseSkill()
        {
            // Pooled instances are reused, so times left in the wait list from an earlier use are
            // dropped here.
            m_IsUnuse = false;
            m_ShowArardsWaitList.Clear();
            var _WeaponManager = WeaponManager.Instance;
            if(_WeaponManager != null)
            {
                _WeaponManager.SetIsUsingSkill(SeatID, this);
            }

            if (m_GunEffect != null)
            {
                var _GunPos = _WeaponManager.GetWeaponParent(SeatID).transform.position;
                // Seats greater than 1 get +30 and seats 0 and 1 get -30. ShowSign uses the same
                // seat split when it turns signs by 180°.
                _GunPos.y += (SeatID > 1) ? 30 : -30;
                m_GunEffect.transform.position = _GunPos;
            }

            // The coroutine is the only automatic end, and StopAllCoroutines in UnuseSkill cancels
            // it when the skill ends first.
            if (m_LimitTime > 0)
                StartCoroutine(WaitLimitTimeUp());
        }
        /// <summary>
        /// 結束技能
        /// </summary>
        public virtual void UnuseSkill()
        {
            m_IsUnuse = true;
            m_SkillSystem.UnuseSkill(this, SeatID);
            var _WeaponManager = WeaponManager.Instance;
            if (_WeaponManager != null && _WeaponManager.GetSkillType(SkillType, SeatID))
            {
                _WeaponManager.SetUnuseSkill(SeatID, this);
            }

            // Stops the limit timer before Despawn, so a stale timer cannot end a reused instance
            // a second time.
            StopAllCoroutines();
            HideSign();
            Despawn();
        }

		public virtual void Destroy()
		{}
        #endregion
		/// <summary>
		/// Must run before UseSkill and ShowSign: UnuseSkill calls m_SkillSystem, and ShowSign
		/// reads m_GameSystem for another player's skill. It also hides any sign left visible from
		/// a previous pooled use.
		/// </summary>
		public virtual void Init(ESkillType Type, SkillSystem System, int Seat, float Limit, int Lv, bool IsMe)
        {
            SkillType = Type;
            SeatID = Seat;
            m_LimitTime = Limit;
            m_SkillLv = Lv;
            m_SkillSystem = System;
            m_IsPlayerSelf = IsMe;

            HideSign();
            m_GameSystem = Global.Instance.GameClient().getGameSystem();
        }

        #region Skill Declared Control
        /// <summary>
        /// 啟動宣告板
        /// </summary>
        /// <param name="SkillLangID">技能Title的文字</param>
        /// <param name="Type">技能宣告板特效的Prefab</param>
        /// <param name="AudioName">技能宣告板的Audio, 預設為空值, 並不會被使用, 若有需要再修正</param>
        /// <param name="NarrowDelay">技能宣告板開啟收合的秒數, 預設0.5秒, 若需要延遲直到錢數時間結束要傳入錢數時間</param>
        /// <param name="TotalWin">技能宣告板顯示贏得錢數, 預設-1, 若TotalWin > -1值才會顯示錢數, 若傳值 -1則只會顯示NewOre</param>
        /// <param name="TotalOdds">技能宣告板顯示倍率, 預設0</param>
        public void ShowDeclaredBoard(int SkillLangID, string Type, string AudioName = "", float NarrowDelay = .5f, double TotalWin = -1, int TotalOdds = 0, float ShowMoneyDelay = 0.0f, double Credits = 0)
        {
            if (ShowAwardsManager.Instance == null)
            {
                return;
            }

            var _SpecEvent = new SpecialDeclareEventArgs()
            {
                Seat = SeatID,
                LangID = SkillLangID,
                IsMainPlayer = m_IsPlayerSelf,
                NarrowDelay = NarrowDelay,
                TotalWin = TotalWin,
                TotalOdds = TotalOdds,
                PlayerCredits = Credits,
                EffectType = Type,
                AudioName = AudioName,
                ScrollingDelay = ShowMoneyDelay,
            };

            // 宣告版管理器上到對應的座位創Declaration並取得具體實現的物件
            ShowAwardsManager.Instance.ShowSpecialDeclare(_SpecEvent, (Obj) =>
            {
                // The board is known only once this callback runs, which is why the money, fish-ID
                // and hide methods check for null.
                m_DeclaredBoard = Obj.GetComponentInChildren<PlayerDeclaredBoard>();
            });
        }
        /// <summary>
        /// 技能宣告板開啟時顯示贏得錢的行為(會觸發捲錢動畫)
        /// </summary>
        /// <param name="Credits">玩家現在有多少錢</param>
        /// <param name="TotalWin">贏多少錢數</param>
        /// <param name="TotalOdds">贏多少倍數</param>
        public void ShowDeclaredMoney(double Credits, double TotalWin = -1, int TotalOdds = 0, float Delay = 0f)
        {
            if (m_DeclaredBoard != null)
            {
                // The first argument is 60% of the win. For example, TotalWin 1000 passes 600
                // together with 1000.
                m_DeclaredBoard.ShowMoneyText((TotalWin * 0.6f), TotalWin, TotalOdds, true, Delay);
            }
        }
        /// <summary>
        /// 設置宣告板最終顯示的金幣數
        /// </summary>
        /// <param name="TotalWin">贏多少錢數</param>
        /// <param name="TotalOdds">贏多少倍數</param>
        public void SetDeclaredFinalMoney(double TotalWin = -1, int TotalOdds = 0)
        {
            if (m_DeclaredBoard != null)
            {
                m_DeclaredBoard.SetDeclaredBoardFinalCoin(TotalWin, TotalOdds);
            }
        }

        public void AddFishIDToDeclared(int FishId)
        {
            if (m_DeclaredBoard != null)
            {
                m_DeclaredBoard.AddDieFishIDToList(FishId);
            }
        }
        /// <summary>
        /// 隱藏技能宣告板
        /// </summary>
        /// <param name="IsAnimation">使否開啟動畫, 動畫會關掉所有子物件, 會觸發縮小+透明化的動畫</param>
        public void HideDeclaredBoard(bool IsAnimation = false)
        {
            if (m_DeclaredBoard != null)
            {
                m_DeclaredBoard.Hide(IsAnimation);
            }
        }
        #endregion

        /// <summary>
        /// WaitForSeconds uses scaled game time, so a change to the time scale also moves the
        /// automatic end.
        /// </summary>
        protected IEnumerator WaitLimitTimeUp()
        {
            yield return new WaitForSeconds(m_LimitTime);
            UnuseSkill();
        }

        /// <summary>
        /// True only for the local player's own skill in a seat greater than 1.
        /// </summary>
        protected bool IsRowTopAndIsMe()
        {
            if (SeatID > 1 && m_IsPlayerSelf)
                return true;

            return false;
        }

        #region Skill Sign Control
        /// <summary>
        /// 區域技能則會有sign, 若情況需要播放特效, 同樣會出現sign, 由各技能判斷加入設置值來判斷是否需要播放
        /// </summary>
        public void ShowSign(int Position = 1, bool IsEarlyHide = true)
        {
            if (m_SkillSign == null)
                return;

            m_SkillSign.SetActive(true);

            //使用技能位置
            var _SkillPos = Vector3.zero;
            var _Rotation = Quaternion.Euler(Vector3.zero);

            _SkillPos = WeaponManager.Instance.GetWeaponParent(SeatID).transform.position;
            float _SatxVar = 14f;
            _SkillPos += new Vector3(0f, (SeatID > 1) ? _SatxVar : -_SatxVar, 0f);

            Vector3 _PlusPos = (SeatID <= 1) ? new Vector3(0, 200f) : new Vector3(0, -200f);//滑出高度
            if (!m_IsPlayerSelf)
            {
                int _MainPlayerSeat = m_GameSystem.getMainPlayerSeat();
                // Both halves of this test require the main player's seat to be greater than 1.
                // For another player's skill, the 180° turn therefore depends only on the main
                // player's seat, whatever SeatID is.
                if ((_MainPlayerSeat > 1 && SeatID <= 1) || (_MainPlayerSeat > 1 && SeatID > 1))
                {
                    _Rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                }

                m_SkillSign.transform.position = _SkillPos;
                m_SkillSign.transform.rotation = _Rotation;
            }
            else
            {
                // For the local player's own skill, the sign turns 180° exactly when its own seat
                // is greater than 1.
                if (SeatID > 1)
                {
                    _Rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                }

                m_SkillSign.transform.position = _SkillPos;
                m_SkillSign.transform.rotation = _Rotation;
            }
            
            // Without the title or light renderers, the sign stays shown in place with no
            // animation until HideSign.
            if (m_SkillSignTitle == null || m_SkillSignLight == null)
                return;

            //以DoTween的方式製作出一個出現seq
            if (IsEarlyHide)
            {
                // Timeline traced from the appends: slide from 0 to 0.5 s; title grows to 1.5× by
                // 0.7 s; title shrinks back to 1× by 1.0 s while the light widens to full by 1.2
                // s; light fades from 1.2 to 1.5 s; title waits 0.3 s and fades from 1.8 to 2.1 s.
                // OnComplete then hides the sign. When IsEarlyHide is false, none of this runs and
                // the sign stays until HideSign.
                Sequence _Plan = DOTween.Sequence();
                // The light starts with zero width, so the OutElastic X scale spreads it outward
                // from its middle.
                m_SkillSignLight.transform.localScale = new Vector3(0, 1, 1);

                _Plan.Append(m_SkillSign.transform.DOLocalMove(m_SkillSign.transform.localPosition + _PlusPos, 0.5f)
                    .SetEase(Ease.InCubic));
                _Plan.Append(m_SkillSignTitle.transform.DOScale(1.5f, 0.2f));
                _Plan.Append(m_SkillSignTitle.transform.DOScale(1, 0.3f)
                    .SetEase(Ease.OutElastic));
                _Plan.Join(m_SkillSignLight.transform.DOScaleX(1, 0.5f)
                    .SetEase(Ease.OutElastic));
                _Plan.Append(m_SkillSignLight.DOFade(0.0f, 0.3f));
                _Plan.Append(m_SkillSignTitle.DOFade(0.0f, 0.3f)
                    .SetDelay(0.3f));
                _Plan.OnComplete(() =>
                {
                    // Alphas go back to 1 because the fades leave both renderers transparent, and
                    // ShowSign does not reset them on the next show.
                    m_SkillSignLight.SetAlpha(1);
                    m_SkillSignTitle.SetAlpha(1);
                    HideSign();
                    _Plan.Kill();
                });
                _Plan.Play();
            }
        }

        /// <summary>
        /// Init and UnuseSkill both call this, so each pooled use starts and ends with the sign
        /// inactive.
        /// </summary>
        public void HideSign()
        {
            if (m_SkillSign == null)
                return;

            DOTween.Kill(m_SkillSign);
            m_SkillSign.SetActive(false);
        }
        #endregion

        #region Declared Wait Queue
        /// <summary>
        /// 若飛機真正延遲秒數, 重疊特別遠會超出預期的秒數, 有可能重疊幾秒, 導致處發awards event時會有差
        /// </summary>
        /// <param name="StayTime"></param>
        /// <returns></returns>
        protected float GetQueueStayTime(float StayTime)
        {
            // Walks the ascending wait list. A request more than 1.5 s before an entry is inserted
            // in front of it. A request within 1.5 s of an entry is pushed to that entry plus 1.5
            // s and then compared with the entries after it. Any other request is appended. With
            // [3.0], a request of 2.0 becomes 4.5 and is appended; a request of 1.0 is below 3.0 −
            // 1.5, so it is inserted first unchanged.
            int _InsertPos = -1;
            for (int i = 0; i < m_ShowArardsWaitList.Count; i++)
            {
                if (StayTime < m_ShowArardsWaitList[i] - MinWaitIntervalTime)
                {
                    _InsertPos = i;
                    break;
                }
                if (Mathf.Abs(StayTime - m_ShowArardsWaitList[i]) < MinWaitIntervalTime)
                {
                    StayTime = m_ShowArardsWaitList[i] + MinWaitIntervalTime;
                }
            }

            if (_InsertPos == -1)
            {
                m_ShowArardsWaitList.Add(StayTime);
            }
            else
            {
                m_ShowArardsWaitList.Insert(_InsertPos, StayTime);
            }

            // Callers get back the possibly later time to use as the real delay, and the stored
            // copy counts down in Update from that value.
            return StayTime;
        }
        #endregion

        /// <summary>
        /// 若在Skill有判斷是否可以取得魚的過程中, 或直接殺死, 可以拿到贏得的錢, 
        /// 若不用判斷其他特記情況, 無需覆寫此方法, 可直接拿到當前魚的Data中贏得的錢數,
        /// 若是有判斷其他情況, 需覆寫此方法代入錢數
        /// 但考慮有多種情況(改錢, 轉彈頭), 外加ShowAwardsTime和DelayAwardsTime計算方式(各有一套), 需看是否要拿, 再來判斷, 
        /// 為了與其他Behavior統一做法, 外加在特殊情況飛機到達前, 
        /// 該魚已經被其他技能炸掉(飛機已不在場景中), 這時取得錢數和DelayShowAwards時間會相異
        /// 現使用這種做法統一, 特殊情況再覆寫
        /// </summary>
        /// <param name="dieFish"></param>
        /// <param name="Wins"></param>
        /// <param name="Odds"></param>
        /// <param name="Wintype"></param>
        /// <param name="ShowAwardTime"></param>
        /// <param name="DelayTime"></param>
        /// <returns></returns>
        public ValriZo.DieFishData GetDieFishData(Fish2D dieFish, double Wins = -1, int Odds = -1, int Wintype = 0, float ShowAwardTime = 0f, float DelayTime = 0f)
        {
            // -1 means "not given" for Wins and Odds, and the fish's own FishWin and odds fill in.
            // For example, Odds -1 on a fish with odds 20 stores 20, while Odds 50 stores 50.
            var _NotKilledFishWinsData = new DieFishData();
            if (dieFish != null)
            {
                _NotKilledFishWinsData.Sid = dieFish.sid;
                _NotKilledFishWinsData.Pos = dieFish.transform.position;
                _NotKilledFishWinsData.Kind = (int)dieFish.kind;
                _NotKilledFishWinsData.Type = (int)dieFish.type;
                _NotKilledFishWinsData.SubType = (int)dieFish.SubType;
                _NotKilledFishWinsData.Odds = (Odds == -1) ? dieFish.odds : Odds;
                _NotKilledFishWinsData.Wins = (Wins == -1f) ? dieFish.FishWin : Wins;
                _NotKilledFishWinsData.WinType = Wintype;
                _NotKilledFishWinsData.ShowAwardsTime = ShowAwardTime;
                _NotKilledFishWinsData.DelayAwardsTime = DelayTime;
            }
            else
            {
                // With no fish, every identity field is zero and an ungiven win or odds becomes 0,
                // while the caller's win type and timings are still kept.
                _NotKilledFishWinsData.Sid = 0;
                _NotKilledFishWinsData.Pos = Vector3.zero;
                _NotKilledFishWinsData.Kind = 0;
                _NotKilledFishWinsData.Type = 0;
                _NotKilledFishWinsData.SubType = 0;
                _NotKilledFishWinsData.Odds = (Odds == -1) ? 0 : Odds;
                _NotKilledFishWinsData.Wins = (Wins == -1) ? 0 : Wins;
                _NotKilledFishWinsData.WinType = Wintype;
                _NotKilledFishWinsData.ShowAwardsTime = ShowAwardTime;
                _NotKilledFishWinsData.DelayAwardsTime = DelayTime;
            }
            

            return _NotKilledFishWinsData;
        }
    }
}

/*
 * Plays the Flash skill. UseSkill stores the flash fish, the struck fish and their odds, works out
 * a bet per odds point, and starts ShowLightning. That coroutine kills the flash fish and waits
 * until OnExplosionEnd or OnExplosionShowThunder sets m_IsExplosionLine. It then reports an award
 * for each struck fish, links each one to the flash fish with ball and line effects, and ends with
 * UnuseSkill. m_DieFishes and m_OddsList are read by the same index, so they must keep the same
 * length and order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySteer2D.Behaviors;
using ValriZo;

namespace OceanTreasure
{
    // [Flash]技能表演行為
    public class SkillFlash : SkillModel
    {
        /// <summary>
        /// Multiplier on the ball size in SetBall, so the ball ends up 20% larger than the fish's
        /// longest side.
        /// </summary>
        const float LIGHTING_SIZE = 1.2f;

        [SerializeField] private GameObject m_Ball;
        [SerializeField] private ThunderLine m_Line;
        [SerializeField] private GameObject m_Lightning;
        [SerializeField] private GameObject m_Explosion;

        private List<Fish2D> m_DieFishes;
        private List<int> m_OddsList;
        private Fish2D m_TargetLightFish;
        /// <summary>
        /// Gate for ShowLightning. It is reset to false before the explosion starts, and the
        /// coroutine polls it each frame until OnExplosionShowThunder sets it true.
        /// </summary>
        private bool m_IsExplosionLine = false;

        private int m_TotalOdds = 1;
        private int m_Bet = 1;
        private int m_TotalWin = 0;
        private float m_Duration = 1.8f;

        /// <summary>
        /// The lists are kept by reference, so UnuseSkill later clears the same list the caller
        /// passed in.
        /// </summary>
        public void UseSkill(Fish2D FlashFish, List<Fish2D> FishList, List<int> OddsList, int TotalOdds, int WinScore)
        {
            ShowDeclaredBoard(2, "SpecialDeclare_Flash", "21_flash_title");
            m_Lightning.SetActive(false);
            m_Explosion.SetActive(false);
            base.UseSkill();
            this.m_TotalWin = WinScore;
            this.m_TotalOdds = TotalOdds;
            // Integer division of win by total odds: 500 over 50 gives 10, and 505 over 50 also
            // gives 10. A total of 0 gives a bet of 0 instead of dividing by zero.
            m_Bet = m_TotalOdds == 0 ? 0 : this.m_TotalWin / m_TotalOdds;
            m_TargetLightFish = FlashFish;
            m_DieFishes = FishList;
            m_OddsList = OddsList;
            StartCoroutine(ShowLightning());
        }

        public override void UnuseSkill()
        {
            m_DieFishes.Clear();
            base.UnuseSkill();
        }

        private IEnumerator ShowLightning()
        {

            // Waits one frame before touching the fish.
            yield return null;
            // The flash fish is killed first, frozen, and added to the declared board.
            m_TargetLightFish.HitPostion(Vector3.zero);//Reset Kill motion
            m_TargetLightFish.Kill(SeatID, true, 0f, 5f);
            m_TargetLightFish.SetNewFrozenState(10);
            AddFishIDToDeclared(m_TargetLightFish.sid);

            if (m_Lightning)
            {
                m_Lightning.transform.position = m_TargetLightFish.transform.position;
                m_Lightning.SetActive(true);
            }

            if (AudioManager.Instance != null)
                AudioManager.Instance.PlayOneShot("22_flashline_main2", (m_IsPlayerSelf) ? 1f : 0.4f);

            yield return new WaitForSeconds(1f);

            // After one second the board shows the final total.
            SetDeclaredFinalMoney(m_TotalWin, m_TotalOdds);

            m_IsExplosionLine = false;
            m_Explosion.transform.position = m_TargetLightFish.transform.position;
            m_Explosion.SetActive(true);

            // Moves on only after OnExplosionEnd or OnExplosionShowThunder runs. If neither runs,
            // UnuseSkill is never reached.
            while (!m_IsExplosionLine)
                yield return null;

            if (AudioManager.Instance != null)
                AudioManager.Instance.PlayOneShot("22_flashline_main3", (m_IsPlayerSelf) ? 1f : 0.4f);
 

            // 通報閃電魚死亡
            int skillType = (int)SkillType;
            // The flash fish's award is its own odds times the bet, and -1 is passed as its odds
            // argument.
            ValriZo.DieFishData LightFishData = GetDieFishData(m_TargetLightFish, m_TargetLightFish.odds * m_Bet, -1, skillType);
            m_SkillSystem.SendShowFishAward(SeatID, LightFishData);

            // Index i addresses both lists. An entry is null where that fish was not found on the
            // client.
            for (int i = 0; i < m_DieFishes.Count; i++)
            {

                Fish2D _Fish = m_DieFishes[i];
                // A missing fish still pays: coins worth its odds times the bet drop at a fixed
                // screen point.
                if (_Fish == null)
                {
                    // 魚已不存在, 直接掉落賠率對應金幣
                    DropItemManager.Instance.DropCoins(50, m_Bet * m_OddsList[i], (int)SkillType, SeatID,
                        new Vector3(1200, 320, 0));
                }
                else
                {
                    AddFishIDToDeclared(_Fish.sid);
                    // _Fish is declared inside the loop, so each callback captures its own fish.
                    // Both effects are force-despawned after m_Duration (1.8 s).
                    SourceManager.Instance.SpawnEffect("Skill_FlashBall", (BallObj) =>
                    {
                        if (BallObj != null)
                        {
                            SetBall(_Fish, BallObj);
                            SourceManager.Instance.EffectForceDespawn(BallObj, m_Duration);
                        }
                    });

                    SourceManager.Instance.SpawnEffect("Skill_FlashLine", (LineObj) =>
                    {
                        LineObj.gameObject.name = "Skill_Flash_Line" + _Fish.sid;
                        LineObj.transform.position = m_TargetLightFish.transform.position;
                        SourceManager.Instance.EffectForceDespawn(LineObj, m_Duration);

                        ThunderLine Line = LineObj.GetComponent<ThunderLine>();
                        Line.PlayThunder(m_TargetLightFish.gameObject, _Fish.gameObject);
                    });


                    _Fish.HitPostion(Vector3.zero);//Reset Kill
                    float StayTime = 0;
                    // Only double and winnings fish get a stay time, taken from FishMaintainer and
                    // passed through GetQueueStayTime. Other fish die with 0.
                    if (FishRules.IsDoubleFish(_Fish.kind) || FishRules.IsWinningsFish(_Fish.kind))
                    {
                        StayTime = FishMaintainer.Instance.GetFishStayTime(false, FishRules.IsWinningsFish(_Fish.kind), m_OddsList[i]);
                        StayTime = GetQueueStayTime(StayTime);
                    }

                    // Wins is odds times bet, for example 30 * 10 = 300. A negative result is only
                    // logged, and the award is still sent.
                    DieFishData _Data = GetDieFishData(_Fish, m_OddsList[i] * m_Bet, m_OddsList[i], (int)SkillType, StayTime);
                    if (_Data.Wins < 0)
                    {
                        Debug.LogError("_Data.Wins < 0 ! , : " + _Data.Wins + ", " + _Data.Odds + ", " + m_Bet);
                    }

                    m_SkillSystem.SendShowFishAward(SeatID, _Data);
                    _Fish.Kill(SeatID, true, StayTime, 2f);
                }
            }

            yield return new WaitForSeconds(0.5f);
            if (AudioManager.Instance != null)
                AudioManager.Instance.PlayOneShot("23_flashcirc_main", (m_IsPlayerSelf) ? 1f : 0.4f);


            yield return new WaitForSeconds(m_SIGN_SHOW_TIME);
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayOneShot("24_flashend_main", (m_IsPlayerSelf) ? 1f : 0.4f);
                // The shared counter drops by one per Flash. The looping sound stops only when the
                // counter reaches zero or below.
                if (--AudioManager.Instance.m_FlashFishCount <= 0)
                    AudioManager.Instance.StopSound("22_flashline_main");
            }

            m_Lightning.SetActive(false);
            // Clears m_DieFishes, which is the list passed into UseSkill.
            UnuseSkill();
        }

        // SET Ball Effect
        private GameObject SetBall(Fish2D Fish, GameObject BallObj)
        {

            BallObj.transform.parent = Fish.transform;
            BallObj.gameObject.name = "Skill_Flash_Ball" + Fish.sid;
            BallObj.transform.localPosition = Vector3.zero;
            // The ball is reset to unit scale so that the renderer bounds read below reflect that
            // scale.
            BallObj.transform.localScale = Vector3.one; //先設原本大小 


            //算出目標得大小
            Renderer BallRender = BallObj.GetComponentInChildren<Renderer>();
            SpriteLayerHandler m_SpriteHandler = Fish.GetComponentInChildren<SpriteLayerHandler>();
            // A fish without a SpriteLayerHandler gets one added, so that its bounds can be
            // measured.
            if (m_SpriteHandler == null)
                m_SpriteHandler = Fish.gameObject.AddComponent<SpriteLayerHandler>();

            Bounds _FishBounds = m_SpriteHandler.GetBounds();
            float MaxFishSize = Mathf.Max(_FishBounds.size.x, _FishBounds.size.y);

            // Sizes the ball's width to the fish's longest side, divides by this object's x scale,
            // then applies LIGHTING_SIZE. A 3 by 2 fish with a 1.5-wide ball and own scale 1 gives
            // 3 / 1.5 / 1 * 1.2 = 2.4.
            float NeedScale = MaxFishSize / BallRender.bounds.size.x / transform.localScale.x;
            NeedScale *= LIGHTING_SIZE;

            BallObj.transform.localScale = new Vector3(NeedScale, NeedScale, 1);

            return BallObj;
        }

        // 閃電到球的爆炸效果結束
        public void OnExplosionEnd()
        {
            // Hides the explosion and releases the wait in ShowLightning.
            m_Explosion.SetActive(false);
            OnExplosionShowThunder();
        }

        // 球爆炸完成, 延遲撥放閃電
        public void OnExplosionShowThunder()
        {
            m_IsExplosionLine = true;
        }
    }
}

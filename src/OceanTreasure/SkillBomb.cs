/*
 * Plays a bomb skill centred on a crab fish. UseSkill starts the effects, readies the crab and
 * sets an explosion time m_StayTime seconds ahead. For the main player's own seat it also shows a
 * pulsing range ring and sends the fish in range through the bomb system just before that time.
 * The result comes back through OnReceiveRangeData, and Update shows the explosion only once both
 * the time has passed and that data has arrived. OnExplosionStart kills the listed fish and awards
 * their wins. OnExplosionEnd hides the effect and calls UnuseSkill, which reports the bomb
 * finished and releases the crab.
 */
using System;
using System.Collections.Generic;
using ValriZo;
using DG.Tweening;
using UnityEngine;
using UnitySteer2D.Behaviors;
using EntityLibrary;


namespace OceanTreasure
{
    public class SkillBomb : SkillModel
    {
        /// <summary>
        /// The crab the bomb belongs to; set to null once the explosion or UnuseSkill has dealt
        /// with it.
        /// </summary>
        private Fish2D m_BombCarb;

        [SerializeField]
        private GameObject m_ExplosionRoot;

        [SerializeField]
        private GameObject m_RangeRoot;

        [SerializeField]
        private GameObject m_Explosion;

        /// <summary>
        /// Seconds from UseSkill to the earliest moment the explosion may show.
        /// </summary>
        private float m_StayTime = 3.5f;
        /// <summary>
        /// Parallel to m_OddsList: m_OddsList[i] is the odds for m_DieFishes[i], and entries of
        /// m_DieFishes may be null.
        /// </summary>
        private List<Fish2D> m_DieFishes;
        private List<int> m_OddsList;

        [SerializeField]
        private SpriteRenderer m_RangeSprite;

        private int m_TotalWin = 0;
        private int m_TotalOdds = 1;
        /// <summary>
        /// A negative bet means OnReceiveRangeData derives it from total win and total odds.
        /// </summary>
        private int m_Bet = -1;
        private SkillBombObject m_BombSystem;
        private bool m_ExplodReady;
        /// <summary>
        /// Time at which the explosion is due; -1 means none is pending, and Update only acts on
        /// positive values.
        /// </summary>
        private float m_ExploedTime = -1;
        /// <summary>
        /// Set when the crab's GameObject was inactive at UseSkill; the crab is then not killed by
        /// this skill.
        /// </summary>
        private bool m_CarbAppear = false;

        public void UseSkill(Fish2D Crab, SkillBombObject BombSystem)
        {
            m_BombSystem = BombSystem;
            m_CarbAppear = false;
            // Decides which bomb sound plays and whether the range ring is shown and the range
            // query sent; only the main player's seat does the latter two.
            bool m_IsOtherPlayer = SeatID != ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
            m_BombCarb = Crab;

            ShowDeclaredBoard(5, "SpecialDeclare_Bomb", "17_bomba_title");
            SourceManager.Instance.SpawnEffect("burst_coin_small", m_BombCarb.gameObject.transform.position, transform.rotation, (obj) =>
            {
                GameObject sfx = obj;
                SourceManager.Instance.EffectDespawn(sfx, 2f);

                Vector3 ShakeStrength = new Vector3(15, 15, 0);
                Camera.main.DOShakePosition(0.4f, ShakeStrength, 22, 90, false).SetEase(Ease.InOutQuart).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY);
            });

            // Checked before ReadyToBlowUp, which may change the crab's state.
            if (m_BombCarb.gameObject.activeSelf == false)
            {
                m_CarbAppear = true;
            }
            m_BombCarb.ReadyToBlowUp();
            if (!m_IsOtherPlayer)
            {
                AudioManager.Instance.PlaySound("18_bomba_main");
            }
            else
            {
                AudioManager.Instance.PlaySound("18_bomba_main_other", false, 0.8f);
            }
           // Used at Time.time 10.0, the explosion cannot show before 13.5.
           m_ExploedTime = Time.time + m_StayTime;
           base.UseSkill();
           
           m_BombSystem.OnBombUsed(this);
           // The ring sprite is sized to the crab range from the parameter table.
           FitRangeSprite(TableManager.GetParameterData().BombCrabRange);

            // Both stay hidden until the delayed calls below and Update turn them on.
            m_Explosion.SetActive(false);
            m_RangeRoot.SetActive(false);
            
            DOVirtual.DelayedCall(1.5f, () =>
            {
				// The explosion root is placed on the crab 1.5 seconds in, after the crab may have
				// moved.
				m_ExplosionRoot.transform.position = m_BombCarb.transform.position;

                if (!m_IsOtherPlayer)
                {
                    m_RangeRoot.SetActive(true);
                    m_RangeRoot.transform.localScale = new Vector3(0.9f, 0.9f);
                    // Pulses endlessly between 0.9 and 1.0 scale; the GameObject itself is the
                    // tween id, so OnExplosionStart can kill it with DOTween.Kill(m_RangeRoot).
                    m_RangeRoot.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetId(m_RangeRoot);
                }
            }, true);

            if (m_IsOtherPlayer == false)
            {
                // The query goes out 3.3 seconds in, 0.2 seconds before the due time. If the reply
                // comes later, Update keeps waiting because m_ExploedTime stays positive until the
                // explosion shows.
                float delayTime = m_StayTime - 0.2f;
                DOVirtual.DelayedCall(delayTime, () =>
                {
                    List<int> OtherFishes = FishMaintainer.Instance.GetRangeAttackableID(m_BombCarb.transform.position, TableManager.GetParameterData().BombCrabRange, 20, true);
                    m_BombSystem.SendBombRangeFishes(OtherFishes);
                }, true);
            }
        }

        protected override void Update()
        {
            base.Update();
            // Resetting m_ExploedTime to -1 makes the explosion show only once.
            if (m_ExploedTime > 0 && m_ExploedTime < Time.time && m_ExplodReady)
            {
                m_ExploedTime = -1;
                ShowExplode();
            }
        }

        public void OnReceiveRangeData(List<Fish2D> FishList, List<int> OddsList, int TotalOdds, int WinScore, int Bet = -1)
        {
            m_DieFishes = FishList;
            m_OddsList = OddsList;
            m_TotalWin = WinScore;
            m_TotalOdds = TotalOdds;
            m_Bet = Bet;
            // With WinScore 5000 and TotalOdds 50 and no bet given, the bet becomes 5000 / 50 =
            // 100.
            if (m_Bet < 0)
            {
                m_Bet = m_TotalWin / m_TotalOdds;
            }

            m_ExplodReady = true;
        }

        public override void UnuseSkill()
        {
            m_ExploedTime = -1;
			m_BombSystem.OnBombFinished(this);

            if (m_DieFishes != null)
            {
                // The list stored here is the one the caller passed in, so clearing it also
                // empties the caller's list.
                m_DieFishes.Clear();
            }

            if (m_ExplodReady == false)
            {
                // Logged when the skill ends without range data having arrived.
                Debug.LogError(GetType().Name + " None Receive Range Data FishID:" + m_BombCarb.sid);
            }

            if (m_BombCarb != null)
            {
                if (m_CarbAppear == false)
                {
                    m_BombCarb.KillImmediately();
                }
                m_BombCarb = null;
            }

            base.UnuseSkill();
			
        }

        private void ShowExplode()
        {
            // Without an explosion object the end step runs at once, so the skill still reaches
            // UnuseSkill.
            if (m_Explosion == null)
            {
                Debug.LogError("ShowExplode m_Explosion is null !");
                OnExplosionEnd();
                return;
            }
            m_Explosion.SetActive(true);
        }

        public void OnExplosionStart()
        {
            if (m_IsPlayerSelf)
            {
                AudioManager.Instance.StopSound("18_bomba_main");
                AudioManager.Instance.PlayOneShot("19_bomba_main", 2f);
            }
            else
            {
                AudioManager.Instance.StopSound("18_bomba_main_other");
                AudioManager.Instance.PlayOneShot("19_bomba_main_other", 1.6f);
            }

            DOTween.Kill(m_RangeRoot);
            m_RangeSprite.gameObject.SetActive(false);

			if (m_BombCarb != null)
            {
                if (m_CarbAppear == false)
                {
                    m_BombCarb.KillImmediately();
                }
                m_BombCarb = null;
            }

            // Each listed fish is killed with its own award, and the declared board gets the total
            // afterwards.
            for (int i = 0; i < m_DieFishes.Count; ++i)
            {
                Fish2D _fish = m_DieFishes[i];
                if (_fish == null)
                {
                    // A null entry still pays its odds times the bet as dropped coins from a fixed
                    // screen position.
                    DropItemManager.Instance.DropCoins(50, m_Bet * m_OddsList[i],(int)SkillType, SeatID, new Vector3(1200, 320), -1, -1, 0, 1.5f);
                    continue;
                }

                AddFishIDToDeclared(_fish.sid);
                m_SkillSystem.CreateDieFishBurneffect(_fish);

                float delayTime = 0;
                // Double and winnings fish get a stay delay from FishMaintainer, passed through
                // the queue; other fish die with no delay.
                if (FishRules.IsDoubleFish(m_DieFishes[i].kind) || FishRules.IsWinningsFish(m_DieFishes[i].kind))
                {
                    delayTime = FishMaintainer.Instance.GetFishStayTime(false, FishRules.IsWinningsFish(m_DieFishes[i].kind), m_OddsList[i]);
                    delayTime = GetQueueStayTime(delayTime);
                }

                // The fish's win is its odds times the bet, e.g. odds 30 and bet 100 give 3000.
                ValriZo.DieFishData _Data = GetDieFishData(_fish, m_OddsList[i] * m_Bet, m_OddsList[i], (int)SkillType, delayTime);
                if (_Data.Wins < 0)
                {
                    Debug.LogError("_Data.Wins < 0 ! , : " + _Data.Wins + ", " + _Data.Odds + ", " + m_Bet);
                }
                m_SkillSystem.SendShowFishAward(SeatID, _Data);

                _fish.Kill(SeatID, true, delayTime, 3f);
            }

			// The declared board ends on the totals from the server reply, not on a sum of the
			// per-fish wins.
			SetDeclaredFinalMoney(m_TotalWin, m_TotalOdds);
        }

        public void OnExplosionEnd()
        {
            m_Explosion.SetActive(false);
            UnuseSkill();
        }

        private void FitRangeSprite(float Range)
        {
            // Ranges below 1, or a missing sprite, leave the sprite's scale as it is.
            if (m_RangeSprite == null || Range < 1)
            {
                return;
            }

            float Size = Range * 2;
            // Scale is reset to 1 first so bounds gives the unscaled width; with range 150 and a
            // 100-unit-wide sprite the scale becomes 300 / 100 = 3.
            m_RangeSprite.transform.localScale = Vector3.one;
            float scale = Size / m_RangeSprite.bounds.size.x;
            m_RangeSprite.transform.localScale = new Vector3(scale, scale, 1);
        }

        /// <summary>
        /// Returns false once the crab has been released, so a bomb stops matching fish IDs after
        /// its explosion or cleanup.
        /// </summary>
        public bool IsTarget(int FishID)
        {
            if (m_BombCarb == null)
            {
                return false;
            }
            return m_BombCarb.sid == FishID;
        }

        /// <summary>
        /// True if any fish to die is a double or winnings kind, the same kinds that get a stay
        /// delay in OnExplosionStart.
        /// </summary>
        private bool DieFishHasPullBackFish()
        {
            for (int i = 0; i < m_DieFishes.Count; ++i)
            {
                if (FishRules.IsDoubleFish(m_DieFishes[i].kind) || FishRules.IsWinningsFish(m_DieFishes[i].kind))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

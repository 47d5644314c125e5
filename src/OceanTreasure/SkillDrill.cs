/*
 * Runs one seat's drill skill from start to payout. UseSkill starts an existence timer, then plays
 * a tween that carries the drill from the crab to a spot beside the seat's gun. The tween ends by
 * swapping the seat's gun to the drill weapon. Once that weapon is loaded, the shot is armed after
 * a short delay. The local player then has a limited time to fire before the shot goes off by
 * itself; other seats' shots arrive through SetOtherShoot. Hits and the final explosion are scored
 * through SetDrillScore and SetDrillScoreWithExplosion, and Destroy unhooks events and restores
 * the normal weapon.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    public class SkillDrill : SkillModel
    {

        /// <summary>
        /// Upper bound of the wait in DoWaitPlayerShoot, counted in whole one-second steps.
        /// </summary>
        private const float m_MAX_WAIT_PLAYER_TIME = 30f;
        /// <summary>
        /// Default existence limit given to the timer by UseSkill; SetExistTimer can replace it.
        /// </summary>
        private const float m_TOTAL_EXIST_TIME = 60f;

        [SerializeField] private GameObject m_DrillObject;

        //資料
        private int m_DrillWeaponID = 54001;
        /// <summary>
        /// Set from UseSkill and passed to SetBulletLifeTime once the drill gun is ready.
        /// </summary>
        private float m_LiveTime = 10f;
        private double m_TotalWin;
        private Vector3 m_TargetPosition = Vector3.zero;
        private Vector3 m_OriginScale = Vector3.zero;
        /// <summary>
        /// Fire point of the player's regular weapon, captured in OnWeaponChangeFinished and
        /// restored through ForceSetShootPos when the normal gun comes back.
        /// </summary>
        private Vector2 m_OriginShootPos = Vector2.zero;
        /// <summary>
        /// Arms the single shot: set 0.3 s after the gun loads, or at once by SetOtherShoot, and
        /// cleared by ShotHandler so the shot is handled once.
        /// </summary>
        private bool m_IsReadyToShot;
        /// <summary>
        /// When set, DoPlaySpecialAward waits 2 s longer before ending the skill.
        /// </summary>
        private bool m_IsExplosionDeads;
        /// <summary>
        /// Stops PlayerShoot from firing twice and ends the DoWaitPlayerShoot loop.
        /// </summary>
        private bool m_IsPlayerShooting;
        private Timer m_Timer;
        /// <summary>
        /// Once an explosion result has arrived, the existence timeout no longer ends the skill, so
        /// the payout sequence can finish.
        /// </summary>
        private bool m_ReceiveExplosion;
        private float m_TotalExistTimer;

        //動畫
        private Sequence m_Seq;

        //砲台
        private GameObject m_DrillGun;
        private GameObject m_DrillCountDownObj;

        //區域變數
        private WeaponManager m_WeaponManager;
        private PlayerUIManager m_PlayerUI;
        private SkillDrillObject m_Object;

        /// <summary>
        /// Ends the skill when the existence limit passes without an explosion result. Clearing
        /// m_Timer first makes the early return above skip every later frame, so the teardown runs
        /// once.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (m_Timer == null) return;

            if (m_Timer.IsAbove(m_TotalExistTimer, true)) 
            {
                if (!m_ReceiveExplosion)
                {
                    m_Timer = null;
                    HideDeclaredBoard(false);
                    UnuseSkill();
                }
            }
        }

        /// <summary>
        /// Works only while a timer exists, between UseSkill and UnuseSkill. It restarts the count
        /// from zero with the new limit; at any other time the call has no effect.
        /// </summary>
        public void SetExistTimer(float ExistTime)
        {
            if (m_Timer != null)
            {
                m_Timer.Reset();
                m_TotalExistTimer = ExistTime;
            }
        }

        public void SetReceiveExplosion(bool received)
        {
            m_ReceiveExplosion = received;
        }

        public void SetObject(SkillDrillObject Obj)
        {
            m_Object = Obj;
        }

        /// <summary>
        /// Resets all per-use state before anything else, so a reused component does not carry a
        /// previous total, explosion flag or limit.
        /// </summary>
        public void UseSkill(Vector3 CrabPos, float LiveTime)
        {
            base.UseSkill();

            m_Timer = new Timer();
            m_Timer.Reset();
            m_TotalExistTimer = m_TOTAL_EXIST_TIME;
            m_ReceiveExplosion = false;
            m_LiveTime = LiveTime;
            m_TotalWin = 0;
            m_IsExplosionDeads = false;

            //初始
            m_WeaponManager = WeaponManager.Instance;
            m_PlayerUI = PlayerUIManager.Instance;
            // Subscribes before the weapon swap so a gun that finishes loading later still reaches
            // OnWeaponChangeFinished. Destroy removes this handler.
            m_WeaponManager.m_WeaponUIManager[SeatID].FinishLoadGunAction += OnWeaponChangeFinished;
            if (m_IsPlayerSelf)
            {
                // Locks the local player's UI clicks and bet changes for the whole skill; they are
                // released in Destroy and in the delayed call of ChangePlayerWeaponToDefault.
                m_SkillSystem.SetLockUIClick();
                m_PlayerUI.GetPlayerUICtrl(SeatID).IsLockChangeBet = true;
            }

            //顯示
            ShowDeclaredBoard(4, "SpecialDeclare_Drill", "drill_title", 0.5f, -1, 0, 0f, 0);
            m_IsReadyToShot = false;

            //位置調整
            m_TargetPosition = m_WeaponManager.GetWeaponParent(SeatID).transform.position + transform.TransformPoint(new Vector3(0, (SeatID >= 2) ? -100 : 100, 0));
            m_OriginScale = m_DrillObject.transform.localScale;
            //這兩個是用來調整動畫的
            Vector3 _OriginDrillPoint = m_DrillObject.transform.position;
            // The scaled position is used as the punch vector for DOPunchPosition, not as a place
            // to move to.
            _OriginDrillPoint.y *= 1.2f;
            m_DrillObject.transform.position = CrabPos;

            //方向處理
            if (SeatID >= 2) m_DrillObject.transform.localRotation = Quaternion.Euler(0, 0, 180);

            // Kept hidden until the first 0.5 s interval of the sequence has passed.
            m_DrillObject.SetActive(false);

            //進場動畫
            m_Seq = DOTween.Sequence();
            //delay
            m_Seq.AppendInterval(0.5f);
            //Show Object
            m_Seq.AppendCallback(() => 
            {
                m_DrillObject.SetActive(true);
            });
            //Point Drill
            m_Seq.Append(m_DrillObject.transform.DOPunchPosition(_OriginDrillPoint, 1, 5, 0));
            //Drill Move
            m_Seq.Append(m_DrillObject.transform.DOMove(m_TargetPosition, 1));
            // Joined steps run alongside the 1 s move: the scale goes up to 4 over 0.5 s, and the
            // next step shrinks it back over 0.3 s after a 0.7 s delay, so both end together at
            // 1.0 s.
            m_Seq.Join(m_DrillObject.transform.DOScale(4, 0.5f));
            //Drill Go to shooting position
            m_Seq.Join(m_DrillObject.transform.DOScale(m_OriginScale, 0.3f).SetDelay(0.7f));

            //Change Weapon
            m_Seq.AppendCallback(ChangeDrillWeapon);
        }

        public override void UnuseSkill()
        {
            // Clearing the timer stops Update from calling UnuseSkill a second time.
            m_Timer = null;
            base.UnuseSkill();
        }

        public override void Destroy()
        {

            // m_WeaponManager is set only in UseSkill, so a drill destroyed before use skips the
            // weapon cleanup.
            if (m_WeaponManager != null)
            {
                m_WeaponManager.ShootCallbackEvent -= ShotHandler;
                if (m_WeaponManager.m_WeaponUIManager[SeatID] != null)
                {
                    m_WeaponManager.m_WeaponUIManager[SeatID].FinishLoadGunAction -= OnWeaponChangeFinished;
                }
                m_WeaponManager.SetBulletLifeTime(0);
                ChangePlayerWeaponToDefault();
            }
            if (m_IsPlayerSelf)
            {
                m_SkillSystem.SetUnLockUIClick();
                if (m_DrillCountDownObj != null)
                {
                    GameObject.Destroy(m_DrillCountDownObj);
                    m_DrillCountDownObj = null;
                }
            }
            base.Destroy();
        }

        /// <summary>
        /// Puts back the player's stored weapon, straightens the gun and clears the bullet life.
        /// For the local player, turning, firing, auto-shoot, feature and bet locks are restored
        /// after a 0.5 s delay, along with the saved fire point.
        /// </summary>
        private void ChangePlayerWeaponToDefault()
        {
            ValriZo.Player _Player =  m_GameSystem.getPlayer(SeatID);
            if (_Player != null)
            {
                int _W = _Player.weapon;
                m_WeaponManager.ChangeWeaponUI(SeatID, _W, false, true, false);
                m_WeaponManager.SetWeaponTurn(0, SeatID);
                m_WeaponManager.SetBulletLifeTime(0);

                if (m_IsPlayerSelf)
                {
                    m_WeaponManager.m_bCanTurnWeapon = false;
                    DOVirtual.DelayedCall(0.5f, () => 
                    {
                        m_WeaponManager.m_bCanTurnWeapon = true;
                        m_PlayerUI.BlockUserFeaturesFunc(false);
                        m_WeaponManager.RentWeaponManager(false);
                        m_WeaponManager.m_bPauseAutoShoot = false;
                        m_WeaponManager.m_bEnableFire = true;
                        if (m_PlayerUI != null)
                        {
                            m_PlayerUI.GetPlayerUICtrl(SeatID).IsLockChangeBet = false;
                        }
                        m_WeaponManager.ForceSetShootPos(m_OriginShootPos, SeatID);
                    }, true);
                }
            }
        }

        /// <summary>
        /// Ends any Lock or Laser skill on this seat before swapping guns. For the local player, it
        /// also blocks manual and auto firing until the drill shot is ready.
        /// </summary>
        private void ChangeDrillWeapon()
        {
            m_SkillSystem.StopSkill(ESkillType.Lock, SeatID);
            m_SkillSystem.StopSkill(ESkillType.Laser, SeatID);
            m_DrillObject.SetActive(false);
            if (m_IsPlayerSelf)
            {
                //鎖定自動射擊
                m_WeaponManager.RentWeaponManager(true);

                m_WeaponManager.m_bPauseAutoShoot = true;
                m_PlayerUI.BlockUserFeaturesFunc(true);
                m_WeaponManager.m_bEnableFire = false;
            }

            if (m_IsPlayerSelf)
            {
                AudioManager.Instance.PlayOneShot("drill_addgun", 1);
            }
            else
            {
                AudioManager.Instance.PlayOneShot("drill_addgun_other", 0.5f);
            }
            m_DrillGun = m_WeaponManager.ChangeWeaponUI(SeatID, m_DrillWeaponID, false, false, false);

            //還在就代表沒有Load過,沒有load過就要多等一下
            if (m_DrillGun != null)
            {
                OnWeaponChangeFinished(m_DrillWeaponID);
            }
        }

        /// <summary>
        /// Ignores loads of other guns. It enables the gun's race effect only on the local player's
        /// seat and turns the gun toward the regular weapon's fire point. After 0.3 s it arms the
        /// shot; for the local player it also hooks ShotHandler and starts the 30 s wait.
        /// </summary>
        private void OnWeaponChangeFinished(int GunID)
        {
            if (m_DrillWeaponID != GunID) return;

            m_DrillGun = m_WeaponManager.GetGunObject(m_DrillWeaponID, SeatID);
            GunManager _Race = m_DrillGun.GetComponent<GunManager>();

            if (_Race != null)
            {
                if (SeatID != m_GameSystem.getMainPlayerSeat())
                {
                    _Race.SetRaceActive(false);
                }
                else 
                {
                    _Race.SetRaceActive(true);
                }
            }

            ValriZo.Player _Player = m_GameSystem.getPlayer(SeatID);
            if (_Player != null)
            {
                m_OriginShootPos = m_WeaponManager.m_WeaponUIManager[SeatID].GetBulletFirePos(_Player.weapon).transform.position;
                m_WeaponManager.SetWeaponTurn(m_OriginShootPos, SeatID);
            }
            m_WeaponManager.SetBulletLifeTime(m_LiveTime);

            if (m_IsPlayerSelf)
            {
                m_PlayerUI.GetPlayerUICtrl(m_GameSystem.getMainPlayerSeat()).SetSpecialWeapon(this);
            }

            float DelayTime = 0.3f;
            DOVirtual.DelayedCall(DelayTime, () => 
            {
                m_IsReadyToShot = true;
                if (m_IsPlayerSelf)
                {
                    AudioManager.Instance.PlaySound("drill_ready", true, 1f);
                }
                else
                {
                    AudioManager.Instance.PlaySound("drill_ready_other", true, 0.5f);
                }
                if (m_IsPlayerSelf)
                {
                    SystemMsgManager.Instance.UpdateSystemMsg("SYS_MOUSE_PRESS", ESystemMsgType.SkillShootMsg);
                    m_IsPlayerShooting = false;
                    m_WeaponManager.ShootCallbackEvent += ShotHandler;
                    StartCoroutine(DoWaitPlayerShoot());
                }
            }, true);
        }

        public void SetOtherShoot(Vector3 ShootPos, int Seat)
        {   
            // A remote shot can arrive before the intro ends. In that case the tween is killed and
            // the drill is snapped to its end position and scale. The gun is loaded now if it was
            // not, after unhooking the load event so the finish step does not run later. The shot
            // is armed at once.
            if (!m_IsReadyToShot)
            {
                if (m_Seq != null) m_Seq.Kill();
                m_DrillObject.transform.position = m_TargetPosition;
                m_DrillObject.transform.localScale = m_OriginScale;
                if (m_DrillGun == null)
                {
                    m_SkillSystem.StopSkill(ESkillType.Lock, SeatID);
                    m_SkillSystem.StopSkill(ESkillType.Laser, SeatID);
                    m_DrillObject.SetActive(false);
                    m_WeaponManager.m_WeaponUIManager[SeatID].FinishLoadGunAction -= OnWeaponChangeFinished;
                    m_DrillGun = m_WeaponManager.ChangeWeaponUI(SeatID, m_DrillWeaponID, false, false, false);
                }
                m_DrillGun = m_WeaponManager.GetGunObject(m_DrillWeaponID, SeatID);

                m_WeaponManager.SetBulletLifeTime(m_LiveTime);
                m_IsReadyToShot = true;
            }
            StartCoroutine(DoWaitOtherShoot(ShootPos, Seat));
        }

        //其他玩家射擊
        IEnumerator DoWaitOtherShoot(Vector3 ShootPos, int Seat)
        {
            while (!m_IsReadyToShot)
            {
                yield return null;
            }
            m_WeaponManager.VisualEffects(Seat, string.Empty, m_DrillWeaponID, m_DrillWeaponID, ShootPos);
            ShotHandler(Seat, m_DrillWeaponID, m_DrillWeaponID, string.Empty);
        }

        //玩家射擊
        IEnumerator DoWaitPlayerShoot()
        {
            float _Time = m_MAX_WAIT_PLAYER_TIME;
            while (_Time > 0 && !m_IsPlayerShooting)
            {
                if (m_IsPlayerShooting) break;
                yield return new WaitForSeconds(1);
                --_Time;
            }
            if (!m_IsPlayerShooting)
            {
                InputController.Instance.MouseLeftBtnUp -= PlayerShoot;
                PlayerShoot();
            }
        }

        /// <summary>
        /// Fires once, only when armed. It clears the shoot prompt and button, then sends the drill
        /// gun's fire point through m_Object, so SetObject must have been called. It also turns the
        /// gun and plays the effect locally.
        /// </summary>
        public void PlayerShoot()
        {
            if (!m_IsReadyToShot) return;
            if (m_IsPlayerShooting) return;
            m_IsPlayerShooting = true;
            if (SystemMsgManager.Instance.GetMsgType() == ESystemMsgType.SkillShootMsg)
            { 
                SystemMsgManager.Instance.OnShowTimeOut(0);
            }
            InputController.Instance.MouseLeftBtnUp -= PlayerShoot;
            m_PlayerUI.GetPlayerUICtrl(m_GameSystem.getMainPlayerSeat()).CloseSpecialWeaponShootBtn();            
            Vector3 _Point = m_WeaponManager.m_WeaponUIManager[SeatID].GetBulletFirePos(m_DrillWeaponID).transform.position;
            m_Object.SendShoot(SeatID, _Point.x, _Point.y);

            m_WeaponManager.SetWeaponTurn(_Point, SeatID);
            m_WeaponManager.VisualEffects(SeatID, string.Empty, m_DrillWeaponID, m_DrillWeaponID, _Point);
        }

        //射擊
        private void ShotHandler(int iSeatID, int iGunType, int iBulletType, string strBullletID)
        {
            if (iSeatID != SeatID) return;
            if (m_IsReadyToShot == false) return;

            m_WeaponManager.ShootCallbackEvent -= ShotHandler;
            m_IsReadyToShot = false;
            if (m_IsPlayerSelf)
            {
                AudioManager.Instance.StopSound("drill_ready");
                AudioManager.Instance.PlayOneShot("drill_shoot", 1f);
            }
            else 
            {
                AudioManager.Instance.StopSound("drill_ready_other");
                AudioManager.Instance.PlayOneShot("drill_shoot_other", 0.5f);
            }
            if (m_DrillGun == null)
            {
                m_DrillGun = m_WeaponManager.GetGunObject(m_DrillWeaponID, SeatID);
            }
            m_DrillGun.SetActive(false);
            if (m_IsPlayerSelf)
            {
                m_WeaponManager.m_bEnableFire = false;
            }
        }

        public void SetDrillScore(Fish2D Fish, double Win, int Odds, float DelayTime = 0)
        {
            // Only double or winnings fish get a stay time, queued after earlier ones through
            // GetQueueStayTime. Other fish die with a stay time of 0.
            float _StayTime = 0;
            if (FishRules.IsDoubleFish(Fish.kind) || FishRules.IsWinningsFish(Fish.kind))
            {
                _StayTime = FishMaintainer.Instance.GetFishStayTime(false, FishRules.IsWinningsFish(Fish.kind), Odds);
                _StayTime = GetQueueStayTime(_StayTime);
            }

            AddFishIDToDeclared(Fish.sid);
            m_SkillSystem.CreateDieFishBurneffect(Fish);
            //設定
            ValriZo.DieFishData _DieFishData = GetDieFishData(Fish, Win, Odds, (int)SkillType, _StayTime, 0);
            // Shows the award for this seat tagged as a drill hit. The fish is killed afterwards
            // with the same stay time.
            m_SkillSystem.SendShowFishAward(SeatID, _DieFishData, false, ValriZo.CreditType.skDrillHit);

            //魚
            Fish.Kill(SeatID, true, _StayTime, 3);
        }

        public void SetExplosionGetDeadFishes()
        {
            m_IsExplosionDeads = true;
        }


        /// <summary>
        /// Stores the combined win, writes it with the odds to the declared board, then starts the
        /// timed ending.
        /// </summary>
        public void SetDrillScoreWithExplosion(double Credits, double Wins, int Odds, int ExplosionWin)
        {
            m_TotalWin = Wins;

            SetDeclaredFinalMoney(m_TotalWin, Odds);

            StartCoroutine(DoPlaySpecialAward(Odds, Credits, ExplosionWin));
        }

        /// <summary>
        /// Waits 1.25 s, or 3.25 s when the explosion killed fish, so the award animation can play
        /// before the skill ends.
        /// </summary>
        IEnumerator DoPlaySpecialAward(int Odds, double Credits, int ExplosionWin)
        {
            if (m_IsExplosionDeads)
            {
                yield return new WaitForSeconds(2);
            }

            yield return new WaitForSeconds(1.25f);

            //等動畫播放完畢改版
            UnuseSkill();
        }
    }
}

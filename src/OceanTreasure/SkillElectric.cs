namespace OceanTreasure {
    using ValriZo;
    using DG.Tweening;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnitySteer2D.Behaviors;

    public class SkillElectric : SkillModel
    {
        private const float m_MAX_WAIT_PLAYER_TIME = 30f;

        private const float m_FISH_DEAD_TIME = 3f;

        private const float m_TOTAL_EXIST_TIME = 60f;

        private const float m_SHOOTED_EXIST_TIME = 20f;

        /// <summary>
        /// Weapon index of the electric gun, passed to ChangeWeaponUI and GetGunObject and matched
        /// against load events in OnFinishChangeWeapon.
        /// </summary>
        private int m_GunID = 55001;

        /// <summary>
        /// Lifetime checked in Update. UseSkill sets it to 60 seconds; ShootEnd cuts it to 20 and
        /// restarts the timer, so after the shot animation ends the skill lingers at most 20 more
        /// seconds.
        /// </summary>
        private float m_ExistTime = 60f;

        /// <summary>
        /// Scene object used only for the fly-in animation; it is hidden again before the real gun
        /// is shown.
        /// </summary>
        [SerializeField]
        private GameObject m_FakeElectricGun;

        private GameObject m_ElectricGun;

        /// <summary>
        /// Fire position of the player's normal weapon, captured in OnFinishChangeWeapon and
        /// restored through ForceSetShootPos when the weapon reverts.
        /// </summary>
        private Vector2 m_OriginShootPos = Vector2.zero;

        private GameObject m_ElectrCountDownObj;

        private AnimationEvents m_AnimationEvent;

        private BulletElectric m_Bullet;

        private BulletElectricContainer m_BulletContainer;

        private SkillElectricObject m_ElectricObject;

        private WeaponManager m_WeaponManager;

        private PlayerUIManager m_PlayerUI;

        private Sequence m_Seq;

        private Coroutine m_DelayFishDead;

        private int m_BasicGunIndex;

        /// <summary>
        /// Set by PlayerShoot so a second click or the timeout cannot fire twice.
        /// </summary>
        private bool m_IsPlayerShooting;

        /// <summary>
        /// Set by ShootEnd; together with m_IsShowDeadFishesInfo it gates CheckUnuseSkill.
        /// </summary>
        private bool m_IsEffectFinished;

        private bool m_IsShowDeadFishesInfo;

        /// <summary>
        /// Null means no countdown is running; Update only checks the lifetime while it is set.
        /// </summary>
        private Timer m_Timer;

        protected override void Update()
        {
            base.Update();
            // The timer is cleared before UnuseSkill so this branch runs once per countdown.
            if (this.m_Timer != null && this.m_Timer.IsAbove(this.m_ExistTime, true))
            {
                this.m_Timer = null;
                this.HideDeclaredBoard(false);
                this.UnuseSkill();
            }
        }

        public void SetObject(SkillElectricObject Obj)
        {
            this.m_ElectricObject = Obj;
        }

        public override void UnuseSkill()
        {
            this.m_Timer = null;
            base.UnuseSkill();
        }

        public override void Destroy()
        {
            if (this.m_AnimationEvent != null)
            {
                // This also removes the ShootEnd listener added in OnFinishChangeWeapon.
                this.m_AnimationEvent.AnimationEnd.RemoveAllListeners();
            }
            if (InputController.Instance != null)
            {
                InputController.Instance.MouseLeftBtnUp -= new Action(this.PlayerShoot);
            }
            if (this.m_DelayFishDead != null)
            {
                base.StopCoroutine(this.m_DelayFishDead);
            }
            if (this.m_WeaponManager == null)
            {
                UnityEngine.Debug.LogError("WeaponManager.Instance NULL");
            }
            else
            {
                // Unsubscribes in case the gun never finished loading and OnFinishChangeWeapon
                // never removed itself.
                if (this.m_WeaponManager.m_WeaponUIManager[base.SeatID] != null)
                {
                    this.m_WeaponManager.m_WeaponUIManager[base.SeatID].FinishLoadGunAction -= new Action<int>(this.OnFinishChangeWeapon);
                }
                if (this.m_ElectricGun == null)
                {
                    this.m_ElectricGun = WeaponManager.Instance.m_WeaponUIManager[base.SeatID].GetGunObject(this.m_GunID);
                }
                // The weapon is reverted only while the electric gun is still shown, since
                // ShootEnd may already have reverted it.
                if ((this.m_ElectricGun != null) && this.m_ElectricGun.activeInHierarchy)
                {
                    this.ChangePlayerWeaponToDefault();
                }
            }
            if (base.m_IsPlayerSelf)
            {
                base.m_SkillSystem.SetUnLockUIClick();
                if (this.m_ElectrCountDownObj != null)
                {
                    UnityEngine.Object.Destroy(this.m_ElectrCountDownObj);
                    this.m_ElectrCountDownObj = null;
                }
            }
            base.Destroy();
        }

        public void UseSkill(int Seat, Vector3 CrabPos)
        {
            // SeatID is set first because every later lookup in this class is indexed by it.
            base.SeatID = Seat;
            this.m_WeaponManager = WeaponManager.Instance;
            this.m_PlayerUI = PlayerUIManager.Instance;
            base.UseSkill();
            if (base.m_IsPlayerSelf)
            {
                // The local player's UI clicks and bet changes stay locked until Destroy or the
                // delayed callback in ChangePlayerWeaponToDefault releases them.
                base.m_SkillSystem.SetLockUIClick();
                this.m_PlayerUI.GetPlayerUICtrl(base.SeatID).IsLockChangeBet = true;
            }
            this.m_IsShowDeadFishesInfo = false;
            this.m_IsEffectFinished = false;
            ShowDeclaredBoard(3, "SpecialDeclare_Electric", "50_shell_info_j", 0.5f, -1, 0, 0f, 0);
            // A fresh use gets the full 60-second lifetime, counted from the timer reset below.
            this.m_ExistTime = 60f;
            this.m_Timer = new Timer();
            this.m_Timer.Reset();
            Vector3 position = this.m_WeaponManager.GetWeaponParent(base.SeatID).transform.position;
            Vector3 localScale = this.m_FakeElectricGun.transform.localScale;
            Vector3 to = this.m_FakeElectricGun.transform.position;
            to.y *= 1.2f;
            
            this.m_FakeElectricGun.transform.position = CrabPos;
            
            if (base.SeatID >= 2)
            {
                this.m_FakeElectricGun.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            }
            this.m_FakeElectricGun.SetActive(false);
            // Timeline: wait 0.5s, show the gun, punch for 1s, then move to the weapon over 1s.
            // Joined to that move, it scales up to 4 over 0.5s and back over 0.3s after a 0.7s
            // delay, so the scale ends with the move (0.7 + 0.3 = 1.0). The real gun is swapped in
            // last.
            this.m_Seq = DOTween.Sequence();
            this.m_Seq.AppendInterval(0.5f);
            
            m_Seq.AppendCallback(delegate() {
                m_FakeElectricGun.SetActive(true);
            });
            this.m_Seq.Append(this.m_FakeElectricGun.transform.DOPunchPosition(to, 1f, 5, 0f, false));
            this.m_Seq.Append(this.m_FakeElectricGun.transform.DOMove(position, 1f, false));
            this.m_Seq.Join(this.m_FakeElectricGun.transform.DOScale(4f, 0.5f));
            this.m_Seq.Join(this.m_FakeElectricGun.transform.DOScale(localScale, 0.3f).SetDelay(0.7f));
            this.m_Seq.AppendCallback(delegate() {
                ChangeElectricWeapon();
            });
        }

        /// <summary>
        /// Reverts to the weapon index stored on the seat's player; if that player has left,
        /// nothing is reverted.
        /// </summary>
        private void ChangePlayerWeaponToDefault()
        {
            if (this.m_GameSystem.getPlayer(base.SeatID) == null)
            {
                UnityEngine.Debug.LogWarning("[Skill Electric] Player Seat " + base.SeatID + " is Left.");
            }
            else
            {
                int weaponIndex = this.m_GameSystem.getPlayer(base.SeatID).weapon;
                this.m_WeaponManager.ChangeWeaponUI(base.SeatID, weaponIndex, false, true, true);
                this.m_WeaponManager.SetBulletLifeTime(0f);
                if (base.m_IsPlayerSelf)
                {
                    // For the local player, controls, auto-shoot, bet changes and the saved shoot
                    // position come back after a 1-second delay.
                    DOVirtual.DelayedCall(1f, delegate() {
                        this.m_WeaponManager.m_bCanTurnWeapon = true;
                        this.m_WeaponManager.m_bPauseAutoShoot = false;
                        this.m_WeaponManager.RentWeaponManager(false);
                        if (this.m_PlayerUI != null)
                        {
                            this.m_PlayerUI.GetPlayerUICtrl(base.SeatID).IsLockChangeBet = false;
                        }
                        this.m_WeaponManager.m_bEnableFire = true;
                        this.m_WeaponManager.ForceSetShootPos(this.m_OriginShootPos, base.SeatID);
                    });
                }
            }
        }

        private void ChangeElectricWeapon()
        {
            // Lock and Laser skills on the same seat are stopped before the electric gun takes
            // over.
            base.m_SkillSystem.StopSkill(ESkillType.Lock, base.SeatID);
            base.m_SkillSystem.StopSkill(ESkillType.Laser, base.SeatID);
            this.m_FakeElectricGun.SetActive(false);
            if (base.m_IsPlayerSelf)
            {
                // Fire and auto-shoot stay off for the local player until the electric shot;
                // ChangePlayerWeaponToDefault turns them back on.
                this.m_WeaponManager.RentWeaponManager(true);
                this.m_WeaponManager.m_bEnableFire = false;
                this.m_WeaponManager.m_bPauseAutoShoot = true;
            }
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayOneShot("gunswitch_on", base.m_IsPlayerSelf ? 1f : 0.4f);
            }
            // The handler is subscribed before ChangeWeaponUI so a load completion is not missed;
            // if the gun object comes back at once, the handler is called directly.
            this.m_WeaponManager.m_WeaponUIManager[base.SeatID].FinishLoadGunAction += new Action<int>(this.OnFinishChangeWeapon);
            this.m_ElectricGun = this.m_WeaponManager.ChangeWeaponUI(base.SeatID, this.m_GunID, false, false, false);
            if (this.m_ElectricGun != null)
            {
                OnFinishChangeWeapon(this.m_GunID);
            }
        }

        /// <summary>
        /// Load events for other guns are ignored. On the first match the handler unsubscribes
        /// itself, so setup runs once per subscription.
        /// </summary>
        private void OnFinishChangeWeapon(int GunID)
        {
            if (this.m_GunID != GunID)
            {
                return;
            }
            
            this.m_WeaponManager.m_WeaponUIManager[base.SeatID].FinishLoadGunAction -= new Action<int>(this.OnFinishChangeWeapon);
            if (this.m_ElectricGun == null)
            {
                this.m_ElectricGun = WeaponManager.Instance.m_WeaponUIManager[base.SeatID].GetGunObject(this.m_GunID);
            }
            GunManager component = this.m_ElectricGun.GetComponent<GunManager>();
            if (component != null)
            {
                // Only the main player's seat gets SetRaceActive(true); every other seat gets
                // false.
                if (base.SeatID != this.m_GameSystem.getMainPlayerSeat())
                {
                    component.SetRaceActive(false);
                }
                else
                {
                    component.SetRaceActive(true);
                }
            }
            Player player = this.m_GameSystem.getPlayer(base.SeatID);
            if (player != null)
            {
                // Stores the fire position of the player's normal weapon and turns the electric
                // gun toward it.
                this.m_OriginShootPos = this.m_WeaponManager.m_WeaponUIManager[base.SeatID].GetBulletFirePos(player.weapon).transform.position;
                this.m_WeaponManager.SetWeaponTurn(this.m_OriginShootPos, base.SeatID);
            }
            this.m_AnimationEvent = this.m_ElectricGun.GetComponentInChildren<AnimationEvents>();
            if (this.m_AnimationEvent != null)
            {
                this.m_AnimationEvent.AnimationEnd.AddListener(new UnityEngine.Events.UnityAction(this.ShootEnd));
            }
            Animator componentInChildren = this.m_ElectricGun.GetComponentInChildren<Animator>();
            if (componentInChildren != null)
            {
                // IsFire is cleared so the gun idles until a shot sets it again.
                componentInChildren.SetBool("IsFire", false);
            }
            
            // Other seats only play the ready sound; their shot is replayed later by
            // SetOtherShoot.
            if (!base.m_IsPlayerSelf)
            {
                DOVirtual.DelayedCall(0.5f, delegate ()
                {
                    AudioManager.Instance.PlaySound("drill_ready_other", true, 0.5f);
                });
                return;
            }
            this.m_BulletContainer = this.m_ElectricGun.GetComponentInChildren<BulletElectricContainer>();
            
            if (this.m_BulletContainer == null)
            {
                Debug.LogError("m_BulletContainer NULL");
                return;
            }
            
            this.m_Bullet = this.m_BulletContainer.m_BulletElectric;
            if (base.m_IsPlayerSelf)
            {
                this.m_PlayerUI.GetPlayerUICtrl(this.m_GameSystem.getMainPlayerSeat()).SetSpecialWeapon(this);
            }
            
            // After 0.5s the local player sees the press prompt and the wait coroutine starts,
            // with m_IsPlayerShooting cleared first.
            DOVirtual.DelayedCall(0.5f, delegate ()
             {
                
                 AudioManager.Instance.PlaySound("drill_ready", true, 1f);
                 if (base.m_IsPlayerSelf)
                 {
                     SystemMsgManager.Instance.UpdateSystemMsg("SYS_MOUSE_PRESS", ESystemMsgType.SkillShootMsg);
                     this.m_IsPlayerShooting = false;
                     base.StartCoroutine(this.DoWaitPlayerShoot());
                 }
             });
        }

        public void PlayerShoot()
        {
            // A second call, whether from input or the timeout, does nothing once the shot has
            // been taken.
            if (this.m_IsPlayerShooting)
            {
                return;
            }
            this.m_IsPlayerShooting = true;
            Vector3 vector = this.m_WeaponManager.m_WeaponUIManager[base.SeatID].GetBulletFirePos(this.m_GunID).transform.position;
            this.m_WeaponManager.SetWeaponTurn(vector, base.SeatID);
            // The shot is reported with the electric gun's fire position, and that position is
            // also the aim.
            this.m_ElectricObject.SendShoot(base.SeatID, vector.x, vector.y);
            AudioManager.Instance.StopSound("drill_ready");
            AudioManager.Instance.PlayOneShot("CannonShoot", 1f);
            if (SystemMsgManager.Instance.GetMsgType() == ESystemMsgType.SkillShootMsg)
            {
                SystemMsgManager.Instance.OnShowTimeOut(0f);
            }
            if (this.m_ElectricGun == null)
            {
                this.m_ElectricGun = WeaponManager.Instance.m_WeaponUIManager[base.SeatID].GetGunObject(this.m_GunID);
            }
            Animator componentInChildren = this.m_ElectricGun.GetComponentInChildren<Animator>();
            if (componentInChildren == null)
            {
                Debug.LogError("_Animator = NULL");
                return;
            }
            // The bullet collects fish between StartGettingFish here and StopGettingFish 0.5s
            // later.
            this.m_Bullet.StartGettingFish();
            componentInChildren.SetBool("IsFire", true);
            this.m_PlayerUI.GetPlayerUICtrl(this.m_GameSystem.getMainPlayerSeat()).CloseSpecialWeaponShootBtn();
            this.m_WeaponManager.m_bCanTurnWeapon = false;
            InputController.Instance.MouseLeftBtnUp -= new Action(this.PlayerShoot);
            DOVirtual.DelayedCall(0.5f, delegate ()
            {
                this.m_Bullet.StopGettingFish();
                // Keying by sid drops fish hit more than once, and boss, ocean king and special
                // fish are skipped. For hits A(sid 5), A(sid 5) and a boss, only [5] is sent.
                Dictionary<int, Fish2D> dictionary = new Dictionary<int, Fish2D>();
                for (int i = 0; i < this.m_Bullet.m_HitFish.Count; i++)
                {
                    if (this.m_Bullet.m_HitFish[i] == null)
                    {
                        continue;
                    }
                    Fish2D.enumFishKind kind = this.m_Bullet.m_HitFish[i].kind;
                    if (FishRules.IsBossFish(kind) || FishRules.IsOceanKing(kind) || FishRules.IsSpecialFish(this.m_Bullet.m_HitFish[i]))
                    {
                        continue;
                    }
                    if (!dictionary.ContainsKey(this.m_Bullet.m_HitFish[i].sid))
                    {
                        dictionary.Add(this.m_Bullet.m_HitFish[i].sid, this.m_Bullet.m_HitFish[i]);
                    }
                }
                int[] array = new int[dictionary.Count];
                dictionary.Keys.CopyTo(array, 0);
                this.m_ElectricObject.SendFishesHit(base.SeatID, array);
            });
        }

        /// <summary>
        /// Counts down in whole seconds, up to 30 checks. If the player still has not fired, it
        /// shoots automatically at the current aim.
        /// </summary>
        private IEnumerator DoWaitPlayerShoot()
        {
            float _Time = m_MAX_WAIT_PLAYER_TIME;
            while (_Time > 0f && !this.m_IsPlayerShooting)
            {
                yield return new WaitForSeconds(1f);
                _Time -= 1f;
                if (this.m_IsPlayerShooting)
                {
                    break;
                }
            }
            if (!this.m_IsPlayerShooting)
            {
                // Input is unsubscribed before the forced shot; PlayerShoot would also unsubscribe
                // after its own guard.
                InputController.Instance.MouseLeftBtnUp -= new Action(this.PlayerShoot);
                this.PlayerShoot();
            }
            yield break;
        }

        /// <summary>
        /// Replays another seat's shot: aims at the received point and starts the fire animation.
        /// No fish are collected here; hits come from the server.
        /// </summary>
        public void SetOtherShoot(float X, float Y)
        {
            AudioManager.Instance.StopSound("drill_ready_other");
            if (this.m_WeaponManager == null)
            {
                Debug.LogError("WeaponManager.Instance NULL");
                return;
            }
            if (this.m_ElectricGun == null)
            {
                this.m_ElectricGun = WeaponManager.Instance.m_WeaponUIManager[base.SeatID].GetGunObject(this.m_GunID);
            }
            Animator componentInChildren = this.m_ElectricGun.GetComponentInChildren<Animator>();
            if (componentInChildren == null)
            {
                Debug.LogError("_Animator = NULL");
            }
            AudioManager.Instance.PlayOneShot("CannonShoot_other", 0.5f);
            Vector3 vector = new Vector3(X, Y, 0f);
            this.m_WeaponManager.SetWeaponTurn(vector, base.SeatID);
            componentInChildren.SetBool("IsFire", true);
        }

        public void SetFishesDead(int[] DeadList, double TotalWin, int TotalOdds, int[] OddsList, double Credits, int Bet)
        {
            // The coroutine is not kept in m_DelayFishDead, so Destroy does not stop it.
            base.StartCoroutine(this.DelayFishDead(DeadList, TotalWin, TotalOdds, OddsList, Credits, Bet));
        }

        /// <summary>
        /// Waits 1 second before showing deaths. An empty DeadList still shows the final money and
        /// sets m_IsShowDeadFishesInfo, so the skill can still end.
        /// </summary>
        private IEnumerator DelayFishDead(int[] DeadList, double TotalWin, int TotalOdds, int[] OddsList, double Credits, int Bet)
        {
            bool _IsNoDeadFishes = false;
            if (DeadList.Length == 0)
            {
                UnityEngine.Debug.LogError("[Skill Electric] DeadList Length is 0!");
                _IsNoDeadFishes = true;
            }
            yield return new WaitForSeconds(1f);
            if (!_IsNoDeadFishes)
            {
                this.SetFishesRealDead(DeadList, OddsList, Bet);
                this.SetDeclaredFinalMoney(TotalWin, TotalOdds);
            }
            else
            {
                this.SetDeclaredFinalMoney(TotalWin, TotalOdds);
            }
            this.m_IsShowDeadFishesInfo = true;
            this.CheckUnuseSkill();
            yield break;
        }

        /// <summary>
        /// OddsList is read at the same index as DeadList, so it must be at least as long. A fish
        /// no longer found only drops coins worth Bet times its odds at a fixed point (bet 10, odds
        /// 30 gives 300).
        /// </summary>
        private void SetFishesRealDead(int[] DeadList, int[] OddsList, int Bet)
        {
            for (int i = 0; i < DeadList.Length; i++)
            {
                Fish2D fishBySID = FishMaintainer.Instance.GetFishBySID(DeadList[i]);
                if (fishBySID == null)
                {
                    DropItemManager.Instance.DropCoins(50, Bet * OddsList[i], (int)this.SkillType, base.SeatID, new Vector3(1200f, 320f, 0f), -1, -1, 0, 0f);
                }
                else
                {
                    this.AddFishIDToDeclared(fishBySID.sid);
                    this.m_SkillSystem.CreateDieFishBurneffect(fishBySID);
                    float num = 0f;
                    // Only double and winnings fish get a stay time before dying; all others use
                    // 0.
                    if (FishRules.IsDoubleFish(fishBySID.kind) || FishRules.IsWinningsFish(fishBySID.kind))
                    {
                        num = FishMaintainer.Instance.GetFishStayTime(false, FishRules.IsWinningsFish(fishBySID.kind), OddsList[i]);
                        num = this.GetQueueStayTime(num);
                    }
                    DieFishData dieFishData = this.GetDieFishData(fishBySID, Bet * OddsList[i], OddsList[i], (int)this.SkillType, num, 0f);
                    this.m_SkillSystem.SendShowFishAward(base.SeatID, dieFishData, false, ValriZo.CreditType.skWind);
                    fishBySID.Kill(base.SeatID, true, num, 3f);
                }
            }
        }

        private IEnumerator OtherPlayerShow(double TotalWin, int Seat, int _TotalOdds)
        {
            yield return new WaitForSeconds(1.25f);
            this.m_SkillSystem.SendShowSmallAward(Fish2D.enumFishSubType.SpecialFish_Laser, TotalWin, Seat, _TotalOdds, false, 1.4f, ValriZo.CreditType.None);
            DropItemManager.Instance.DropCoins(50, TotalWin, 10007, Seat, new Vector3(0f, 0f, 0f), -1, -1, 0, 0f);
            yield break;
        }

        private IEnumerator DoPlaySpecialAward(double TotalWin, int Odds)
        {
            yield return new WaitForSeconds(0.4f);
            this.m_SkillSystem.SendShowSmallAward(Fish2D.enumFishSubType.SpecialFish_Laser, TotalWin, base.SeatID, Odds, false, 0f, ValriZo.CreditType.SkillElectricGun);
            DropItemManager.Instance.DropCoins(50, TotalWin, 10007, base.SeatID, new Vector3(0f, 0f, 0f), -1, -1, 0, 0f);
            yield break;
        }

        public void Set_GemCounts(int Seat, int Counts)
        {
            this.m_PlayerUI.SetUIPlayerGem(Seat, Counts, false);
        }

        /// <summary>
        /// Runs when the gun's animation ends. It reverts the weapon, shortens the lifetime to 20
        /// seconds, restarts the timer and marks the effect finished.
        /// </summary>
        public void ShootEnd()
        {
            if (this.m_WeaponManager != null)
            {
                this.ChangePlayerWeaponToDefault();
            }
            this.m_ExistTime = 20f;
            if (this.m_Timer == null)
            {
                this.m_Timer = new Timer();
            }
            this.m_Timer.Reset();
            this.m_IsEffectFinished = true;
            this.CheckUnuseSkill();
        }

        /// <summary>
        /// Whichever of ShootEnd or DelayFishDead finishes second ends the skill.
        /// </summary>
        private void CheckUnuseSkill()
        {
            if (this.m_IsEffectFinished && this.m_IsShowDeadFishesInfo)
            {
                this.UnuseSkill();
            }
        }
    }
}

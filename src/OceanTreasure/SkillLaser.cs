/*
 * Runs the laser skill: while it is active, a thunder beam is drawn from the seat's bullet spawn
 * point to a locked fish, and the seat's weapon is turned toward that fish. For the local player,
 * UseSkill takes over WeaponManager, subscribes to WeaponLocked target changes and handles any
 * target that is already locked. A target change sets m_IsUsing and redraws the beam through
 * SetThunder, which Update repeats every frame. The first target also starts DoSendHitFish, which
 * sends paid hits until m_IsUsing falls. If a paid hit fails because the player has no money,
 * m_IsNoMoney makes Update drop the target. Destroy undoes the WeaponManager pause and removes the
 * subscription.
 */
using ValriZo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
	/// <summary>
	/// [EN] SkillLaser coming from Skill Thunder (雷射技能實作)
	/// </summary>
	public class SkillLaser : SkillModel
	{
		/// <summary>
		/// The beam's anchor point; it is moved to the seat's bullet spawn point, and the beam body
		/// is drawn from its position.
		/// </summary>
		[SerializeField]
		private GameObject m_ThunderRoot = null;
		[SerializeField]
		private ThunderLine m_ThunderBody = null;
		[SerializeField]
		private GameObject m_ThunderStart = null;
		[SerializeField]
		private GameObject m_ThunderEnd = null;
		[SerializeField]
		private GameObject m_ThunderWeapon = null;
		[SerializeField]
		private Animator m_Animator = null;

		#region Variables
		/// <summary>
		/// Seconds DoSendHitFish waits between hits; SetAttackData replaces this default.
		/// </summary>
		private float m_AttackRate = 0.3f;
		private ValriZo.Player m_Player;
		/// <summary>
		/// True while the beam is shown; it drives Update's redraw and keeps the hit loop running.
		/// </summary>
		private bool m_IsUsing = false;
		/// <summary>
		/// True means no hit loop is running. SendHitFish clears it when a loop starts, and the
		/// loop sets it again when it ends.
		/// </summary>
		private bool m_IsHitStopping = false;
		/// <summary>
		/// Only reassigned after a failed paid hit, from the skill system's money flag.
		/// </summary>
		private bool m_IsNoMoney = false;
		private string m_BulletID = string.Empty;
		private WeaponLocked m_WeaponLocked;
		private GameObject LockFish;
		private WeaponManager m_WeaponManager = null;
		#endregion

		private void Start()
		{
		}

		public override void UseSkill()
		{
			base.UseSkill();
			m_WeaponManager = WeaponManager.Instance;
			m_Player = ValriZo.GameClient.Instance.getGameSystem().getPlayer(SeatID);
			m_WeaponLocked = m_WeaponManager.m_WeaponLocked;
			SetThunderUsing(false);
			m_ThunderWeapon.SetActive(false);

			if (this.m_IsPlayerSelf)
			{
				m_SkillSystem.SendUsingOnMe(this.SkillType);
				// Takes over the weapon: no manual firing or turning, and auto-shoot is paused
				// while the laser runs.
				m_WeaponManager.RentWeaponManager(true);
				m_WeaponManager.m_bLockSkill = true;
				m_WeaponManager.m_bCanTurnWeapon = false;
				m_WeaponManager.m_bEnableFire = false;
				m_WeaponManager.m_bPauseAutoShoot = true;
				// Arms the guard so the first target starts exactly one hit loop.
				m_IsHitStopping = true;
				// The skill type number followed by the seat; for example, type 3 at seat 2 gives
				// "32".
				m_BulletID = ((int)SkillType).ToString() + SeatID.ToString();
				m_WeaponLocked.ChangeTargetCallbackEvent += OnChangeLockedFishBySelf;
				// The event fires only on a change, so a target locked before activation is
				// handled here.
				if (m_WeaponLocked.GetLockedTarget() != null)
				{
					OnChangeLockedFishBySelf(m_WeaponLocked.GetLockedTarget());
				}
			}
		}

		public override void UnuseSkill()
		{
			m_IsUsing = false;
			if( AudioManager.Instance != null )
			{
				AudioManager.Instance.StopSound( "skill_lightning" );
			}
			if (this.m_IsPlayerSelf)
			{
				m_SkillSystem.SendUnuseOnMe(SkillType);
				m_ThunderWeapon.transform.parent = this.transform;
				m_WeaponManager.m_bLockSkill = false;
				m_WeaponManager.m_bCanTurnWeapon = true;
				m_WeaponManager.m_bEnableFire = true;
			}
			// Ends the hit loop; unlike Destroy, this leaves the auto-shoot pause in place.
			StopAllCoroutines();
			base.UnuseSkill();
		}

		/// <summary>
		/// Clears the auto-shoot pause and the rent flag, and unsubscribes. UnuseSkill only
		/// restores the fire and turn flags.
		/// </summary>
		public override void Destroy()
		{
			if (this.m_IsPlayerSelf)
			{
				if (m_WeaponManager != null)
				{
					m_WeaponManager.m_bPauseAutoShoot = false;
					m_WeaponManager.RentWeaponManager(false);
				}

				if( m_WeaponLocked != null )
				{
					m_WeaponLocked.ChangeTargetCallbackEvent -= OnChangeLockedFishBySelf;
				}
			}
			base.Destroy();
		}

		/// <summary>
		/// Seconds between hits, as computed by SkillLaserObject from the shoot gap and the
		/// server's speed.
		/// </summary>
		public void SetAttackData(float Speed)
		{
			m_AttackRate = Speed;
		}

		/// <summary>
		/// Also called for remote seats. A null target turns the beam off, and SetThunder then
		/// unuses a remote player's skill.
		/// </summary>
		public void OnChangeLockedFish(GameObject Fish)
		{
			LockFish = Fish;
			SetThunderUsing(LockFish != null);
			SetThunder();
		}

		/// <summary>
		/// Once out of money, the target is dropped. Otherwise one unpaid hit names the fish, and
		/// SendHitFish starts the paid loop if none is running.
		/// </summary>
		public void OnChangeLockedFishBySelf(GameObject Fish)
		{
			if (!m_IsNoMoney)
			{
				OnChangeLockedFish(Fish);
			}
			else
			{
				LockFish = null;
			}
			if (LockFish != null)
			{
				Fish2D l_Fish = LockFish.GetComponentInParent<Fish2D>();
				if (l_Fish != null)
				{
					m_SkillSystem.SendHit(SkillType, l_Fish.sid);
				}
				SendHitFish();
			}
		}

		private void SetThunderUsing(bool IsUsing = true)
		{
			m_ThunderBody.SetActive(IsUsing);
			m_ThunderEnd.SetActive(IsUsing);
			m_IsUsing = IsUsing;
			m_ThunderRoot.transform.position = m_WeaponManager.GetBulletRespawns(SeatID).transform.position;
		}

		/// <summary>
		/// Clearing the guard stops later target changes from starting a second loop while one is
		/// running.
		/// </summary>
		private void SendHitFish()
		{
			if (m_IsHitStopping)
			{
				StartCoroutine(DoSendHitFish());
			}
			m_IsHitStopping = false;
		}

		/// <summary>
		/// Waits before each hit and strikes the fish that WeaponLocked currently holds, skipping
		/// any sid of 0 or below. It exits at the first wake-up after m_IsUsing falls.
		/// </summary>
		private IEnumerator DoSendHitFish()
		{
			while (m_IsUsing)
			{
				yield return new WaitForSeconds(m_AttackRate);
				Fish2D m_Fish = m_WeaponLocked.GetLockedFish();
				if (m_Fish != null && m_Fish.sid > 0)
				{
					m_Fish.Hit(SeatID);
					bool m_IsOk = m_SkillSystem.SendHitWithMoney(SkillType, m_BulletID, m_Fish.sid);
					if (!m_IsOk)
					{
						m_IsNoMoney = !m_SkillSystem.IsHaveMoneyToAttack;
					}
				}
			}
			m_IsHitStopping = true;
		}

		private void SetThunder()
		{
			if (LockFish == null)
			{
				if (!this.m_IsPlayerSelf)
				{
					StopAllCoroutines();
					UnuseSkill();
				}
				SetThunderUsing(false);
				return;
			}

			// The Fish2D component may sit on a parent or a child of the locked object.
			Fish2D m_Fish = LockFish.GetComponentInParent<Fish2D>() ?? LockFish.GetComponentInChildren<Fish2D>();
			Vector3 m_LockPosition = m_Fish.GetLockPosition();

			m_WeaponManager.SetWeaponTurn(m_LockPosition, this.SeatID);
			m_ThunderBody.PlayThunder(m_ThunderRoot.transform.position, m_LockPosition);
			float m_Degree = m_ThunderBody.RotateValue;
			m_ThunderRoot.transform.position = m_WeaponManager.GetBulletRespawns(SeatID).transform.position;
			m_ThunderEnd.transform.position = m_LockPosition;
			// Placed at the lock position first, then nudged 15 units up in local space.
			m_ThunderEnd.transform.localPosition += new Vector3(0, 15);
			m_ThunderEnd.transform.rotation = Quaternion.Euler(0, 0, m_Degree);
			m_ThunderStart.transform.rotation = Quaternion.Euler(0, 0, m_Degree);

			if( AudioManager.Instance != null )
			{
				// No-overlap looping stops the per-frame calls from stacking the sound.
				AudioManager.Instance.PlaySoundNoOverlapping( "skill_lightning", true, 1f );
			}
		}

		/// <summary>
		/// Redraws every frame so the beam follows a moving fish; clearing the target when out of
		/// money makes SetThunder switch the beam off.
		/// </summary>
		private void Update()
        {
			if (m_IsUsing)
			{
				if (m_IsNoMoney)
				{
					LockFish = null;
				}
				SetThunder();
			}
		}
	}
}

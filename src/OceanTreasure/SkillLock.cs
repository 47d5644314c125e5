/*
 * Runs the lock skill, which keeps a seat's weapon aimed at a chosen fish while it lasts. For the
 * local player, UseSkill takes over WeaponManager, saves the auto-shoot setting and then forces it
 * on, and subscribes to WeaponLocked target changes. Destroy reverses all of this, including the
 * saved auto-shoot value. SetLock handles each target: a null target turns auto-shoot off and
 * hides the marker, while a fish turns auto-shoot on, attaches the marker for the local player and
 * aims the weapon. Update re-aims every frame while locked.
 */
using ValriZo;
using UnityEngine;
using DG.Tweening;

namespace OceanTreasure
{
	public class SkillLock : SkillModel
	{
		private bool m_IsLocking = false;
		/// <summary>
		/// False until the first target; that target gets the scale-in animation, and later targets
		/// slide the marker across.
		/// </summary>
		private bool m_IsFirstUsed = false;
		[SerializeField]
		private GameObject LockImg = null;
		private Transform m_FishPivot;

		#region Variables
		private WeaponLocked m_WeaponLocked;
		private WeaponManager m_WeaponSys = null;
		#endregion

		private bool m_IsAutoShPreviousState = false;
		/// <summary>
		/// The running slide tween; OnKill sets it back to null, so a new target can kill an
		/// unfinished slide.
		/// </summary>
		private Tweener m_MoveTweener;

		public override void UseSkill()
		{
			m_IsLocking = true;
			m_IsFirstUsed = false;
			m_WeaponSys = WeaponManager.Instance;
			m_WeaponLocked = m_WeaponSys.m_WeaponLocked;

			if (this.m_IsPlayerSelf)
			{
				m_WeaponSys.RentWeaponManager(true);
				m_WeaponLocked.ChangeTargetCallbackEvent += OnChangeLockedFish;
				m_WeaponSys.m_bLockSkill = true;
				m_WeaponSys.m_bCanTurnWeapon = false;
				m_WeaponSys.m_bIsSelfUsingSK = true;
				m_IsAutoShPreviousState = m_WeaponSys.m_bAutoShootOn;
				m_WeaponSys.m_bAutoShootOn = true;
				m_SkillSystem.SendUsingOnMe(SkillType);
			}

			LockImg.SetActive(false);
			base.UseSkill();

			if( AudioManager.Instance != null )
			{
				AudioManager.Instance.PlayOneShot( "skill_locktarget", 1f );
			}

			// Runs after base.UseSkill so a target locked before activation is handled at once.
			if (this.m_IsPlayerSelf && m_WeaponLocked.GetLockedTarget() != null)
			{
				OnChangeLockedFish(m_WeaponLocked.GetLockedTarget());
			}
		}

		public override void UnuseSkill()
		{
			m_IsUnuse = true;
			m_IsLocking = false;

            if (m_IsPlayerSelf)
            {
                Destroy(LockImg.gameObject);
				m_SkillSystem.SendUnuseOnMe( SkillType );
            }
			base.UnuseSkill();
		}

		public override void Destroy()
		{
			if (this.m_IsPlayerSelf)
			{
				if (m_WeaponLocked != null)
				{
					m_WeaponLocked.ChangeTargetCallbackEvent -= OnChangeLockedFish;
				}

				if (m_WeaponSys != null)
				{
					m_WeaponSys.m_bPauseAutoShoot = false;
					m_WeaponSys.m_bAutoShootOn = m_IsAutoShPreviousState;
					m_WeaponSys.m_bLockSkill = false;
					m_WeaponSys.m_bCanTurnWeapon = true;
					m_WeaponSys.m_bIsSelfUsingSK = false;
					m_WeaponSys.RentWeaponManager(false);
				}
			}

			base.Destroy();
		}

		private void OnChangeLockedFish(GameObject Fish)
		{
			SetLock(Fish);
		}

		private void SetLock(GameObject Fish)
		{
			// The marker is put back under this skill at unit scale before hiding, so it is not
			// left on an old fish.
			if (Fish == null)
			{
				m_WeaponSys.m_bAutoShootOn = false;
				LockImg.transform.parent = this.transform;
				LockImg.transform.localScale = Vector3.one;
				LockImg.SetActive(false);
				m_FishPivot = null;
				return;
			}

			m_WeaponSys.m_bAutoShootOn = true;
			// The marker is shown only for the local player; remote seats still aim the weapon.
			LockImg.SetActive(m_IsPlayerSelf);
			m_FishPivot = Fish.transform;
			if (this.m_IsPlayerSelf)
			{
				if (!m_IsFirstUsed)
				{
					LockImg.transform.parent = m_FishPivot;
					LockImg.transform.localPosition = Vector3.zero;
					// From() makes the marker start at scale 15 and shrink to its current scale
					// over 0.7 seconds.
					LockImg.transform.DOScale(15f, 0.7f).From().SetAutoKill();
					m_IsFirstUsed = true;
				}
				else
				{
					if (m_MoveTweener != null)
					{
						m_MoveTweener.Kill(false);
					}
					
					// The slide starts from the old parent's position (the previous fish), or from
					// the marker itself if it has no parent.
					Vector3 _localPosition = Vector3.zero;

					if (LockImg.transform.parent != null)
					{
						_localPosition = LockImg.transform.parent.position;
					}
					else
					{
						_localPosition = LockImg.transform.position;
					}

					LockImg.transform.parent = m_FishPivot;
					LockImg.transform.localScale = Vector3.one;
					// Duration is 0.0005 × squared distance, capped at 0.3 s. A distance of 20
					// gives 400 × 0.0005 = 0.2 s; a distance of 30 gives 0.45, which is capped at
					// 0.3.
					var _calcuDistance = 0.0005f * (_localPosition - m_FishPivot.position).sqrMagnitude;
					if (_calcuDistance > 0.3f)
					{
						_calcuDistance = 0.3f;
					}
					// Tweening the local position to zero makes the marker land on the new fish
					// even while that fish moves.
					m_MoveTweener = LockImg.transform.DOLocalMove(Vector3.zero, _calcuDistance, false)
						.SetEase(Ease.Linear)
						.SetAutoKill();
					m_MoveTweener.OnComplete(() =>
					{
						LockImg.transform.localPosition = Vector3.zero;
					});
					m_MoveTweener.OnKill(() =>
					{
						m_MoveTweener = null;
					});
				}
			}
			SetRotateWeapon(m_FishPivot.position);
		}

		private void SetRotateWeapon(Vector3 ShootPos)
		{
			m_WeaponSys.SetWeaponTurn(ShootPos, this.SeatID);
		}

		
		/// <summary>
		/// Re-aims each frame so the weapon follows a moving fish.
		/// </summary>
		void Update()
		{
			if (m_IsLocking && m_FishPivot != null)
			{
				SetRotateWeapon(m_FishPivot.position);
			}
		}
	}
}

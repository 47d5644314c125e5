/*
 * Runs shooting for every seat: each frame Update turns mouse, space-key or auto-fire input into a
 * local shot, and it replays other seats' shots that arrive from outside. A local shot passes
 * CheckFireRequirements and a money-against-bet test, then PlayerShoot draws it through
 * VisualEffects (or ShootInLock while the lock skill is on) and reports it through
 * HandleShootNetwork. Other seats' shots wait in per-seat queues filled by OtherPlayerShootData
 * and drained by OtherPlayerShoot, at most one per m_fShootGap for each seat. The aim is shared
 * state in m_vShootPos and m_fRotateAngle, written by the mouse, the arrow-key coroutine and the
 * public setters. Start must run before Update because it builds the queues that Update indexes.
 */
using System;
using UnityEngine;
using ValriZo;
using System.Collections;
using System.Collections.Generic;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
	public class WeaponManager : MonoBehaviour
	{
		/// <summary>
		/// Sizes the per-seat shoot queues and is the count of weapon UI managers the delayed
		/// lookups wait for, so seat IDs used as indexes run from 0 to 3.
		/// </summary>
		private const int m_TOTAL_WEAPONS = 4;

		public static WeaponManager Instance;
		private WeaponDrill m_WeaponDrill;
		private PlayerUIManager m_PlayerUIManager;
		[SerializeField] private MainGameHandler m_MainGameHandler;
		[SerializeField] private BulletHandler m_BulletHandler;
		private InputController m_InputController;
		private WeaponSystem m_WeaponSys;
		private ValriZo.GameSystem m_GameSystem;
		public WeaponUIManager[] m_WeaponUIManager;

		[NonSerialized] public WeaponLocked m_WeaponLocked;
		/// <summary>
		/// A 1920 by 1080 box around the origin, passed as the search area when ShootInLock looks
		/// for a replacement target for another seat.
		/// </summary>
		private Bounds m_Bounds = new Bounds(Vector3.zero, new Vector3(1920, 1080, 1000));
		private FishMaintainer m_FishMaintainer;

		/// <summary>
		/// One entry per seat, each holding queued shots from another player and a countdown that
		/// spaces out their replay.
		/// </summary>
		private ShootQueueData[] m_ShootQueueData;
		[NonSerialized] public bool m_bEnableFire;

		/// <summary>
		/// Minimum seconds between local shots (PlayerShoot copies it into m_fCurrShootDelay) and
		/// between replays from each seat's queue.
		/// </summary>
		[NonSerialized] public float m_fShootGap = 0.22f;
		private float m_fBulletLifeTime	= 10;
		private float m_fCurrShootDelay;
		/// <summary>
		/// Raised by each PlayerShoot and lowered by each HitFishRequest for the local seat;
		/// CheckFireRequirements refuses to fire once it reaches 20.
		/// </summary>
		private int m_iLiveBulletNum;
		/// <summary>
		/// Current aim point of the local weapon; auto-fire and the space key shoot at whatever
		/// point was last stored here.
		/// </summary>
		private Vector2 m_vShootPos;
		private float m_fRotateAngle;
		private Coroutine m_TurnWeaponByLeftKey;
		private Coroutine m_TurnWeaponByRightKey;

		/// <summary>
		/// These three fields form a one-second window: CheckFireRequirements counts checks inside
		/// it and rejects any past 20, so at most 20 checks pass in each window.
		/// </summary>
		int m_iOneSceShootCount = 0;
		int m_ONE_SCE_SHOOT_MAX_COUNT = 20;
		float m_fSceDelayTime = 1f;
		/// <summary>
		/// Stays false until DelayDestroyHint actually destroys a hint, so every passing fire check
		/// until then starts another copy of that coroutine.
		/// </summary>
		private bool m_bHintDestroyed;

		/// <summary>
		/// While true, PlayerShoot tries ShootInLock first and the arrow keys are ignored.
		/// </summary>
		[NonSerialized] public bool m_bLockSkill;
		[NonSerialized] public bool m_bCanTurnWeapon;
		/// <summary>
		/// Set by RentWeaponManager; while true, HandleAutoShoot cannot toggle if the local seat
		/// has skills in use, and the auto-on sound is muted.
		/// </summary>
		[NonSerialized] public bool m_bIsSelfUsingSK;

		/// <summary>
		/// Raised by VisualEffects for every shot drawn without a lock target, local or from
		/// another seat, with seat, gun type, bullet type and bullet ID.
		/// </summary>
		public event Action<int, int, int, string> ShootCallbackEvent;
		public event Action<int, double> CountMoney;
		/// <summary>
		/// Raised only in HandleShootNetwork, so it fires once for each local shot that is
		/// reported, including locked ones.
		/// </summary>
		public event Action PlayerShootEvent;

		/// <summary>
		/// Source of the numeric part of bullet IDs; Awake sets its MaxNumber to 255.
		/// </summary>
		private SerialNumber m_SerialNumber = new SerialNumber();

		private bool m_bIsAutoChangeBet;
		/// <summary>
		/// Writing this refreshes the auto-shoot image at once through SetAutoShootImage, which may
		/// also play the auto-on sound.
		/// </summary>
		public bool m_bAutoShootOn
		{
			set
			{
				m_bIsAutoShootOnTemp = value;
				SetAutoShootImage();
			}
			get
			{
				return m_bIsAutoShootOnTemp;
			}
		}

		/// <summary>
		/// Pausing keeps the on flag, so clearing the pause brings auto-fire back without another
		/// toggle; IsAutoShoot needs on and not paused.
		/// </summary>
		public bool m_bPauseAutoShoot
		{
			set
			{
				m_bIsPauseAutoShootTemp = value;
				SetAutoShootImage();
			}
			get
			{
				return m_bIsPauseAutoShootTemp;
			}
		}

		public bool IsAutoShoot
		{
			get
			{
				return m_bIsAutoShootOnTemp && !m_bIsPauseAutoShootTemp;
			}
		}

		private bool m_bIsSpaceKeyDown;
		private bool m_bIsLeftKeyDown;
		private bool m_bIsRightKeyDown;
		private bool m_bIsAutoShootOnTemp;
		private bool m_bIsPauseAutoShootTemp;

		/// <summary>
		/// The runtime type name, which is "WeaponManager" unless a subclass is used.
		/// </summary>
		public string RegisterName
		{
			get
			{
				return GetType().Name;
			}
		}

		/// <summary>
		/// Runs before Start, so the singleton and the drill component already exist when other
		/// objects reach them in their own Start.
		/// </summary>
		private void Awake()
		{
			Instance = gameObject.GetComponent<WeaponManager>();
			m_SerialNumber.MaxNumber = 255;
			AddWeaponCtrls();
		}

		// Use this for initialization
		void Start()
		{
			m_GameSystem = GameClient.Instance.getGameSystem();
			if(m_GameSystem == null)
			{
				Debug.LogError("weaponManager get m_GameSystem fail!");
			}

			// A missing system gives null and only logs; a system of a different type would throw
			// at the cast instead.
			m_WeaponSys = (WeaponSystem)GameClient.Instance.getSystem("weapon");
			if (m_WeaponSys == null)
				Debug.LogError("Get WeaponSystem fail!");

			m_InputController = InputController.Instance;
			// Added only when nothing has already set this public field.
			if (m_WeaponLocked == null)
				m_WeaponLocked = gameObject.AddComponent<WeaponLocked>();

			// Fills m_WeaponUIManager before DelayInitGun first checks its length.
			SetWeaponUIManagers();
			m_iLiveBulletNum = 0;
			StartCoroutine(DelayInitGun());

			// Built here rather than in Awake, but still before the first Update, which reads the
			// array with no null check on the array itself.
			m_ShootQueueData = new ShootQueueData[m_TOTAL_WEAPONS];
			for (int i = 0; i < m_ShootQueueData.Length; ++i)
			{
				ShootQueueData data = new ShootQueueData();
				data.fShootGapCountdown = 0;
				data.ShootDataList.Clear();

				m_ShootQueueData[i] = data;
			}

			m_bEnableFire = true;

			// Paired with the unsubscribe in OnDestroy.
			InputController.Instance.MouseLeftBtnDown += OnShootWhenMouseDown;
		}

		// Update is called once per frame
		void Update()
		{
			// Unscaled time keeps the shooting pace and the one-second window steady when
			// Time.timeScale changes.
			m_fCurrShootDelay -= Time.unscaledDeltaTime;
			m_fSceDelayTime -= Time.unscaledDeltaTime;
			for (int i = 0; i < m_ShootQueueData.Length; ++i)
			{
				if( m_ShootQueueData[i] != null)
				{
					m_ShootQueueData[i].fShootGapCountdown -= Time.unscaledDeltaTime;	
				}

				
			}

			// With no game system the frame ends here, so other seats' queued shots are not
			// replayed either.
			int iSelfSeatID = -1;
			if(m_GameSystem != null)
			{
				iSelfSeatID = m_GameSystem.getMainPlayerSeat();

			}
			else{
				return;
			}

			if (m_InputController.GetMouseLeftBtnPress() || IsAutoShoot || m_bIsSpaceKeyDown)
			{
				// Only a mouse press moves the aim, and it stops any arrow-key turning so the
				// coroutine cannot overwrite the new aim on later frames.
				if (m_InputController.GetMouseLeftBtnPress())
				{
					m_vShootPos = m_InputController.GetMousePos();
					m_fRotateAngle = GetRotateAngle(m_vShootPos, iSelfSeatID);

					if (m_TurnWeaponByRightKey != null)
						StopCoroutine(m_TurnWeaponByRightKey);
					if (m_TurnWeaponByLeftKey != null)
						StopCoroutine(m_TurnWeaponByLeftKey);
				}

				// This return also skips OtherPlayerShoot, though only on a frame where firing was
				// requested.
				if (iSelfSeatID < 0 || m_WeaponUIManager.Length < iSelfSeatID || m_WeaponUIManager[iSelfSeatID] == null)
				{
					return;
				}
				if (m_bCanTurnWeapon || m_bIsLeftKeyDown || m_bIsRightKeyDown)
				{
					m_WeaponUIManager[iSelfSeatID].TurnWeaponDirection (m_fRotateAngle);
				}

				ValriZo.Player mainPlayer = m_GameSystem.getMainPlayer();
				// Any positive result means fire; each negative code marks which check in
				// CheckFireRequirements failed.
				int checkFireResult = CheckFireRequirements (mainPlayer);
				if (checkFireResult > 0)
				{
					// shoot
					if (mainPlayer != null)
					{
						// check
						double currMoney = PlayerUIManager.Instance.GetPlayerUICtrl (m_GameSystem.getMainPlayerSeat()).GetUiMoney ();
						double bet = mainPlayer.bet_value;
						if (currMoney <= 0 || currMoney < bet)
						{
							m_bAutoShootOn = false;
							SetAutoShootImage ();
							if (PopWindow_Global.Instance)
							{
								PlayerUIManager.Instance.OnOpenInGameBuyCoinView ();
							}
						}
						else 
						{
							PlayerShoot (m_vShootPos, -1);
						}
					}
					else
					{
						Debug.Log ("m_GameSystem.getPlayer() error",Debug.PrintLevel.all);
					}
					if (!m_bHintDestroyed)
					{
						StartCoroutine (DelayDestroyHint ());
					}
				}
			}

			// Runs after the local shot on every frame that reaches it, whether or not the local
			// player fired.
			OtherPlayerShoot();
		}

		/// <summary>
		/// Checks run in order and stop at the first failure. Only the fire flag, the gap timer and
		/// the live-bullet cap come before the rate window, so attempts those reject are not
		/// counted. The bullet-cap message is posted on every rejected attempt.
		/// </summary>
		private int CheckFireRequirements(ValriZo.Player player)
		{
			if (!m_bEnableFire)
				return -1;

			// 射速间隔检测
			if (m_fCurrShootDelay > 0)
				return -2;

			// 子弹数量检测
			if (m_iLiveBulletNum >= 20)
			{
				SystemMsgManager.Instance.UpdateSystemMsg ("SYS_BULLET_MAX",ESystemMsgType.NormaldMsg);
				return -3;
			}

			if (player == null)
			{
				Debug.Log ("CheckFireRequirements  !!! player  ",Debug.PrintLevel.all);
				return -4;
			}
			// From a fresh window the counter starts at 1 and climbs by one per check; the check
			// that would make it 21 returns -5, while still adding to the count.
			if (m_fSceDelayTime > 0)
			{
				if ((++m_iOneSceShootCount) > m_ONE_SCE_SHOOT_MAX_COUNT)
				{
					return -5;
				}
			} 
			else 
			{
				m_iOneSceShootCount = 1;
				m_fSceDelayTime = 1;
			}

			// 筹码 检测
			double currMoney = player.coin;
			ValriZo.ReviveSystem.status sub = ValriZo.SignMgr.Instance.reviveSystem.Status;
			if (currMoney <= 0)
			{
				if (sub == ReviveSystem.status.coldDown || sub == ReviveSystem.status.overTime)
				{
					return -7;
				}
			}
			return 1;
		}

		/// <summary>
		/// 就准备 初始化给玩家使用, init 只是准备好 remove 死鱼等操作
		/// </summary>
		public void InitToEnablePlayersActions()
		{
			// Also assigns m_PlayerUIManager, which SetAutoShootImage and the auto-shoot
			// properties need, so this must run before those are used.
			m_bEnableFire = true;
			m_bCanTurnWeapon = true;

			if (m_PlayerUIManager == null)
				m_PlayerUIManager = PlayerUIManager.Instance;

			int iSelfSeatID = m_GameSystem.getMainPlayerSeat();
			Vector2 vGunBarrelUIPos = m_MainGameHandler.GetWeaponPos(iSelfSeatID);
			
			// The default aim sits 100 units above the weapon for seats 0 and 1 and 100 below for
			// seats 2 and 3; a weapon at (300, -500) on seat 0 gets aim (300, -400).
			if (iSelfSeatID < 2)
				vGunBarrelUIPos.y += 100;
			else
				vGunBarrelUIPos.y -= 100;
			
			m_vShootPos = vGunBarrelUIPos;
			m_fRotateAngle = GetRotateAngle(m_vShootPos, iSelfSeatID);
		}

		/// <summary>
		/// The coroutine only reschedules itself; it ends on the first frame where all four
		/// managers are present.
		/// </summary>
		private IEnumerator DelayInitGun()
		{
			yield return null;
			// Retries on the next frame while fewer than four managers are present. At most one
			// retry is started per pass.
			if (m_WeaponUIManager.Length < m_TOTAL_WEAPONS)
				StartCoroutine(DelayInitGun());
			else
			{
				for (int i = 0; i < m_TOTAL_WEAPONS; ++i)
				{
					if (m_WeaponUIManager[i] == null)
					{
						StartCoroutine(DelayInitGun());
						break;
					}
				}
			}
		}

		/// <summary>
		/// Refused while the local seat has active skills and m_bIsSelfUsingSK is set.
		/// </summary>
		public void HandleAutoShoot()
		{
			int m_iMainPlayerSeat = ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
			if (m_WeaponUIManager [m_iMainPlayerSeat].UsingSkills.Count > 0 && m_bIsSelfUsingSK)
			{
				return;
			}
			m_bAutoShootOn = !m_bAutoShootOn;
		}

		public void SetAutoShootImage(bool AlwaysSetImage = false, bool active = false)
		{
			// A forced call shows the given state and never plays the sound; a normal call shows
			// IsAutoShoot.
			if (AlwaysSetImage)
			{
				m_PlayerUIManager.HandleAutoShoot(active);
			} 
			else 
			{
				if (IsAutoShoot)
				{
					m_PlayerUIManager.HandleAutoShoot (true);
				} 
				else 
				{
					m_PlayerUIManager.HandleAutoShoot (false);
				}
				if (AudioManager.Instance != null && !m_bIsSelfUsingSK && IsAutoShoot)
				{
					AudioManager.Instance.PlayOneShot ("autoon", 1);
				}
			}
		}

		/// <summary>
		/// Updates only the stored aim and angle; the weapon model turns the next time something
		/// applies m_fRotateAngle.
		/// </summary>
		public void ForceSetShootPos(Vector2 ShootPos, int SeatID)
		{
			m_vShootPos = ShootPos;
			m_fRotateAngle = GetRotateAngle (m_vShootPos, SeatID);
		}


		/// <summary>
		/// Waits half a second, then destroys any active hint on every user info handler.
		/// </summary>
		private IEnumerator DelayDestroyHint()
		{
			yield return new WaitForSeconds (0.5f);
			for (int i = 0; i < m_MainGameHandler.GetUserInfoHandler().Length; ++i)
			{
				UserInfoHandler info = m_MainGameHandler.GetUserInfoHandler (i);
				if (info != null && info.GetHintActive ())
				{
					info.DestroyHint ();
					m_bHintDestroyed = true;
				}
			}
		}

		public void HitFishRequest(string strBulletID, int iBulletType, List<int> dieFishList, int iSeatID)
		{
			if (iSeatID != m_GameSystem.getMainPlayerSeat())
				return;

			// Lowered before the list is checked, so a report with no fish still frees a slot
			// under the 20-bullet cap.
			--m_iLiveBulletNum;

			if (dieFishList == null || dieFishList.Count == 0)
			{
				Debug.LogError("HitFishRequest dieFishList is null or empty ");
				return;
			}

			if (iSeatID == m_GameSystem.getMainPlayerSeat())
			{
				m_WeaponSys.SendHitRequest(strBulletID, iBulletType, dieFishList);
			}
		}

		/// <summary>
		/// The bullet type falls back to the player's current weapon when -1 is passed. When a lock
		/// shot succeeds, ShootInLock has already drawn and reported it; otherwise the shot is
		/// drawn and sent as a plain one. Either way the live count goes up and the sound plays.
		/// </summary>
		public void PlayerShoot(Vector2 vShootPos, int iBulletType = -1)
		{
			int iSelfSeatID = m_GameSystem.getMainPlayerSeat();
			m_fCurrShootDelay = m_fShootGap;
			string strBulletID = CreateBulletID(iSelfSeatID);
			int iGunType = m_GameSystem.getMainPlayer().weapon;
			ValriZo.Player p = ValriZo.Global.Instance.GameClient().getGameSystem().getMainPlayer();
			if (p != null)
			{
				if (iBulletType == -1)
				{
					iBulletType = p.weapon;
				}

				if (iBulletType == -1)
					iGunType = iBulletType;
				else
					iGunType = p.weapon;
			} else 
			{
				Debug.LogError("m_GameSystem.getPlayer(" + m_GameSystem.getMainPlayerSeat() + ") = null");
			}
					
			bool bLocked = false;
			if (m_bLockSkill)
			{
				bLocked = ShootInLock(strBulletID, iBulletType, iSelfSeatID, -1);
			}

			if (!bLocked)
			{
				VisualEffects(iSelfSeatID, strBulletID, iGunType, iBulletType, vShootPos);
				HandleShootNetwork(vShootPos, iGunType, iBulletType, strBulletID);
			}

			++m_iLiveBulletNum;

			if (AudioManager.Instance != null)
			{
				AudioManager.Instance.PlayOneShot("03_shoot", 1f);
			}
		}

		/// <summary>
		/// A positive target sends a lock shot by fish ID; anything else sends the aim point cast
		/// to int, which truncates toward zero, so (412.8, -99.6) goes out as (412, -99).
		/// </summary>
		private void HandleShootNetwork(Vector2 vShootPos, int iGunType, int iBulletType, string sBulletID, int target = -1)
		{
			if (PlayerShootEvent != null)
			{
				PlayerShootEvent();
			}
			if (target > 0)
			{
				m_WeaponSys.LockShoot(target, sBulletID);
			} 
			else 
			{
				m_WeaponSys.Shoot((int)vShootPos.x, (int)vShootPos.y, sBulletID);
			}
		}

		/// <summary>
		/// An angle of exactly 90 or -90 means GetRotateAngle clamped the aim, so the direction is
		/// replaced by a flat one to the right or left so the bullet follows the weapon. The local
		/// seat and other seats use different TurnWeaponDirection overloads.
		/// </summary>
		public void VisualEffects(int iSeatID, string sBulletID, int iGunType, int iBulletType, Vector2 vShootPos)
		{
			float fRotateAngle = GetRotateAngle(vShootPos, iSeatID);
			Vector3 vShootDirection = GetShootDirection(vShootPos, iSeatID);
			if (fRotateAngle == 90)
			{
				vShootDirection.x = 1;
				vShootDirection.y = 0;
			} 
			else if (fRotateAngle == -90)
			{
				vShootDirection.x = -1;
				vShootDirection.y = 0;
			}
			
			bool isMainPlayer = iSeatID == m_GameSystem.getMainPlayerSeat();
			if (isMainPlayer)
				m_WeaponUIManager[iSeatID].TurnWeaponDirection(fRotateAngle);
			else
				m_WeaponUIManager[iSeatID].TurnWeaponDirection(fRotateAngle, iSeatID);
			
			m_BulletHandler.CreateBullet(vShootDirection, iSeatID, sBulletID, iBulletType, m_fBulletLifeTime, string.Empty, null);
			
			m_WeaponUIManager[iSeatID].ShootSparkles(iGunType);

			if (ShootCallbackEvent != null)
			{
				ShootCallbackEvent(iSeatID, iGunType, iBulletType, sBulletID);
			}
		}

		/// <summary>
		/// Atan2 gets x first, so 0 points along +y and positive angles lean toward +x. Offsets are
		/// floored to whole units: a gun base at (0, -500) and aim (100, -400) give 45 degrees.
		/// Seats 0 and 1 are clamped to -90..90. When the local seat is 2 or 3 and aims its own
		/// weapon, the angle is mirrored with 180 - a and folded into -180..180 before clamping, so
		/// 170 becomes 10 and -170 becomes -10. For other seats 2 and 3, values strictly between 0
		/// and ±90 are pushed out to ±90.
		/// </summary>
		public float GetRotateAngle(Vector2 vShootPos, int iSeatID)
		{
			if (iSeatID < 0 || m_WeaponUIManager.Length < iSeatID || m_WeaponUIManager[iSeatID] == null)
			{
				Debug.Log("Data not init yet, iSeatID = "  + iSeatID, Debug.PrintLevel.all);
				return 0.0f;
			}

			float fGunBasePosOffsetX = -m_WeaponUIManager[iSeatID].GetGunBasePos().x;
			float fGunBasePosOffsetY = -m_WeaponUIManager[iSeatID].GetGunBasePos().y;
			
			float fRotateAngle = Mathf.Atan2(
				(int)Mathf.Floor(vShootPos.x + fGunBasePosOffsetX), 
				(int)Mathf.Floor(vShootPos.y + fGunBasePosOffsetY)) * Mathf.Rad2Deg;

			int iSelfSeatID = m_GameSystem.getMainPlayerSeat();
			bool isMainPlayer = iSelfSeatID >= 2;
			bool isTargetPlayer = iSeatID >= 2;
			float clampAngle = 90;

			if (isMainPlayer)
			{
				if (isTargetPlayer)
				{
					if (iSelfSeatID == iSeatID)
					{
						fRotateAngle = fRotateAngle * -1 + 180;
						fRotateAngle %= 360;
						if (fRotateAngle > 180)	fRotateAngle -= 360; // 滤掉 180 - 360 的数
						
						if (fRotateAngle > clampAngle)	fRotateAngle = clampAngle;
						if (fRotateAngle < -clampAngle)	fRotateAngle = -clampAngle;
					} 
					else 
					{
						if (fRotateAngle > 0 && fRotateAngle < clampAngle)
							fRotateAngle = clampAngle;
						if (fRotateAngle < 0 && fRotateAngle > -clampAngle)
							fRotateAngle = -clampAngle;
					}
				} 
				else
				{
					if (fRotateAngle > clampAngle)	fRotateAngle = clampAngle;
					if (fRotateAngle < -clampAngle)	fRotateAngle = -clampAngle;
				}
			} 
			else 
			{
				// 判斷過濾數值
				if (isTargetPlayer)
				{
					if (fRotateAngle > 0 && fRotateAngle < clampAngle)
						fRotateAngle = clampAngle;
					if (fRotateAngle < 0 && fRotateAngle > -clampAngle)
						fRotateAngle = -clampAngle;
				} 
				else
				{
					if (fRotateAngle > clampAngle)	fRotateAngle = clampAngle;
					if (fRotateAngle < -clampAngle)	fRotateAngle = -clampAngle;
				}
			}
			
			return fRotateAngle;
		}

		/// <summary>
		/// Unlike GetRotateAngle, this keeps fractions and does not normalise, so its length grows
		/// with the aim's distance from the gun base.
		/// </summary>
		private Vector2 GetShootDirection(Vector2 vShootPos, int iSeatID)
		{
			float fGunBasePosOffsetX = -m_WeaponUIManager[iSeatID].GetGunBasePos().x;
			float fGunBasePosOffsetY = -m_WeaponUIManager[iSeatID].GetGunBasePos().y;

			Vector2 vShootDirection = new Vector2(vShootPos.x + fGunBasePosOffsetX, vShootPos.y + fGunBasePosOffsetY);

			return vShootDirection;
		}

		/// <summary>
		/// 转枪角度
		/// </summary>
		public Vector3 GetTurnWeaponDegree(int iSeatID, float rotateValue)
		{
			return m_WeaponUIManager[iSeatID].GetTurnWeaponDegree(iSeatID, rotateValue);
		}

		/// <summary>
		/// 提供外部其他玩家射击数据(其他玩家可能正处于锁定状态，无法直接射击)
		/// </summary>
		public void OtherPlayerShootData(Vector3 vShootPos, int iGunType, string sBulletID, int iBulletType, int iSeatID = 0, int _Bet = -1, string _strFeatureID = "", int target = -1)
		{
			if (iSeatID == m_GameSystem.getMainPlayerSeat())
				return;

			if(m_ShootQueueData[iSeatID].ShootDataList.Count>=20)
			{
				m_ShootQueueData[iSeatID].ShootDataList.RemoveAt(0);
			}

			ShootData shootData = new ShootData();
			shootData.vShootPos = vShootPos;
			shootData.iGunType = iGunType;
			shootData.iBulletType = iBulletType;
			shootData.sBulletID = sBulletID;
			shootData.iBet = _Bet;
			shootData.target = target;
			m_ShootQueueData[iSeatID].ShootDataList.Add(shootData);
		}

		private void OtherPlayerShoot()
		{
			for (int i = 0; i < m_ShootQueueData.Length; ++i)
			{
				// A seat that is blocked, for example while drilling, keeps its shots queued, so
				// its queue can fill to 20 and start shedding its oldest.
				if (m_ShootQueueData[i].fShootGapCountdown <= 0	&& m_ShootQueueData[i].ShootDataList.Count > 0 && OtherPlayerEnableShoot(i))
				{
					ShootData shootData = m_ShootQueueData[i].ShootDataList[0];
					// A queued shot whose bet exceeds the seat's shown money is dropped without
					// being drawn; the default bet of -1 passes whenever the shown money is
					// non-negative.
					if (PlayerUIManager.Instance.GetPlayerUICtrl(i).GetUiMoney() >= shootData.iBet)
					{
						int iGunType = ValriZo.GameClient.Instance.getGameSystem().getPlayer(i).weapon;
						if (shootData.target > 0)
						{
							ShootInLock(shootData.sBulletID, shootData.iBulletType, i, shootData.target);
						}
						else
						{
							// The player's current weapon is passed as both gun type and bullet
							// type, so the queued bullet type is used only for lock shots.
							VisualEffects(i, shootData.sBulletID, iGunType, iGunType, shootData.vShootPos);
						}
					}

					// Removed and the gap restarted whether or not the shot was drawn.
					m_ShootQueueData[i].ShootDataList.Remove(shootData);
					m_ShootQueueData[i].fShootGapCountdown = m_fShootGap;
				}
			}
		}

		private bool OtherPlayerEnableShoot(int seat)
		{
			//鑽頭中則不顯示其他人的射擊效果
			if (GetSkillType (ESkillType.Drill, seat))
				return false;
			return true;
		}

		/// <summary>
		/// Returns false only when there is no locked target, and the caller then fires a plain
		/// shot. For another seat, if the target lies outside that seat's allowed half, it tries
		/// other fish inside m_Bounds, skipping ones already tried, until one fits or none are
		/// left. Only the local seat reports the shot, using the original locked fish's sid.
		/// </summary>
		private bool ShootInLock(string sBulletID, int iBulletType, int iSeatID = 0, int target = -1)
		{
			Fish2D lockedTarget = m_WeaponLocked.GetLockedTarget(target);
			if (lockedTarget == null) return false;
			GameObject lockedTrans = lockedTarget.GetLockableCollider().gameObject;

			float fRotateAngle = GetRotateAngle(lockedTrans.transform.position, iSeatID);
			int mainPlayerSeat = m_GameSystem.getMainPlayerSeat();
			// 判断转枪过滤条件
			if (iSeatID != mainPlayerSeat)
			{
				if (m_FishMaintainer == null)
					m_FishMaintainer = FishMaintainer.Instance;

				List<Fish2D> targets = new List<Fish2D>();
				while (!CheckWeaponTurnDirection(fRotateAngle, iSeatID, mainPlayerSeat))
				{
					Fish2D temp = m_FishMaintainer.GetTargetableOddsFish(m_Bounds, targets);
					if (temp == null) break;
					targets.Add(temp);
					lockedTrans = temp.GetLockableCollider().gameObject;
					fRotateAngle = GetRotateAngle(lockedTrans.transform.position, iSeatID);
				}
			}
			

			Vector3 vShootDirection = GetShootDirection(lockedTrans.transform.position, iSeatID);

			m_BulletHandler.CreateBullet(vShootDirection, iSeatID, sBulletID, iBulletType, m_fBulletLifeTime, string.Empty, lockedTrans);
			int iGunType = m_GameSystem.getPlayer(iSeatID).weapon;
			
			m_WeaponUIManager[iSeatID].ShootSparkles(iGunType);

			if (iSeatID == mainPlayerSeat)
			{
				m_WeaponUIManager[iSeatID].TurnWeaponDirection(fRotateAngle);
			}
			else
			{
				m_WeaponUIManager[iSeatID].TurnWeaponDirection(fRotateAngle, iSeatID);
			}

			if (iSeatID != mainPlayerSeat)
				return true;

			int hitFishID = -1;
			if(lockedTarget != null)
			{
				hitFishID = lockedTarget.sid;
			}

			HandleShootNetwork(lockedTrans.transform.position, iGunType, iBulletType, sBulletID, hitFishID);

			return true;
		}

		/// <summary>
		/// Seats 0 and 1 accept angles from -90 to 90; seats 2 and 3 accept only angles whose
		/// absolute value is at least 90.
		/// </summary>
		private bool CheckWeaponTurnDirection(float fRotateAngle, int iSeatID, int mainPlayerSeat)
		{
			if (iSeatID < 2)
			{
				if (fRotateAngle > 90 || fRotateAngle < -90)
					return false;
			}
			else
			{
				if (fRotateAngle < 90 && fRotateAngle > -90)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Joins the seat and the serial number, so seat 2 with serial 17 gives "2_17".
		/// </summary>
		public string CreateBulletID(int iSeatID)
		{
			return iSeatID.ToString() + "_" + m_SerialNumber.ID.ToString();
		}

		/// <summary>
		/// 如果有其它人員的WeaponUIManager没修改到，重新赋值
		/// </summary>
		private void SetWeaponUIManagers()
		{
			if (m_MainGameHandler == null)
			{
				Debug.LogError("MainGameHandler missing");
				return;
			}

			// Sized by the user info handlers, not by m_TOTAL_WEAPONS; any empty slot starts the
			// delayed retry.
			m_WeaponUIManager = new WeaponUIManager[m_MainGameHandler.GetUserInfoHandler().Length];
			for (int i = 0; i < m_MainGameHandler.GetUserInfoHandler().Length; ++i)
			{
				m_WeaponUIManager[i] = m_MainGameHandler.GetUserInfoHandler(i).m_WeaponUIManager;
			}
			if(m_WeaponUIManager.Length <= 0 || Array.Exists(m_WeaponUIManager, w => w == null))
				StartCoroutine(DelayGetWeaponUIManagers());
		}

		/// <summary>
		/// 延迟获得WeaponUIManager
		/// </summary>
		private IEnumerator DelayGetWeaponUIManagers()
		{
			// Retries once per frame for up to 60 frames and counts success only when exactly four
			// managers are found.
			int count = 0;
			bool getWeaponUI = false;
			while (count < 60)
			{
				yield return null;
				if (m_WeaponUIManager.Length <= 0 || Array.Exists(m_WeaponUIManager, w => w == null))
				{
					int valueSet = 0;
					for (int i = 0; i < m_MainGameHandler.GetUserInfoHandler().Length; ++i)
					{
						m_WeaponUIManager[i] = m_MainGameHandler.GetUserInfoHandler(i).m_WeaponUIManager;
						if (m_WeaponUIManager[i] != null)
						{
							valueSet++;
						}
					}
					if (valueSet == m_TOTAL_WEAPONS)
					{
						getWeaponUI = true;
						break;
					}
				}
				count++;
			}
			if(!getWeaponUI)
				Debug.LogError("GetWeaponUIManager Fail");
			else
				Debug.Log("Got WeaponUIManager at frame: " + count,Debug.PrintLevel.all);
		}
		
		/// <summary>
		/// Clearing the queue keeps shots queued for the previous occupant from being replayed for
		/// the new one.
		/// </summary>
		public void PlayerJoin(int iSeatID)
		{
			AudioManager.Instance.PlayOneShot("seat", 1f);
			m_WeaponUIManager[iSeatID].PlayerJoin(iSeatID);
			m_ShootQueueData[iSeatID].ShootDataList.Clear();
		}

		public void PlayerLeft(int iSeatID)
		{
			m_WeaponUIManager[iSeatID].PlayerLeft(iSeatID);
			m_ShootQueueData[iSeatID].ShootDataList.Clear();
		}

		public GameObject ChangeWeaponUI(int iSeatID, int iGunType, bool ForceRotate = false, bool UseAppearAnim = false, bool UseLeaveAnim = false)
		{
			// Gun type 0 is replaced with the fixed IDs below, one for the local seat and one for
			// the rest, and that ID is also written back into the player's data.
			if (iGunType == 0)
			{
				// 从其他武器切换回来，原武器回退成基础武器
				if (iSeatID == m_GameSystem.getMainPlayerSeat())
				{
					iGunType = 50001;
					m_GameSystem.getMainPlayer().weapon = iGunType;
				}
				else
				{
					iGunType = 50002;
					m_GameSystem.getPlayer(iSeatID).weapon = iGunType;
				}
			}

			return m_WeaponUIManager[iSeatID].ChangeGun(iGunType, ForceRotate, UseAppearAnim, UseLeaveAnim);
		}

		private void CheckDataReferences()
		{
			if (m_WeaponUIManager.Length <= 0)
				Debug.LogError("WeaponUIManager length invalid");
			for (int i = 0; i < m_WeaponUIManager.Length; ++i)
			{
				if (m_WeaponUIManager[i] == null)
					Debug.LogError("WeaponUIManager[" + i + "] reference missing");
			}
		}

		/// <summary>
		/// When a WeaponDrill is already on the object, it is neither initialised nor stored in
		/// m_WeaponDrill.
		/// </summary>
		private void AddWeaponCtrls()
		{
			if (gameObject.GetComponent<WeaponDrill>() == null)
			{
				m_WeaponDrill = gameObject.AddComponent<WeaponDrill>();
				m_WeaponDrill.Init(this);
			}
		}

		#region Authentic Waepon data after implementation
		public GameObject GetWeaponParent(int iSeatID)
		{
			return m_WeaponUIManager[iSeatID].GetWeaponParent();
		}

		public void DisableAllWeaponSkin(int iSeatID)
		{
			m_WeaponUIManager[iSeatID].DisableAllGunSkin();
		}

		public void SetWeaponTurn(Vector3 Target, int SeatID)
		{
			Target.z = 0;
			if (SeatID == m_GameSystem.getMainPlayerSeat())
			{
				m_WeaponUIManager[SeatID].TurnWeaponDirection (GetRotateAngle (Target, SeatID));
			}
			else 
			{
				m_WeaponUIManager[SeatID].TurnWeaponDirection (GetRotateAngle (Target, SeatID), SeatID);
			}
		}

		public void SetWeaponTurn(float TargetAngle, int SeatID)
		{
			if (SeatID == m_GameSystem.getMainPlayerSeat())
			{
				m_WeaponUIManager [SeatID].TurnWeaponDirection (TargetAngle);
			} 
			else 
			{
				m_WeaponUIManager [SeatID].TurnWeaponDirection (TargetAngle, SeatID);
			}
		}

		public GameObject GetBulletRespawns(int iSeatID)
		{
			return m_WeaponUIManager[iSeatID].GetBulletFirePos();
		}

		public GameObject GetBulletRespawns(int iSeatID, int iGunIndex)
		{
			return	m_WeaponUIManager[iSeatID].GetBulletFirePos(iGunIndex);
		}

		/// <summary>
		/// Entries added or removed here feed GetSkillType and the check in HandleAutoShoot.
		/// </summary>
		public void SetIsUsingSkill(int iSeatID, SkillModel sk)
		{
			m_WeaponUIManager[iSeatID].UsingSkills.Add(sk);
		}

		public void SetUnuseSkill(int iSeatID, SkillModel sk)
		{
			m_WeaponUIManager[iSeatID].UsingSkills.Remove(sk);
		}

		/// <summary>
		/// A seat of -1 means the local seat; returns true if any active skill on that seat has the
		/// given type.
		/// </summary>
		public bool GetSkillType(ESkillType sk, int iSeatID = -1)
		{
			int iUseSeatID = iSeatID;
			if (iUseSeatID == -1)
			{
				iUseSeatID = ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
			}
			WeaponUIManager weaponUIManager = m_WeaponUIManager [iUseSeatID];
			for (int i = 0; i < weaponUIManager.UsingSkills.Count; ++i)
			{
				if (weaponUIManager.UsingSkills [i].SkillType == sk)
					return true;
			}

			return false;
		}

		public void SetBulletLifeTime(float fTime)
		{
			m_fBulletLifeTime	= fTime;
		}

		/// <summary>
		/// 空格键按下
		/// </summary>
		public void OnSpaceKeyDown()
		{
			m_bIsSpaceKeyDown = true;
		}
		public void OnSpaceKeyUp()
		{
			m_bIsSpaceKeyDown = false;
		}

		/// <summary>
		/// Starting a left turn stops any right turn, so at most one arrow-key turn is driven from
		/// these handles.
		/// </summary>
		public void OnLeftKeyDown()
		{
			if(m_bLockSkill)
				return;

			m_bIsLeftKeyDown = true;
			m_bIsRightKeyDown = false;

			if (m_TurnWeaponByRightKey != null)
				StopCoroutine(m_TurnWeaponByRightKey);
			m_TurnWeaponByLeftKey = StartCoroutine(TurnWeaponDirectionByKey(true));

		}
		public void OnLeftKeyUp()
		{
			m_bIsLeftKeyDown = false;
			if (m_TurnWeaponByLeftKey != null)
				StopCoroutine(m_TurnWeaponByLeftKey);
		}

		public void OnRightKeyDown()
		{
			if(m_bLockSkill)
				return;

			m_bIsRightKeyDown = true;
			m_bIsLeftKeyDown = false;
			if (m_TurnWeaponByLeftKey != null)
				StopCoroutine(m_TurnWeaponByLeftKey);
			m_TurnWeaponByRightKey = StartCoroutine(TurnWeaponDirectionByKey(false));

		}

		public void OnRightKeyUp()
		{
			m_bIsRightKeyDown = false;
			if (m_TurnWeaponByRightKey != null)
				StopCoroutine(m_TurnWeaponByRightKey);
		}

		/// <summary>
		///  adjust the weapon direction by key
		/// </summary>
		IEnumerator TurnWeaponDirectionByKey(bool bLeftKey)
		{
			int iSeatID = m_GameSystem.getMainPlayerSeat();

			Vector2 vPlayerPos = m_MainGameHandler.GetPlayerPos(iSeatID);

			Vector2 vShootPos = m_vShootPos;

			Vector2 vTransPos = vShootPos - vPlayerPos;
			vTransPos.Normalize();

			vTransPos *= 10;

			Vector2 vPos;

			float fRotateAngle = 0.05f;
			while (true)
			{
				yield return null;

				double theta = System.Math.Acos((double) (vTransPos.x / 10));
				theta -= fRotateAngle;
				float rotateSpeed = System.Math.Abs((float) (10 * System.Math.Cos(theta) - vTransPos.x));

				if (iSeatID < 2)
				{
					if (bLeftKey)
						vTransPos.x -= rotateSpeed;
					else
						vTransPos.x += rotateSpeed;
				}
				else
				{
					if (!bLeftKey)
						vTransPos.x -= rotateSpeed;
					else
						vTransPos.x += rotateSpeed;
				}

				// Keeps x within the radius so that 100 - x² does not go negative.
				if (vTransPos.x > 10)
					vTransPos.x = 10;
				if (vTransPos.x < -10)
					vTransPos.x = -10;

				float YTimesY = (100 - vTransPos.x * vTransPos.x);
				if (YTimesY < 0)
				{
					YTimesY = 0;
					Debug.LogError("[WeaponManager]: Pow 0.5 value < 0");
				}
				vTransPos.y = (float)Math.Pow(YTimesY, 0.5);
				

				vPos.x = vPlayerPos.x + vTransPos.x;
				if (iSeatID < 2)
					vPos.y = vPlayerPos.y + vTransPos.y;
				else
					vPos.y = vPlayerPos.y - vTransPos.y;

				m_vShootPos = vPos;

				m_fRotateAngle = GetRotateAngle(m_vShootPos, iSeatID);
				
				m_WeaponUIManager[iSeatID].TurnWeaponDirection(m_fRotateAngle);
			}

		}

		/// <summary>
		/// The seat only sets the angle and which weapon turns; PlayerShoot always fires from the
		/// local seat.
		/// </summary>
		public void ShootAndTurnWeapon(Vector2 shootPos, int seat = -1)
		{
			if (seat == -1)
				seat = m_GameSystem.getMainPlayerSeat();
			
			m_vShootPos = shootPos;
			m_fRotateAngle = GetRotateAngle(m_vShootPos, seat);

			PlayerShoot(shootPos);
			m_WeaponUIManager[seat].TurnWeaponDirection(m_fRotateAngle);
		}

		/// <summary>
		/// Turning the flag on forces the auto-shoot image off; turning it off redraws the image
		/// from IsAutoShoot, which may play the auto-on sound.
		/// </summary>
		public void RentWeaponManager(bool b)
		{
			m_bIsSelfUsingSK = b;
			if (b)
			{
				SetAutoShootImage (b, !b);
			} 
			else 
			{
				SetAutoShootImage (false, false);
			}
		}

		public void GunShootAnim()
		{
			int gunId = m_GameSystem.getMainPlayer ().weapon;
			m_WeaponUIManager [m_GameSystem.getMainPlayerSeat()].ShootEffects (gunId);
		}

		public GameObject GetGunObject(int index, int seat = -1)
		{
			if (seat == -1)
			{
				seat = m_GameSystem.getMainPlayerSeat ();
			}
			return m_WeaponUIManager [seat].GetGunObject (index);
		}

		#endregion
	
		/// <summary>
		/// Handle mouse down event
		/// </summary>
		private void OnShootWhenMouseDown()
		{
			// Clearing the gap lets a new click fire on the next Update, though the rate window
			// and the other checks still apply.
			m_fCurrShootDelay = 0;
		}

		/// <summary>
		/// Clears the singleton and removes the handler so the input controller stops calling a
		/// destroyed object.
		/// </summary>
		private void OnDestroy()
		{
			Instance = null;
			if (InputController.Instance != null)
				InputController.Instance.MouseLeftBtnDown -= OnShootWhenMouseDown;
		}
	}
}

/*
 * Connects server messages to laser skill instances. The constructor registers handlers for
 * "sk_laser", "sk_shoot" and "sk_hit", and subscribes to the skill-destroy event. An "sk_laser"
 * message updates the seat's gem display and adds a laser skill, which the callback configures,
 * starts and records in m_Skills. An "sk_shoot" message from another seat points that seat's laser
 * at the named fish. "sk_hit" messages go to the weapon system's blast handling, and lasers leave
 * m_Skills when they are destroyed or through RemoveLaser.
 */
using ValriZo;
using System.Collections.Generic;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
	/// <summary>
	/// Gets data from Skill Manager and display it on UI.
	/// </summary>
	public class SkillLaserObject
	{
		private GameClient m_GameClient;
		private GameSystem m_GameSystem;
		private SkillSystem m_SkillSystem;
		/// <summary>
		/// Active lasers; DoSkillWhenShoot looks them up by seat and uses the first match.
		/// </summary>
		public DynamicList<SkillLaser> m_Skills;
		private WeaponData m_WeaponData = new WeaponData();

		public SkillLaserObject(SkillSystem SkillSys, GameClient m_Client)
		{
			m_GameClient = m_Client;
			m_SkillSystem = SkillSys;
			m_GameSystem = m_GameClient.getGameSystem();
			m_Skills = new DynamicList<SkillLaser>();
			SetRegister();
		}

		private void SetRegister()
		{
			m_SkillSystem.Register("sk_laser", new BaseSystem.Callback(OnInfoReceive));
			m_SkillSystem.Register("sk_shoot", new BaseSystem.Callback(OnGetShootReceive));
			m_SkillSystem.Register("sk_hit", new BaseSystem.Callback(OnFishHitReceive));
			m_SkillSystem.Event_SkillDestroy += OnDestroySkill;
		}

		public void OnInfoReceive(JSON JsonData)
		{
			if (JsonData == null)
			{
				Debug.LogWarning("[Skill][Boardcast : OnLaserReceive] Data is NULL.");
				return;
			}
			Debug.Log("[Skill][Boardcast : OnLaserReceive]Callback = " + JsonData.serialized, Debug.PrintLevel.all);

			ESkillType Type = ESkillType.Laser;
			JSON m_json = JsonData;
			float m_time = m_json.ToFloat("time");
			int m_seat = m_json.ToInt("seat");
			float m_speed = m_json.ToFloat("speed");
			// Converts the server speed into seconds per hit; for example, a gap of 0.3 and a
			// speed of 2 give 0.15, so a higher speed hits faster.
			float Speed = WeaponManager.Instance.m_fShootGap / m_speed;
			int m_gem = m_json.ToInt("gem");
			PlayerUIManager.Instance.SetUIPlayerGem(m_seat, m_gem, false);

			m_SkillSystem.AddSkill(Type, m_seat, m_time, 1, (Skill) =>
			{
				SkillLaser m_Skill = Skill as SkillLaser;
				m_Skill.ShowSign(1, true);
				m_Skill.SetAttackData(Speed);
				// The attack rate is set before UseSkill, so it is in place before any hit loop
				// reads it.
				m_Skill.UseSkill();
				m_Skills.Add(m_Skill);
			});
		}

		//Send
		public void SendHit(int SeatID, string BulletID, List<int> FishIDs)
		{
			JSON json = new JSON();
			json[m_WeaponData.id] = BulletID;
			json[m_WeaponData.seat] = SeatID;
			json[m_WeaponData.fish_id_list] = FishIDs;
			Debug.Log("[Skill][Send: sk_hit]" + json.serialized, Debug.PrintLevel.all);
			m_SkillSystem.Send("sk_hit", json);
		}

		public void SendShoot(int SeatID, int[] FishIDs)
		{
			JSON json = new JSON();
			json["seat"] = SeatID;
			json["fish_id"] = FishIDs;
			Debug.Log("[Skill][Send: sk_shoot]" + json.serialized, Debug.PrintLevel.all);
			m_SkillSystem.Send("sk_shoot", json);
		}

		//other player shoot
		public void OnGetShootReceive(JSON JsonData)
		{
			if (JsonData == null)
			{
				Debug.LogWarning("[Skill][Boardcast : OnGetShootReceive] Data is NULL.");
				return;
			}
			Debug.Log("[Skill][Boardcast : sk_shoot]Callback = " + JsonData.serialized, Debug.PrintLevel.all);

			int m_seat = JsonData.ToInt("seat");
			int[] m_FishIDs = JsonData.ToArray<int>("fish_id");

			if (m_seat != m_GameSystem.getMainPlayerSeat())
				DoSkillWhenShoot(m_seat, m_FishIDs);
		}

		/// <summary>
		/// Only the first fish ID is used. If that fish is gone, a targetable odds fish is used
		/// instead. If neither exists, null is passed, which turns that remote laser off and unuses
		/// it.
		/// </summary>
		void DoSkillWhenShoot(int SeatID, int[] FishIDs)
		{
			SkillLaser m_Laser = m_Skills.Find((s) => s.SeatID == SeatID);
			if (m_Laser == null)
			{
				Debug.LogError("[Skill][sk_shoot] SkillLaser" + SeatID + " is NULL!");
				return;
			}
			int m_FishID = FishIDs[0];
			GameObject m_FishObj = FishMaintainer.Instance.GetFishObjectBySID(m_FishID);
			if (m_FishObj == null)
			{
				Debug.LogWarning("[Skill][sk_shoot]SkillLaser" + SeatID + " doesn't find Fish " + m_FishID + " !");
				Fish2D l_Fish = FishMaintainer.Instance.GetTargetableOddsFish();
				if (l_Fish != null)
				{
					m_FishObj = l_Fish.gameObject;
				}
			}
			m_Laser.OnChangeLockedFish(m_FishObj);
		}

		/// <summary>
		/// Hit results are forwarded to the weapon system's blast handler.
		/// </summary>
		public void OnFishHitReceive(JSON data)
		{
			Debug.Log("[Skill][Boardcast : sk_hit]Callback = " + data.serialized, Debug.PrintLevel.all);
			WeaponSystem m_System = (WeaponSystem)m_GameClient.getSystem("weapon");
			m_System.onBlast(data);
		}

		/// <summary>
		/// Runs from the skill system's destroy event, so a finished laser is dropped from
		/// m_Skills.
		/// </summary>
		private void OnDestroySkill(SkillModel Skill, int SeatID)
		{
			SkillLaser m_Laser = Skill as SkillLaser;
			if (m_Laser != null)
			{
				m_Skills.Remove(m_Laser);
			}
		}

		public void RemoveLaser(SkillModel Skill)
		{
			SkillLaser m_Laser = Skill as SkillLaser;
			if (m_Laser != null)
			{
				m_Skills.Remove(m_Laser);
			}
		}
	}
}

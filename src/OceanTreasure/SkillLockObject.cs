/*
 * Registers the "sk_lock" handler. Each message updates the seat's gem display, then asks the
 * skill system to add a lock skill with the given duration.
 */
using ValriZo;

namespace OceanTreasure
{
	/// <summary>
	/// Gets data from Skill Manager and display it on UI.
	/// </summary>
	public class SkillLockObject
	{
		private GameClient m_GameClient;
		private SkillSystem m_SkillSystem;

		public SkillLockObject(SkillSystem SkillSys, GameClient Client)
		{
			m_GameClient = Client;
			m_SkillSystem = SkillSys;

			SetRegister();
		}

		private void SetRegister()
		{
			m_SkillSystem.Register("sk_lock", new BaseSystem.Callback(OnInfoReceive));
		}

		public void OnInfoReceive(JSON JsonData)
		{
			if (JsonData == null)
			{
				Debug.LogWarning("[Skill][Boardcast : OnLockReceive] Data is NULL.");
				return;
			}
			Debug.Log("[Skill][Boardcast : OnLockReceive ]Callback = " + JsonData.serialized, Debug.PrintLevel.all);

			ESkillType Type = ESkillType.Lock;
			JSON m_json = JsonData;
			float m_time = m_json.ToFloat("time");
			int m_seat = m_json.ToInt("seat");
			int m_gem = m_json.ToInt("gem");
			PlayerUIManager.Instance.SetUIPlayerGem
				(m_seat, m_gem, false);

			// The callback starts the lock skill, then shows its sign, which is the reverse of the
			// laser's order.
			m_SkillSystem.AddSkill(Type, m_seat, m_time, 1, (Skill) =>
			{
				SkillLock m_Skill = Skill as SkillLock;
				m_Skill.UseSkill();
				m_Skill.ShowSign(1, true);
			});
		}
	}
}

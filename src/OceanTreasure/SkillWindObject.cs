/*
 * Receives the server's "sk_wind" broadcast through the skill system and starts the vortex skill
 * for the named seat. The win, odds and fish IDs are read from the message and passed to
 * SkillWind.UseSkill once AddSkill provides the skill instance.
 */
using DG.Tweening;
using ValriZo;
using System.Linq;
using UnityEngine;

namespace OceanTreasure
{
    public class SkillWindObject
    {
        ValriZo.GameClient m_GameClient;
        SkillSystem m_SkillSystem;
        public SkillWindObject(SkillSystem SkillSys, ValriZo.GameClient Client)
        {
            m_GameClient = Client;
            m_SkillSystem = SkillSys;

            SetRegister();
        }

        void SetRegister()
        {
            m_SkillSystem.Register("sk_wind", OnInfoReceive);
        }

        ~SkillWindObject()
        {
        }

        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : OnWindReceive] Data is NULL.");
                return;
            }

            Global.DebugLog("[Skill][Boardcast :OnWindReceive ]Callback = " + JsonData.serialized);
            int _SeatID = JsonData.ToInt("seat");
            int[] _FishIDs = JsonData.ToArray<int>("fish");
            double _Win = JsonData.ToDouble("win");
            int _Odds = JsonData.ToInt("odds");

            // The main player's own win is added to the money list as soon as the message arrives,
            // before the skill is added.
            if (_SeatID == ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat())
            {
                ValriZo.GameClient.Instance.getGameSystem().AddMoneyToList(_Win, false, CreditType.None);
            }

            m_SkillSystem.AddSkill( ESkillType.Wind, _SeatID, 3f, 1, _Skill => 
            {
                SkillWind _SkillWind = _Skill as SkillWind;
                _SkillWind.UseSkill(_Win, _Odds, _FishIDs);
            });

        }

    }

}

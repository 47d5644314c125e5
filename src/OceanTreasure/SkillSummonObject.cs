/*
 * Handles the "sk_summon" server broadcast. The constructor registers OnInfoReceive with
 * SkillSystem. Each message updates the seat's gem display and asks SkillSystem to add a Summon
 * skill, whose callback loads the fish list, shows the sign and starts the skill.
 */
using UnityEngine;
using ValriZo;
using System.Collections.Generic;
using OceanTreasure;
using PlayerModel;
using System;
using System.Linq;
namespace OceanTreasure
{
	public class SkillSummonObject
    {
		private GameClient m_GameClient;
		private SkillSystem m_SkillSystem;

        public SkillSummonObject(SkillSystem SkillSys, GameClient Client)
        {
            m_GameClient = Client;
            m_SkillSystem = SkillSys;

            SetRegister();
        }

        private void SetRegister()
        {
            m_SkillSystem.Register("sk_summon", OnInfoReceive);
        }
        /// <summary>
        /// 監聽從server端回傳來的訊息, 並取出解析, 向技能系統加入技能
        /// </summary>
        /// <param name="JsonData"></param>
        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : OnSummonReceive] Data is NULL.");
                return;
            }

            Debug.Log("[Skill][Boardcast : OnSummonReceive]Callback = " + JsonData.serialized, Debug.PrintLevel.all);
            ESkillType Type = ESkillType.Summon;

            var _AwardsJson = JsonData;
            // "time" is handed to AddSkill, but SkillSummon.UseSkill replaces the limit with 10
            // seconds before its timer starts.
            float _EffectTime = _AwardsJson.ToFloat("time");
            int _Seat = _AwardsJson.ToInt("seat");
            int _Gems = _AwardsJson.ToInt("gem");

            PlayerUIManager.Instance.SetUIPlayerGem(_Seat, _Gems, false);

            JSON[] _JSONSummons = _AwardsJson.ToArray<JSON>("fish_info");
            List<CreateFishData> _CreateFishes = new List<CreateFishData>();
            for (int i = 0; i < _JSONSummons.Length; i++)
            {
                _CreateFishes.Add(new CreateFishData(_JSONSummons[i]));
            }

            // 由使用者至伺服器端要技能取得機率, 遊戲端向技能系統加入技能和取得技能的位置
            // 其中剛才的機率會傳入Action中, 若Action=null則不執行, 避免其他技能也取其他技能機率
            m_SkillSystem.AddSkill(Type, _Seat, _EffectTime, 1, delegate (SkillModel Skill) {
                // Order matters: the fish list is set before UseSkill, which indexes its first
                // entry. The cast expects AddSkill to pass back a SkillSummon for
                // ESkillType.Summon.
                var _SummonData = (Skill as SkillSummon);
                _SummonData.SetCreateFishData(_CreateFishes);
                _SummonData.ShowSign();

                _SummonData.UseSkill();
            });
        }
    }
}

/*
 * Handles the server's "sk_freeze" broadcast. It reads the duration, seat, gem count and frozen
 * fish IDs, and writes the gem count to the player and their UI. It then queues a Freeze skill
 * whose callback starts the skill, shows its sign and freezes the fish.
 */
using UnityEngine;
using ValriZo;
using System.Linq;

namespace OceanTreasure
{
    public class SkillFreezeObject
    {// [Freeze]技能系統行為

        private GameClient m_GameClient;
        private SkillSystem m_SkillSystem;


        public SkillFreezeObject(SkillSystem SkillSys, GameClient Client)
        {
            this.m_GameClient = Client;
            this.m_SkillSystem = SkillSys;
            SetRegister();
        }

        private void SetRegister()
        {
            m_SkillSystem.Register("sk_freeze", OnInfoReceive);
        }

        // 收到技能檔案
        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : " + "OnFreezeReceive] Data is NULL.");
                return;
            }
            Debug.Log("[Skill][Boardcast : " + "OnFreezeReceive]" + "Callback = " + JsonData.serialized, Debug.PrintLevel.all);

            ESkillType _SkillType = ESkillType.Freeze;
            JSON _JsonData = (JSON)JsonData;
            float _Time = _JsonData.ToFloat("time");


            int _Seat = _JsonData.ToInt("seat");
            int _GemCount = _JsonData.ToInt("gem");

            // 技能物件程序
            GameSystem _GameSys = m_GameClient.getGameSystem();
            int[] _Fishs = _JsonData.ToArray<int>("fishes");
            ValriZo.Player _Player = _GameSys.getPlayer(_Seat);
            // The gem count from the message replaces the player's value rather than adding to it.
            _Player.gem = _GemCount;
            PlayerUIManager.Instance.SetUIPlayerGem(_Seat, _GemCount, false);

            m_SkillSystem.AddSkill(_SkillType, _Seat, _Time, 1, (Skill) =>
            {
                SkillFreeze _Freeze = Skill as SkillFreeze;
                _Freeze.UseSkill();
                _Freeze.ShowSign(1, true);
                // FrozenFish runs after UseSkill and ShowSign, inside the same callback.
                _Freeze.FrozenFish(_Fishs);

            });
        }

    }
}

/*
 * Handles the bomb-crab skill messages that arrive through the skill system and builds SkillBomb
 * skills from them. A "sk_bomb" message looks up the crab fish and asks the skill system for a
 * Bomb skill bound to it. A "sk_bomb_range" message carries the fish the bomb hit and the win.
 * That data goes to the live bomb for that seat and crab if m_Skills holds one. Otherwise a new
 * bomb is created and fed the data, or the win is credited straight to the player when the crab no
 * longer exists. SendBombRangeFishes sends a fish list back under the same "sk_bomb_range" name.
 */
using System.Collections.Generic;
using ValriZo;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    public class SkillBombObject
    {
        //局部變數
        ValriZo.GameSystem m_GameSystem;
        SkillSystem m_SkillSystem;

        //區域變數
        public DynamicList<SkillBomb> m_Skills;

        public SkillBombObject(SkillSystem SkillSys, GameClient m_Client)
        {
            m_SkillSystem = SkillSys;
            m_GameSystem = m_Client.getGameSystem();
            m_Skills = new DynamicList<SkillBomb>();
            // Registration needs m_SkillSystem, so it must come after the field is set.
            SetRegister();
        }

        private void SetRegister()
        {
            //12002 炸彈蟹
            m_SkillSystem.Register("sk_bomb", OnSkillBomb); 
            m_SkillSystem.Register("sk_bomb_range", OnInfoReceive);
        }

        public void OnBombUsed(SkillBomb Bomb)
        {
            m_Skills.Add(Bomb);
        }

        public void OnBombFinished(SkillBomb Bomb)
        {
            m_Skills.Remove(Bomb);
        }

        //爆蟹引爆炸彈蟹
        public void OnSkillBomb(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : OnBombCrabReceive] Data is NULL.");
                return;
            }

            int _KillerSeat = JsonData.ToInt("seat");
            int _BombCrabID = JsonData.ToInt("crab");
            Fish2D _BombCarb = FishMaintainer.Instance.GetFishBySID(_BombCrabID);

            // Without the crab fish no skill is created, so this seat gets no bomb from this
            // message.
            if (_BombCarb == null)
            {
                Debug.LogWarning(GetType().Name + "OnSkillBomb Fish ID:" + _BombCrabID + " not exist!");
                return;
            }

            // The skill system calls the delegate with the skill it created; this handler binds
            // that skill to the crab.
            float _LiveTime = 20;
            m_SkillSystem.AddSkill(ESkillType.Bomb, _KillerSeat, _LiveTime, 1, delegate (SkillModel Skill)
            {
                SkillBomb _Skill = Skill as SkillBomb;
                _Skill.UseSkill(_BombCarb, this);
            });
        }

        //收到炸彈蟹範圍資訊
        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : OnBombCrabReceive] Data is NULL.");
                return;
            }

            Debug.Log("[Skill][Boardcast : OnBombCrabReceive] Callback = " + JsonData.serialized);

            int            _FishID   = JsonData.ToInt("id");
            int            _KillerSeat     = JsonData.ToInt("seat");
            int[]          _FishIDs  = JsonData.ToArray<int>("fish");
            int[]          _Odds     = JsonData.ToArray<int>("odds");
            int            _TotalWin = JsonData.ToInt("total_win");
            int            _TotalOdds= JsonData.ToInt("total_odds");
            int            _Bet      = JsonData.ToInt("bet");
            List<Fish2D> _FishList;
            List<int> _OddsList;

            // StartIndex 0 copies every fish/odds pair and clears the frozen state of the fish
            // still on screen.
            ProccessData(ref _FishIDs, ref _Odds, out _FishList, out _OddsList, 0);

            //尋找炸彈蟹
            SkillBomb _Bomb = m_Skills.Find((SkillBomb Bomb) => { return Bomb.SeatID == _KillerSeat && Bomb.IsTarget(_FishID); });
            if (_Bomb == null)
            {
                //沒有找到自己的炸彈蟹
                Fish2D _BombCarb = FishMaintainer.Instance.GetFishBySID(_FishID);
                // The crab is gone, so there is nothing to animate: the whole total_win goes
                // straight to the seat's UI and coin. The early return also skips the main
                // player's AddMoneyToList below.
                if (_BombCarb == null)
                {
                    PlayerUIManager.Instance.UpdateUIPlayerMoney(_KillerSeat, _TotalWin, false);
                    m_GameSystem.getPlayer(_KillerSeat).coin += _TotalWin;
                    return;
                }
                float _LiveTime = 20;
                // A new bomb is created for range data that arrived with no matching bomb. Inside
                // the callback, the bomb is attached to its crab before the range data is handed
                // over.
                m_SkillSystem.AddSkill(ESkillType.Bomb, _KillerSeat, _LiveTime, 1, delegate (SkillModel Skill)
                {
                    //先執行引爆炸彈蟹
                    SkillBomb _Skill = Skill as SkillBomb;
                    _Skill.UseSkill(_BombCarb, this);

                    //接收資訊
                    _Skill.OnReceiveRangeData(_FishList, _OddsList, _TotalOdds, _TotalWin, _Bet);
                });
            }
            else 
            {
                //炸彈蟹
                _Bomb.OnReceiveRangeData(_FishList, _OddsList, _TotalOdds, _TotalWin, _Bet);
            }

            // Only the local player's seat adds the win to the money list; other seats get their
            // result through the bomb's range data.
            if (_KillerSeat == m_GameSystem.getMainPlayerSeat())
            {
                //我的
                m_GameSystem.AddMoneyToList(_TotalWin, false);
            }
        }

        /// <summary>
        /// Sends the chosen fish IDs under "sk_bomb_range", the same name this class listens on for
        /// the result.
        /// </summary>
        public void SendBombRangeFishes(List<int> FishIDList)
        {
            JSON json = new JSON();
            json["fish"] = FishIDList;
            m_SkillSystem.Send("sk_bomb_range", json);
        }

        /// <summary>
        /// Builds two parallel lists from index StartIndex to the end of FishID, taking Odds at the
        /// same index, so Odds must be at least as long as FishID. A missing fish is still added as
        /// null to keep the lists aligned. Example: fish [5, 9], odds [10, 20], fish 9 gone gives
        /// FishList [fish5, null] and OddsList [10, 20]. The ref arrays are only read.
        /// </summary>
        private void ProccessData(ref int[] FishID, ref int[] Odds, out List<Fish2D> FishList, out List<int> OddsList, int StartIndex)
        {

            FishList = new List<Fish2D>();
            OddsList = new List<int>();

            //處理魚的狀態
            for (int i = StartIndex; i < FishID.Length; i++)
            {
                int _FishSid = FishID[i];
                Fish2D _Fish = FishMaintainer.Instance.GetFishBySID(_FishSid);

                if (_Fish != null)
                {
                    //一般魚 : 魚、魚幣
                    _Fish.RemoveFrozenState();
                }

                FishList.Add(_Fish);
                OddsList.Add(Odds[i]);
            }
        }
    }
}

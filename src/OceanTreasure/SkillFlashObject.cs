/*
 * Handles the server's "sk_flash" broadcast. It turns the flash fish ID and the struck fish IDs
 * into Fish2D objects, then queues a Flash skill whose callback passes them to
 * SkillFlash.UseSkill. If the flash fish is gone from the client, the win is credited straight to
 * the player's UI and coins and no effect plays. SendFlashRangeFishes goes the other way, sending
 * fish IDs under "sk_flash_range".
 */
using UnityEngine;
using UnitySteer2D.Behaviors;
using System.Collections.Generic;
using ValriZo;

namespace OceanTreasure
{
    public class SkillFlashObject
    {// [Flash]技能系統行為
        private GameSystem m_GameSystem;
        private SkillSystem m_SkillSystem;


        /// <summary>
        /// Registering in the constructor wires OnInfoReceive as soon as the object exists.
        /// </summary>
        public SkillFlashObject(SkillSystem SkillSys, GameClient m_Client)
        {
            this.m_SkillSystem = SkillSys;
            this.m_GameSystem = m_Client.getGameSystem();
            SetRegister();
        }

        private void SetRegister()
        {
            m_SkillSystem.Register("sk_flash", OnInfoReceive);
        }

        // 收到技能檔案
        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : " + "OnFlashReceive] Data is NULL.");
                return;
            }
            Global.DebugLog("[Skill][Boardcast : " + "OnFlashReceive]" + "Callback = " + JsonData.serialized);

            int FishID = JsonData.ToInt("id");
            int PlayerSeat = JsonData.ToInt("seat");
            int[] Fishes = JsonData.ToArray<int>("fish");
            // fish and odds are parallel arrays: odds[i] belongs to fish[i].
            int[] Odds = JsonData.ToArray<int>("odds");
            int _Win = JsonData.ToInt("total_win");
            int _Odds = JsonData.ToInt("total_odds");

            // 處理求生前置行為 (取得閃電魚物件)
            Fish2D _FlashFish = FishMaintainer.Instance.GetFishBySID(FishID);
            if (_FlashFish == null)
            {
                Debug.LogError(this.GetType().Name + " :OnInfoReceive Flash Fish2D is null!");
                // With no flash fish there is no show, so the whole win is credited here and the
                // method returns before any skill is queued.
                PlayerUIManager.Instance.UpdateUIPlayerMoney(PlayerSeat, _Win);
                m_GameSystem.getPlayer(PlayerSeat).coin += _Win;
                return;
            }

            List<Fish2D> _FishList;
            List<int> _OddsList;
            // Starts at index 0, so every received fish is kept.
            ProccessData(ref Fishes, ref Odds, out _FishList, out _OddsList, 0);

            // Only the local player's win is added to the money list.
            if (PlayerSeat == m_GameSystem.getMainPlayerSeat())
            {
                m_GameSystem.AddMoneyToList(_Win);
            }


            // 執行本體技能表演
            this.m_SkillSystem.AddSkill(ESkillType.Flash, PlayerSeat, 0, 1, (Skill) =>
            {
                SkillFlash FlashSkill = Skill as SkillFlash;
                FlashSkill.UseSkill(_FlashFish, _FishList, _OddsList, _Odds, _Win);
            });
        }

        public void SendFlashRangeFishes(int FlashFishID, int[] FishIDs)
        {
            JSON _JSON = new JSON();
            // A null list is sent as an empty array.
            _JSON["fish"] = (FishIDs != null) ? FishIDs : new int[0];
            m_SkillSystem.Send("sk_flash_range", _JSON);
        }

        // 資料整理
        private void ProccessData(ref int[] FishID, ref int[] Odds, out List<Fish2D> FishList, out List<int> OddsList, int StartIndex)
        {

            // A fish that is not found still gets a null entry, so both lists stay aligned with
            // the received arrays. Odds must be at least as long as FishID, or Odds[i] throws.
            FishList = new List<Fish2D>();
            OddsList = new List<int>();
            for (int i = StartIndex; i < FishID.Length; i++)
            {
                int _FishID = FishID[i];
                Fish2D _Fish = FishMaintainer.Instance.GetFishBySID(_FishID);
                FishList.Add(_Fish);
                OddsList.Add(Odds[i]);

                if (_Fish != null)
                {
                    // Found fish are unfrozen before the show.
                    _Fish.RemoveFrozenState();
                }
            }
        }

        // 取得要死亡的魚
        private List<Fish2D> GetDieFishes(int[] Fishes)
        {
            // Returns null for empty input. Otherwise it returns only fish whose objects exist,
            // putting a Flash sub-type fish at the front and appending the others in order.
            if (Fishes == null || Fishes.Length == 0)
                return null;

            List<Fish2D> _FishList = new List<Fish2D>();
            for (int i = 0; i < Fishes.Length; i++)
            {
                int _FishID = Fishes[i];
                GameObject FishObj = FishMaintainer.Instance.GetFishObjectBySID(_FishID);

                if (FishObj != null)
                {
                    Fish2D _Fish = FishObj.GetComponent<Fish2D>();
                    _Fish.RemoveFrozenState();

                    if (_Fish.SubType == Fish2D.enumFishSubType.SpecialFish_Flash)
                    {
                        _FishList.Insert(0, _Fish);
                    }
                    else
                    {
                        _FishList.Add(_Fish);
                    }
                }
            }

            return _FishList;
        }

    }


}

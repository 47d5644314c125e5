/*
 * Connects the electric skill to server messages. It registers handlers for three message names
 * with SkillSystem and creates a SkillElectric for a seat when the info message arrives. It also
 * sends the local player's shot and hit list, and routes shot and hit results to that seat's
 * instance. Instances are kept in m_Skills, found by SeatID, and removed when SkillSystem raises
 * Event_SkillDestroy.
 */
namespace OceanTreasure {
    using ValriZo;
    using System;
    using UnityEngine;
    using UnitySteer2D.Behaviors;
    
    public class SkillElectricObject
    {
        private GameSystem m_GameSystem;

        private SkillSystem m_SkillSystem;

        /// <summary>
        /// Holds at most one skill per seat; OnInfoReceive refuses a second one.
        /// </summary>
        public DynamicList<SkillElectric> m_Skills;

        public SkillElectricObject(SkillSystem SkillSys, GameClient m_Client)
        {
            this.m_SkillSystem = SkillSys;
            this.m_GameSystem = m_Client.getGameSystem();
            this.m_Skills = new DynamicList<SkillElectric>();
            this.SetRegister();
        }

        private void SetRegister()
        {
            this.m_SkillSystem.Register("sk_electric", new BaseSystem.Callback(this.OnInfoReceive));
            this.m_SkillSystem.Register("sk_electric_use", new BaseSystem.Callback(this.OnShootReceive));
            this.m_SkillSystem.Register("sk_electric_hit", new BaseSystem.Callback(this.OnHitReceive));
            this.m_SkillSystem.Event_SkillDestroy += new Action<SkillModel, int>(this.OnDestroySkill);
        }

        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill][Boardcast : OnElectricReceive] Data is NULL.");
                return;
            }
            Global.DebugLog("[Skill][Boardcast : OnElectricReceive]Callback = " + JsonData.serialized);
            int _seat = JsonData.ToInt("seat");
            int _CrabID = JsonData.ToInt("crab");
            SkillElectric skillElectric = this.m_Skills.Find((SkillElectric s) => s.SeatID == _seat);
            if (skillElectric != null)
            {
                Debug.LogError("[Skill Drill][Boardcast : OnInfoReceive] SkillElectric is exist!");
                return;
            }
            // The crab's position becomes the fly-in start and the crab is killed. If the crab is
            // missing, the gun starts from Vector3.zero.
            this.m_SkillSystem.AddSkill(ESkillType.Electric, _seat, 0f, 1, delegate(SkillModel Skill)
            {
                Vector3 crabPos = Vector3.zero;
                
                Fish2D fishBySID = FishMaintainer.Instance.GetFishBySID(_CrabID);
                
                if (!(fishBySID == null))
                {
                    crabPos = fishBySID.gameObject.transform.position;
                    fishBySID.Kill(_seat, true, 0f, 0f);
                }
                else
                {
                    Debug.LogError("[Skill Electric] Crab " + _CrabID + "  is null");
                }
                // Assumes AddSkill with ESkillType.Electric yields a SkillElectric; the instance
                // is linked back here before UseSkill so it can send messages.
                SkillElectric newSkill = Skill as SkillElectric;
                newSkill.SetObject(this);
                newSkill.UseSkill(_seat, crabPos);
                this.m_Skills.Add(newSkill);
            });
        }
        
        public void SendShoot(int Seat, float X, float Y)
        {
            JSON json = new JSON();
            json["seat"] = Seat;
            json["x"] = X;
            json["y"] = Y;
            this.m_SkillSystem.Send("sk_electric_use", json);
        }

        /// <summary>
        /// Only the fish sids go into the message; the Seat argument is not sent.
        /// </summary>
        public void SendFishesHit(int Seat, int[] Hitfish)
        {
            JSON json = new JSON();
            json["fish"] = Hitfish;
            Global.DebugLog("[Send Skill Electric][SendFishesHit]" + json.serialized);
            this.m_SkillSystem.Send("sk_electric_hit", json);
        }

        private void OnShootReceive(JSON JsonData)
        {
            Global.DebugLog("[Skill Electric][Receive : OnShootReceive] " + JsonData.serialized);
            int _Seat = JsonData.ToInt("seat");
            // The main player's own shot is ignored because PlayerShoot already played it locally.
            if (_Seat == this.m_GameSystem.getMainPlayerSeat())
            {
                return;
            }
            float x = JsonData.ToFloat("x");
            float y = JsonData.ToFloat("y");
            SkillElectric skillElectric = this.m_Skills.Find((SkillElectric s) => s.SeatID == _Seat);
            if (skillElectric == null)
            {
                Debug.LogError("[Skill][Electric_OnHitReceive] SkillElectric" + _Seat + " is NULL!");
                // With no instance for the seat, the Electric skill on that seat is stopped.
                this.m_SkillSystem.StopSkill(ESkillType.Electric, _Seat);
                return;
            }
            skillElectric.SetOtherShoot(x, y);
        }

        private void OnHitReceive(JSON JsonData)
        {
            Global.DebugLog("[Skill Electric][Receive : OnHitReceive] " + JsonData.serialized);
            int _Seat = JsonData.ToInt("seat");
            int[] _DeadFishes = JsonData.ToArray<int>("fish");
            int[] _Odds = JsonData.ToArray<int>("odds");
            double num = JsonData.ToDouble("total_win");
            int num2 = JsonData.ToInt("total_odds");
            int _Bet = JsonData.ToInt("bet");
            double num3 = JsonData.ToDouble("credits");
            SkillElectric skillElectric = this.m_Skills.Find((SkillElectric s) => s.SeatID == _Seat);
            if (skillElectric == null)
            {
                // Falls back to SkillSystem's own lookup when the skill is not in m_Skills.
                skillElectric = (this.m_SkillSystem.FindSkill(ESkillType.Electric, _Seat) as SkillElectric);
            }
            // Even without a skill, the win is added to the seat's UI money and player coin, so it
            // is not lost.
            if (skillElectric == null)
            {
                Debug.LogError("[Skill][Electric_OnHitReceive] SkillElectric" + _Seat + " is NULL!");
                PlayerUIManager.Instance.UpdateUIPlayerMoney(_Seat, num, false);
                this.m_GameSystem.getPlayer(_Seat).coin += num;
                return;
            }
            // Only the main player's win also goes through AddMoneyToList, with the reported
            // credits.
            if (_Seat == this.m_GameSystem.getMainPlayerSeat())
            {
                this.m_GameSystem.AddMoneyToList(num, false, CreditType.None, num3, ItemType.Coin);
            }
            skillElectric.SetFishesDead(_DeadFishes, num, num2, _Odds, num3, _Bet);
        }

        private void OnDestroySkill(SkillModel Skill, int SeatID)
        {
            this.RemoveElectric(Skill);
        }

        public void RemoveElectric(SkillModel Skill)
        {
            // Event_SkillDestroy fires for every skill type, so other types are ignored here.
            if (Skill.SkillType != ESkillType.Electric)
            {
                return;
            }
            SkillElectric skillElectric = Skill as SkillElectric;
            if (skillElectric != null)
            {
                this.m_Skills.Remove(skillElectric);
            }
        }
    }
}

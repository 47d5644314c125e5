/*
 * Connects the drill skill's network messages to SkillDrill instances, one drill per seat. A
 * "sk_drill" message creates the drill at the crab's position and zeroes that seat's running
 * totals. "sk_drill_shoot" passes another seat's shot to its drill. "sk_drill_hit" scores each hit
 * fish and adds its odds and coin to the seat totals. "sk_drill_bomb" adds those totals to the
 * explosion result and starts the ending. When a drill or fish cannot be found, the coins are
 * credited straight to the player. The skill system's destroy event takes drills out of m_Skills.
 */
using System;
using System.Collections.Generic;
using ValriZo;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    public class SkillDrillObject
    {
        //局部變數
        private ValriZo.GameSystem m_GameSystem;
        private SkillSystem m_SkillSystem;

        //區域變數
        public DynamicList<SkillDrill> m_Skills;

        /// <summary>
        /// Running totals of hit odds and coins are kept per seat, reset on each "sk_drill" start for
        /// that seat and added into the explosion total. m_Odds and m_Coin hold the totals of the
        /// seat whose explosion is being scored.
        /// </summary>
        private int m_Odds;
        private int m_Coin;
        private Dictionary<int, int> m_SeatOdds = new Dictionary<int, int>();
        private Dictionary<int, int> m_SeatCoin = new Dictionary<int, int>();

        /// <summary>
        /// A seat with no entry counts as 0, so hits or explosions for an unknown seat add from
        /// zero instead of throwing.
        /// </summary>
        private int GetSeatTotal(Dictionary<int, int> Totals, int Seat)
        {
            int _Value;
            return Totals.TryGetValue(Seat, out _Value) ? _Value : 0;
        }

        public SkillDrillObject(SkillSystem SkillSys, GameClient m_Client)
        {
            m_SkillSystem = SkillSys;
            m_GameSystem = m_Client.getGameSystem();
            m_Skills = new DynamicList<SkillDrill>();
            SetRegister();
        }

        private void SetRegister()
        {
            //鑽頭
            m_SkillSystem.Register("sk_drill", OnInfoReceive);
            m_SkillSystem.Register("sk_drill_shoot", OnShootReceive);        
            m_SkillSystem.Register("sk_drill_hit", OnHitReceive);          
            m_SkillSystem.Register("sk_drill_bomb", OnExplosionReceive);
            // Without this subscription, destroyed drills would stay in m_Skills and block that
            // seat's next "sk_drill".
            m_SkillSystem.Event_SkillDestroy += OnDestroySkill;

        }

        //收到鑽頭準備
        public void OnInfoReceive(JSON JsonData)
        {
            if (JsonData == null)
            {
                Debug.LogWarning("[Skill Drill][Boardcast : OnInfoReceive] Data is NULL.");
                return;
            }

            Global.DebugLog("[Skill Drill][Boardcast : OnInfoReceive]Callback = " + JsonData.serialized);

            int _KillerSeat = JsonData.ToInt("seat");
            SkillDrill _Exist = m_Skills.Find((SkillDrill s) => {
                return s.SeatID == _KillerSeat;
            });

            if (_Exist != null) 
            {
                Debug.LogError("[Skill Drill][Boardcast : OnInfoReceive] Drill is exist!");
                return;
            }
            // The seat's totals are reset only when its new drill is accepted.
            m_SeatOdds[_KillerSeat] = 0;
            m_SeatCoin[_KillerSeat] = 0;
            //[---設定資料---]
            int _Time = JsonData.ToInt("time");
            int _CrabID = JsonData.ToInt("crab");

            // The skill's live time is 0 here; the message's "time" value is passed to UseSkill
            // instead and becomes the bullet life time.
            m_SkillSystem.AddSkill(ESkillType.Drill, _KillerSeat, 0, 1, delegate (SkillModel Skill)
            {
                Vector3 _Position = Vector3.zero;
                Fish2D _BombCrab = FishMaintainer.Instance.GetFishBySID(_CrabID);
                if (_BombCrab != null)
                {
                    // The crab's position is read before it is killed; if the crab is missing, the
                    // drill starts from Vector3.zero.
                    _Position = _BombCrab.transform.position;
                    _BombCrab.Kill(_KillerSeat, true, 0, 0);
                }
                else 
                {
                    Debug.LogError("[Skill Drill] Crab "+ _CrabID + "  is null");
                }

                SkillDrill _Drill = Skill as SkillDrill;
                // PlayerShoot sends through this object, so it is attached before UseSkill.
                _Drill.SetObject(this);
                _Drill.UseSkill(_Position, _Time);
                m_Skills.Add(_Drill);
            });
        }

        public void SendHit(int FishID)
        {
            JSON json = new JSON();
            json["fish"] = FishID;
            m_SkillSystem.Send("sk_drill_hit", json);
        }

        /// <summary>
        /// fish_dead_dict is keyed by fish server ID, and each value holds odds and coin. Without a
        /// drill, every coin is credited directly and the Drill skill is stopped for the seat. With
        /// a drill, a fish missing from the screen is credited directly and left out of the totals.
        /// Example: hits worth odds 10/coin 100 and odds 5/coin 50 bring the seat totals to 15 and
        /// 150.
        /// </summary>
        private void OnHitReceive(JSON JsonData)
        {
            Global.DebugLog("[Skill Drill][Receive : OnHitReceive] " + JsonData.serialized);
            int _Seat = JsonData.ToInt("seat");
            JSON _Info = JsonData.ToJSON("fish_dead_dict");

            //尋找鑽頭
            SkillDrill _Drill = m_Skills.Find((SkillDrill s) => { return s.SeatID == _Seat; });
            if (_Drill == null) 
            {
                Debug.LogError("[Skill][" + "sk_drill_hit" + "] SkillDrill" + _Seat + " is NULL!");
                //做防呆
                foreach (var item in _Info.fields)
                {
                    JSON FishJson = (JSON)item.Value;

                    int _Coin = FishJson.ToInt("coin");
                    PlayerUIManager.Instance.UpdateUIPlayerMoney(_Seat, _Coin, false);
                    m_GameSystem.getPlayer(_Seat).coin += _Coin;
                }
                m_SkillSystem.StopSkill(ESkillType.Drill, _Seat);
                return;
            }

            foreach (var item in _Info.fields)
            {
                int SID = Convert.ToInt32(item.Key);
                Fish2D _Fish = FishMaintainer.Instance.GetFishBySID(SID);

                JSON FishJson = (JSON)item.Value;

                int _Odds = FishJson.ToInt("odds");
                int _Coin = FishJson.ToInt("coin");

                if (_Fish == null) 
                {
                    //做防呆
                    PlayerUIManager.Instance.UpdateUIPlayerMoney(_Seat, _Coin, false);
                    m_GameSystem.getPlayer(_Seat).coin += _Coin;
                    continue;
                }
                

                m_SeatOdds[_Seat] = GetSeatTotal(m_SeatOdds, _Seat) + _Odds;
                m_SeatCoin[_Seat] = GetSeatTotal(m_SeatCoin, _Seat) + _Coin;

                _Drill.SetDrillScore(_Fish, _Coin, _Odds);
            }

            
        }

        public void SendShoot(int Seat, float x, float y)
        {
            JSON json = new JSON();
            json["x"] = x;
            json["y"] = y;
            json["seat"] = Seat;
            m_SkillSystem.Send("sk_drill_shoot", json);
        }

        private void OnShootReceive(JSON JsonData)
        {
            Global.DebugLog("[Skill Drill][Receive : OnShootReceive] " + JsonData.serialized);
            int _Seat = JsonData.ToInt("seat");
            // The local player's own shot is already handled by PlayerShoot, so its echo is
            // dropped.
            if (_Seat == m_GameSystem.getMainPlayerSeat()) return;

            float _x = JsonData.ToFloat("x");
            float _y = JsonData.ToFloat("y");

            //尋找鑽頭
            SkillDrill _Drill = m_Skills.Find((SkillDrill s) => { return s.SeatID == _Seat; });
            if (_Drill == null) 
            {
                Debug.LogError("[Skill][" + "sk_drill_ex" + "] SkillDrill" + _Seat + " is NULL!");
                // A shot for a seat with no drill stops that seat's Drill skill.
                m_SkillSystem.StopSkill(ESkillType.Drill, _Seat);
                return;
            }

            _Drill.SetOtherShoot(new Vector3(_x, _y), _Seat);
        }

        public void SendExplosion(int[] FishIDs)
        {
            JSON json = new JSON();
            json["fish"] = FishIDs;
            m_SkillSystem.Send("sk_drill_bomb", json);
            Global.DebugLog("[Skill Drill][Send : " + "sk_drill_bomb" + "] " + json.serialized);
        }

        private void OnExplosionReceive(JSON JsonData)
        {
            Global.DebugLog("[Skill Drill][Receive : OnExplosionReceive] " + JsonData.serialized);
            // An empty message carries no result and is ignored.
            if (JsonData.fields.Count == 0) return;

            //封包
            int _Seat = JsonData.ToInt("seat");
            int[] _FishIDs = JsonData.ToArray<int>("fish");
            int[] _Odds = JsonData.ToArray<int>("odds");
            int _TotalWin = JsonData.ToInt("total_win");
            int _TotalOdds = JsonData.ToInt("total_odds");
            int _Bet = JsonData.ToInt("bet");

            double _Credits = JsonData.ToDouble("credits");
            // Loads the seat's hit totals so they can be added to the explosion result below.
            m_Odds = GetSeatTotal(m_SeatOdds, _Seat);
            m_Coin = GetSeatTotal(m_SeatCoin, _Seat);

            //找到鑽頭
            SkillDrill _Drill = m_Skills.Find((SkillDrill s) => { return s.SeatID == _Seat; });

            if (_Drill == null)
            {
                // Falls back to the skill system's own lookup when the drill is not in m_Skills.
                _Drill = m_SkillSystem.FindSkill(ESkillType.Drill, _Seat) as SkillDrill;
            }

            if (_Drill == null)
            {
                Debug.LogWarning("[Skill][" + "sk_drill_bomb" + "] SkillDrill" + _Seat + " is NULL!");
                // With no drill, the explosion win plus the hit coins go straight to the player:
                // total_win 300 and hit coins 150 credit 450.
                PlayerUIManager.Instance.UpdateUIPlayerMoney(_Seat, _TotalWin + m_Coin, false);
                m_GameSystem.getPlayer(_Seat).coin += _TotalWin + m_Coin;
                return;
            }

            // Stops the existence timeout from ending the drill while its payout plays.
            _Drill.SetReceiveExplosion(true);


            if (_Seat == m_GameSystem.getMainPlayerSeat()) 
            {
                m_GameSystem.AddMoneyToList(_TotalWin + m_Coin, false, CreditType.None, _Credits);
            }

            // The loop runs over the odds array and indexes _FishIDs with the same index, so the
            // fish array must be at least as long.
            for (int i = 0; i < _Odds.Length; i++)
            {
                int _FishID = _FishIDs[i];
                int _FishOdds = _Odds[i];
                Fish2D _Fish = FishMaintainer.Instance.GetFishBySID(_FishID);
                if (_Fish == null) 
                {
                    // A fish that is gone still pays out as dropped coins worth odds times bet:
                    // odds 20 at bet 10 drops 200.
                    DropItemManager.Instance.DropCoins(50, _FishOdds * _Bet, (int)_Drill.SkillType, _Seat, new Vector3(1200, 320, 0));
                    continue;
                }

                //顯示銀幣 & 產生魚幣
                _Drill.SetDrillScore(_Fish, _FishOdds * _Bet, _FishOdds);
            }

            if (_FishIDs.Length > 0) 
            {
                // Lengthens the drill's final wait by 2 s so the fish deaths can play out.
                _Drill.SetExplosionGetDeadFishes();
            }

            // Passes the combined win and odds, so hits and explosion are shown as one total,
            // while ExplosionWin carries only total_win.
            _Drill.SetDrillScoreWithExplosion(_Credits, _TotalWin + m_Coin, _TotalOdds + m_Odds, _TotalWin);
        }

        private void OnDestroySkill(SkillModel Skill, int SeatID)
        {
            RemoveDrill(Skill);
        }

        /// <summary>
        /// Ignores skills of other types; only a drill is removed from m_Skills.
        /// </summary>
        public void RemoveDrill(SkillModel Skill)
        {
            if (Skill.SkillType != ESkillType.Drill) return;
            SkillDrill _Drill = Skill as SkillDrill;

            if (_Drill != null)
            {
                m_Skills.Remove(_Drill);
            }
        }

        /// <summary>
        /// 確認座位是否有技能
        /// </summary>
        /// <param name="SeatID"></param>
        /// <returns></returns>
        public bool CheckSeatUseDrill(int SeatID)
        {
            // FindIndex returns -1 when no drill belongs to the seat, so any index above -1 means
            // the seat has one.
            int _Count = m_Skills.FindIndex((SkillDrill s) => { return s.SeatID == SeatID; });

            return _Count > -1;
        }
    }
}

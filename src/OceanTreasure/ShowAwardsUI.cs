using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// The award UI: it shows what ShowAwardsManager raises for a catch (the money at the fish, the
    /// counting wins, the small, mega and hits boards, the dropped coins) and holds the declared
    /// boards, and its pictures, the special fish and title sprites by their id. The local player's
    /// win reaches the seat's balance when its money is shown; a skill's, when its declared board hides.
    /// </summary>
    public class ShowAwardsUI : MonoBehaviour
    {
        [Serializable]
        public class SpecialFishSprite
        {
            public int ID;
            public Sprite Sprite;
        }

        [SerializeField]
        private List<SpecialFishSprite> m_SpecialFishSprites = new List<SpecialFishSprite>();

        private ValriZo.GameSystem m_GameSystem;
        /// <summary>The wins of one's own skill kills, whose awards leave them to the skill's declared board.</summary>
        private readonly List<double> m_SkillWins = new List<double>();
        /// <summary>The seats of the dragons a skill killed whose own boards are still to come.</summary>
        private readonly List<int> m_SkillDragons = new List<int>();

        void Start()
        {
            m_GameSystem = ValriZo.GameClient.Instance.getGameSystem();
            ShowAwardsManager manager = ShowAwardsManager.Instance;
            manager.ShowNormalEvent += ShowNormal;
            manager.ShowSmallEvent += ShowSmall;
            manager.ShowMegaEvent += ShowMega;
            manager.ShowDoubleEvent += ShowDouble;
            manager.ShowJumpMoneyEvent += ShowJumpMoney;
            manager.ShowMultipleHitEvent += ShowMultipleHit;
            manager.DropItemEvent += DropItem;
            manager.CreateSpecialDeclaredEvent += BoardCreated;
            ValriZo.GameClient.Instance.getSkillSystem().Event_SingleFishAward += SkillKill;
            ValriZo.GameClient.Instance.getSkillSystem().Event_SkillDestroy += SkillEnd;
        }

        void OnDestroy()
        {
            ValriZo.GameClient.Instance.getSkillSystem().Event_SingleFishAward -= SkillKill;
            ValriZo.GameClient.Instance.getSkillSystem().Event_SkillDestroy -= SkillEnd;
        }

        /// <summary>The sprite set for this id, null when there is none.</summary>
        public Sprite GetSpecialFishSprite(int id)
        {
            SpecialFishSprite found = m_SpecialFishSprites.Find(s => s.ID == id);
            return found != null ? found.Sprite : null;
        }

        /// <summary>Spawns an award effect under this UI after the delay.</summary>
        private void Spawn(string name, Vector3 pos, float delay, Action<GameObject> shown)
        {
            // An effect that comes after the table and this UI are gone (SourceManager, kept across scenes, loads it on into
            // the transition) is not shown: its seat went with the table.
            DOVirtual.DelayedCall(delay, () => SourceManager.Instance.SpawnEffect(name, pos, Quaternion.identity, obj => { if (this != null) shown(obj); }, transform));
        }

        /// <summary>
        /// A skill's kill counts up on the skill's declared board, the one that holds its fish id (another board of the seat
        /// holds other fish), a feature award's delay after it dies (later by its own award delay); the board hands the seat
        /// the skill's whole win as it hides, so the kill's award settles none of it. A dragon that shows its own board is
        /// counted there too, but its win comes to the seat with the skill's.
        /// </summary>
        private void SkillKill(EventArgs e)
        {
            ValriZo.FishDieEventArgs arg = (ValriZo.FishDieEventArgs)e;
            ShowAwardsManager manager = ShowAwardsManager.Instance;
            foreach (ValriZo.DieFishData fish in arg.DieFishDataList)
            {
                PlayerDeclaredBoard board = Array.Find(GetComponentsInChildren<PlayerDeclaredBoard>(), b => b.SeatID == arg.PlaySeat && b.HoldsDieFish(fish.Sid));
                if (board != null)
                    board.AddUpdateMoneyToList(fish.Wins, fish.Sid, manager.FeatureDelay + fish.DelayAwardsTime);
                if (arg.ShowUI && FishRules.IsDragonFish((UnitySteer2D.Behaviors.Fish2D.enumFishKind)fish.Kind))
                    m_SkillDragons.Add(arg.PlaySeat);
                else if (arg.PlaySeat == m_GameSystem.getMainPlayerSeat())
                    m_SkillWins.Add(fish.Wins);
            }
        }

        /// <summary>
        /// A dragon's board for a skill's kill (the first to come for the seat) shows the dragon's win and hands none of it: the
        /// skill's board hands it with the skill's win.
        /// </summary>
        private void BoardCreated(int seat, GameObject board)
        {
            board.transform.SetParent(transform, false);
            if (board.name.StartsWith("SpecialDeclare_BlazingDragon") && m_SkillDragons.Remove(seat))
                board.GetComponent<PlayerDeclaredBoard>().IsWinHandedByOther = true;
        }

        /// <summary>At a skill's end its own board counts, after its fish, the rest of the skill's win (its crab's own share).</summary>
        private void SkillEnd(SkillModel skill, int seat)
        {
            if (skill.DeclaredBoard != null && skill.DeclaredBoard.isActiveAndEnabled)
                skill.DeclaredBoard.AddRestOfFinalCoin(ShowAwardsManager.Instance.FeatureDelay);
        }

        /// <summary>A caught fish's own catch (not a skill's) settles its queued win on the seat's balance.</summary>
        private void SettleWin(double win, bool isOther)
        {
            if (!isOther && !m_SkillWins.Remove(win))
            {
                m_GameSystem.RemoveMoneyFromList(win, false);
            }
        }

        private void ShowNormal(double _win, Vector3 _pos, bool _isotherplayer, bool IsFeatureKill, bool IsMoneyFlyEffect, float StayTime)
        {
            Spawn("AwardMoneyText", _pos, 0f, (GameObject obj) =>
            {
                AwardMoneyText text = obj.GetComponent<AwardMoneyText>();
                text.SetFeatureKill(IsFeatureKill);
                text.SetStayTime(StayTime);
                text.init(_win, _pos, _isotherplayer);
                if (IsMoneyFlyEffect)
                {
                    text.SetFlyUp();
                }
                SettleWin(_win, _isotherplayer);
            });
        }

        private void ShowSmall(double _win, Vector3 _pos, bool _isotherplayer, int _Type, float Delay)
        {
            Spawn("ShowAwardSmall", _pos, Delay, (GameObject obj) => obj.GetComponent<ShowAwardSmall>().init(_win, _pos, _isotherplayer, GetSpecialFishSprite(_Type)));
        }

        private void ShowMega(double _win, float Delay)
        {
            Spawn("ShowAwardMega", Vector3.zero, Delay, (GameObject obj) => obj.GetComponent<ShowAwardMega>().init(_win, Vector3.zero, false, obj));
        }

        private void ShowDouble(double _win, int _odds, Vector3 _pos, int _count, int _Type)
        {
            Spawn("ShowAwardSmall", _pos, 0f, (GameObject obj) =>
            {
                ShowAwardSmall small = obj.GetComponent<ShowAwardSmall>();
                small.init(_win, _pos, false, GetSpecialFishSprite(_Type));
                small.ScrollingCoin(_win, _odds, _count);
            });
        }

        /// <summary>The win counts up where the seat's caught fish was pulled back to.</summary>
        private void ShowJumpMoney(double _win, int _odds, int _index, int _seat, float _stayTime, int _pullbackPos, bool IsDoubleFish, bool IsFeatureKill)
        {
            Vector3 pos = _pullbackPos == -1 ? MainGameHandler.Instance.GetOtherPullBackPos(_seat)
                : MainGameHandler.Instance.GetFishPullbackPos(_seat, _pullbackPos, m_GameSystem.getMainPlayerSeat() > 1);
            Spawn("JumpMoney", pos, 0f, (GameObject obj) =>
            {
                obj.GetComponent<JumpMoney>().Init(_win, _odds, pos, _seat, _stayTime, _pullbackPos, IsDoubleFish, IsFeatureKill);
                SettleWin(_win, _seat != m_GameSystem.getMainPlayerSeat());
            });
        }

        /// <summary>The hits board of a multi catch: another seat's at its hits anchor, one's own in the middle, going to the seat.</summary>
        private void ShowMultipleHit(double _win, int _count, float _delay, int _seat)
        {
            bool isOther = _seat != m_GameSystem.getMainPlayerSeat();
            Vector3 pos = isOther ? PlayerUIManager.Instance.GetPlayerUICtrl(_seat).OtherHitsPos.transform.position : Vector3.zero;
            Spawn("ShowAwardHits", pos, 0f, (GameObject obj) =>
            {
                ShowAwardHits hits = obj.GetComponent<ShowAwardHits>();
                hits.SetHitsText(_count);
                hits.SetTargetPosition(MainGameHandler.Instance.GetEffectPos(_seat));
                hits.init(_win, pos, isOther, obj);
            });
        }

        /// <summary>Each caught fish's coins burst out where it died and fly to the seat.</summary>
        private void DropItem(ValriZo.FishDieEventArgs _arg, float _delay)
        {
            foreach (ValriZo.DieFishData fish in _arg.DieFishDataList)
            {
                DropItemManager.Instance.DropCoins(50, fish.Wins, fish.WinType, _arg.PlaySeat, fish.Pos, fish.Odds, fish.Type, fish.Gem, _delay);
            }
        }
    }
}

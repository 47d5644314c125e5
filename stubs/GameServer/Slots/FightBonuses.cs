// Stand-in for the game's servers: the fight bonus games with a protocol of their own: G09's sword fight and
// treasure, G13's card fight with the dragon and its gifts, G15's air fight (TitleBonus).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G09 (PirateMain): the fight, three lives each: each round one of three buttons is picked, one or two of them hold
    /// a fight (its points; the enemy loses a life), the others nothing (-1; the player loses one). Beating the enemy
    /// opens five treasures (one a ghost) for one pick. Answers 1 (0 the stage's values, 1 and 2 the player's and the
    /// enemy's lives); the last pick 4 (0 total, 1 values, 2 per-line bet, 3 and 4 lives).
    /// </summary>
    internal sealed class PirateBonus : TitleBonus
    {
        int _player = 3, _enemy = 3;

        protected override int Answer(int index, JsonArray map)
        {
            int[] values;
            if (_enemy > 0)
            {
                if (index < 0 || index >= 3) return 0;
                int fights = 1 + Rng.Next(2);
                values = Shuffle(Enumerable.Range(0, 3).Select(i => i < fights ? 20 + 10 * Rng.Next(5) : -1).ToArray());
                if (values[index] > 0) { Points += values[index]; _enemy--; } else _player--;
                if (_player > 0)
                {
                    Ints(map, 0, values);
                    Int(map, 1, _player);
                    Int(map, 2, _enemy);
                    return OpenOne;
                }
            }
            else
            {
                if (index < 0 || index >= 5) return 0;
                values = Shuffle(new[] { 50, 100, 150, 200, -1 });
                if (values[index] > 0) Points += values[index];
            }
            int id = Finish(map, values);
            Int(map, 3, _player);
            Int(map, 4, _enemy);
            return id;
        }
    }

    /// <summary>
    /// G13 (DragonMain): five lives each. A round deals five cards (DragonGameSet.CardValue: 0 heal, 1-3 an attack of
    /// that strength, 4 money) with their scores; the card picked pays its score, heals or hits the dragon, then the
    /// dragon, if alive, strikes. Beating the dragon opens three gifts for one pick. Answers 1 (0 cards, 1 scores,
    /// 2 the player's lives, 3 the dragon's, 4 a heal's lives, 5 the strike's); the last pick 4 (0 total, 1 per-line
    /// bet, then the round as keys 2-7 or the gifts at key 2).
    /// </summary>
    internal sealed class DragonBonus : TitleBonus
    {
        const int AddHp = 0, GetMoney = 4;
        int _life = 5, _dragon = 5;

        protected override int Answer(int index, JsonArray map)
        {
            if (index < 0 || index >= 5) return 0;
            if (_dragon <= 0)
            {
                int[] gifts = Shuffle(new[] { 50, 100, 200 });
                if (index >= gifts.Length) return 0;
                Points += gifts[index];
                Int(map, 0, Total());
                Float(map, 1, BetPerLine);
                Ints(map, 2, gifts);
                return Finish();
            }
            int[] cards = Enumerable.Range(0, 5).Select(_ => Rng.Next(5)).ToArray();
            int[] scores = cards.Select(v => v == AddHp ? 0 : v == GetMoney ? 30 + 10 * Rng.Next(6) : 10 * v).ToArray();
            int addHp = 1 + Rng.Next(2), strike = 1 + Rng.Next(2);
            int card = cards[index];
            Points += scores[index];
            if (card == AddHp) _life += addHp;
            else if (card != GetMoney) _dragon -= card;
            if (_dragon > 0) _life -= strike;
            bool last = _life <= 0;
            if (last)
            {
                Int(map, 0, Total());
                Float(map, 1, BetPerLine);
            }
            int k = last ? 2 : 0;
            Ints(map, k, cards);
            Ints(map, k + 1, scores);
            Int(map, k + 2, _life);
            Int(map, k + 3, _dragon);
            Int(map, k + 4, addHp);
            Int(map, k + 5, strike);
            return last ? Finish() : OpenOne;
        }
    }

    /// <summary>
    /// G15 (AirFighter_BonusGameCore): three fighters to choose from, 3 to 5 missiles each (2: key 0, each fighter's);
    /// then each missile fired hits (its points), misses (0) or wins missiles (their number, negative). Answers 1
    /// (0 the missile's points, 1 the missiles left); the last missile 4 (0 total, 1 its points, 2 per-line bet).
    /// </summary>
    internal sealed class AirFighterBonus : TitleBonus
    {
        int _missiles = -1;

        protected override int Answer(int index, JsonArray map)
        {
            if (_missiles < 0)
            {
                if (index < 0 || index >= 3) return 0;
                int[] fighters = Shuffle(new[] { 3, 4, 5 });
                _missiles = fighters[index];
                Ints(map, 0, fighters);
                return OpenAll;
            }
            _missiles--;
            int roll = Rng.Next(10);
            int point = roll < 7 ? 10 + 10 * Rng.Next(6) : roll < 9 ? 0 : -(1 + Rng.Next(2));
            if (point > 0) Points += point; else _missiles -= point;
            if (_missiles > 0)
            {
                Int(map, 0, point);
                Int(map, 1, _missiles);
                return OpenOne;
            }
            Int(map, 0, Total());
            Int(map, 1, point);
            Float(map, 2, BetPerLine);
            return Finish();
        }
    }
}

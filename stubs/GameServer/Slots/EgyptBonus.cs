// Stand-in for the game's servers: the G08 lost-Egypt bonus (LostMain): the chase on the board, then the chests.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    /// <summary>
    /// G08 (LostMain): the player chases the thief along fifteen squares, each worth per-line multiples. The opening
    /// request (bonus_id 1, key 0 = -1) is answered with bonus_id 5 {0 the star event on square 10 (0 none, 1 the
    /// balloon to the thief, 2 another throw while the thief waits), 1 the thief's lead (3 to 5)}. A throw (key 0 the
    /// button) is answered with bonus_id 1 {0 the points of the square reached, 1 the three buttons' steps, 2 the
    /// thief's steps}: both step together, the thief first, and the player stops on the thief's square (LostPlayer.Move).
    /// The balloon (key 0 = -2) takes the player to the thief (steps [0]). Catching the thief opens three chests (key 0
    /// the chest), answered with the result, bonus_id 4 {0 total, 1 the chests, 2 the per-line bet, 3 [0], 4 0}; the thief
    /// reaching square 15 ends the chase with the result {0 total, 1 [points], 2 bet, 3 steps, 4 thief's steps}.
    /// </summary>
    internal sealed class EgyptBonus : BonusGame
    {
        const int Opening = 5, Move = 1, End = 15, StarSquare = 10;
        static readonly int[][] Chests = { new[] { 200, 400, 600 }, new[] { 400, 800, 1000 }, new[] { 200, 500, 300 } };

        int[] _board;
        int _star = -1, _player, _thief, _points;
        bool _caught;

        protected override void Init(int bonusSymbols)
        {
            _board = Enumerable.Range(0, End + 1).Select(i => i == 0 ? 0 : 10 * (1 + Rng.Next(10))).ToArray();
        }

        public override JsonArray RecoveryMap() => new JsonArray
        {
            Js.Kv(0, TInt, _points), Js.Kv(1, TInt, _player), Js.Kv(2, TInt, _thief), Js.Kv(3, TInt, Math.Max(0, _star)),
        };

        public override int Step(int bonusId, JsonArray picks, out JsonArray map)
        {
            int index = Value(picks, 0, -3);
            if (!Done && _star < 0 && index == -1)
            {
                _star = Rng.Next(3);
                _thief = 3 + Rng.Next(3);
                map = new JsonArray { Js.Kv(0, TInt, _star), Js.Kv(1, TInt, _thief) };
                return Opening;
            }
            if (Done || _star < 0 || index < -2 || index > 2 || (index == -2) != (_star == 1 && _player == StarSquare && !_caught))
            {
                map = RecoveryMap();
                return Recovery;
            }
            if (_caught)
            {
                int[] chests = Chests[Rng.Next(Chests.Length)].OrderBy(_ => Rng.Next()).ToArray();
                return Finish(_points + chests[index], chests, new[] { 0 }, 0, out map);
            }
            int[] steps = new[] { 1, 2, 3 }.OrderBy(_ => Rng.Next()).ToArray();
            int thiefSteps = 0;
            if (index == -2)
            {
                _player = _thief;
                steps = new[] { 0, 0, 0 };
            }
            else
            {
                thiefSteps = _star == 2 && _player == StarSquare ? 0 : 1 + Rng.Next(3);
                int mine = steps[index];
                bool stopped = false;
                for (int k = 1; k <= Math.Max(mine, thiefSteps); k++)
                {
                    if (k <= thiefSteps && _thief < End) _thief++;
                    if (k <= mine && !stopped)
                    {
                        if (_player >= _thief) stopped = true;
                        else _player++;
                    }
                }
            }
            int point = _board[_player];
            _points += point;
            _caught = _player == _thief;
            // the star square's event comes before the thief's escape (LostMain.OnAddBonus)
            bool star = _star > 0 && _player == StarSquare && index != -2;
            if (!_caught && _thief >= End && !star) return Finish(_points, new[] { point }, steps, thiefSteps, out map);
            map = new JsonArray { Js.Kv(0, TInt, point), Js.Kv(1, TInts, Js.Ints(steps)), Js.Kv(2, TInt, thiefSteps) };
            return Move;
        }

        int Finish(int total, int[] content, int[] steps, int thiefSteps, out JsonArray map)
        {
            Done = true;
            Win = total * BetPerLine;
            map = new JsonArray
            {
                Js.Kv(0, TInt, total), Js.Kv(1, TInts, Js.Ints(content)), Js.Kv(2, TFloat, BetPerLine),
                Js.Kv(3, TInts, Js.Ints(steps)), Js.Kv(4, TInt, thiefSteps),
            };
            return Result;
        }
    }
}

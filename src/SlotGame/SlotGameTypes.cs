using UnityEngine;

namespace SlotGame
{
    /// <summary>
    /// How a grid reel stops: plainly, in a free game, or with the special shine.
    /// </summary>
    public enum StopType
    {
        Normal,
        FreeGame,
        Special
    }

    /// <summary>
    /// The part of the game that is spinning the grid reels.
    /// </summary>
    public enum GamePlayMode
    {
        Normal,
        FreeGame,
        FeatureGame,
        FeverGame
    }

    /// <summary>
    /// Reel speed; WheelController_Grid hands the value to Wheel_Grid.Spin as units per second.
    /// </summary>
    public enum WheelSpeed
    {
        Slow = 1400,
        Normal = 1800,
        Fast = 2000
    }

    /// <summary>
    /// Stop settings of one grid reel, as WheelController_Grid.SetStopAtribuite fills them.
    /// </summary>
    public class WheelStopArgs
    {
        public int WheelNo;
        public float StopTime;
        public float StopGapTime;
        public Vector3 BreakingPos;
        public float BreakingNeedTime;
        public StopType WheelStopType = StopType.Normal;

        /// <summary>
        /// Delay before the reel stops: the first stop time, then one gap per column, so the
        /// cells of a column stop together and the columns left to right.
        /// </summary>
        public float WaitTime
        {
            get { return StopTime + (WheelNo / Mathf.Max(1, GameData.Instance.wheelRows)) * StopGapTime; }
        }
    }

    /// <summary>
    /// Symbol type of a result code for the grid main game.
    /// </summary>
    public static class SlotGameData
    {
        public static Symbol.Types GetSymbolType(int symbolID)
        {
            return GameData.Instance.GetSymbolType(symbolID);
        }
    }
}

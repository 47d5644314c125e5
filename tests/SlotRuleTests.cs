// The rules the slot machines rest on: line evaluation (GameData.GetBingoLineData).
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SlotRuleTests
{
    /// <summary>
    /// Line evaluation on a 5-reel buffer of 6 codes a reel (the Ver2 layout): each reel's codes are read from its
    /// own slice, a leading wild takes the next symbol, a scatter ends the run, and a line pays its odds once.
    /// </summary>
    [Fact]
    public void BingoLines_ReadEachReelsSliceAndPayRunsLeftToRight()
    {
        GameData gd = GameData.Instance;
        GameSceneData saved = gd.sceneData;
        try
        {
            gd.sceneData = new GameSceneData();
            gd.sceneData.LinesMax = 2;
            gd.sceneData.Lines = 2;
            gd.sceneData.BetIndex = 0;
            gd.sceneData.BingoLineTable = new int[,] { { 2, 2, 2, 2, 2 }, { 1, 1, 1, 1, 1 } };
            gd.sceneData.PayTable = new[]
            {
                new GameData.PAY_TALBE { iID = 10, iOdds = new[] { 0, 0, 5, 20, 100 } },
                new GameData.PAY_TALBE { iID = 11, iOdds = new[] { 0, 0, 4, 10, 50 } },
            };
            // Reel-major, six codes a reel: row 2 is 10,10,1(wild),10,12 -> four 10s; row 1 is 1,11,11,2(scatter),11 -> three 11s.
            int[] buffer =
            {
                0, 1, 10, 0, 0, 0,
                0, 11, 10, 0, 0, 0,
                0, 11, 1, 0, 0, 0,
                0, 2, 10, 0, 0, 0,
                0, 11, 12, 0, 0, 0,
            };
            Dictionary<int, object> result = gd.GetBingoLineData(buffer, -1, 5, 6);
            Assert.NotNull(result);
            Assert.Equal(2, (int)result[0]);
            double bet = gd.sceneData.BetList[0];
            Assert.Equal(bet * 20 + bet * 4, (double)result[2]);
            int[,] show = (int[,])result[1];
            Assert.Equal(new[] { 2, 2, 2, 2, -1 }, Enumerable.Range(0, 5).Select(j => show[0, j]));
            Assert.Equal(new[] { 1, 1, 1, -1, -1 }, Enumerable.Range(0, 5).Select(j => show[1, j]));
        }
        finally
        {
            gd.sceneData = saved;
        }
    }
}

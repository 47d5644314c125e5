using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns the fever replies of the 5-reel games ("fever_map" values) into arrays: the reels reel
/// by reel, the paid lines and the feature grid, as FeverData_Grid does for the grid games.
/// </summary>
public class FeverData
{
    private static readonly FeverData _instance = new FeverData();

    public static FeverData Instance
    {
        get { return _instance; }
    }

    private FeverData()
    {
    }

    /// <summary>
    /// One list of codes a reel, flattened reel after reel (the layout WheelController.StopAll
    /// reads); null when there is no data.
    /// </summary>
    public int[] GetWheelDataToArray(IList lWheelData)
    {
        if (lWheelData.Count <= 0)
        {
            return null;
        }
        List<int> result = new List<int>();
        foreach (object reel in lWheelData)
        {
            IList codes = reel as IList;
            if (codes == null)
            {
                result.Add(Convert.ToInt32(reel));
                continue;
            }
            foreach (object code in codes)
            {
                result.Add(Convert.ToInt32(code));
            }
        }
        return result.ToArray();
    }

    public Dictionary<int, object> GetBingoLineArray(IList lWinLine)
    {
        return FeverData_Grid.Instance.GetBingoLineArray(lWinLine);
    }

    public int[,] GetFeatureDataToArray(IList lData, int nIndex, int nWheel)
    {
        return FeverData_Grid.Instance.GetFeatureDataToArray(lData, nIndex, nWheel);
    }
}

/*
 * Converts loosely typed lists of fever-game data into plain int arrays and a dictionary for the
 * scene code, through one shared instance created when the type loads. Each converter returns null
 * for a null or empty list, and all but the win-line converter log a message in that case. Scatter
 * box data becomes a three-element array and scatter poker data an array of the same length as its
 * input. Wheel data becomes a 25-element array, read column by column with each column reversed.
 * Win-line data becomes a dictionary holding the line ids and a per-line grid of row markers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameMath.GlobaFuncLib;
using GameMath;
using GameCenter.GameSceneDefine;
using MathBase.RngMathBase;
using MathBase.RngMathBase.PayRouteSetRelies;
using GameBase.MathLib;
using GameBase.MathLib.PayWaysPatternDefine;
using MathBase.RngMathBase.Cryptograph;
using GameCenter;
using HALLCoreResEvents.ReqRes;

public class AladdinFeverData
{
    private AladdinFeverData() { }

    private static AladdinFeverData _Instance = new AladdinFeverData();
    public static AladdinFeverData Instance
    {
        get { return _Instance; }
    }

    void OnApplicationQuit() { _Instance = null; }

    /// <summary>
    /// Reads only the first three entries, so a non-empty list must hold at least three. Each entry
    /// goes through Convert.ToInt16, so a value outside the 16-bit range throws.
    /// </summary>
    public int[] GetScatterBoxDataToArray(System.Collections.IList lScatterData)
    {
        if (lScatterData == null || lScatterData.Count <= 0)
        {
            Debug.Log(" ====== No ScatterBox data !!!!", Debug.PrintLevel.all);
            return null;
        }

        int[] iAry = new int[3];			//data : 3 boxes

        for (int j = 0; j < 3; j++)
        {
            iAry[j] = System.Convert.ToInt16(lScatterData[j]);
        }
        return iAry;
    }

    /// <summary>
    /// Copies every entry in order; as with the box data, each value must fit in 16 bits.
    /// </summary>
    public int[] GetScatterPokerDataToArray(System.Collections.IList lScatterData)
    {
        if (lScatterData == null || lScatterData.Count <= 0)
        {
            Debug.Log(" ====== No ScatterPoker data !!!!", Debug.PrintLevel.all);
            return null;
        }

        int[] iAry = new int[lScatterData.Count];

        for (int j = 0; j < lScatterData.Count; j++)
        {
            iAry[j] = System.Convert.ToInt16(lScatterData[j]);
        }
        return iAry;
    }

    /// <summary>
    /// Expects five column lists of at least five entries each. Entries are copied from index 4
    /// down to 0, so column i fills slots i*5 to i*5+4 in reverse: column 1's element 4 lands in
    /// slot 5 and its element 0 in slot 9.
    /// </summary>
    public int[] GetWheelDataToArray(System.Collections.IList lWheelData)
    {
        if (lWheelData == null || lWheelData.Count <= 0)
        {
            Debug.Log(" ====== No wheel symbol data !!!!", Debug.PrintLevel.all);
            return null;
        }

        System.Collections.IList lData;

        int[] iAry = new int[25];

        int nCount = 0;
        for (int i = 0; i < 5; i++)
        {
            lData = (System.Collections.IList)lWheelData[i];
            for (int j = 4; j >= 0; j--)
            {
                iAry[nCount] = System.Convert.ToInt16(lData[j]);
                nCount++;
            }
        }
        return iAry;
    }

    // 設置WinLine Animation
    //
    public Dictionary<int, object> GetBingoLineArray(System.Collections.IList lWinLine)
    {
        // Each list entry is a dictionary with line_id and symbols. The result maps key 0 to the
        // int[] of line ids in input order and key 1 to a LinesMax-by-5 grid indexed by line id.
        if (lWinLine == null || lWinLine.Count == 0)
        {
            return null;
        }

        int iCount = 0;
        // 贏線ID
        int[] iLine_ID = new int[lWinLine.Count];
        // 贏線標示 1個贏線 對應 5個圖標
        int[,] iLine_Ary = new int[GameData.Instance.sceneData.LinesMax, 5];

        // 計算有中線幾次
        foreach (System.Collections.IDictionary tLineDict in lWinLine)
        {
            // The line id is used directly as the grid row, so it must be below
            // GameData.Instance.sceneData.LinesMax; rows of lines that did not win stay 0.
            iLine_ID[iCount] = System.Convert.ToInt16(tLineDict["line_id"]);

            System.Collections.IList listRow = (System.Collections.IList)tLineDict["symbols"];
            int nSymbol = 0;

            // At most five symbol entries per line fit the grid. A nonzero row r is stored as 4 -
            // r, so 1 becomes 3 and 3 becomes 1, while 0 is stored as -1.
            foreach (long value in listRow)
            {
                int iRow = System.Convert.ToInt32(value);

                if (iRow != 0)
                {
                    iLine_Ary[iLine_ID[iCount], nSymbol] = System.Convert.ToInt16(4 - iRow);
                }
                else
                {
                    iLine_Ary[iLine_ID[iCount], nSymbol] = -1;
                }
                nSymbol++;
            }
            iCount++;
        }
        Dictionary<int, object> ReturnDic = null;

        if (iCount > 0)
        {
            ReturnDic = new Dictionary<int, object>();
            ReturnDic.Add(0, iLine_ID);
            ReturnDic.Add(1, iLine_Ary);
        }

        return ReturnDic;
    }
}

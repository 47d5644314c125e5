using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fortune Panda
/// Fever system data management
/// </summary>
public class FortunePandaFeverData
{
    private FortunePandaFeverData() { }
    private static FortunePandaFeverData _Instance = new FortunePandaFeverData();
    public static FortunePandaFeverData Instance
    {
        get { return _Instance; }
    }

    private void OnApplicationQuit()
    {
        _Instance = null;
    }

    /// <summary>
    /// 將 server 回傳的 array 轉為 fake wheel 的index array
    /// </summary>
    /// <returns>The wheel data to array.</returns>
    /// <param name="lWheelData">L wheel data.</param>
    public int[] GetWheelDataToArray( IList lWheelData )
    {
        if( lWheelData == null || lWheelData.Count <= 0 )
        {
            Debug.Log(" ====== No wheel symbol data !!!!", Debug.PrintLevel.all);
            return null;
        }

        // Holds 5 reels of 6 symbols each, so the input must have at least 5 entries and each of
        // them at least 6.
        int[] iWheelSymbolArray = new int[ 30 ];

        int iSymbol = 0;
        // Reel i fills slots i*6 to i*6+5, for example reel 1 ends up in slots 6 to 11.
        for( int i = 0; i < 5; ++i )
        {
            IList WheelAry = (IList)lWheelData[ i ];

            // D逆向排列 (5 ~ 0)
            for( int j = 5; j >= 0 ; --j )
            {
                iWheelSymbolArray[ iSymbol ] = Convert.ToInt16( WheelAry[ j ] ); // WheelAry[j] long force convert to short
                iSymbol += 1;
            }
        }

        return iWheelSymbolArray;
    }


    /// <summary>
    /// NEWFortunePanda
    /// pre_win_wheel_ary data transform to Bingo new array. 
    /// </summary>
    /// <returns>Bingo data.</returns>
    /// <param name="lWinLine">PreWinWheelAry Data.</param>
    public Dictionary<int, object> GetBingoLineArray( IList lWinLine )
    {
        if( lWinLine == null || lWinLine.Count == 0 ) { return null; }

        int iSymbolMax = 5;                                         // 5
        int iSymbolTotal = 6;                                       // 6
        int iLineIndex = 0;

        // One entry per win_line item, in the order the server sent them.
        int[] lineAry = new int[ lWinLine.Count ];                  // lineAry 表示有Bingo的lineID 集合 
        // Rows are indexed by line_id rather than by position in lWinLine, so every line_id must
        // be below LinesMax. Rows for lines that did not win stay at 0.
        int[,] symbolAry = new int[GameData.Instance.sceneData.LinesMax, iSymbolMax];  // symbolAry[ lineIndex, index ] 表示有Bingo的lineID中對應的 SymbolAry
        
        foreach( IDictionary lineInfo in lWinLine )                 // lineInfo 表示一組 win_line Data
        { 
            lineAry[ iLineIndex ] = Convert.ToInt16( lineInfo[ "line_id" ] );
            IList symbolList = (IList)lineInfo[ "symbols" ];

            int index = 0; // 從左至右 計算 symbol
            // A line carrying more than five symbols overruns the second dimension and throws.
            foreach( long iSymbol in symbolList)
            {
                int iValue = Convert.ToInt32( iSymbol );
                // A symbol value of 0 becomes -1, and any other value v becomes 5 - v. For
                // example, 2 maps to 3 and 5 maps to 0.
                if( iValue != 0 )
                {
                    symbolAry[ lineAry[ iLineIndex ], index ] = Convert.ToInt16( (iSymbolTotal-1) - iValue ); 
                }
                else {
                    symbolAry[ lineAry[ iLineIndex ], index ] = -1;
                }
                index += 1;
            }
            iLineIndex += 1;
        }

        Dictionary<int, object> BingoDic = new Dictionary<int, object>();

        // This can only fail if lWinLine held no items, which the early return above already
        // handles.
        if( iLineIndex <= 0 ) { return null; }
        else
        {
            // Key 0 holds the line ids and key 1 holds the symbol grid, so callers must cast back
            // to int[] and int[,].
            BingoDic.Add(0, lineAry);
            BingoDic.Add(1, symbolAry);
        }

        return BingoDic;
    }
}

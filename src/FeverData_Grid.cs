/*
 * Turns nested IList data for a 3-row by 5-column grid into int arrays: per-cell values, a
 * column-ordered grid, a row-reversed 2-D table and per-line symbol rows keyed by line id. Each
 * method returns null for null or empty input, and otherwise reads exactly the counts its loops
 * need. The methods share only the fixed size fields, so they can be called in any order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FeverData_Grid
{
	//wheels_info
	private int	m_iWheelRow	= 3;
	private int	m_iWheelColumn	= 5;
	private int	m_iSymbolAmount	= 3;
	
	//instance
	private FeverData_Grid(){}
	private static FeverData_Grid _Instance = new FeverData_Grid ();
	public static FeverData_Grid Instance {
		get { return _Instance; }
	}
	
	void OnApplicationQuit()
	{
		_Instance = null;
	}
	
	/// <summary>
	/// 盤面資料轉換成一維Array
	/// </summary>
	/// <param name="lWheelData">輪面資料</param>
	public int[] GetWheelDataToArray(IList lWheelData)
	{
		if (lWheelData == null || lWheelData.Count <= 0)
		{
			Debug.Log (" ====== No wheel symbol data !!!!", Debug.PrintLevel.all);
			return null;
		}
		
		//輪子圖示陣列
		int iTotalOfSymbol	= m_iWheelRow * m_iWheelColumn;
		// Example: 3 × 5 = 15 cells times 3 values gives 45 ints, with cell i filling indexes 3i
		// to 3i + 2; lWheelData needs at least 15 entries of at least 3 items each.
		int [] iGetData	= new int[iTotalOfSymbol * m_iSymbolAmount];
		
		//讀取輪面資料
		int iDataIndex	= 0;
		for (int i = 0; i < iTotalOfSymbol; i++)
		{
			IList lReturnData	= (IList)lWheelData[i];

			//每個圖示需要的資料數
			for (int iDataIndex2 = 0; iDataIndex2 < m_iSymbolAmount; iDataIndex2++)
			{
				iGetData[iDataIndex]	= System.Convert.ToInt16(lReturnData[iDataIndex2]);
				iDataIndex ++;
			}
		}
		Debug.Log(" ====== Got wheel data !!!!", Debug.PrintLevel.all);
		return iGetData;		
	}
	
	/// <summary>
	/// 得到Fever輪的資料
	/// </summary>
	/// <param name="lFeverData"></param>
	public int[] GetFeverDataToArray(IList lFeverData)
	{
		if (lFeverData == null || lFeverData.Count <= 0)
		{
			Debug.Log (" ====== No Fever data !!!!", Debug.PrintLevel.all);
			return null;
		}
		
		Debug.Log(" ====== Got Fever data !!!!", Debug.PrintLevel.all);
		
		// Filled column by column: column j, row i lands at index 3j + i, so column 1, row 2 goes
		// to index 5.
		int [] iGetData	= new int[m_iWheelRow * m_iWheelColumn];
		
		int iDataIndex = 0;
		for (int j = 0; j < m_iWheelColumn; j++)
		{
			IList lReturnData	= (IList)lFeverData[j];
			for (int i = 0; i < m_iWheelRow; i++)
			{
				iGetData[iDataIndex]	= System.Convert.ToInt16(lReturnData[i]);
				iDataIndex ++;
			}
		}
		
		Debug.Log(" ====== Got Fever data[2] !!!!", Debug.PrintLevel.all);
		
		return iGetData;
	}
	
	/// <summary>
	/// 格林逆時針方向 取得2D array資料 //轉動資訊
	/// </summary>
	/// <param name="nIndex">第幾轉</param>
	public int[,] GetFeatureDataToArray(IList lData, int nIndex, int nWheel)
	{
		if (lData == null || lData.Count <= 0)
		{
			Debug.Log (" ===== No Feature data !!!!", Debug.PrintLevel.all);
			return null;	
		}
		
		int [,] iGetData	= new int[nIndex, nWheel];
		int c = 0;
		// Rows are read backwards: with nIndex 3, lData[2], [1] and [0] become output rows 0, 1
		// and 2; lData needs nIndex entries of nWheel values.
		for(int j = nIndex -1; j >= 0; j --)
		{
			IList lReturnData	= (IList)lData[j];
			for(int i = 0; i < nWheel; i++)
			{
				iGetData[c, i]	= System.Convert.ToInt16(lReturnData[i]);
			}
			c++;
		}
		return iGetData;
	}
	
	/// <summary>
	/// 邊線資訊
	/// </summary>
	public Dictionary<int, object> GetBingoLineArray(IList lWinLine)
	{
		if (lWinLine == null || lWinLine.Count == 0)
			return null;

		//獲得	邊線
		int nGain_main = 0;
		int [] iLineMain	= new int[lWinLine.Count];
		// One row per possible line, addressed by line_id, so ids must be below LinesMax; rows for
		// lines not in lWinLine stay all 0.
		int [,] iLineArray	= new int[GameData.Instance.sceneData.LinesMax, 5];
		
		//twodt = wLineIndex, 中獎的左邊第幾個位置
		foreach (IDictionary twodt in lWinLine)
		{
			iLineMain[nGain_main]	= System.Convert.ToInt16(twodt["line_id"]);
			IList lSymbolData	= (IList)twodt["symbols"];
			int nGain_symbol = 0;
			//傳回的SYMBOL 號碼是1~N , 轉換成0~(N-1) 後填到啦繩陣列中
			foreach (long sd in lSymbolData)
			{
				int temp_id = System.Convert.ToInt32(sd);
				// Symbol 0 becomes -1, so 5 maps to 4; each line may list at most 5 symbols.
				if(temp_id != 0)
				{
					iLineArray[iLineMain[nGain_main], nGain_symbol]	= System.Convert.ToInt16(temp_id);
					iLineArray[iLineMain[nGain_main], nGain_symbol]--;
				}
				else
				{
					iLineArray[iLineMain[nGain_main], nGain_symbol] = -1;
				}
				
				nGain_symbol++;				
			}
			nGain_main++;
		}
		
		Dictionary<int, object> dictLine	= null;
		// After the loop nGain_main equals lWinLine.Count, which is positive here, so the result
		// always holds key 0 for the line ids and key 1 for the symbol table.
		if( nGain_main > 0 )
		{
			dictLine = new Dictionary<int, object>();
			dictLine.Add(0, iLineMain);
			dictLine.Add(1, iLineArray);		
		}
			
		return dictLine;
	}
}

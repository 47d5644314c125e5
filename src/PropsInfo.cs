/*
 * Static lookup tables for prop items: display titles, localized title keys, descriptions, box
 * image names, and the PropsType values they line up with.
 */
using UnityEngine;

public  class PropsInfo
{
    /// <summary>
    /// Titles have five entries with GIFT first, while descriptions and image rows have four, so
    /// PropsType value n (0 to 3) matches sPropsDescp[n] and sPropsImg[n] but title n + 1.
    /// </summary>
    public static string[] sPropsTitle =  { "GIFT" , "BET 1", "BET 2", "BET 5" , "BET 10"  };
    public static Txt[] sPropsTitleMulangIndex = { Txt.GIFT, Txt.BET1, Txt.BET1, Txt.BET1, Txt.BET1 };

    public static string[] sPropsDescp = { "Free Spin Using Bet 1", "Free Spin Using Bet 2", "Free Spin Using Bet 5", "Free Spin Using Bet 10" };

    public static string[,] sPropsImg = 
	{
		{ "00Inui_Box_Sp_01_01", "00Inui_Box_Sp_01_01", "00Inui_Box_Sp_01_01"}, 
		{ "00Inui_Box_Sp_02_01", "00Inui_Box_Sp_02_01", "00Inui_Box_Sp_02_01"},
		{ "00Inui_Box_Sp_03_01", "00Inui_Box_Sp_03_01", "00Inui_Box_Sp_03_01"},
		{ "00Inui_Box_Sp_04_01", "00Inui_Box_Sp_04_01", "00Inui_Box_Sp_04_01"} 
	};

    public static string[] sOriBoxImg = { "01GUI_BnF_gifts_000", "01GUI_BnF_gifts_000" , "01GUI_BnF_gifts_001"  };//正在使用的寶箱圖片
    
    public enum PropsType
    {
		Default = -1,
        FreeSpinX1,
        FreeSpinX2,
        FreeSpinX5,
        FreeSpinX10,
    }

	/// <summary>
	/// Only FreeSpinX1 counts; FreeSpinX2, X5, X10 and Default all return false.
	/// </summary>
	public static bool IsFreeSpin( PropsInfo.PropsType iType )
	{
		if( iType == PropsInfo.PropsType.FreeSpinX1 )
		{
			return true;
		}
		
		return false;
	}
}

/*
 * Maps a zero-based machine number to help-page strings. Each lookup casts the number to STAGE
 * and, for the stages it lists, does one of three things: it reads localized text through
 * MultLang.GetText from the MultLangSet whose value is number+1, using a fixed row per text kind;
 * it returns a fixed newline-separated literal; or it returns an empty string. Numbers outside the
 * listed stages, including STAGE._12, which no lookup lists, log a message and yield an empty
 * string.
 */
using UnityEngine;

public class GameHelpDefine: object
{
	/// <summary>
	/// Values run in order from 0xff0001 to 0xff0009, with _UNSET the highest.
	/// </summary>
	public enum PAGE1_TITLE_WORD
	{
		_BONUS = 0xff0001,	//always set a 0x ff 00 at head of the content ,just to make each unique
		_SCATTER = 0xff0002,
		_WILD = 0xff0003,
		_WILD2 = 0xff0004,//for phoneix
		_BOUNS_WILD = 0xff0005,
		_WILD_SP = 0xff0006,//wild special
		_FEATURE = 0xff0007,
		_BOMB_WILD = 0xff0008,
		_UNSET = 0xff0009,
	}

	/// <summary>
	/// Pages are counted from _0 to _4, so MAX is 5.
	/// </summary>
	public enum PAGE_CNT
	{
	    _0 = 0,
	    _1,
	    _2,
	    _3,
	    _4,
	    MAX
    }

	/// <summary>
	/// 指定機種NoにおけるBONUS中States
	/// </summary>
	/// <returns>The bonus help body.</returns>
	/// <param name="iMachineNo">機種番号</param>
	public static string GetBonusHelpBody(int iMachineNo)
	{
		string sContent = string.Empty;

		// Every stage except _12 reads row 5. For example, iMachineNo 3 is STAGE._4 and reads row
		// 5 of the MultLangSet with value 4, while 11 is STAGE._12 and falls through to the log.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 5 );
				break;
			default:
				Debug.Log("GetBonusHelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}

		return sContent;
	}

	/// <summary>
	/// 指定機種NoにおけるBONUS中HilightState
	/// </summary>
	/// <returns>The bonus help focus.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetBonusHelpFocus(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Only STAGE._1 has text here, from row 6. The other listed stages return empty without
		// logging, which keeps them apart from unknown numbers, which do log.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 6 );
				break;
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._11:
				sContent = string.Empty;
				break;
			case STAGE._13:
				sContent = string.Empty;
				break;

			case STAGE._10:
				sContent = string.Empty;
				break;
			default:
				Debug.Log("GetBonusHelpFocus Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	/// <summary>
	/// 指定機種NoにおけるSCATTER非ヒット状態のState
	/// </summary>
	/// <returns>The scatter help body.</returns>
	/// <param name="iMachineNo">機種番号</param>
	public static string GetScatterHelpBody(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Uses the same stage set as the bonus body, reading row 8.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 8 );
				break;
				
			default:
				Debug.Log("GetScatterHelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	/// <summary>
	/// 指定機種No毎のScatterHilightState
	/// </summary>
	/// <returns>The scatter help focus.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetScatterHelpFocus(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Only STAGE._1 reads text, from row 9; the remaining listed stages return empty without a
		// log.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 9 );
				break;
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._13:
				
				sContent = string.Empty;
				break;
			
			case STAGE._10:
				
				sContent = string.Empty;
				break;
			
			case STAGE._11:
				sContent = string.Empty;
				break;
				
			default:
				Debug.Log("GetScatterHelpFocus Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		// Logs the result on every call, including the empty string returned on the default path.
		Debug.Log("Get ScatterHelpFocus:["+sContent+"]",Debug.PrintLevel.all);
		return sContent;
	}

	/// <summary>
	/// ＢＯＮＵＳドア中の本体Body
	/// </summary>
	/// <returns>The scatter help d body.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetScatterHelpDBody(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Row 10 is read for stages _1 to _9 and _13, while _10 and _11 return empty without a
		// log.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._13:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 10 );
				break;
			
			case STAGE._10:
				
				sContent = string.Empty;
				break;
			
			case STAGE._11:
				
				sContent = string.Empty;
				break;
				
			default:
				Debug.Log("GetScatterHelpDBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	/// <summary>
	/// ＢＯＮＵＳドア中のＦｏｃｕｓ状態
	/// </summary>
	/// <returns>The scatter help d focus.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetScatterHelpDFocus(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// There is no text lookup here. The result is a fixed three-line literal, and _11 and _13
		// share a first line that differs from the one used by _1 to _9.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
				
				// Each line ends in a newline, including the last, so splitting on newline yields
				// an empty fourth element.
				sContent = "20\n10\n5\n";
				break;

			case STAGE._11:
			case STAGE._13:
				
				sContent = "25\n10\n5\n";
				break;

			case STAGE._10:
				
				sContent = string.Empty;
				break;
				
			default:
				Debug.Log("GetScatterHelpDFocus Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}
	



	/// <summary>
	/// ＷＩＬＤのＢｏｄｙ
	/// </summary>
	/// <returns>The wild help body.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetWildHelpBody(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Row 12 is read for every stage except _12.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 12 );
				break;

			default:
				Debug.Log("GetWildHelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	/// <summary>
	/// ＷＩＬＤのＨｉｌｉｇｈｔ状態
	/// </summary>
	/// <returns>The wild help focus.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetWildHelpFocus(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Only STAGE._1 reads row 13; every other stage except _12 returns empty without logging.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 13 );
				break;
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
				
				sContent = string.Empty;
				break;
				
			default:
				Debug.Log("GetWildHelpFocus Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}



	/// <summary>
	/// Wild２のＢｏｄｙ
	/// </summary>
	/// <returns>The wild help body.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetWild2HelpBody(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Only stages _5, _6, _8 and _9 (values 4, 5, 7 and 8) have this second wild text, from
		// row 15. Every other number, including stages that have the first wild text, logs and
		// returns empty.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._5:
			case STAGE._6:
			case STAGE._8:
			case STAGE._9:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 15 );
				break;
			default:
				Debug.Log("GetWild2HelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	/// <summary>
	/// ＷＩＬＤのＨｉｌｉｇｈｔ状態
	/// </summary>
	/// <returns>The wild help focus.</returns>
	/// <param name="iMachineNo"></param>
	public static string GetWild2HelpFocus(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Row 16 is read for _5, _8 and _9. _6 has a body but an empty focus and does not log,
		// while every other stage logs.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._5:
			case STAGE._8:
			case STAGE._9:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 16 );
				break;
			case STAGE._6:
				
				sContent = string.Empty;
				break;
				
			default:
				Debug.Log("GetWild2HelpFocus Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

/// <summary>
/// 貰える獲得枚数を取得
/// </summary>
/// <returns>The page2 win.</returns>
/// <param name="iMachineNo">機種番号</param>
	public static string GetPage2ComboCnt(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Returns the same three-line literal for every supported stage, with no text lookup.
		// Unsupported numbers are logged under the GetBonusHelpBody label.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
			sContent = "5.\n4.\n3.\n";
			break;
			
			default:
				Debug.Log("GetBonusHelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}
	
	/// <summary>
	/// 貰える獲得枚数を取得
	/// </summary>
	/// <returns>The page2 ComboWin.</returns>
	/// <param name="iMachineNo">機種番号</param>
	public static string GetPage2ComboWin(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Works like GetPage2ComboCnt but returns three lines of 000; unsupported numbers are also
		// logged under the GetBonusHelpBody label.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
			sContent = "000\n000\n000\n";
			break;
			
			default:
				Debug.Log("GetBonusHelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	
	/// <summary>
	/// 指定機種No毎の各Stateで表示する結果ページのＢｏｄｙ
	/// </summary>
	/// <returns>The page result body.</returns>
	/// <param name="iMachineNo">機種番号</param>
	public static string GetPageResultBody(int iMachineNo)
	{
		string sContent = string.Empty;
		
		// Row 3 is read for every stage except _12, and unsupported numbers are logged under the
		// GetBonusHelpBody label.
		switch ( (STAGE)iMachineNo )
		{
			case STAGE._1:
			case STAGE._2:
			case STAGE._3:
			case STAGE._4:
			case STAGE._5:
			case STAGE._6:
			case STAGE._7:
			case STAGE._8:
			case STAGE._9:
			case STAGE._10:
			case STAGE._11:
			case STAGE._13:
				sContent = MultLang.GetText( (MultLangSet)(iMachineNo+1), 3 );
				break;
			default:
				Debug.Log("GetBonusHelpBody Error!! MachineNo:["+iMachineNo+"]",Debug.PrintLevel.all);
				break;
		}
		
		return sContent;
	}

	/// <summary>
	/// STAGE is zero-based: _1 is 0 and _13 is 12, so MAX is 13. Lookups take a zero-based number
	/// and read the MultLangSet one higher, so STAGE._13 maps to the set with value 13.
	/// </summary>
	public enum STAGE
	{
		_1 = 0, 
		_2,
		_3,
		_4,
		_5,
		_6,
		_7,
		_8,
		_9,
		_10,
		_11,
		_12,
		_13, //※現在処理上は１スタート。次の機種で１２～が適用される可能性を加味し、＋１して対応
        MAX
	}



}

/*
 * Maps a coupon type and game ID to an icon's remote location and local file path, and builds the
 * captions and share texts for each coupon type. Start publishes the component as the static
 * Instance and converts the icon table into a dictionary. Each dictionary entry is keyed by the
 * entry's index and holds a "WebSite" and a "FilePath" under the persistent data folder.
 * getCouopnID turns a type and game into that key, and the lookup methods return null when no
 * entry matches. A coroutine downloads every icon in table order into the same folder.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CouponIconData : MonoBehaviour
{
	/// <summary>
	/// Bonus coupons (type 4) are keyed as type + gameID*10; for example, game 3 gives 34.
	/// </summary>
	private const int m_iBonusIDBase = 10;
	/// <summary>
	/// Maps a coupon key to a small dictionary with "WebSite" and "FilePath" entries; it is filled
	/// in Start.
	/// </summary>
	private Dictionary<int, Dictionary<string,string>> m_CouponDic;
	private string m_sFolder;
	private string m_sShareLuckFormerWord = string.Empty;
	private string m_sShareLuckLatterWord;
	
	/// <summary>
	/// The third argument is the dictionary key. Plain types use their own number, and bonus icons
	/// use gameID*10+4. Games without a row, such as game 10 (key 104), return null from the
	/// lookups.
	/// </summary>
	private CouponIconInfo[] m_CouponIconInfo = new CouponIconInfo[]{
	new CouponIconInfo("https://slot-assets.example/coupon/icon_lv_001.png","icon_lv_001.png", 6),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_win_001.png","icon_win_001.png", 1),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_win_002.png","icon_win_002.png", 2),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_win_003.png","icon_win_003.png", 3),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_superbg_001.png","icon_superbg_001.png", 7),

	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g01.png","icon_bonus_g01.png", 14),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g02.png","icon_bonus_g02.png", 24),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g03.png","icon_bonus_g03.png", 34),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g04.png","icon_bonus_g04.png", 44),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g05.png","icon_bonus_g05.png", 54),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g06.png","icon_bonus_g06.png", 64),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g07.png","icon_bonus_g07.png", 74),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g08.png","icon_bonus_g08.png", 84),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g09.png","icon_bonus_g09.png", 94),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g11.png","icon_bonus_g11.png", 114),

	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g12.png","icon_bonus_g12.png", 124),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g13.png","icon_bonus_g13.png", 134),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g14.png","icon_bonus_g14.png", 144),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g15.png","icon_bonus_g15.png", 154),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g16.png","icon_bonus_g16.png", 164),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g17.png","icon_bonus_g17.png", 174),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g18.png","icon_bonus_g18.png", 184),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g19.png","icon_bonus_g19.png", 194),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g21.png","icon_bonus_g21.png", 214),
	
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g22.png","icon_bonus_g22.png", 224),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g23.png","icon_bonus_g23.png", 234),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g25.png","icon_bonus_g25.png", 254),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g26.png","icon_bonus_g26.png", 264),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g27.png","icon_bonus_g27.png", 274),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g29.png","icon_bonus_g29.png", 294),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g30.png","icon_bonus_g30.png", 304),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g35.png","icon_bonus_g35.png", 354),
	new CouponIconInfo("https://slot-assets.example/coupon/icon_bonus_g37.png","icon_bonus_g37.png", 374),
	};

	public string getShareLuckFormerWords()
	{
		return MultLang.GetText(Txt.First_5_Clickers_Get_Coins_Ach);
	}
	
	/// <summary>
	/// Types 1, 2, 3, 4 and 7 put the win amount into the won-coins text, type 6 uses the player's
	/// current level, and any other type gets the plain won text. The result also overwrites
	/// m_sShareLuckLatterWord.
	/// </summary>
	public string getShareLuckLatterWords(int iType, double dWinNum)
	{
		switch(iType){
	        case 6:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Level_Up_To), PlayerData.Instance.m_iLvNum);
	            break;
	        case 1:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 2:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 3:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 4:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 7:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        default:
				m_sShareLuckLatterWord = MultLang.GetText(Txt.I_Won);
	            break;
	    }
		
		return m_sShareLuckLatterWord;
	}
	
	/// <summary>
	/// Builds the same type-based text as getShareLuckLatterWords and then prefixes the former-word
	/// field and a newline.
	/// </summary>
	public string getShareLuckWords(int iType, double dWinNum)
	{
		switch(iType){
	        case 6:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Level_Up_To), PlayerData.Instance.m_iLvNum);
	            break;
	        case 1:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 2:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 3:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 4:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        case 7:
				m_sShareLuckLatterWord = string.Format(MultLang.GetText(Txt.I_Won_The_Coins), dWinNum);
	            break;
	        default:
				m_sShareLuckLatterWord = MultLang.GetText(Txt.I_Won);
	            break;
	    }
		
		// m_sShareLuckFormerWord is initialized empty and is not assigned in this class, so the
		// result begins with the newline.
		return m_sShareLuckFormerWord + "\n" + m_sShareLuckLatterWord;
	}
	
	/// <summary>
	/// Type 4 is the only caption that includes the game name; all other types return fixed English
	/// text.
	/// </summary>
	public string getCouponCaption(int iType, int iGameID)
	{
		// The name is looked up with iGameID-1, so game 1 is read at index 0. This lookup runs for
		// every type.
		string strGameName = GameData.Instance.getMachineName(iGameID-1);
		string strTmp = null;
        switch(iType){
                case 6:
                    strTmp = "Level Up";
                    break;
                case 1:
                    strTmp = "Big Win";
                    break;
                case 2:
                    strTmp = "Mega Win";
                    break;
                case 3:
                    strTmp = "Super Win";
                    break;
                case 4:
                    strTmp = strGameName + " Bonus Game";
                    break;
                case 7:
                    strTmp = "Super Bonus";
                    break;
                default:
                    strTmp = "Won";
                    break;
            }
	
		return strTmp;
	}
	
	/// <summary>
	/// Stays null until Start runs and is cleared again in OnDestroy.
	/// </summary>
	public static CouponIconData Instance = null;

	void Start()
	{
		Dictionary<string, string> DicTmp = null;
		Instance = this;
		m_sFolder = Application.persistentDataPath + "/Coupon";
		
		m_CouponDic = new Dictionary<int, Dictionary<string,string>>();

		// Dictionary.Add throws if two table rows share an index, so every index in the table must
		// be unique.
		foreach(CouponIconInfo trCouIcon in m_CouponIconInfo){
			DicTmp = new Dictionary<string,string>();
			DicTmp.Add("WebSite", trCouIcon.m_sWebSite);
			DicTmp.Add("FilePath", m_sFolder + "/" + trCouIcon.m_sFileName);
			m_CouponDic.Add(trCouIcon.m_iIndex, DicTmp);
			DicTmp = null;
		}
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	public int getCouopnID(int iType, int iGameID)
	{
		int iID = iType;
		// Game IDs of 0 or less leave a bonus key at 4, which the table does not contain.
		if (iType == 4 && iGameID > 0) iID += iGameID * m_iBonusIDBase;
		
		return iID;
	}
	
	/// <summary>
	/// A missing key, an unknown sDataType, or a call before Start all throw inside the try; the
	/// exception is logged and the method returns null.
	/// </summary>
	public string getCouponIconData(int iType, int iGameID, string sDataType)
	{
		int iX = getCouopnID(iType, iGameID);
        try{
            if(m_CouponDic[iX] != null) {
            	return m_CouponDic[iX][sDataType];
            }
        }catch(Exception e){
        	Debug.Log(e.Message, Debug.PrintLevel.all);
        	Debug.Log(e.StackTrace, Debug.PrintLevel.all);
        }

        return null;
	}
	
	public string getCouponIconFile(int iType, int iGameID)
	{
 		return getCouponIconData(iType, iGameID, "FilePath");
	}
	
	public string getCouponIconWebSite(int iType, int iGameID)
	{
		return getCouponIconData(iType, iGameID, "WebSite");
	}
		
	/// <summary>
	/// Each download is waited on before the next one starts. Files are saved in the same folder
	/// that the FilePath entries point to.
	/// </summary>
	private IEnumerator DownloadCouponIcon()
	{
		foreach(CouponIconInfo CouIcon in m_CouponIconInfo){
			yield return StartCoroutine(NetworkForDownload.FileDownload(CouIcon.m_sWebSite, m_sFolder, CouIcon.m_sFileName));
		}

	}
		
	
	/// <summary>
	/// m_iIndex defaults to -1 until the constructor sets it.
	/// </summary>
	class CouponIconInfo
	{
		public string m_sWebSite = null;
		public string m_sFileName = null;
		public int m_iIndex = -1;
		public CouponIconInfo(string sWebSite, string sFileName, int iIndex)
		{
			m_sWebSite = sWebSite;
			m_sFileName = sFileName;
			m_iIndex = iIndex;
		}
	}
}

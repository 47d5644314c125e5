/*
 * Process-wide singleton holding lobby scene names and, per machine index, the main-game and
 * bonus-game scene names, plus the FishHunter patch path. The private constructor fills the
 * index-to-name tables in Initial and then builds the reverse name-to-index tables from them.
 * AddMainGameMapping and AddBonusGameMapping later update both directions. SetFishHunterSerialNum
 * reads a serial number from downloaded patch data, and GetFishHunterPatchUrl builds a download
 * URL from that serial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class GameConfig
{
	public string LobbySceneName;
	public string DaliyGameSceneName;
	public string TicketGameName;
	public string TableGameName;
    public string MachineMenuAssetBundleName;
	public string VIPLobbySceneName = "VIP_LOBBY";
	public string TournamentLobbyName = "Tournament_LOBBY";
	public string TicketCenterLobbyName = "TicketCenterLobby";
	public string TableGameLobbyName = "TableGameLobby";
	public string BattleTournamentName = "BattleTournament";

	private string m_sFishHunterSerialNum = string.Empty;

	/// <summary>
	/// Index-to-name tables; many machines have a main-game scene but no bonus scene, e.g. indexes
	/// 9, 19 and 23.
	/// </summary>
	private Dictionary <int, string> _indexToMGsceneName = new Dictionary <int, string> ();
	private Dictionary <int, string> _indexToBGsceneName = new Dictionary <int, string> ();

	/// <summary>
	/// Reverse tables, filled from the two tables above at the end of Initial and kept in step by
	/// the Add methods.
	/// </summary>
	private Dictionary <string, int> _mgSceneNameToIndex = new Dictionary <string, int> ();
	private Dictionary <string, int> _bgSceneNameToIndex = new Dictionary <string, int> ();

	private GameConfig ()
	{
		Initial ();
	}
 
	/// <summary>
	/// Created once by the static field initializer, so the tables are filled before Instance first
	/// returns.
	/// </summary>
	private static GameConfig _instance = new GameConfig ();
	public static GameConfig Instance {
		get {	return _instance;	}
	}
 
	/// <summary>
	/// Counts bonus scenes rather than giving the highest index: Initial registers 28 bonus scenes,
	/// yet their indexes reach 36, so this value does not bound the indexes.
	/// </summary>
	public int GetBonusIndexMax {
		get {	return _indexToBGsceneName.Count;	}
	}

	public string ConvertIndexToMGsceneName( int index )
	{
		// On a miss, TryGetValue writes default(string), which is null, over the "none" start
		// value, so an unknown index returns null.
		string mgSceneName = "none";
		_indexToMGsceneName.TryGetValue( index, out mgSceneName );
		return mgSceneName;
	}

	public string ConvertIndexToBGsceneName( int index )
	{
		string bgSceneName = "none";
		_indexToBGsceneName.TryGetValue( index, out bgSceneName );
		return bgSceneName;
	}

	public int ConvertMGsceneNameToIndex( string mgSceneName )
	{
		// Returns 0 for an unknown name, which is also the index of the first machine, so a miss
		// looks the same as machine 0.
		int index = 0;
		_mgSceneNameToIndex.TryGetValue( mgSceneName, out index );
		return index;
	}

	public int ConvertBGsceneNameToIndex( string bgSceneName )
	{
		int index = 0;
		_bgSceneNameToIndex.TryGetValue( bgSceneName, out index );
		return index;
	}

	public void AddMainGameMapping ( int index, string mgSceneName )
	{
		// Updates both directions; moving an index to a new name leaves the old name still mapped
		// to that index, e.g. AddMainGameMapping(0, "X") keeps "Game01_MagicBrush_MG" pointing at
		// 0.
		if( _indexToMGsceneName.ContainsKey( index ) ) _indexToMGsceneName[index] = mgSceneName;
		else _indexToMGsceneName.Add( index, mgSceneName );

		if( _mgSceneNameToIndex.ContainsKey( mgSceneName ) ) _mgSceneNameToIndex[mgSceneName] = index;
		else _mgSceneNameToIndex.Add( mgSceneName, index );
	}

	/// <summary>
	/// Same two-way update as AddMainGameMapping, applied to the bonus tables that GetBonusIndexMax
	/// counts.
	/// </summary>
	public void AddBonusGameMapping ( int index, string bgSceneName )
	{
		if( _indexToBGsceneName.ContainsKey( index ) ) _indexToBGsceneName[index] = bgSceneName;
		else _indexToBGsceneName.Add( index, bgSceneName );

		if( _bgSceneNameToIndex.ContainsKey( bgSceneName ) ) _bgSceneNameToIndex[bgSceneName] = index;
		else _bgSceneNameToIndex.Add( bgSceneName, index );
	}

	private void Initial ()
	{
        //外層場景
        LobbySceneName = "Lobby";
		DaliyGameSceneName = "DailyGame";

        //主要遊戲與獎勵遊戲
        _indexToMGsceneName.Add( 0, "Game01_MagicBrush_MG" );
		_indexToBGsceneName.Add( 0, "Game01_MagicBrush_BG" );

		_indexToMGsceneName.Add( 1, "Game02_TheOcean_MG" );
		_indexToBGsceneName.Add( 1, "Game02_TheOcean_BG" );

		_indexToMGsceneName.Add( 2, "Game03_Fastfoodrestaurant_MG" );
		_indexToBGsceneName.Add( 2, "Game03_Fastfoodrestaurant_BG" );

		_indexToMGsceneName.Add( 3, "Game04_AnimalMafia_MG" );
		_indexToBGsceneName.Add( 3, "Game04_AnimalMafia_BG" );

		_indexToMGsceneName.Add( 4, "Game05_HAPPYHOURS_MG" );
		_indexToBGsceneName.Add( 4, "Game05_HappyHours_BG" );

		_indexToMGsceneName.Add( 5, "Game06_MonsterFamily_MG" );
		_indexToBGsceneName.Add( 5, "Game06_MonsterFamily_BG" );

		_indexToMGsceneName.Add( 6, "Game07_WildWildWest_MG" );
		_indexToBGsceneName.Add( 6, "Game07_WildWildWest_BG" );
			
		_indexToMGsceneName.Add( 7, "Game08_LostEgypt_MG" );
		_indexToBGsceneName.Add( 7, "Game08_LostEgypt_BG" );

		_indexToMGsceneName.Add( 8, "Game09_Pirate_MG" );
		_indexToBGsceneName.Add( 8, "Game09_Pirate_BG" );

		_indexToMGsceneName.Add( 9, "Game10_ALICE_MG" );

		_indexToMGsceneName.Add( 10, "Game11_TheTravelsofMarcoPolo_MG" );
		_indexToBGsceneName.Add( 10, "Game11_TheTravelsofMarcoPolo_BG" );
		
		_indexToMGsceneName.Add( 11, "Game12_GodOfWild_MG" );
		_indexToBGsceneName.Add( 11, "Game12_GodOfWild_BG" );

		// The bonus entry comes before the main entry here; the order does not matter, since the
		// two tables are separate.
		_indexToBGsceneName.Add( 12, "Game13_DragonTreasure_BG" );
		_indexToMGsceneName.Add( 12, "Game13_DragonTreasure_MG" );

		_indexToMGsceneName.Add( 13, "Game14_AfricanWildlife_MG" );
		_indexToBGsceneName.Add( 13, "Game14_AfricanWildlife_BG" );

		_indexToMGsceneName.Add( 14, "Game15_SpinFighter_MG" );
		_indexToBGsceneName.Add( 14, "Game15_SpinFighter_BG" );

		_indexToMGsceneName.Add( 15, "Game16_HomeRunBaseball_MG" );
		_indexToBGsceneName.Add( 15, "Game16_HomeRunBaseball_BG" );

		_indexToMGsceneName.Add( 16, "Game17_SalonBoss_MG" );
		_indexToBGsceneName.Add( 16, "Game17_SalonBoss_BG" );
		
		_indexToMGsceneName.Add( 17, "Game18_WeAreHeroines_MG" );
		_indexToBGsceneName.Add( 17, "Game18_WeAreHeroines_BG" );

		_indexToMGsceneName.Add( 18, "Game19_CandyShop_MG" );
		_indexToBGsceneName.Add( 18, "Game19_CandyShop_BG" );
		
		_indexToMGsceneName.Add( 19, "Game_WildWedding_MG" );
		
		_indexToMGsceneName.Add( 20, "Game21_AladdinGod_MG" );
		_indexToBGsceneName.Add( 20, "Game21_AladdinGod_BG" );

		_indexToMGsceneName.Add( 21, "Game22_RobinHood_MG" );
		_indexToBGsceneName.Add( 21, "Game22_RobinHood_BG" );

		_indexToMGsceneName.Add( 22, "Game23_LrishLuck_MG" );
		_indexToBGsceneName.Add( 22, "Game23_LrishLuck_BG" );

		_indexToMGsceneName.Add( 23, "Game_Xmas_MG" );

		_indexToMGsceneName.Add( 24, "Game_HalloWin_MG" );
		_indexToBGsceneName.Add( 24, "Game_HalloWin_BG" );

		_indexToMGsceneName.Add( 25, "Game26_ChineseNewYear_MG" );
		_indexToBGsceneName.Add( 25, "Game26_ChineseNewYear_BG" );

		_indexToMGsceneName.Add( 26, "Game27_Gladiator_MG" );
		_indexToBGsceneName.Add( 26, "Game27_Gladiator_BG" );

		_indexToMGsceneName.Add( 27, "Game_Easter_MG" );

		_indexToMGsceneName.Add( 28, "Game_FIFA_MG" );
		_indexToBGsceneName.Add( 28, "Game_FIFA_BG" );

		_indexToMGsceneName.Add( 29, "Game30_ThreePigs_MG" );
		_indexToBGsceneName.Add( 29, "Game30_ThreePigs_BG" );

		_indexToMGsceneName.Add( 30, "Game31_IntoTheMine_MG" );

		_indexToMGsceneName.Add( 31, "Game32_MonsterBuster_MG" );

		_indexToMGsceneName.Add( 32, "Game33_FortunePanda_MG" );

		_indexToMGsceneName.Add( 33, "Game34_MaxBoxZombies_MG" );

		_indexToMGsceneName.Add( 34, "Game35_ThreeKingdoms_MG" );
		_indexToBGsceneName.Add( 34, "Game35_ThreeKingdoms_BG" );

		_indexToMGsceneName.Add( 35, "Game36_Mermaid_MG" );

		_indexToMGsceneName.Add( 36, "Game37_ZombieNewYear_MG" );
		_indexToBGsceneName.Add( 36, "Game37_ZombieNewYear_BG" );

        _indexToMGsceneName.Add( 37, "Game38_Volcano_MG" );

        _indexToMGsceneName.Add( 38, "Game39_DolphinNight_MG" );

		// Indexes jump from 39 to 41 and from 41 to 44, so lookups for 40, 42 or 43 miss.
		_indexToMGsceneName.Add(39, "Game40_GoldenTiger_MG" );

		_indexToMGsceneName.Add(41, "Game42_SexyEvil_MG" );

		_indexToMGsceneName.Add(44, "Game45_MoneyMage_MG" );

		_indexToMGsceneName.Add(45, "Game46_FaFaFa_MG" );

		_indexToMGsceneName.Add(46, "Game47_GoldenHen_MG" );

		_indexToMGsceneName.Add(47, "Game48_HelloDoggy_MG" );

		//Map Machine Index-Name
		foreach (KeyValuePair<int, string> mapping in _indexToMGsceneName)
		{
			// Uses Add, so any scene name listed under two indexes above would throw here during
			// construction.
			_mgSceneNameToIndex.Add( mapping.Value, mapping.Key );
		}
        
		foreach (KeyValuePair<int, string> mapping in _indexToBGsceneName)
		{
			_bgSceneNameToIndex.Add( mapping.Value, mapping.Key );
		}

        //Asset bundle名稱
        MachineMenuAssetBundleName = "MachMenu.assetbundle";		//老虎機
    }

    public void SetFishHunterSerialNum()
    {
		// Once a non-empty serial is stored, later calls return at once; while it stays empty,
		// each call reads the download data again.
		if (m_sFishHunterSerialNum != string.Empty) {
			return;
		}

        // The downloaded entry is cast to a dictionary; a non-null value of any other type throws
        // here.
        IDictionary FishHunterIDict = (IDictionary)MonoSingleton<PatchFileService>.Instance.GetDownloadData("FishHunter", string.Empty);
        if (FishHunterIDict == null)
        {
			Debug.LogError("[GameConfig] SetFishHunterSerialNum Data = null");
            return;
        }

        IDictionary DataIDict = (IDictionary)FishHunterIDict["data"];
        // Convert.ToString turns a missing "seqnum" (null) into an empty string, which leaves the
        // serial unset, so the next call tries again.
        m_sFishHunterSerialNum = Convert.ToString(FishHunterIDict["seqnum"]);
        Debug.LogError("[GameConfig] SetFishHunterSerialNum m_sFishHunterSerialNum = " + m_sFishHunterSerialNum);

        GetFishHunterPatchUrl();
    }

	public string GetFishHunterSerialNum()
	{
		return m_sFishHunterSerialNum;
	}

    public string GetFishHunterPatchUrl()
    {
        // The platform segment is fixed to Android whatever device runs the code.
        string sPlat = "Android";
		// SystemInfo.systemMemorySize is in megabytes; with a gate of 2048, a 1536 MB device gets
		// the "low" asset set.
		string sStorage = ( SystemInfo.systemMemorySize < ArgsCtrl.Instance.m_iDownloadAssetRamGate ) ? "low" : "high";
        string sUrl = String.Empty;

		// Country code CN selects the m_sPatchUrl_TS base and any other code the S3 base; serial
		// 12 on a high-RAM device gives <base>/Data/Android/FishHunter/12/high/.
		if (PlayerData.Instance.m_sIPCountry == "CN") {
			sUrl = ArgsCtrl.Instance.m_sPatchUrl_TS + "/Data/" + sPlat + "/FishHunter/" + m_sFishHunterSerialNum + "/" + sStorage + "/";
		} else {
			sUrl = ArgsCtrl.Instance.m_sPatchUrl_S3 + "/Data/" + sPlat + "/FishHunter/" + m_sFishHunterSerialNum + "/" + sStorage + "/";
		}

        Debug.Log("[GameConfig] GetFishHunterPatchUrl patch url = " + sUrl, Debug.PrintLevel.all);

        return sUrl;
    }
}

/*
 * Keeps the app-wide singleton that tracks which part of the game is active and switches between
 * scenes, plus a small registry of downloaded asset bundles. Scene switches come in two forms: the
 * LoadPassScene methods set Status and open the scene named LoadingScene directly, while the Load
 * methods go through LoadScene, which sets Status and hands the scene name to ResourceManager for
 * an asynchronous load. Every LoadScene-based loader except the main and bonus game ones first
 * restores m_bIsNetworkMode to its start-up value. Each asset bundle is fetched by its own
 * AssetBundleLoader, whose completion handler records successes, reacts by type and raises
 * LoadAssetBundleCompleteEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager
{
    public bool m_bIsShouldStartGame;
    public bool m_bIsShowTheSameAccountExist;
    public bool bOpenBuyCoin;
    public bool bOpenTool;
    /// <summary>Set while a game room reward is pending; the back key then does nothing in the lobby.</summary>
    public bool bGameRoomReward;
    public static string st_sPublicShowVersion;

    public bool m_bIsSoundOn = true;
    public bool m_bIsGameFocus = true;

    /// <summary>
    /// The constructor is private, so the only instance is the one built by the static initializer
    /// below.
    /// </summary>
    private GameManager()
    {
        Debug.Log("RELEASE_MODE", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Created when the type is first initialised and never reassigned, so Instance never returns
    /// null.
    /// </summary>
    private static GameManager _instance = new GameManager();
    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public static bool m_bIsNetworkMode = true;
    /// <summary>
    /// Static initializers run in textual order, so this copies the value m_bIsNetworkMode has at
    /// type set-up (true); the loaders restore m_bIsNetworkMode from this copy, undoing any change
    /// made since.
    /// </summary>
    private static bool m_bIsRecordNetworkMode = m_bIsNetworkMode;
    public static string st_sPublicVersion = null;
    public static string st_sDocumentFolder = Application.persistentDataPath;
    public static string st_sCachesFolder = null;

	/// <summary>
	/// Lobby comes first, so any State field left unset, such as _status and _lastLobbyStatus,
	/// reads as Lobby.
	/// </summary>
	public enum State
	{
		Lobby,
		MainGame,
		BonusGame,
		DaliyGame,
        LuckyWheel,
        TournamentLobby,
        TicketCenterLobby,
        TicketGame,
        VIPLobby,
        TableGameLobby,
        TableGame,
        /// <summary> 跳轉至戰鬥遊戲遊戲大廳 </summary>
        BattleTourLobby
	}
    private State _status;
    public State Status
    {
        get { return _status; }
    }
    /// <summary>
    /// The step of the app the back key acts in: the bonus game is shown inside the main game's step, the VIP lobby is
    /// a lobby, the table-game lobby is left as the ticket center is (back to the lobby), at the fish table (a table game) the
    /// key acts as in a ticket game (it only closes an open store).
    /// </summary>
    public Define.eStep Step
    {
        get
        {
            switch (_status)
            {
                case State.MainGame: case State.BonusGame: return Define.eStep.GAME_MAIN;
                case State.Lobby: case State.VIPLobby: return Define.eStep.GAME_LOBBY;
                case State.TicketGame: case State.TableGame: return Define.eStep.GAME_TICKET;
                case State.TicketCenterLobby: case State.TableGameLobby: return Define.eStep.GAME_TICKET_CENTER;
                case State.TournamentLobby: return Define.eStep.GAME_TOURNAMENT;
                // DaliyGame, LuckyWheel and BattleTourLobby all map here.
                default: return Define.eStep.NONE;
            }
        }
    }
    /// <summary>
    /// Only the field changes: no scene is loaded and m_bIsNetworkMode is left as it is, while
    /// Status and Step report the new state at once.
    /// </summary>
    public void changeStatusWithoutLoadScene(State pState)
    {
        _status = pState;
    }



    /// <summary>
    /// Remembers which lobby to return to; in this class it is set by LoadPassSceneToLobby and
    /// LoadPassSceneToVIPLobby and read by LoadLobby.
    /// </summary>
    private State _lastLobbyStatus;
    public State LastLobbyStatus
    {
        get { return _lastLobbyStatus; }
        set { _lastLobbyStatus = value; }
    }

    // Download complete notify
    public event EventHandler LoadAssetBundleCompleteEvent;
    /// <summary>
    /// Payload of LoadAssetBundleCompleteEvent: the loader's type, the requested file name and the
    /// bundle the loader reported, sent for failed downloads as well as successful ones.
    /// </summary>
    public class AssetBundleArgs : EventArgs
    {
        public AssetBundleLoader.AssetTypes LoaderType;
        public AssetBundle AssetBundle;
        public string FileName = string.Empty;
        public AssetBundleArgs(AssetBundleLoader.AssetTypes type, string fileName, AssetBundle assetBundle)
        {
            LoaderType = type;
            FileName = fileName;
            AssetBundle = assetBundle;
        }
    }

    private NetworkConnt m_pNetwork = NetworkConnt.Instance;

    public bool LoadLobby()
    {
        Debug.Log("** LoadLobby() **", Debug.PrintLevel.all);


        m_bIsNetworkMode = m_bIsRecordNetworkMode; //跳轉場景時，重置預設網路連線狀態為開機時的狀態

        // LastLobbyStatus stays Lobby until a VIP transition changes it; any other value, not only
        // VIPLobby, loads the VIP lobby scene.
        if (LastLobbyStatus == State.Lobby)
        {
            return LoadScene(GameConfig.Instance.LobbySceneName, State.Lobby);
        }
        else
        {
            return LoadScene(GameConfig.Instance.VIPLobbySceneName, State.VIPLobby);
        }
    }

	/// <summary>
	/// GameData.m_bIsBonusNowEnd is always set on the way back from a bonus game, while
	/// m_bIsEnteredBonus is set only in offline mode.
	/// </summary>
	public void LoadPassSceneForBonusToMain()
	{
		_status = State.MainGame;
       
        if (!m_bIsNetworkMode)
        {
            GameData.Instance.m_bIsEnteredBonus = true;
        }

        GameData.Instance.m_bIsBonusNowEnd = true;
        // Status is assigned before the scene change, so it already holds the target state when
        // LoadingScene starts.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    public void LoadPassSceneForMainToBonus()
    {
        _status = State.BonusGame;

        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Also records Lobby as the lobby to return to, so later LoadLobby calls open the normal lobby
    /// scene.
    /// </summary>
    public void LoadPassSceneToLobby()
    {
        Debug.Log("** LoadPassSceneToLobby() **", Debug.PrintLevel.all);

        _status = State.Lobby;
        LastLobbyStatus = State.Lobby;        
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }
    /// <summary>
    /// Uses the machine number of the current sceneData, so GameData.Instance.sceneData must
    /// already be filled in, as GameSceneDataLoader does.
    /// </summary>
    public void LoadMainGame()
    {
        Debug.Log("LoadMainGame() I'm Lobby~~~~",Debug.PrintLevel.all);
        LoadMainGame(GameData.Instance.sceneData.MachineNO);
    }
    public void LoadPassSceneForLobbyToMain()
    {
		_status =	State.MainGame;
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
	}

	/// <summary>
	/// Unlike the other transitions this loads the LuckyWheel scene directly, without LoadingScene
	/// or LoadScene, so m_bIsNetworkMode is not restored.
	/// </summary>
	public void LoadLuckyWheel()
     {
         _status = State.LuckyWheel;
         UnityEngine.SceneManagement.SceneManager.LoadScene("LuckyWheel");
     }

    /// <summary>
    /// Daily Wheel Scene By Add
    /// </summary>
	public void LoadPassSceneToDailyGame()
	{
		_status = State.DaliyGame;
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
	}

    /// <summary>
    /// GameConfig turns the machine number into a scene name; m_bIsNetworkMode is left unchanged,
    /// and LoadScene refreshes the TacoCtrl sale because the target is MainGame.
    /// </summary>
    public bool LoadMainGame(int machineIndex)
    {
        Debug.Log("LoadMainGame()", Debug.PrintLevel.all);

        string sceneName = GameConfig.Instance.ConvertIndexToMGsceneName(machineIndex);
        return LoadScene(sceneName, State.MainGame);
    }

    public bool LoadBonusGame()
    {
        Debug.Log("LoadBonusGame()", Debug.PrintLevel.all);
        return LoadBonusGame(GameData.Instance.sceneData.MachineNO);
    }

    public bool LoadBonusGame(int machineIndex)
    {
        Debug.Log("LoadBonusGame() " + machineIndex, Debug.PrintLevel.all);

        string sceneName = GameConfig.Instance.ConvertIndexToBGsceneName(machineIndex);
        // The bonus game's cores are pointed at the server before its scene starts, on every way in.
        if (m_bIsNetworkMode)
            BonusGameManager.Instance.setPotocol();
        Debug.Log("LoadBonusGame() " + machineIndex + " - end", Debug.PrintLevel.all);
        return LoadScene(sceneName, State.BonusGame);
    }

    public bool LoadDaliyGame()
    {
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        Debug.Log("LoadDaliyGame()", Debug.PrintLevel.all);
        return LoadScene(GameConfig.Instance.DaliyGameSceneName, State.DaliyGame);
    }

    public void LoadMachineMenu()
    {
        Debug.Log("LoadMachineMenu()", Debug.PrintLevel.all);

        // CheckIfItHasBeenLoaded only knows bundles whose download succeeded, so a call made while
        // a download is still running, or after a failed one, starts another loader.
        if (!CheckIfItHasBeenLoaded(GameConfig.Instance.MachineMenuAssetBundleName))
        {
            LoadAssetBundle(GameConfig.Instance.MachineMenuAssetBundleName, AssetBundleLoader.AssetTypes.MachineMenu);
        }
    }
    
    #region
    public void LoadPassSceneToTournament()
    {
        _status = State.TournamentLobby;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    public bool LoadTournamentLobby()
    {
        Debug.Log("** LoadTournamentLobby() **", Debug.PrintLevel.all);
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        return LoadScene(GameConfig.Instance.TournamentLobbyName, State.TournamentLobby);
    }

    public void LoadPassSceneToTicketCenter()
    {
        _status = State.TicketCenterLobby;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    public bool LoadTicketCenterLobby()
    {
        Debug.Log("** LoadTicketCenterLobby() **", Debug.PrintLevel.all);
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        return LoadScene(GameConfig.Instance.TicketCenterLobbyName, State.TicketCenterLobby);
    }
    #endregion
#region 跳轉到戰鬥遊戲

      public void LoadPassSceneToPKLobby()
     {
        _status = State.BattleTourLobby;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
     }

      public bool LoadBattleTourLobby()
      {
          Debug.Log("** LoadBattleTourLobby() **", Debug.PrintLevel.all);
          m_bIsNetworkMode = m_bIsRecordNetworkMode;
          return LoadScene(GameConfig.Instance.BattleTournamentName, State.BattleTourLobby);
      }
#endregion


    /// <summary>
    /// The game name is stored in GameConfig first because LoadTicketGame later loads the scene by
    /// reading TicketGameName back.
    /// </summary>
    public void LoadPassSceneToTicketGame(string strGameNm)
    {
        GameConfig.Instance.TicketGameName = strGameNm;

        _status = State.TicketGame;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    public bool LoadTicketGame()
    {
        Debug.Log("** LoadTicketGame() **", Debug.PrintLevel.all);
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        return LoadScene(GameConfig.Instance.TicketGameName, State.TicketGame);
    }

    public void LoadPassSceneToTableGameLobby()
    {
        _status = State.TableGameLobby;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }


    public bool LoadTableGameLobby()
    {
        Debug.Log("** LoadTableGameLobby() **", Debug.PrintLevel.all);
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        return LoadScene(GameConfig.Instance.TableGameLobbyName, State.TableGameLobby);
    }

    /// <summary>
    /// As with ticket games, the name is kept in GameConfig.TableGameName for LoadTableGame to read
    /// later.
    /// </summary>
    public void LoadPassSceneToTableGame(string strGameNm)
    {
        GameConfig.Instance.TableGameName = strGameNm;

        _status = State.TableGame;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    public bool LoadTableGame()
    {
        Debug.Log("** LoadTableGame() **", Debug.PrintLevel.all);
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        return LoadScene(GameConfig.Instance.TableGameName, State.TableGame);
    }

    /// <summary>
    /// Also records VIPLobby as the lobby to return to, so later LoadLobby calls open the VIP lobby
    /// scene.
    /// </summary>
    public void LoadPassSceneToVIPLobby()
    {
        Debug.Log("** LoadPassSceneToVIPLobby() **", Debug.PrintLevel.all);

          _status = State.VIPLobby;
          LastLobbyStatus = State.VIPLobby;
          UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    public bool LoadVIPLobby()
    {
        Debug.Log("** LoadVIPLobby() **", Debug.PrintLevel.all);
        m_bIsNetworkMode = m_bIsRecordNetworkMode;
        return LoadScene(GameConfig.Instance.VIPLobbySceneName, State.VIPLobby);
    }

    /// <summary>
    /// Same once-only check as LoadMachineMenu but with the Default type, on which
    /// ReactWhenDownloadComplete takes no action.
    /// </summary>
    public void LoadDefaultAsset(string fileName)
    {
        if (!CheckIfItHasBeenLoaded(fileName))
        {
            LoadAssetBundle(fileName, AssetBundleLoader.AssetTypes.Default);
        }
    }

    /// <summary>
    /// Pairs a file name with its downloaded bundle; entries are added only for successful
    /// downloads and are never removed in this class.
    /// </summary>
    private class LoadedAssetRecord
    {
        public AssetBundle AssetBundle;
        public string FileName = string.Empty;
        public LoadedAssetRecord(string name, AssetBundle asserBundle)
        {
            FileName = name;
            AssetBundle = asserBundle;
        }
    }
    private List<LoadedAssetRecord> _hasLoadedAssets = new List<LoadedAssetRecord>();

    /// <summary>
    /// Linear search by exact file name that returns the first match, or null when the file has no
    /// successful download recorded.
    /// </summary>
    public AssetBundle GetLoadedAssetBundle(string fileName)
    {
        AssetBundle retAssetBundle = null;
        for (int ii = 0; ii < _hasLoadedAssets.Count; ++ii)
        {
            if (_hasLoadedAssets[ii].FileName == fileName)
            {
                retAssetBundle = _hasLoadedAssets[ii].AssetBundle;
                break;
            }
        }

        return retAssetBundle;
    }

    /// <summary>
    /// Every LoadScene-based transition ends here, so the bool they return is always true whatever
    /// later happens to the asynchronous load. The TacoCtrl sale refresh runs only when entering
    /// MainGame and a TacoCtrl instance exists.
    /// </summary>
    private bool LoadScene(string sceneName, State switchTo)
    {
        Debug.Log("LoadScene() " + sceneName + " - " + switchTo, Debug.PrintLevel.all);

        if (switchTo == State.MainGame && TacoCtrl.Instance != null)
        {
            TacoCtrl.Instance.RefreshTacoSale();
        }

        _status = switchTo;

        // asyn load scene work
        ResourceManager.Instance.LoadSceneAsync(sceneName);

        return true;
    }

    public void LoadDisconnectSceneByAdd()
    {
        // Loaded additively so the disconnect screen sits over the current scene instead of
        // replacing it; UnLoadDisconnectScene removes it by the same name.
        SceneManager.LoadSceneAsync("DisConnectScene", LoadSceneMode.Additive);
    }

    public void UnLoadDisconnectScene()
    {
        SceneManager.UnloadScene("DisConnectScene");
    }

    /// <summary>
    /// Gives the same answer as GetLoadedAssetBundle(fileName) != null, except when a recorded
    /// bundle is itself null.
    /// </summary>
    private bool CheckIfItHasBeenLoaded(string fileName)
    {
        bool retIfItHasBeenLoaded = false;
        for (int ii = 0; ii < _hasLoadedAssets.Count; ++ii)
        {
            if (_hasLoadedAssets[ii].FileName == fileName)
            {
                retIfItHasBeenLoaded = true;
                break;
            }
        }

        return retIfItHasBeenLoaded;
    }

    /// <summary>
    /// Each call builds its own loader; the handler is attached before LoadAssetBundle starts, so a
    /// completion reported during that call is still caught.
    /// </summary>
    private void LoadAssetBundle(string fileName, AssetBundleLoader.AssetTypes type)
    {
        Debug.Log("LoadAssetBundle(string fileName, AssetBundleLoader.AssetTypes type)", Debug.PrintLevel.all);
        AssetBundleLoader loader = CreateAssetBundleLoader("AssetBundleLoader");
        if (loader == null)
        {
            Debug.LogError("AssetBundleLoader is null");
            return;
        }

        loader.Type = type;
        loader.AssetBundleDownLoadCompleteEvent += HandleAssetBundleDownLoadCompleteEvent;
        loader.LoadAssetBundle(fileName);
    }

    private AssetBundleLoader CreateAssetBundleLoader(string prefabName)
    {
        // Resources.Load yields the prefab and Instantiate places a copy at the origin; the
        // as-cast gives null if the copy is not a GameObject.
        GameObject instance = UnityEngine.Object.Instantiate(Resources.Load(prefabName), Vector3.zero, Quaternion.identity) as GameObject;
        AssetBundleLoader loader = instance.GetComponent<AssetBundleLoader>();

        return loader;
    }

    /// <summary>
    /// Runs once per loader when its download ends. A success is recorded before the type-specific
    /// reaction and the public event, so listeners can already find the bundle through
    /// GetLoadedAssetBundle; the public event fires for failures too, so listeners see both
    /// outcomes.
    /// </summary>
    void HandleAssetBundleDownLoadCompleteEvent(object sender, EventArgs e)
    {
        AssetBundleLoader.DownloadCompleteArgs args = e as AssetBundleLoader.DownloadCompleteArgs;
        AssetBundleLoader loader = sender as AssetBundleLoader;
        if (args.IsDownloadSuccess)
        {
            Debug.Log("Download asset: " + args.FileName + " success", Debug.PrintLevel.all);
            LoadedAssetRecord newLoadedAsset = new LoadedAssetRecord(args.FileName, args.AssetBundle);
            _hasLoadedAssets.Add(newLoadedAsset);

            ReactWhenDownloadComplete(loader.Type, args.FileName, args.AssetBundle);
        }
        else
        {
            Debug.Log("Download asset: " + args.FileName + " failed", Debug.PrintLevel.all);
        }

        if (LoadAssetBundleCompleteEvent != null)
        {
            AssetBundleArgs msg = new AssetBundleArgs(loader.Type, args.FileName, args.AssetBundle);
            LoadAssetBundleCompleteEvent(this, msg);
        }

        // Each loader serves a single file, and once it has reported, its object gets a
        // DestoryItself component with a zero LifeTime.
        loader.gameObject.AddComponent<DestoryItself>().LifeTime = 0.0f;
    }
    /// <summary>
    /// Only Scene bundles trigger further work: the scene is loaded asynchronously by the asset's
    /// file name, which has to be a scene name SceneManager can find. Default and MachineMenu do
    /// nothing here.
    /// </summary>
    private void ReactWhenDownloadComplete(AssetBundleLoader.AssetTypes type, string assetName, AssetBundle assetBundle)
    {
        switch (type)
        {
            case AssetBundleLoader.AssetTypes.Default:
                break;
            case AssetBundleLoader.AssetTypes.Scene:
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(assetName);
                break;
            case AssetBundleLoader.AssetTypes.MachineMenu:
                break;
        }
    }

    /// <summary>
    /// Hands the login type last tried on NetworkConnt to NetworkForDisconnect.DoReconnt; no scene
    /// is loaded here directly.
    /// </summary>
    public void LoadLastScene()
    {
        NetworkForDisconnect.DoReconnt(NetworkConnt.Instance.LastTryLoginType);
    }

}

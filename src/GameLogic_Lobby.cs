using System.Collections;
using OceanTreasure;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySteer2D.Behaviors;
using ValriZo;

/// <summary>
/// The fish game's own flow. It starts in the fish game's entry scene (FishHunter_Init, the fish
/// lobby: the loading page shows there), reads the game's tables, takes the room the player's chosen
/// bet belongs to (GameLevel, by the bet buttons' order) and loads the table scene (FishHunter) from
/// the fish game's bundles. The table client (over the lobby's signed-in Ark client) is made before
/// that scene loads; when the scene is in it sits down at a table of that room; once the sea is
/// synced the loading page may close (SceneLoading.Restriction). GotoUnloadScene leaves the fish game for the casino's table-game lobby.
/// </summary>
public class GameLogic_Lobby : MonoBehaviour
{
    public enum scene
    {
        Lobby,
        InGame,
    }

    /// <summary>The rooms, one per bet button of the enter-game panel, lowest bet first.</summary>
    public enum GameLevel
    {
        standard,
        elite,
        master,
        epic,
    }

    public const string GameSceneName = "FishHunter";
    /// <summary>The fish game's entry in the table-game list (TableGameData).</summary>
    public const int FishGameID = 304;

    public static GameLogic_Lobby Instance;

    public scene currentScene = scene.Lobby;
    public GameLevel gameLevel = GameLevel.standard;
    /// <summary>True once what the table scene needs (the tables) is read; the scene waits for it.</summary>
    public bool isPreloaded;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        if (Instance != this)
            return;
        SceneManager.sceneLoaded -= OnSceneLoaded;
        Instance = null;
    }

    private void Start()
    {
        Global.Instance.Name = PlayerData.Instance.m_sNickName;
        gameLevel = GetChosenLevel();
        SourceManager.Instance.SetBaseDownloadUrl(GameConfig.Instance.GetFishHunterPatchUrl());
        // The table scene's components reach the client's systems from their Awake, so it is made first.
        GameClient client = new GameClient(NetworkConnt.Instance.ArkClient);
        Global.Instance.SetGameClient(client);
        client.OnJoinTableEvent += OnJoinTable;
        StartCoroutine(Preload());
        StartLoadFishScene();
    }

    private IEnumerator Preload()
    {
        yield return null;
        TableLoader.Instance.LoadTables();
        isPreloaded = true;
    }

    /// <summary>The room of the bet the player chose on the enter-game panel (the lowest when none is chosen).</summary>
    public GameLevel GetChosenLevel()
    {
        OceanKingData chosen = GameData.Instance.m_OceanKingData;
        if (chosen.iChooseBet == 0)
            return GameLevel.standard;
        foreach (GameInfo info in TableGameData.Instance.TableGameInfoList)
        {
            if (info.m_iGameID != FishGameID)
                continue;
            int index = 0;
            foreach (System.Collections.IDictionary button in info.m_BetUIInfoList)
            {
                if (System.Convert.ToInt32(button["bet_value"]) == chosen.iChooseBet)
                    return (GameLevel)Mathf.Min(index, (int)GameLevel.epic);
                index++;
            }
        }
        return GameLevel.standard;
    }

    /// <summary>Loads the table scene (its bundle first); the table is joined when it is in.</summary>
    public void StartLoadFishScene()
    {
        currentScene = scene.InGame;
        SourceManager.Instance.ChangeScene(GameSceneName);
    }

    private void OnSceneLoaded(Scene loaded, LoadSceneMode mode)
    {
        if (loaded.name != GameSceneName)
            return;
        StartCoroutine(WaitForSea());
        // The sign-in and revive systems talk to the lobby's server over the signed-in Ark client.
        SignMgr.Instance.SetArkClient(NetworkConnt.Instance.ArkClient);
        Global.Instance.GameClient().JoinTable(gameLevel.ToString());
    }

    private void OnJoinTable(bool joined)
    {
        if (!joined)
        {
            Debug.LogError("GameLogic_Lobby: no table to join");
            GotoUnloadScene();
        }
    }

    /// <summary>The loading page may close once the fish already swimming are synced.</summary>
    private IEnumerator WaitForSea()
    {
        while (FishMaintainer.Instance == null)
            yield return null;
        FishMaintainer.Instance.InitFishScripDone += OnSeaSynced;
    }

    private void OnSeaSynced()
    {
        FishMaintainer.Instance.InitFishScripDone -= OnSeaSynced;
        SceneLoading.instance.Restriction = true;
    }

    /// <summary>
    /// Back to the fish lobby (the transition scene is in): the table is left for the casino's
    /// table-game lobby, where the fish game is entered.
    /// </summary>
    public void GotoLobby()
    {
        GotoUnloadScene();
    }

    /// <summary>Leaves the fish game for the casino's table-game lobby.</summary>
    public void GotoUnloadScene()
    {
        currentScene = scene.Lobby;
        Global.Instance.GameClient().ExitGame(0);
        Destroy(Global.Instance.gameObject);
        // The fish game's sources (and the loading page's hooks on them) go with it.
        Destroy(SourceManager.Instance.gameObject);
        Destroy(gameObject);
        GameManager.Instance.LoadPassSceneToTableGameLobby();
    }
}

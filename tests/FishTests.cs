// F1, the fish-hunting game: from the lobby into a table on the server stand-in, a shot, a caught fish and its pay;
// then the steering the sea's fish swim by.
using System.Collections.Generic;
using System.Linq;
using OceanTreasure;
using UnitySteer2D.Behaviors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Hosting;
using ValriZo;
using Xunit;

[Collection("Engine")]
public class FishGameTests
{
    /// <summary>
    /// Enters the fish game as a player does: in the table-game lobby a tap on the fish game's icon opens its enter panel, a tap
    /// on an open room's bet asks the server for a seat (CLICK_TABLE_GAME) and the fish game loads; waits until the seat is
    /// taken and fish swim.
    /// </summary>
    internal static GameServer.Server EnterFishTable()
    {
        var server = GameFixture.Boot();
        // No lobby control opens the table-game lobby; it is loaded as the fish game's exit loads it.
        GameManager.Instance.LoadPassSceneToTableGameLobby();
        Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f), GameFixture.LastLines(10));
        Assert.True(UICamera.Click(TableGameMenu.Instance.m_Items[0].gameObject));
        BetBtnBoxCtrl room = null;
        Assert.True(Host.RunUntil(() => (room = Object.FindObjectsOfType<BetBtnBoxCtrl>().FirstOrDefault(b => !b.IsLocked)) != null, 10f), "no open room");
        Assert.True(UICamera.Click(room.gameObject));
        Assert.True(Host.RunUntil(() => GameClient.Instance != null && GameClient.Instance.getGameSystem().getMainPlayer() != null
            && FishMaintainer.Instance != null && FishMaintainer.Instance.FishList.Any(f => f.IsAttackable()), 60f),
            "no seat at a fish table with fish in the sea; last log: " + GameFixture.LastLines(10));
        Assert.Contains(("CLICK_TABLE_GAME", 0), GameFixture.Commands());
        // The seat plays at the bet of the room chosen.
        Assert.True(Host.RunUntil(() => GameClient.Instance.getGameSystem().getMainPlayer().bet_value == GameData.Instance.m_OceanKingData.iChooseBet, 5f));
        return server;
    }

    /// <summary>A press on the sea at a world position, as the event system hands it to the input field.</summary>
    static void Press(Vector3 world)
    {
        InputController.Instance.OnPointerDown(new PointerEventData(EventSystem.current) { position = Camera.main.WorldToScreenPoint(world), button = PointerButton.Left });
    }

    /// <summary>The held press follows the fish (a drag on the sea).</summary>
    static void Drag(Vector3 world)
    {
        InputController.Instance.OnDrag(new PointerEventData(EventSystem.current) { position = Camera.main.WorldToScreenPoint(world) });
    }

    [Fact]
    public void A_player_enters_the_fish_game_by_taps_sits_at_a_table_shoots_and_a_caught_fish_pays_its_odds()
    {
        var server = EnterFishTable();
        try
        {
            CatchAFish(server);
            Assert.True(GameClient.Instance.IsConnected, "the table's socket closed");
            Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("DisConnectScene").isLoaded, "the lost-connection message shows");
            Assert.Equal(GameLogic_Lobby.GameSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
        finally { LeaveToLobby(); }
    }

    /// <summary>The player leaves the table and the fish game and goes back to the lobby (the next boot starts there).</summary>
    static void LeaveToLobby()
    {
        if (GameLogic_Lobby.Instance != null) GameLogic_Lobby.Instance.GotoUnloadScene();
        GameManager.Instance.LoadPassSceneToLobby();
        Host.RunUntil(GameFixture.InLobby, 30f);
    }

    /// <summary>Fires at fish until one is caught and at least the given seconds of play have passed.</summary>
    static void CatchAFish(GameServer.Server server, float minSeconds = 0f)
    {
        float end = Time.unscaledTime + minSeconds;
        var game = GameClient.Instance.getGameSystem();
        var weapons = (WeaponSystem)GameClient.Instance.getSystem("weapon");
        var caught = new List<FishDieEventArgs>();
        weapons.FishDieEvent += e => { if (e.PlaySeat == game.getMainPlayerSeat()) caught.Add(e); };
        string arkId = PlayerData.Instance.m_sAutoID;
        double before = server.BalanceOf(arkId).Value;

        // Fire held on a fish until one dies (a hit fish dies with a chance of about 1/odds).
        Fish2D target = null;
        bool charged = false;
        // The table talks to the server over a real socket: frames keep a little real time so replies keep up with game time.
        var pace = Host.RealTimePerFrame;
        Host.RealTimePerFrame = System.TimeSpan.FromMilliseconds(2);
        Assert.True(Host.RunUntil(() =>
        {
            charged |= server.BalanceOf(arkId).Value != before;
            if (target == null || !target.IsAttackable())
            {
                target = FishMaintainer.Instance.FishList.FirstOrDefault(f => f.IsAttackable());
                if (target != null) Press(target.transform.position);
            }
            else Drag(target.transform.position);
            return caught.Count > 0 && Time.unscaledTime >= end;
        }, minSeconds + 120f), "no fish caught");
        Host.RealTimePerFrame = pace;
        InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });

        var fish = caught[0].DieFishDataList[0];
        Assert.True(fish.Odds > 0);
        Assert.Equal(fish.Odds * game.getMainPlayer().bet_value, fish.Wins);
        // The seat's balance follows the server's: each shot's bet off, each catch's win on.
        Assert.True(Host.RunUntil(() => game.getMainPlayer().coin == server.BalanceOf(arkId).Value, 10f), "client " + game.getMainPlayer().coin + " server " + server.BalanceOf(arkId).Value + " bet " + game.getMainPlayer().bet_value);
        Assert.True(charged, "no shot was charged");
    }

    [Fact]
    public void A_swimming_fish_keeps_to_its_heading()
    {
        EnterFishTable();
        try { SwimAlongTheHeading(); }
        finally { LeaveToLobby(); }
    }

    static void SwimAlongTheHeading()
    {
        var prefab = (GameObject)Resources.Load("Nemo", typeof(GameObject));
        var fish = ((GameObject)Object.Instantiate(prefab)).GetComponent<Fish2D>();
        var start = new Vector3(OceanKingGameData.conOceanWidth / 2, OceanKingGameData.conOceanHeight / 2, 0);

        fish.Init(Fish2D.enumFishType.enumType_Nemo, start, 90f);
        for (int i = 0; i < 30; i++) fish.vProcess(1f / 30f);

        // Heading 90 degrees lies along the ocean's x axis: the fish has swum along it, not sideways.
        Vector3 moved = fish.craft.vPosition - start;
        Assert.True(Mathf.Abs(moved.x) > 1f, "the fish did not swim: " + moved);
        Assert.True(Mathf.Abs(moved.y) < Mathf.Abs(moved.x) * 0.1f, "the fish drifted sideways: " + moved);
        Assert.Equal(Fish2D.enumFishState.enumFishMoving, fish.state);
    }
}

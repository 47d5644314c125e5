// The fish-hunting game: from the lobby into a table on the server stand-in, a shot, a caught fish and its pay, and
// the way out; the bets and fire, jackpots, another player at the table, skills, and the account systems (mail, backpack,
// lottery); then the steering the sea's fish swim by.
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
    /// Enters the fish game as a player does: the lobby's table-game button opens the table-game lobby, where a tap on the fish
    /// game's icon opens its enter panel, a tap on an open room's bet asks the server for a seat (CLICK_TABLE_GAME) and the
    /// fish game loads; waits until the seat is taken and fish swim.
    /// </summary>
    internal static GameServer.Server EnterFishTable(double? coins = null, System.Action seated = null)
    {
        var server = GameFixture.Boot();
        if (coins.HasValue) server.SetBalance(PlayerData.Instance.m_sAutoID, coins.Value);     // what the seat sits down with
        Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("TableGameButton").gameObject));
        Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f), GameFixture.LastLines(10));
        Assert.True(UICamera.Click(TableGameMenu.Instance.m_Items[0].gameObject));
        BetBtnBoxCtrl room = null;
        Assert.True(Host.RunUntil(() => (room = Object.FindObjectsOfType<BetBtnBoxCtrl>().FirstOrDefault(b => !b.IsLocked)) != null, 10f), "no open room");
        Assert.True(UICamera.Click(room.gameObject));
        // what happens as the table has given the seat (game/join_table), before the seat asks for the sea's fish
        if (seated != null) { Assert.True(Host.RunUntil(() => Global.Instance.GameClient()?.getGameSystem().GameInfo().id != null, 60f)); seated(); }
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
    public void A_player_enters_the_fish_game_by_taps_plays_at_a_table_for_minutes_and_a_caught_fish_pays_its_odds()
    {
        var server = EnterFishTable();
        try
        {
            // The table plays on for minutes: no lost connection, the socket kept alive.
            CatchAFish(server, 180f);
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

    /// <summary>
    /// Runs the steps with frames that keep a little real time, and the test's pace again after, failed or not: the table
    /// talks to the server over a real socket, whose replies so keep up with game time.
    /// </summary>
    static void AtTheSocketsPace(System.Action steps)
    {
        var pace = Host.RealTimePerFrame;
        Host.RealTimePerFrame = System.TimeSpan.FromMilliseconds(2);
        try { steps(); }
        finally { Host.RealTimePerFrame = pace; }
    }

    [Fact]
    public void The_exit_button_leaves_the_table_through_the_transition_scene_for_the_table_game_lobby()
    {
        EnterFishTable();
        try
        {
            GameObject.Find("ExitButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.True(Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Transition", 30f), "the transition scene was not loaded");
            Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f), "not back in the table-game lobby");
            Assert.Null(GameLogic_Lobby.Instance);
            Assert.Null(Global.Instance.GameClient());
            GameFixture.NoExceptionLogged();
        }
        finally
        {
            GameManager.Instance.LoadPassSceneToLobby();
            Host.RunUntil(GameFixture.InLobby, 30f);
        }
    }

    [Fact]
    public void A_fish_born_as_the_seat_is_taken_comes_to_it_once()
    {
        // The fish enters the sea after the table gave the seat and before the seat asked for the sea's fish (fish/f4); it came
        // in both the new fish's push and the sea's list: two fish of one id, one untracked, logged "already exit".
        int id = 0;
        EnterFishTable(seated: () => id = GameFixture.Server.ReleaseFish(PlayerData.Instance.m_sAutoID, (int)Fish2D.enumFishType.enumType_Nemo));
        try
        {
            Assert.NotEqual(0, id);
            Assert.True(Host.RunUntil(() => FishMaintainer.Instance.GetFishBySID(id) != null, 5f), "the fish did not come");
            Host.Run(1f);
            Assert.Single(Object.FindObjectsOfType<Fish2D>(), f => f.sid == id);
            lock (GameFixture.Log) Assert.DoesNotContain(GameFixture.Log, l => l.Value.Contains("already exit"));
            // (caught, so the sea keeps no released fish for the next test's hits)
            CatchReleased(GameFixture.Server, (int)Fish2D.enumFishType.enumType_Nemo, id: id);
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void The_back_key_at_the_table_throws_nothing_and_the_seat_stays()
    {
        EnterFishTable();
        try
        {
            Host.KeysHeld.Add(KeyCode.Escape); try { Host.Step(2); } finally { Host.KeysHeld.Clear(); }
            Host.Run(1f);
            Assert.Equal(GameLogic_Lobby.GameSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void Leaving_the_table_while_a_caught_giant_nemos_win_counts_up_logs_no_exception()
    {
        var server = EnterFishTable();
        try
        {
            // A caught double fish's win counts up where it is pulled back to (a fish hit with it that dies first shows its
            // own win instead: a giant nemo comes again); the exit is tapped while it counts.
            System.Func<bool> counting = () => Object.FindObjectsOfType<JumpMoney>().Any(j => j.gameObject.activeInHierarchy);
            for (int i = 0; i < 5 && !counting(); i++)
            {
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_GiantNemo);
                AtTheSocketsPace(() => Host.RunUntil(counting, 5f));
            }
            Assert.True(counting(), "no win counting up");
            Tap(GameObject.Find("ExitButton").transform);
            AtTheSocketsPace(() => Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f), "not back in the table-game lobby"));
            Host.Run(3f);   // the count's tween, running on with no target, ends meanwhile
            GameFixture.NoExceptionLogged();
        }
        finally
        {
            GameManager.Instance.LoadPassSceneToLobby();
            Host.RunUntil(GameFixture.InLobby, 30f);
        }
    }

    [Fact]
    public void Leaving_the_table_as_a_catchs_award_is_about_to_show_logs_no_exception()
    {
        // A table left once: the transition scene's bundle is then in, so the next exit takes the table away two frames on.
        EnterFishTable();
        Tap(GameObject.Find("ExitButton").transform);
        AtTheSocketsPace(() => Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f), "not back in the table-game lobby"));
        var server = EnterFishTable();
        try
        {
            // The exit is tapped right after the frame in which the fish dies: its award shows the next frame, and its effect
            // comes after the table has gone.
            bool shown = false;
            ShowAwardsManager.Instance.ShowNormalEvent += (win, pos, isOther, isFeatureKill, flyUp, stay) => shown = true;
            CatchReleasedNemoFirst(server);
            Assert.False(shown, "the award showed before the exit");
            Tap(GameObject.Find("ExitButton").transform);
            AtTheSocketsPace(() => Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f), "not back in the table-game lobby"));
            Assert.True(shown, "no award shown");
            GameFixture.NoExceptionLogged();
        }
        finally
        {
            GameManager.Instance.LoadPassSceneToLobby();
            Host.RunUntil(GameFixture.InLobby, 30f);
        }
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
        AtTheSocketsPace(() => Assert.True(Host.RunUntil(() =>
        {
            charged |= server.BalanceOf(arkId).Value != before;
            if (target == null || !target.IsAttackable())
            {
                target = FishMaintainer.Instance.FishList.FirstOrDefault(f => f.IsAttackable());
                if (target != null) Press(target.transform.position);
            }
            else Drag(target.transform.position);
            return caught.Count > 0 && Time.unscaledTime >= end;
        }, minSeconds + 120f), "no fish caught"));
        InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });

        var fish = caught[0].DieFishDataList[0];
        Assert.True(fish.Odds > 0);
        Assert.Equal(fish.Odds * game.getMainPlayer().bet_value, fish.Wins);
        // The seat's balance follows the server's: each shot's bet off, each catch's win on.
        AssertCoinsInStep(server);
        Assert.True(charged, "no shot was charged");
    }

    // ------------------------------------------------------------------ weapons

    /// <summary>A tap on a button of the player's own seat panel.</summary>
    static void TapSeat(string name)
    {
        var seat = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat());
        Tap(seat.transform.Find(name));
    }

    /// <summary>A tap on a button of the game's screen.</summary>
    static void Tap(Transform button)
    {
        button.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
    }

    [Fact]
    public void The_bet_buttons_and_a_bet_upgrade_for_gems_run_against_the_server()
    {
        var server = EnterFishTable();
        try
        {
            var me = GameClient.Instance.getGameSystem().getMainPlayer();
            // The seat's bet buttons step through its bet list (the server answers the bet, and keeps it).
            TapSeat("AddBet");
            Assert.True(Host.RunUntil(() => me.bet_value == 20, 5f));
            TapSeat("MinusBet");
            Assert.True(Host.RunUntil(() => me.bet_value == 10, 5f), "bet " + me.bet_value + " locked " + PlayerUIManager.Instance.GetPlayerUICtrl(me.seat).IsLockChangeBet + " type " + GameClient.Instance.getGameSystem().GameInfo().BetType + " skills " + string.Join(",", GameClient.Instance.getSkillSystem().m_SkillRoot.GetComponentsInChildren<SkillModel>().Select(m => m.name)));

            // The seat's bet upgrade button: the next level costs the gems the bet level table asks and pays its gold, and its bet
            // is the new top the bet-up button reaches.
            int level = GameClient.Instance.getGameSystem().GameInfo().BetList.Count, gems = me.gem;
            TapSeat("BetUpgrade");
            Assert.True(Host.RunUntil(() => me.gem != gems, 5f), "no upgrade");
            Assert.Equal(gems - EntityLibrary.TableManager.GetBetLevel((uint)level).RequireGem, me.gem);
            Assert.Equal(me.gem, PlayerUIManager.Instance.GetPlayerUICtrl(me.seat).GetUiGem());
            for (int i = 0; i < level; i++)
            {
                TapSeat("AddBet");
                Host.Run(0.5f);
            }
            Assert.Equal(EntityLibrary.TableManager.GetBetLevel((uint)level).WeaponBet, me.bet_value);
            AssertCoinsInStep(server);
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_gun_picked_in_the_weapon_window_of_ones_cannon_stays_in_the_cannon_and_fires()
    {
        EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                var me = GameClient.Instance.getGameSystem().getMainPlayer();
                var cannon = MainGameHandler.Instance.GetUserInfoHandler(me.seat).m_WeaponUIManager;
                // A tap on one's cannon asks for the seat's guns; the server's list opens the window on the gun in hand.
                Tap(cannon.transform.Find("CannonButton"));
                ChangeWeaponWindowHandler window = null;
                Assert.True(Host.RunUntil(() => (window = Object.FindObjectsOfType<ChangeWeaponWindowHandler>()
                    .FirstOrDefault(w => w.m_WeaponViewList.Length == 6 && w.m_WeaponViewList.All(v => v != null))) != null, 10f), "no weapon window");
                var middle = window.m_WeaponViewList.First(v => v.m_PosName == "M");
                Assert.Equal(me.weapon, middle.m_GunID);
                // Left brings the next gun to the middle; OK puts it in the cannon.
                var next = window.m_WeaponViewList.First(v => v.m_PosName == "R1").m_GunID;
                Tap(window.transform.Find("m_LeftBtn"));
                var ok = window.transform.Find("m_OKBtn").GetComponent<UnityEngine.UI.Button>();
                Assert.True(Host.RunUntil(() => ok.interactable && window.m_WeaponViewList.Any(v => v.m_PosName == "M" && v.m_GunID == next), 5f), "the row did not move");
                bool answered = false;
                GameClient.Instance.getPlayerSystem().OnUpdateBetAction += b => answered = true;
                Tap(ok.transform);
                Assert.True(Host.RunUntil(() => answered, 5f), "no answer to the pick");
                Assert.False(window.gameObject.activeSelf);
                // The server's answer keeps the pick: the cannon holds it and the next shot's bullet is its own.
                Assert.Equal(next, me.weapon);
                Assert.True(cannon.GetGunObject(next).activeSelf);
                string bullet = EntityLibrary.TableManager.GetGunTemplate((uint)next).BulletPrefabName;
                Press(FishMaintainer.Instance.FishList.First(f => f.IsAttackable()).transform.position);
                Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<BulletNormal>().Any(b => b.name.StartsWith(bullet)), 5f), "no " + bullet);
                InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
            });
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void The_weapon_window_is_closed_at_the_seat_and_each_tap_on_ones_cannon_opens_it_with_one_row_of_guns()
    {
        EnterFishTable();
        try
        {
            Assert.Empty(Object.FindObjectsOfType<ChangeWeaponWindowHandler>());
            var cannon = MainGameHandler.Instance.GetUserInfoHandler(GameClient.Instance.getGameSystem().getMainPlayerSeat()).m_WeaponUIManager;
            for (int open = 0; open < 2; open++)
            {
                Tap(cannon.transform.Find("CannonButton"));
                ChangeWeaponWindowHandler window = null;
                Assert.True(Host.RunUntil(() => (window = Object.FindObjectOfType<ChangeWeaponWindowHandler>()) != null
                    && window.m_WeaponViewList.All(v => v != null), 10f), "no weapon window");
                Assert.Equal(6, Object.FindObjectsOfType<WeaponSelect>().Length);
                Tap(window.transform.Find("m_OKBtn"));
                Assert.False(window.gameObject.activeSelf);
            }
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void Fire_at_a_bet_above_the_seats_coins_is_held_and_the_message_window_says_so()
    {
        var server = EnterFishTable(5);
        try
        {
            var me = GameClient.Instance.getGameSystem().getMainPlayer();
            Assert.True(me.coin < me.bet_value);
            var window = PopWindow_Global.Instance.MSGPanel;
            Press(FishMaintainer.Instance.FishList.First(f => f.IsAttackable()).transform.position);
            Assert.True(Host.RunUntil(() => window.gameObject.activeSelf, 5f), "no message");
            Host.Run(1f);
            InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
            Assert.False(string.IsNullOrEmpty(window.MSGText.text), "the message is blank");
            Assert.Equal(5, server.BalanceOf(PlayerData.Instance.m_sAutoID).Value);
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_caught_fish_shows_its_win_at_the_fish_and_the_seats_label_takes_it_then()
    {
        var server = EnterFishTable();
        try
        {
            var game = GameClient.Instance.getGameSystem();
            var caught = new List<DieFishData>();
            ((WeaponSystem)GameClient.Instance.getSystem("weapon")).FishDieEvent += e => { if (e.PlaySeat == game.getMainPlayerSeat()) caught.AddRange(e.DieFishDataList); };
            CatchReleasedNemoFirst(server);
            var label = PlayerUIManager.Instance.GetPlayerUICtrl(game.getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
            AtTheSocketsPace(() =>
            {
                // The win shows where the fish died, and the seat's label reads the server's balance with it (well before the
                // minute after which the client would take it anyway).
                Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<AwardMoneyText>().Any(a => caught.Any(f =>
                    a.GetComponent<UnityEngine.UI.Text>().text == f.Wins.ToString("##,###") && a.transform.position == f.Pos)), 5f), "no award at the fish");
                AssertTheLabelReadsTheServer(server, label, 10f);
            });
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_caught_dragons_declared_board_hides_in_its_time_and_the_seats_label_takes_the_win()
    {
        var server = EnterFishTable();
        try
        {
            var label = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
            AtTheSocketsPace(() =>
            {
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_FireDragon);
                PlayerDeclaredBoard board = null;
                Assert.True(Host.RunUntil(() => (board = Object.FindObjectOfType<PlayerDeclaredBoard>()) != null, 10f), "no declared board");
                // The board counts the win up, stays its time and hides; the seat's label then reads the server's balance.
                Assert.True(Host.RunUntil(() => !board.gameObject.activeInHierarchy, 15f), "the board did not hide");
                AssertTheLabelReadsTheServer(server, label, 5f);
                // The win is settled once: a shot a minute on (when held credits expire) finds it no longer held.
                Host.Run(61f);
                Press(FishMaintainer.Instance.FishList.First(f => f.IsAttackable()).transform.position);
                Host.Step(3);
                InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
                Host.Run(2f);
                lock (GameFixture.Log) Assert.DoesNotContain(GameFixture.Log, l => l.Value.StartsWith("Data stayed in list"));
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    // ------------------------------------------------------------------ jackpots

    /// <summary>The seat's bet goes up to the jackpot's gate (100) and its next hit wins the jackpot; gives the win once its board shows.</summary>
    static int WinJackpot(GameServer.Server server)
    {
        var me = GameClient.Instance.getGameSystem().getMainPlayer();
        for (int i = 0; i < 6 && me.bet_value < 100; i++)
        {
            TapSeat("AddBet");
            Host.Run(0.5f);
        }
        Assert.Equal(100, me.bet_value);
        int won = 0;
        GameClient.Instance.getJackpotSystem().Event_WinJackpot += (seat, win, jp, info) => won = win;
        Assert.True(server.WinFishJackpotNext(PlayerData.Instance.m_sAutoID));
        // (A released fish is hit for sure, whatever the sea holds.)
        CatchReleased(server, (int)Fish2D.enumFishType.enumType_Nemo);
        Assert.True(Host.RunUntil(() => won > 0, 10f), "no jackpot");
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<JackpotWinner>() != null, 10f), "no jackpot board");
        return won;
    }

    [Fact]
    public void A_jackpot_won_at_the_table_shows_in_its_history_the_marquee_and_among_the_enter_panels_winners()
    {
        var server = EnterFishTable();
        try
        {
            var me = GameClient.Instance.getGameSystem().getMainPlayer();
            // One's own win shows its board; the panel's button opens the winners' list, this player first.
            int won = WinJackpot(server);
            GameObject.Find("JackpotButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
            var first = GameObject.Find("Jackpot").transform.Find("Open/First").gameObject;
            Assert.True(Host.RunUntil(() => first.activeSelf, 5f));
            Assert.Equal(me.name, first.transform.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(won.ToString("N0"), first.transform.Find("m_AwardText").GetComponent<UnityEngine.UI.Text>().text);
            // The marquee's board tells the win.
            var marquee = new MarqueeSystem();
            marquee.SetArkClient(NetworkConnt.Instance.ArkClient);
            System.Collections.Queue lines = null;
            marquee.SetEvent(q => lines = q, null, null);
            marquee.get_board_marq();
            Assert.True(Host.RunUntil(() => lines != null, 5f));
            Assert.Contains(me.name + " won " + won.ToString("N0"), lines.Cast<string>());

            // Back in the table-game lobby the fish game's enter panel lists the winner (GET_TS_JP_WINNER).
            GameLogic_Lobby.Instance.GotoUnloadScene();
            Assert.True(Host.RunUntil(() => TableGameMenu.Instance != null && TableGameMenu.Instance.m_Items.Count > 0, 30f));
            Assert.True(UICamera.Click(TableGameMenu.Instance.m_Items[0].gameObject));
            Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<JPWinnerBoxCtrl>().Length > 0, 10f), "no winners on the enter panel");
            Assert.Contains(("GET_TS_JP_WINNER", 0), GameFixture.Commands());
        }
        finally
        {
            GameManager.Instance.LoadPassSceneToLobby();
            Host.RunUntil(GameFixture.InLobby, 30f);
        }
    }

    [Fact]
    public void A_jackpots_board_pays_the_win_to_the_seat_when_Get_is_tapped()
    {
        var server = EnterFishTable();
        try
        {
            WinJackpot(server);
            var board = Object.FindObjectOfType<JackpotWinner>();
            var get = board.transform.Find("Get").GetComponent<UnityEngine.UI.Button>();
            // Get is offered once the count-up has reached half the win.
            Assert.True(Host.RunUntil(() => get.interactable, 20f), "Get was not offered");
            get.OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.True(Host.RunUntil(() => !board.gameObject.activeInHierarchy, 20f), "the board did not close");
            // The win reaches the seat's label as its coins reach the seat, not at the minute's expiry.
            var label = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
            AssertTheLabelReadsTheServer(server, label, 3f);
            AssertCoinsInStep(server);
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    // ------------------------------------------------------------------ another player at the table

    /// <summary>A second player at the fish table, played by the test over the table's socket as another device would.</summary>
    sealed class OtherSeat : System.IDisposable
    {
        readonly System.Net.Sockets.TcpClient m_Tcp;
        readonly System.Net.Sockets.NetworkStream m_Stream;
        long m_Sn;
        public readonly OtherPlayer Player;
        public readonly int Seat;

        public OtherSeat(GameServer.Server server, string device, string table)
        {
            Player = OtherPlayer.Login(server, device);
            m_Tcp = new System.Net.Sockets.TcpClient("127.0.0.1", server.SocketPort);
            m_Stream = m_Tcp.GetStream();
            Send(null, "auth", new System.Text.Json.Nodes.JsonObject { ["ark_id"] = Player.Id, ["ark_token"] = Player.Token });
            Seat = (int)Send("table", "join", new System.Text.Json.Nodes.JsonObject { ["id"] = table })["seat"];
        }

        /// <summary>Sends a command (plain JSON, framed by its length) and reads until its answer, past the table's pushes.</summary>
        public System.Text.Json.Nodes.JsonObject Send(string sys, string cmd, System.Text.Json.Nodes.JsonObject data)
        {
            long sn = ++m_Sn;
            var message = new System.Text.Json.Nodes.JsonObject { ["cmd"] = cmd, ["sn"] = sn, ["data"] = data };
            if (sys != null) message["sys"] = sys;
            byte[] body = System.Text.Encoding.UTF8.GetBytes(message.ToJsonString());
            m_Stream.Write(new[] { (byte)(body.Length >> 24), (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length });
            m_Stream.Write(body);
            while (true)
            {
                var header = Read(4);
                var reply = System.Text.Json.Nodes.JsonNode.Parse(Read((header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3])).AsObject();
                if ((string)reply["ret"] == cmd && (long?)reply["sn"] == sn) return reply["data"].AsObject();
            }
        }

        byte[] Read(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count; ) read += m_Stream.Read(buffer, read, count - read);
            return buffer;
        }

        public void Dispose() { m_Tcp.Close(); }
    }

    [Fact]
    public void Another_player_at_the_table_its_profile_card_its_coins_told_by_reflash_and_the_daily_rank()
    {
        var server = EnterFishTable();
        try
        {
            using (var other = new OtherSeat(server, "fish-other-" + PlayerData.Instance.m_sAutoID, GameClient.Instance.getGameSystem().GameInfo().id))
            {
                var panel = PlayerUIManager.Instance.GetPlayerUICtrl(other.Seat);
                Assert.True(Host.RunUntil(() => GameClient.Instance.getGameSystem().getPlayer(other.Seat) != null, 10f), "the other player did not sit down");

                // A tap on the other seat's picture opens its player's card.
                panel.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                var card = panel.transform.Find("m_ProfileBoard");
                Assert.True(card.gameObject.activeSelf, "no profile card from the seat");
                string name = GameClient.Instance.getGameSystem().getPlayer(other.Seat).name;
                Assert.Equal(name, card.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text);

                // Coins the other player gets away from the table reach this table when it asks for a reflash.
                server.SetBalance(other.Player.Id, 777777);
                other.Send("player", "reflash", new System.Text.Json.Nodes.JsonObject());
                Assert.True(Host.RunUntil(() => panel.GetUiMoney() == 777777, 10f), "the other seat shows " + panel.GetUiMoney());

                // The other player catches a big fish (odds 250, at its bet of 100): today's rank (the board's button) lists it
                // among the first; its row opens its card.
                other.Send("player", "update_bet", new System.Text.Json.Nodes.JsonObject { ["value"] = 3 });
                server.ReleaseFish(other.Player.Id, (int)Fish2D.enumFishType.enumType_KingSpiderCrab);
                other.Send("weapon", "w1", new System.Text.Json.Nodes.JsonObject { ["1"] = "x_1", ["4"] = 0, ["5"] = 0 });
                other.Send("weapon", "w2", new System.Text.Json.Nodes.JsonObject { ["1"] = "x_1", ["7"] = new System.Text.Json.Nodes.JsonArray() });
                GameObject.Find("RankButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                var rank = GameObject.Find("DailyRank");
                Transform row = null;
                Assert.True(Host.RunUntil(() => (rank = rank ?? GameObject.Find("DailyRank")) != null
                    && (row = new[] { "Top0", "Top1", "Top2" }.Select(t => rank.transform.Find(t)).FirstOrDefault(t => t.Find("m_NameTxt").GetComponent<UnityEngine.UI.Text>().text == name)) != null, 10f),
                    "the daily rank does not list the other player");
                var left = rank.transform.Find("m_RemainTimeTxt").GetComponent<UnityEngine.UI.Text>();
                Assert.True(Host.RunUntil(() => left.text != string.Empty, 3f), "no time left shown");     // the day's session (info)
                // Yesterday's tab (last) lists no one yet.
                rank.transform.Find("m_LastButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                Assert.True(Host.RunUntil(() => rank.transform.Find("m_LastImage").gameObject.activeSelf
                    && rank.transform.Find("Top0/m_NameTxt").GetComponent<UnityEngine.UI.Text>().text == string.Empty, 5f), "yesterday's tab");
                rank.transform.Find("m_NowButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                var info = GameObject.Find("Cards").transform.Find("PlayerInfo");
                row.Find("m_PhotoImg").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                Assert.True(Host.RunUntil(() => info.gameObject.activeSelf && info.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text == name, 10f), "no profile card from the rank");
            }
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_new_day_settles_the_daily_rank_and_its_prize_board_pays_yesterdays_first()
    {
        var server = EnterFishTable();
        // The server's clock a number of days on (at this second of the hour).
        int DaysOn(int days) => days * 86400 + (int)(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 3600);
        JSON settled = null;
        System.Action<JSON> listen = reply => settled = reply;
        GameClient.Instance.getDailyRankSystem().onSettleEvent += listen;
        try
        {
            GameObject.Find("RankButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
            GameObject rank = null;
            Assert.True(Host.RunUntil(() => (rank = GameObject.Find("DailyRank")) != null, 10f), "the daily rank did not open");
            var board = rank.transform.Find("m_DailyRankWinAward");
            // A day of its own: the player's catch is its only one.
            server.SetClockInHour(DaysOn(1));
            CatchReleased(server, (int)Fish2D.enumFishType.enumType_KingSpiderCrab);
            Host.Run(1f);
            // The next day the table settles it: the prize board shows the prize the server settled, its button takes it.
            settled = null;
            server.SetClockInHour(DaysOn(2));
            var coin = board.Find("m_WinCoinTxt").GetComponent<UnityEngine.UI.Text>();
            Assert.True(Host.RunUntil(() => board.gameObject.activeInHierarchy && settled != null, 10f), "no prize board");
            var prize = settled.ToJSON("data").ToArray<JSON>("promo_info_list")[0].ToJSON("data").ToJSON("reward");
            Assert.Equal(prize.ToInt("coin").ToString("N0"), coin.text);
            Assert.Contains(("GET_TIGER_SHARK_RANK_REWARD", 0), GameFixture.Commands());
            board.Find("m_OkBtn").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.False(board.gameObject.activeSelf);
            // The prize reaches the seat's label as its coins reach the seat, not at the minute's expiry.
            AssertTheLabelReadsTheServer(server, PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>(), 3f);
            AssertCoinsInStep(server);
        }
        finally
        {
            GameClient.Instance.getDailyRankSystem().onSettleEvent -= listen;
            server.SetClockInHour(-1);
            LeaveToLobby();
        }
    }

    [Fact]
    public void The_daily_rank_opens_on_a_day_with_one_ranked_player_and_shows_its_place()
    {
        var server = EnterFishTable();
        try
        {
            // A day of its own (the server's clock days on): the player's catch is its only one.
            server.SetClockInHour(5 * 86400 + (int)(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 3600));
            CatchReleased(server, (int)Fish2D.enumFishType.enumType_Nemo);
            GameObject.Find("RankButton").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
            GameObject rank = null;
            Assert.True(Host.RunUntil(() => (rank = GameObject.Find("DailyRank")) != null
                && rank.transform.Find("m_MyRankObj/m_RankTxt").GetComponent<UnityEngine.UI.Text>().text == "1", 10f), "no place of one's own");
            Assert.Equal(GameClient.Instance.getGameSystem().getMainPlayer().name, rank.transform.Find("Top0/m_NameTxt").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(string.Empty, rank.transform.Find("Top1/m_NameTxt").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            server.SetClockInHour(-1);
            LeaveToLobby();
        }
    }

    [Fact]
    public void The_daily_ranks_close_button_closes_it()
    {
        EnterFishTable();
        try
        {
            Tap(GameObject.Find("RankButton").transform);
            GameObject rank = null;
            Assert.True(Host.RunUntil(() => (rank = GameObject.Find("DailyRank")) != null, 10f), "the daily rank did not open");
            Tap(rank.transform.Find("CloseButton"));
            Assert.False(rank.activeSelf, "the daily rank stays open");
        }
        finally { LeaveToLobby(); }
    }

    // ------------------------------------------------------------------ skills

    /// <summary>The skill the seat runs now, by its object's name (SkillSystem.GetObjectName), or null.</summary>
    static SkillModel RunningSkill(string skill)
    {
        string name = SkillSystem.GetObjectName(skill, GameClient.Instance.getGameSystem().getMainPlayerSeat());
        return GameClient.Instance.getSkillSystem().m_SkillRoot.GetComponentsInChildren<SkillModel>().FirstOrDefault(m => m.name == name);
    }

    /// <summary>The seat's coins come to the server's once what is pending settles (a skill's last answer, or the client's own
    /// 60-second expiry of a charge it holds).</summary>
    static void AssertCoinsInStep(GameServer.Server server)
    {
        var me = GameClient.Instance.getGameSystem().getMainPlayer();
        string arkId = PlayerData.Instance.m_sAutoID;
        // (A skill crab of the sea caught on the way has its weapon fired by a tap, and its skill runs out first.)
        Assert.True(Host.RunUntil(() =>
        {
            TapSpecialShoot();
            return me.coin == server.BalanceOf(arkId).Value && new[] { "Drill", "Electric", "Bomb" }.All(k => RunningSkill(k) == null);
        }, 90f), "client " + me.coin + " server " + server.BalanceOf(arkId).Value);
    }

    /// <summary>
    /// The seat's label reads the server's balance within the time given, once no declared board is shown (a skill or dragon
    /// caught on the way hands its win to the seat as its board hides).
    /// </summary>
    static void AssertTheLabelReadsTheServer(GameServer.Server server, UnityEngine.UI.Text label, float seconds)
    {
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<PlayerDeclaredBoard>() == null, 40f), "a declared board stays");
        Assert.True(Host.RunUntil(() => label.text == server.BalanceOf(PlayerData.Instance.m_sAutoID).Value.ToString("##,###"), seconds),
            "label " + label.text + " server " + server.BalanceOf(PlayerData.Instance.m_sAutoID));
    }

    /// <summary>A skill weapon that waits for the player (the drill, the electric gun) is fired by a tap on its shoot button.</summary>
    static void TapSpecialShoot()
    {
        TapSeat("SpecialWeaponShoot");
    }

    /// <summary>
    /// The running skill's declared board counts the skill's win up and hides in its time (the player firing a skill weapon that
    /// waits for a tap), and the seat's label then reads the server's balance: the board gave it the win as it hid, well before
    /// the minute after which the client would take a held win anyway.
    /// </summary>
    static void AssertTheBoardCountsAndPays(GameServer.Server server)
    {
        PlayerDeclaredBoard board = null;
        Assert.True(Host.RunUntil(() => (board = Object.FindObjectOfType<PlayerDeclaredBoard>()) != null, 5f), "no declared board");
        var money = board.transform.Find("Board/Money").GetComponent<UnityEngine.UI.Text>();
        string counted = "";
        Assert.True(Host.RunUntil(() =>
        {
            TapSpecialShoot();
            if (money.text != "") counted = money.text;
            return !board.gameObject.activeInHierarchy;
        }, 40f), "the board stays; its money reads '" + money.text + "'");
        Assert.NotEqual("", counted);
        var label = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
        AssertTheLabelReadsTheServer(server, label, 5f);
    }

    /// <summary>A special fish (a test's released fish, or the one given, released already) enters the sea; the player fires at it until it is caught.</summary>
    static int CatchReleased(GameServer.Server server, int type, int feature = 0, int id = 0)
    {
        if (id == 0) id = server.ReleaseFish(PlayerData.Instance.m_sAutoID, type, feature);
        Fish2D fish = null;
        AtTheSocketsPace(() => Assert.True(Host.RunUntil(() => (fish = FishMaintainer.Instance.GetFishBySID(id)) != null && fish.IsAttackable(), 10f), "the released fish did not come"));
        // (A skill crab of the sea caught meanwhile takes the cannon until its weapon is fired and done.)
        // Fire is held on the fish (the released fish dies at the next bullet's hit), let go and taken again each second (a tap
        // fires a skill weapon that waits for one). (The sea's fish swim on the wall clock, far slower than these frames: a fish
        // off the screen's corner, where bullets don't reach, may stay there a game minute.)
        int frames = 0;
        Assert.True(Host.RunUntil(() =>
        {
            if (!fish.IsAttackable()) return true;
            if (frames++ % 30 == 0)
            {
                TapSpecialShoot();
                InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
                Press(fish.transform.position);
            }
            else Drag(fish.transform.position);
            return false;
        }, 90f), "the released fish " + type + "/" + feature + " was not caught");
        InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
        return id;
    }

    /// <summary>
    /// A released nemo is caught as the first fish of its shot's catch: the award is the first dead fish's kind's, so a fish the
    /// same shot caught and listed first (a double or treasure fish) shows its own, none at the nemo; a nemo comes again then.
    /// </summary>
    static void CatchReleasedNemoFirst(GameServer.Server server)
    {
        int first = 0, id = -1;
        var weapons = (WeaponSystem)GameClient.Instance.getSystem("weapon");
        System.Action<FishDieEventArgs> die = e => first = e.DieFishDataList[0].Sid;
        weapons.FishDieEvent += die;
        for (int i = 0; i < 5 && first != id; i++) id = CatchReleased(server, (int)Fish2D.enumFishType.enumType_Nemo);
        weapons.FishDieEvent -= die;
        Assert.Equal(id, first);
    }

    [Fact]
    public void The_skill_bars_lock_freeze_summon_and_laser_are_used_by_taps_and_charged_by_the_server()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                var seat = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat());
                int gems = seat.GetUiGem(), spent = 0;
                // Lock and freeze use one of the items the player starts with; summon and laser, with none left, cost the gems
                // their icons show.
                foreach (var skill in new[] { "Lock", "Freeze", "Summon", "Laser" })
                {
                    Host.Run(1f);     // taps apart, as a player's are
                    // (a drill or laser crab the lock's shots caught holds the skill bar until its weapon is done)
                    Assert.True(Host.RunUntil(() => RunningSkill("Drill") == null && RunningSkill("Electric") == null, 90f), "a caught crab's skill did not end");
                    var icon = GameObject.Find("Skill" + skill);
                    var item = icon.GetComponent<SkillIcon>();
                    var count = icon.transform.Find("Count").GetComponent<UnityEngine.UI.Text>();
                    string had = count.text;
                    bool paid = item.IsCostDiamond;
                    Assert.Equal(skill == "Summon" || skill == "Laser", paid);
                    if (paid) spent += item.ItemCost;
                    icon.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                    Assert.True(Host.RunUntil(() => RunningSkill(skill) != null, 5f), skill + " did not start");
                    if (!paid) Assert.Equal((int.Parse(had) - 1).ToString(), count.text);
                    if (skill != "Summon") continue;
                    // The summon's clip brings the boss of the server's answer (as the client logged it) and ends the skill.
                    const string mark = "[Skill][Boardcast : OnSummonReceive]Callback = ";
                    System.Text.Json.Nodes.JsonNode boss;
                    lock (GameFixture.Log) boss = System.Text.Json.Nodes.JsonNode.Parse(GameFixture.Log.Last(l => l.Value.StartsWith(mark)).Value.Substring(mark.Length))["fish_info"][0];
                    Fish2D fish = null;
                    Assert.True(Host.RunUntil(() => (fish = FishMaintainer.Instance.GetFishBySID((int)boss["fish_id"])) != null && RunningSkill(skill) == null, 5f),
                        "the summoned boss " + boss["fish_id"] + " did not come or the summon did not end");
                    Assert.Equal((int)boss["fish_type"][0], (int)fish.type);
                    GameFixture.NoExceptionLogged();
                }
                Assert.Equal(gems - spent, seat.GetUiGem());
                // The laser's hits (two bets each) and the locked shots are charged by the server; the seat's coins follow (the charges
                // the client holds for the laser's hits settle at a shot after their minute).
                Host.Run(75f);
                Press(FishMaintainer.Instance.FishList.First(f => f.IsAttackable()).transform.position);
                Host.Step(3);
                InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
                AssertCoinsInStep(server);
            });
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_caught_drill_bomb_or_laser_crab_runs_its_skill_and_pays_with_its_last_answer()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                // Fish2D.enumFishType 23 drill crab, 21 bomb crab, 22 laser crab (the electric gun).
                foreach (var (type, skill) in new[] {
                    ((int)Fish2D.enumFishType.enumType_DrillCrab, "Drill"), ((int)Fish2D.enumFishType.enumType_BombCrab, "Bomb"),
                    ((int)Fish2D.enumFishType.enumType_LaserCrab, "Electric") })
                {
                    CatchReleased(server, type);
                    Assert.True(Host.RunUntil(() => RunningSkill(skill) != null, 10f), skill + " did not start");
                    // The drill and the electric gun fire at a tap on the seat's shoot button.
                    AssertTheBoardCountsAndPays(server);
                    Assert.True(Host.RunUntil(() => { TapSpecialShoot(); return RunningSkill(skill) == null; }, 20f), skill + " did not end");
                    AssertCoinsInStep(server);
                }
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_drill_whose_area_catches_a_laser_crab_starts_no_electric_gun_and_the_seat_stays_with_the_server()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_DrillCrab);
                Assert.True(Host.RunUntil(() => RunningSkill("Drill") != null, 10f), "Drill did not start");
                // Once the bullets fired at the drill crab have landed and the server has answered their hits (a landed bullet's hit
                // is still on its way, and a released fish dies at the table's next hit), a laser crab (22) comes while the drill is
                // held; the drill, fired by a tap, catches it: no electric gun starts, the crab is paid with the drill's win, and the
                // seat's coins and label stay with the server's. (A bullet bounces until it meets a fish, and the sea's fish swim on
                // the wall clock, far slower than the game's frames: a bullet in an empty stretch of sea may fly a game minute.)
                Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<BulletModel>().Length == 0 && server.FishShotsAnswered(PlayerData.Instance.m_sAutoID), 90f), "bullets fly on");
                int id = server.ReleaseFish(PlayerData.Instance.m_sAutoID, (int)Fish2D.enumFishType.enumType_LaserCrab);
                Assert.True(Host.RunUntil(() => FishMaintainer.Instance.GetFishBySID(id) != null, 10f), "no laser crab");
                Assert.True(Host.RunUntil(() =>
                {
                    TapSpecialShoot();
                    Assert.Null(RunningSkill("Electric"));
                    return RunningSkill("Drill") == null;
                }, 30f), "the drill did not end");
                Assert.False(FishMaintainer.Instance.GetFishBySID(id)?.IsAttackable() ?? false, "the drill did not catch the laser crab");
                AssertCoinsInStep(server);
                var label = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
                AssertTheLabelReadsTheServer(server, label, 5f);
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_laser_crab_a_bullet_catches_while_the_drill_is_held_starts_no_electric_gun_and_the_seat_stays_with_the_server()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                // A laser crab (22) caught first, its gun (or the one of a crab of the sea caught on the way) fired by taps until
                // none runs: the crab's look is loaded from then on (a released one is on the screen before a bullet's hit can
                // name it) and the seat holds no gun.
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_LaserCrab);
                AssertCoinsInStep(server);
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_DrillCrab);
                // A laser crab comes at the drill crab's catch, while the drill is held, and the fire is held on it until a bullet
                // catches it (one still flying, or one fired before the drill gun is in the cannon): no electric gun starts beside
                // the drill, and once the drill, fired by a tap, has ended, the crab has left the sea (the drill's answer named it),
                // no crab waits for its pay and the seat's coins and label are the server's.
                string me = PlayerData.Instance.m_sAutoID;
                int pending = server.FishCrabsPending(me), crab = server.ReleaseFish(me, (int)Fish2D.enumFishType.enumType_LaserCrab);
                Fish2D fish = null;
                Assert.True(Host.RunUntil(() => (fish = FishMaintainer.Instance.GetFishBySID(crab)) != null, 5f), "no laser crab");
                Press(fish.transform.position);
                Assert.True(Host.RunUntil(() => { Drag(fish.transform.position); return server.FishCrabsPending(me) > pending; }, 20f), "no bullet caught the laser crab");
                InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
                Assert.True(Host.RunUntil(() =>
                {
                    TapSpecialShoot();
                    Assert.Null(RunningSkill("Electric"));
                    return RunningSkill("Drill") == null;
                }, 30f), "the drill did not end");
                Assert.True(Host.RunUntil(() => FishMaintainer.Instance.GetFishBySID(crab) == null, 5f), "the laser crab swims on");
                AssertCoinsInStep(server);
                Assert.Equal(0, server.FishCrabsPending(me));
                var label = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
                AssertTheLabelReadsTheServer(server, label, 5f);
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_drill_fired_after_a_press_on_the_sea_flies_from_the_cannon_through_the_pressed_spot()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_DrillCrab);
                // Once the drill gun is in the cannon (its shoot button shows), a press on the sea turns it there and a tap on the
                // shoot button fires the drill, which flies through the pressed spot (within a fish's body) as it leaves.
                var shoot = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("SpecialWeaponShoot").gameObject;
                Assert.True(Host.RunUntil(() => shoot.activeInHierarchy, 20f), "the drill gun did not come");
                var spot = new Vector3(300f, -250f, 0f);
                Press(spot);
                Host.Step(5);
                InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
                BulletDrill drill = null;
                Assert.True(Host.RunUntil(() => { TapSpecialShoot(); return (drill = Object.FindObjectOfType<BulletDrill>()) != null; }, 5f), "the drill was not fired");
                float nearest = float.MaxValue;
                Host.RunUntil(() => (nearest = Mathf.Min(nearest, Vector3.Distance(drill.transform.position, spot))) < 60f, 1f);
                Assert.True(nearest < 60f, "the drill came no nearer than " + nearest + " to the pressed spot; it is at " + drill.transform.position);
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_drill_that_went_off_goes_back_to_its_pool_once_its_explosion_has_played()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_DrillCrab);
                // A tap on the shoot button fires the drill; it goes off (its explosion shows), the explosion plays (a second) and
                // the bullet is back in the bullets' pool: no drill bullet is left in the scene.
                BulletDrill drill = null;
                Assert.True(Host.RunUntil(() => { TapSpecialShoot(); return (drill = Object.FindObjectOfType<BulletDrill>()) != null; }, 20f), "the drill was not fired");
                Assert.True(Host.RunUntil(() => drill.BoomEffect.gameObject.activeSelf, 30f), "the drill did not go off");
                Host.Run(2f);
                Assert.Empty(Object.FindObjectsOfType<BulletDrill>());
                Assert.False(PathologicalGames.PoolManager.Pools["Bullet"].IsSpawned(drill.transform), "the drill is not back in its pool");
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_caught_wind_fish_flash_fish_or_flash_shark_sweeps_the_sea_and_pays()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                // A small fish with the special feature 1 (wind) or 2 (flash), and the flash shark (54).
                foreach (var (type, feature, skill) in new[] {
                    ((int)Fish2D.enumFishType.enumType_FlashShark, (int)Fish2D.enumFishSubType.SpecialFish_None, "Flash"),
                    ((int)Fish2D.enumFishType.enumType_PufferFish, (int)Fish2D.enumFishSubType.SpecialFish_Wind, "Wind"),
                    ((int)Fish2D.enumFishType.enumType_PufferFish, (int)Fish2D.enumFishSubType.SpecialFish_Flash, "Flash") })
                {
                    CatchReleased(server, type, feature);
                    Assert.True(Host.RunUntil(() => RunningSkill(skill) != null, 10f), skill + " did not start");
                    AssertTheBoardCountsAndPays(server);
                    AssertCoinsInStep(server);
                }
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_wind_fish_and_a_flash_fish_caught_by_one_shot_count_each_on_its_own_board()
    {
        var server = EnterFishTable();
        try
        {
            AtTheSocketsPace(() =>
            {
                // Both released fish die at the one hit: the seat shows the wind's board and the flash's at once, each counts its
                // own skill's kills and hides; the seat's label then reads the server's balance.
                server.ReleaseFish(PlayerData.Instance.m_sAutoID, (int)Fish2D.enumFishType.enumType_PufferFish, (int)Fish2D.enumFishSubType.SpecialFish_Wind);
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_PufferFish, (int)Fish2D.enumFishSubType.SpecialFish_Flash);
                Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<PlayerDeclaredBoard>().Length >= 2, 10f), "not two boards");
                var label = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("m_MoneyText").GetComponent<UnityEngine.UI.Text>();
                AssertTheLabelReadsTheServer(server, label, 5f);
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    [Fact]
    public void A_fish_caught_by_the_shot_that_catches_a_wind_fish_leaves_the_sea_too()
    {
        var server = EnterFishTable();
        try
        {
            // A wind fish (a special fish) and a plain fish die at the one hit on the wind fish: the plain fish is caught on the
            // screen as well, not left swimming there, dead on the server and past every bullet.
            AtTheSocketsPace(() =>
            {
                int wind = server.ReleaseFish(PlayerData.Instance.m_sAutoID, (int)Fish2D.enumFishType.enumType_PufferFish, (int)Fish2D.enumFishSubType.SpecialFish_Wind);
                int id = server.ReleaseFish(PlayerData.Instance.m_sAutoID, (int)Fish2D.enumFishType.enumType_Nemo);
                Assert.True(Host.RunUntil(() => FishMaintainer.Instance.GetFishBySID(id) != null, 10f), "the plain fish did not come");
                CatchReleased(server, (int)Fish2D.enumFishType.enumType_PufferFish, (int)Fish2D.enumFishSubType.SpecialFish_Wind, wind);
                Assert.True(Host.RunUntil(() => !(FishMaintainer.Instance.GetFishBySID(id)?.IsAttackable() ?? false), 5f), "the plain fish swims on");
            });
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }

    // ------------------------------------------------------------------ the fish game's account systems (the Ark server's side)

    static bool Wait(System.Func<bool> done) => Host.RunUntil(done, 10f);

    /// <summary>How many of an item the client's backpack system lists, each kind's list read anew from the server.</summary>
    static int InTheBackpack(BackpackSystem pack, int id)
    {
        int qty = 0;
        foreach (BackpackSystem.ItemType type in System.Enum.GetValues(typeof(BackpackSystem.ItemType)))
        {
            List<BackpackSystem.Item> items = null;
            pack.SetEvent((t, l) => items = l, null, null, null, null, null, null, null, null, null, null, null);
            pack.get_items(type, true);
            Assert.True(Wait(() => items != null), "no backpack list of " + type);
            qty += items.Where(i => i.id == id).Sum(i => i.qty);
        }
        return qty;
    }

    [Fact]
    public void Mail_items_go_to_the_backpack_lottery_tickets_buy_a_skill_and_an_item_is_used_at_the_table()
    {
        var server = EnterFishTable();
        try
        {
            var ark = NetworkConnt.Instance.ArkClient;
            string arkId = PlayerData.Instance.m_sAutoID;
            var pack = new BackpackSystem();
            pack.SetArkClient(ark);

            // A mail with items: what the client read of them is added to the server's backpack, and the client's backpack
            // lists the server's counts; the mail, deleted, leaves the list.
            var mail = new MailSystem();
            mail.SetArkClient(ark);
            MailSystem.MailList list = default;
            MailSystem.MailInfo info = default;
            bool taken = false, deleted = false;
            mail.SetEvent(null, l => list = l, i => info = i, () => deleted = true, () => taken = true, null);
            mail.list(MailSystem.MailType.System, 0);
            Assert.True(Wait(() => list.data != null));
            string mid = list.data.First(m => m.icon == 1).mail_id;
            mail.get(MailSystem.MailType.System, mid);
            Assert.True(Wait(() => info.item_dict != null));
            Assert.NotEmpty(info.item_dict);
            var had = info.item_dict.ToDictionary(i => int.Parse(i.item_id), i => server.FishItemCount(arkId, int.Parse(i.item_id)));
            mail.resive(MailSystem.MailType.System, mid);
            Assert.True(Wait(() => taken));
            foreach (var item in info.item_dict)
            {
                int id = int.Parse(item.item_id);
                Assert.Equal(had[id] + item.amount, server.FishItemCount(arkId, id));
                Assert.Equal(server.FishItemCount(arkId, id), InTheBackpack(pack, id));
            }
            mail.del(MailSystem.MailType.System, mid);
            Assert.True(Wait(() => deleted));
            list = default;
            mail.list(MailSystem.MailType.System, 0);
            Assert.True(Wait(() => list.data != null));
            Assert.DoesNotContain(list.data, m => m.mail_id == mid);

            // The lottery: the tickets (the item 30041 of SkillSystem's icons) the server holds buy the first offer they reach;
            // the tickets left are the server's, and one more exchange is refused for want of them.
            const int Ticket = 30041;
            var lottery = new LotterySystem();
            lottery.SetArkClient(ark);
            LotterySystem.LotteryInfo got = default;
            List<LotterySystem.Item> offers = null;
            int refused = 0;
            lottery.SetEvent((l, items) => { got = l; offers = items; }, (status, l) => got = l, () => refused++);
            lottery.get_lottery_info();
            Assert.True(Wait(() => offers != null));
            Assert.Equal(server.FishItemCount(arkId, Ticket).ToString(), got.lottery);
            var offer = offers.First(o => o.spend <= server.FishItemCount(arkId, Ticket));
            int owned = server.FishItemCount(arkId, offer.id);
            lottery.exchange_lottery(offer.id.ToString());
            Assert.True(Wait(() => got.item_id != null));
            Assert.Equal(offer.id.ToString(), got.item_id);
            Assert.Equal(owned + offer.obtain, server.FishItemCount(arkId, offer.id));
            Assert.Equal(server.FishItemCount(arkId, Ticket).ToString(), got.lottery);
            Assert.True(server.FishItemCount(arkId, Ticket) < offer.spend);
            lottery.exchange_lottery(offer.id.ToString());
            Assert.True(Wait(() => refused == 1));
            Assert.Equal(LotterySystem.Status.lotteryNotEnough, lottery.statusType);
            Assert.Equal(owned + offer.obtain, server.FishItemCount(arkId, offer.id));

            // A Lock used at the table (a tap on its skill icon) leaves the server's backpack, and the client's backpack lists it so.
            int locks = server.FishItemCount(arkId, (int)ESkillType.Lock);
            AtTheSocketsPace(() =>
            {
                GameObject.Find("SkillLock").GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                Assert.True(Host.RunUntil(() => RunningSkill("Lock") != null, 5f), "Lock did not start");
            });
            Assert.Equal(locks - 1, server.FishItemCount(arkId, (int)ESkillType.Lock));
            Assert.Equal(locks - 1, InTheBackpack(pack, (int)ESkillType.Lock));
        }
        finally { LeaveToLobby(); }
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

    [Fact]
    public void A_drill_whose_hits_came_before_another_players_drill_started_pays_them_with_its_explosion()
    {
        var server = EnterFishTable();
        try
        {
            using (var other = new OtherSeat(server, "fish-drill-" + PlayerData.Instance.m_sAutoID, GameClient.Instance.getGameSystem().GameInfo().id))
            {
                Assert.True(Host.RunUntil(() => GameClient.Instance.getGameSystem().getPlayer(other.Seat) != null, 10f), "the other player did not sit down");
                AtTheSocketsPace(() =>
                {
                    // The player's drill, fired at a fish (once the drill gun is in the cannon and the bullets fired at its crab
                    // landed and answered), catches it with a hit (a released fish dies at the drill's first hit, on it or another);
                    // then the other player catches a drill crab; the player's drill goes off and pays its hits too.
                    string me = PlayerData.Instance.m_sAutoID;
                    var shoot = PlayerUIManager.Instance.GetPlayerUICtrl(GameClient.Instance.getGameSystem().getMainPlayerSeat()).transform.Find("SpecialWeaponShoot").gameObject;
                    bool ready = false;
                    for (int tries = 0; tries < 3 && !ready; tries++)
                    {
                        // (A drill left 30 s in the cannon while the bullets flew on fires itself: it is let end and another crab caught.)
                        CatchReleased(server, (int)Fish2D.enumFishType.enumType_DrillCrab);
                        Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<BulletModel>().Length == 0 && server.FishShotsAnswered(me), 90f), "bullets fly on");
                        ready = Host.RunUntil(() => shoot.activeInHierarchy, 5f);
                        if (!ready) Assert.True(Host.RunUntil(() => RunningSkill("Drill") == null, 60f), "the drill that fired itself did not end");
                    }
                    Assert.True(ready, "no drill gun in the cannon");
                    int id = server.ReleaseFish(me, (int)Fish2D.enumFishType.enumType_Nemo);
                    Fish2D fish = null;
                    Assert.True(Host.RunUntil(() => (fish = FishMaintainer.Instance.GetFishBySID(id)) != null && fish.IsAttackable(), 10f), "the fish did not come");
                    Press(fish.transform.position);
                    Host.Step(5);
                    InputController.Instance.OnPointerUp(new PointerEventData(EventSystem.current) { button = PointerButton.Left });
                    Assert.True(Host.RunUntil(() => { TapSpecialShoot(); return Object.FindObjectOfType<BulletDrill>() != null; }, 5f), "the drill was not fired");
                    Assert.True(Host.RunUntil(() => !fish.IsAttackable(), 10f), "the drill did not catch the fish");
                    server.ReleaseFish(other.Player.Id, (int)Fish2D.enumFishType.enumType_DrillCrab);
                    other.Send("weapon", "w1", new System.Text.Json.Nodes.JsonObject { ["1"] = "x_1", ["4"] = 0, ["5"] = 0 });
                    other.Send("weapon", "w2", new System.Text.Json.Nodes.JsonObject { ["1"] = "x_1", ["7"] = new System.Text.Json.Nodes.JsonArray() });
                    string drill = SkillSystem.GetObjectName("Drill", other.Seat);
                    Assert.True(Host.RunUntil(() => GameClient.Instance.getSkillSystem().m_SkillRoot.GetComponentsInChildren<SkillModel>().Any(m => m.name == drill), 10f), "no drill for the other player");
                    Assert.True(Host.RunUntil(() => RunningSkill("Drill") == null, 30f), "the drill did not end");
                    AssertCoinsInStep(server);
                });
            }
            GameFixture.NoExceptionLogged();
        }
        finally { LeaveToLobby(); }
    }
}

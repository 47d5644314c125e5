// The lobby and its features: the lobby (browse the machines, pick one, load it; the VIP lobby), content download, jackpot
// winners, store tabs, sales pop-ups, rotary prize wheel, rank contests, slots race, credit
// tournament, the PK lobby's button, honor roll and rank awards, special bonus and daily game, daily
// bonus, lucky wheel, VIP, level up, the week card's reward; then the rules they rest on. Each starts
// from the lobby on the server stand-in, as the program gets there (boot, login, lobby).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the lobby and its features end to end on a running engine, each test starting from a
/// fresh boot or machine entry through GameFixture and then tapping real UI objects through
/// UICamera. Time moves only through Host.Run, Host.Step and Host.RunUntil, and each test asserts
/// RunUntil's boolean result, so every wait is bounded in seconds and fails with a message instead
/// of hanging. Tests that need a contest day, a race minute or a tournament hour move the server's
/// clock with SetClockInHour and hand it back in a finally block, because the Engine collection's
/// tests share one server. The static helpers chain into each other (BuyPaid uses OpenStore and
/// StoreRow; PrizeWheelAfterAPurchase uses BuyPaid), and LobbyServerTests also calls OpenContest
/// and PastPopups.
/// </summary>
[Collection("Engine")]
public class LobbyTests
{
    // ------------------------------------------------------------------ lobby

    [Fact]
    public void The_lobby_lists_the_servers_machines_and_a_tap_on_one_loads_its_game_through_the_loading_scene()
    {
        // Boot returns with the client in the lobby; Answered confirms that GET_GAMES_INFO came
        // back with status 0 before the game list is read, so an empty list below means the server
        // sent none.
        GameFixture.Boot();
        Assert.True(GameFixture.Answered("GET_GAMES_INFO", 0));
        var games = GameData.Instance.m_GamesInfoList;
        Assert.NotEmpty(games);
        // The menu's singleton may not be set yet at this point, so the scene search covers that
        // case; either way, the same builder is read from below.
        var menu = MachineStartMenu.Instance != null ? MachineStartMenu.Instance : Object.FindObjectOfType<MachineStartMenu>();
        // Every game the server listed must have an icon, and icons are indexed by game ID minus
        // one, so game 1 sits at slot 0 and game 3 at slot 2.
        foreach (var game in games)
            Assert.NotNull(menu.m_MachineMenuBuilder.GetGameIconControlAt(game.m_iGameID - 1));

        var icons = games.Select(g => menu.m_MachineMenuBuilder.GetGameIconControlAt(g.m_iGameID - 1)).ToList();
        // The first icon the player may play. A new player's level leaves some machines locked, so
        // FirstOrDefault skips those rather than taking the first icon.
        var icon = icons.FirstOrDefault(i => i.CanPlay);
        Assert.NotNull(icon);
        // debugGameID is 1-based like m_iGameID, so the machine index that
        // ConvertIndexToMGsceneName and sceneData.MachineNO use is one less; game 1 gives machine
        // 0.
        int machine = icon.debugGameID - 1;
        string gameScene = GameConfig.Instance.ConvertIndexToMGsceneName(machine);
        var loaded = new List<string>();
        // Records the name of every scene loaded, in order, so the assertion below can show that
        // the tap went through the loading scene and loaded nothing else.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoad = (s, m) => loaded.Add(s.name);
        // The handler is attached only around the tap. The finally detaches it even when an
        // assertion fails, so scene loads in later tests never reach this list.
        SceneManager.sceneLoaded += onLoad;
        try
        {
            Assert.True(UICamera.Click(icon.gameObject));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == gameScene, 30f), "the game scene did not load");
        }
        finally { SceneManager.sceneLoaded -= onLoad; }

        // Exactly two loads in this order: the loading scene first, then the machine's scene. A
        // direct load, or an extra one such as a return to the lobby, fails here.
        Assert.Equal(new[] { "LoadingScene", gameScene }, loaded.ToArray());
        // The machine recorded for the scene must be the 0-based index of the icon that was
        // tapped, not just any machine whose scene happened to load.
        Assert.Equal(machine, GameData.Instance.sceneData.MachineNO);
        // A START_GAME answered with status 0 shows that the server accepted the entry, and not
        // only that the client changed scene.
        Assert.True(GameFixture.Answered("START_GAME", 0));
    }

    /// <summary>Steps on (past the pop-ups) until the top bar's labels, as the player reads them, show the server's coins
    /// (once counted) and the player's gems and level.</summary>
    static void AssertTopBar(GameServer.Server server)
    {
        // The three labels are joined with " / " into one string, so a single comparison covers
        // coins, gems and level, and the failure message prints both readings side by side.
        var bar = BarManager.Instance.GetTopBarControl();
        System.Func<string> shown = () => bar.m_MoneyNumber.GetLabelTxt + " / " + bar.m_TicketLabel.text + " / " + bar.m_LevelLabel.text;
        // Coins come from the server's own balance for this player, formatted with thousands
        // separators as the bar shows them (1234567 reads "1,234,567"). Gems and level come from
        // the client's PlayerData. Value throws if the server holds no balance for the player.
        System.Func<string> owed = () => server.BalanceOf(PlayerData.Instance.m_sAutoID).Value.ToString("N0") + " / "
                                         + PlayerData.Instance.m_iTicketBalance.ToString("N0") + " / " + PlayerData.Instance.m_iLvNum;
        // PastPopups presses OK on any message box while it waits, so a news or reward pop-up that
        // opens over the lobby does not stall the check. The coin label may still be counting
        // toward its value, so the labels are polled for up to 10 seconds rather than read once.
        Assert.True(PastPopups(() => shown() == owed(), 10f), "the bar's coins / gems / level read " + shown() + ", not " + owed());
    }

    [Fact]
    public void The_top_bar_shows_the_coins_gems_and_level_each_on_its_label_after_a_collect_a_purchase_and_a_spin()
    {
        // Boot returns the server the client is talking to. AssertTopBar and PaidPurchase below
        // read balances and complete payments on that same server.
        var server = GameFixture.Boot();
        AssertTopBar(server);
        // A fresh player must have the special bonus button ready; Click returns false when the
        // button cannot take the tap, and the message then names the cause.
        Assert.True(UICamera.Click(LobbyHost.Instance.SpecialBonusBtnOn), "no special bonus to collect");
        Assert.True(Host.RunUntil(() => GameFixture.Answered("GET_SPECIAL_BONUS", 0), 10f), "the bonus was not collected");
        AssertTopBar(server);
        // The gem count before the purchase. The result message's ticket label is checked against
        // the rise from this value.
        int gems = PlayerData.Instance.m_iTicketBalance;
        OpenStoreTab(1);
        // The gem tab's products sit under Page1; the 0.99 row is found there, and PaidPurchase
        // completes the payment for the product gem0.99 through that row's object.
        GameFixture.PaidPurchase(server, "gem0.99", StoreRow(1, "0.99").gameObject);
        VpObtainedMsg result = null;   // the purchase's message, once it shows the gems bought and its OK is on
        // All four conditions must hold at once: the message exists, the gems have risen, its
        // tickets label reads the rise in N0, and its OK button is enabled. For example, going
        // from 10 gems to 110 needs the label to read "100".
        Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<VpObtainedMsg>()) != null && PlayerData.Instance.m_iTicketBalance > gems
            && result.m_LabelTickets.text == (PlayerData.Instance.m_iTicketBalance - gems).ToString("N0") && result.m_OkBtn.GetComponent<UIButton>().isEnabled, 10f), "no purchase result");
        Assert.True(UICamera.Click(result.m_OkBtn));
        AssertTopBar(server);
        // A fresh boot puts the client back in the lobby. The machine is then entered from there,
        // so the bar after the spin is the one the main game shows.
        GameFixture.BootToLobby(Host.DeviceId);   // the game started again, in the lobby
        // The server is set to plain spins for this player before the machine is entered, and the
        // call is asserted to succeed.
        Assert.True(server.PlainSpins(PlayerData.Instance.m_sAutoID));
        GameFixture.TapMachineIcon(0);
        SlotTests.Spin(GameFixture.WaitForMainGame());
        AssertTopBar(server);
        // Fails if any exception was logged across the whole sequence of collect, purchase, reboot
        // and spin.
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void A_locked_machine_does_not_start()
    {
        GameFixture.Boot();
        var menu = Object.FindObjectOfType<MachineStartMenu>();
        // Picks an icon that is listed and whose content is on the device, but that cannot be
        // played. IsGameExist keeps out the download case, which is tested further on, so the lock
        // here comes from the player's level.
        var locked = GameData.Instance.m_GamesInfoList.Select(g => menu.m_MachineMenuBuilder.GetGameIconControlAt(g.m_iGameID - 1))
            .FirstOrDefault(i => i.IsAvailable && !i.CanPlay && i.IsGameExist());
        Assert.NotNull(locked);   // the stand-in's catalogue locks games above the new player's level
        Assert.True(UICamera.Click(locked.gameObject));
        // Two seconds of frames give a tap that was wrongly accepted time to start leaving the
        // lobby. Both the scene and the server's command count must then show that nothing
        // happened.
        Host.Run(2f);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        // Zero START_GAME commands means the client never asked the server, so the refusal
        // happened on the client and was not a server answer.
        Assert.Equal(0, GameFixture.CommandCount("START_GAME"));
    }

    [Fact]
    public void The_VIP_lobby_button_opens_the_VIP_lobby_with_its_machines()
    {
        GameFixture.Boot();
        // The VIP lobby button is found by name under the lobby host's transform. A renamed child
        // would make Find return null here.
        Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("VIPLobbyButton").gameObject));
        // Waits for both the configured VIP lobby scene and a set menu singleton, so the builder
        // read below belongs to the VIP lobby and not to the menu left over from the normal lobby.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.VIPLobbySceneName
                                        && MachineStartMenu.Instance != null, 30f), "the VIP lobby did not open; " + GameFixture.LastLines(10));
        // GameManager's state must follow the scene change, not only the scene name.
        Assert.Equal(GameManager.State.VIPLobby, GameManager.Instance.Status);
        var builder = MachineStartMenu.Instance.m_MachineMenuBuilder;
        var games = GameData.Instance.m_VIPGameInfoList;
        // The VIP game list may arrive after the scene loads, so the wait repeats until the list
        // is non-empty and every game in it has an icon at its ID minus one.
        Assert.True(Host.RunUntil(() => games.Count > 0 && games.All(g => builder.GetGameIconControlAt(g.m_iGameID - 1) != null), 10f), "the VIP lobby lists no machines");
    }

    // ------------------------------------------------------------------ content download

    [Fact]
    public void A_machine_whose_content_the_device_lacks_downloads_on_Yes_with_its_progress_and_then_opens()
    {
        GameFixture.Boot();
        // Slot 2 is game 3 (index = ID − 1). The icon is polled because the builder may not have
        // created it yet when the lobby first shows.
        GameIconControl icon = null;   // G03: its content comes from the patch server
        Assert.True(Host.RunUntil(() => (icon = MachineStartMenu.Instance.m_MachineMenuBuilder.GetGameIconControlAt(2)) != null && icon.IsAvailable, 10f), "no G03 icon");
        // Before any tap, the icon can neither be played nor found on the device; that is what
        // makes the tap open the download dialog instead of loading the game.
        Assert.True(!icon.CanPlay && !icon.IsGameExist());
        Assert.True(icon.m_UnlcokDisplay.activeSelf, "the icon does not show its download");

        Assert.True(UICamera.Click(icon.gameObject));
        // The dialog belongs to the menu, not to the icon, and its Yes and No buttons are found by
        // name under it.
        var dialog = MachineStartMenu.Instance.m_DownloadDialogObj;
        Assert.True(dialog.activeSelf, "no download dialog");
        Assert.True(UICamera.Click(dialog.transform.Find("YesButton").gameObject));
        // Yes closes the dialog and starts the download, and the icon's progress bar must show at
        // once, before any frame has stepped.
        Assert.False(dialog.activeSelf);
        Assert.True(icon.m_DownloadBarRoot.activeSelf, "no download progress bar");
        // Up to 30 seconds for the files to arrive; the last 10 log lines go into the failure
        // message.
        Assert.True(Host.RunUntil(() => icon.CanPlay, 30f), "the content was not downloaded; " + GameFixture.LastLines(10));
        // The progress bar hides again once the icon can be played.
        Assert.False(icon.m_DownloadBarRoot.activeSelf);
        // At least one GET under this game's patch file path, logged with the status 200, shows
        // that the files were fetched from the patch server.
        Assert.Contains(GameFixture.Requests(), r => r.StartsWith("GET /patch/files/Game03_Fastfoodrestaurant_MG/") && r.EndsWith("200"));

        // The scene name for machine index 2, the same slot as the icon.
        string scene = GameConfig.Instance.ConvertIndexToMGsceneName(2);
        // A second tap on the icon, now playable, loads the game like any other machine and has
        // the server answer START_GAME.
        Assert.True(UICamera.Click(icon.gameObject));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 30f), "the downloaded machine did not open");
        Assert.True(GameFixture.Answered("START_GAME", 0));
    }

    [Fact]
    public void A_long_press_on_a_downloaded_machine_deletes_its_content_and_the_machine_asks_for_its_download_again()
    {
        GameFixture.Boot();
        GameIconControl icon = null;   // G03: its content comes from the patch server
        Assert.True(Host.RunUntil(() => (icon = MachineStartMenu.Instance.m_MachineMenuBuilder.GetGameIconControlAt(2)) != null && icon.IsAvailable, 10f), "no G03 icon");
        // The same dialog object is used for the tap that downloads the content and, further down,
        // for the tap after the delete.
        var dialog = MachineStartMenu.Instance.m_DownloadDialogObj;
        Assert.True(UICamera.Click(icon.gameObject));
        // These taps are not checked one by one. The download test covers them; here they only get
        // the content onto the device before the long press.
        Assert.True(UICamera.Click(dialog.transform.Find("YesButton").gameObject));
        // the content downloaded, and the lobby's pop-ups (news) closed
        Assert.True(PastPopups(() => icon.CanPlay && NetworkForPromo.Instance.getHasNewsMsgShowed() && !SystemMessageControl.IsMsgShow, 30f), "the content was not downloaded; " + GameFixture.LastLines(10));

        // A hold, not a click, on a downloaded icon asks whether to delete its content. The
        // release comes only after the question shows, as a finger would lift.
        Assert.True(UICamera.Hold(icon.gameObject));
        Assert.True(Host.RunUntil(() => SystemMessageControl.IsMsgShow, 3f), "no delete question");
        UICamera.Release(icon.gameObject);
        var question = SystemMessageControl.MsgGameObject.GetComponent<DelAssetBundleMsg>();
        // The question must carry some text. Its wording is not checked.
        Assert.NotEqual(string.Empty, question.m_ContentText.text);
        Assert.True(UICamera.Click(question.transform.Find("DeleteButton").gameObject));
        // One frame lets the delete and the closing of the message take effect before they are
        // checked.
        Host.Step();
        Assert.False(SystemMessageControl.IsMsgShow);
        // IsSceneExist is asked with the game ID, 3, not the icon's slot, 2.
        Assert.False(MonoSingleton<ResourceManager>.Instance.IsSceneExist(3), "the content is still there");

        // The machine asks for its download again.
        Assert.True(UICamera.Click(icon.gameObject));
        // With the content gone, the same tap opens the download dialog again. No closes it
        // without starting a download.
        Assert.True(dialog.activeSelf, "no download dialog");
        Assert.True(UICamera.Click(dialog.transform.Find("NoButton").gameObject));
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void Content_polling_asks_the_patch_server_once_per_polling_time()
    {
        GameFixture.Boot();
        var resources = MonoSingleton<ResourceManager>.Instance;
        // Adds game 3's group to the resource manager's assigned groups, so the polling below has
        // content to check with the patch server.
        resources.AssignGroup.Add(3);   // G03: its content comes from the patch server
        // The polling time is set to 100, in the seconds that Host.Run counts below, so one poll
        // per 100 seconds is the rate under test.
        resources.getFilePatchManager.PollingTime = 100;   // longer than one pass over the groups
        // A local function, so each call re-reads the request log and counts the POSTs to
        // /patch/check made so far.
        int Checks() => GameFixture.Requests().Count(r => r.StartsWith("POST /patch/check"));
        // The first poll may take up to 120 seconds to come. Only the polls after it are counted.
        Assert.True(Host.RunUntil(() => Checks() > 0, 120f), "no poll");
        int first = Checks();
        // Over 150 seconds, at one poll per 100, there can be a poll at 100 and one at the very
        // edge, so at most 2 more. A higher count means the server was asked more often than the
        // polling time allows.
        Host.Run(150f);   // one polling time more, and half of one
        Assert.True(Checks() - first <= 2, "the patch server was asked " + (Checks() - first) + " times more");
    }

    // ------------------------------------------------------------------ jackpots

    [Fact]
    public void The_jackpot_panels_top_shows_the_servers_winners_list_and_hides_it_again()
    {
        GameFixture.Boot();
        var jackpot = Object.FindObjectOfType<JackpotInLobby>();
        // The winners list is fetched on its own request; the test waits for GET_JP_WINNER
        // answered with 0 before touching the panel.
        Assert.True(Host.RunUntil(() => GameFixture.Answered("GET_JP_WINNER", 0), 10f), "no winners asked for");
        // The same TopButton, found by name under the jackpot panel, both shows and hides the
        // list.
        var top = jackpot.transform.Find("TopButton").gameObject;
        // The list starts hidden, so the first tap is what shows it.
        Assert.False(jackpot.WinnerList.activeSelf);
        Assert.True(UICamera.Click(top));
        // Active and at local y 0, so the list has finished moving into place and has not just
        // been switched on.
        Assert.True(Host.RunUntil(() => jackpot.WinnerList.activeSelf && jackpot.WinnerList.transform.localPosition.y == 0, 5f), "the winners list did not show");
        // One second of frames with the list shown before the same button is tapped again to hide
        // it.
        Host.Run(1f);
        Assert.True(UICamera.Click(top));
        Assert.True(Host.RunUntil(() => !jackpot.WinnerList.activeSelf, 5f), "the winners list stayed");
    }

    // ------------------------------------------------------------------ rank contests

    [Fact]
    public void The_contest_rank_shows_the_players_place_from_the_servers_global_rank()
    {
        GameFixture.Boot();
        var contest = OpenContest();
        // OpenContest has already waited for the ranking's reply; the global rank request must
        // have been answered with status 0.
        Assert.True(GameFixture.Answered("GET_GLOBAL_RANK", 0));
        // The row at the window's foot is the player's own, matched by the player's user ID.
        Assert.Equal(PlayerData.Instance.m_sAutoID, contest.m_RaceItem.m_sUsetID);
        // The place label must parse as a whole number of at least 1; the label text is the
        // failure message.
        Assert.True(int.TryParse(contest.m_RaceItem.m_RankNoLabel.text, out int place) && place >= 1, contest.m_RaceItem.m_RankNoLabel.text);
        // The ranking's rows go under either the top-three parent or the normal parent, so zero
        // children across both means no rows were built.
        Assert.NotEqual(0, contest.m_TopThreeParent.transform.childCount + contest.m_NormalParent.transform.childCount);   // the ranking's rows

        // Closing destroys the window: one frame later, no ContestControl is left in the scene.
        Assert.True(UICamera.Click(contest.m_CloseButton));
        Host.Step();
        Assert.Null(Object.FindObjectOfType<ContestControl>());
    }

    [Fact]
    public void The_contests_countdown_runs_on_after_a_tap_on_the_tab_already_shown()
    {
        GameFixture.Boot();
        var contest = OpenContest();
        Host.Run(0.5f);                                  // past the loading circle: today's time left counts down
        Assert.True(UICamera.Click(contest.m_TabGO[0]));  // today's tab, the one shown
        // The time left as read just after the tap on the tab that was already shown. A tap that
        // stopped the countdown would leave this text unchanged.
        string left = contest.m_TimeLeftLabel.text;
        System.Threading.Thread.Sleep(1100);             // the time left follows the clock
        Host.Step();
        // After more than a second of real time and one more frame, the label must have moved on.
        Assert.NotEqual(left, contest.m_TimeLeftLabel.text);
    }

    [Fact]
    public void The_contests_info_page_shows_the_days_contest_and_its_last_week_page_the_week_before()
    {
        // The server is read through GameFixture before any boot, because EnterMachine further
        // down boots on the clock set here.
        var server = GameFixture.Server;
        // a week's first day weeks ahead, where no other player scores (the week's points are the day's)
        long day = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        // Day numbers count from the Unix epoch, which fell on a Thursday, so (day + 3) % 7 is 0
        // on a Monday. 28 minus that lands on a Monday 22 to 28 days ahead; a Wednesday, for
        // example, gives 2, and 26 days later is a Monday.
        int ahead = 28 - (int)((day + 3) % 7);
        // That Monday plus 2 minutes, early enough that the hour's slots race has not started and
        // does not interfere.
        server.SetClockInHour(ahead * 86400 + 2 * 60);    // (before the hour's slots race starts, as below)
        try
        {
            // EnterMachine boots on the moved clock, so the new player's spin counts toward that
            // future day and week.
            var host = GameFixture.EnterMachine(0);
            // MAX BET before the spin, so the spin scores contest points.
            Assert.True(UICamera.Click(SlotTests.Button("MAX BET")));
            SlotTests.Spin(host);                                    // the player's contest points of the day and the week
            GameFixture.BootToLobby(Host.DeviceId);
            // Back in the lobby, OpenContest shows today's ranking with the player's score in it.
            var contest = OpenContest();
            var me = contest.m_RaceItem;
            // The player's own prize, score and place on today's tab; the info page and the later
            // week page must match these strings.
            string prize = me.m_RewardLabel.text, score = me.m_ScoreLable.text, rank = me.m_RankNoLabel.text;   // as today's ranking shows them
            // The spin must have scored. Otherwise, matching the last week's page below would show
            // nothing.
            Assert.NotEqual("0", score);
            // The info page: today's contest, its leader the player, its prizes the one place filled.
            Assert.True(UICamera.Click(contest.m_TabGO[4]));
            // Tab 4 is the info page. Its grid fills after the tab is tapped, so the first day
            // item is awaited.
            ContestDayPlayerItem today = null;
            Assert.True(Host.RunUntil(() => (today = contest.m_ItemGrid.GetComponentsInChildren<ContestDayPlayerItem>().FirstOrDefault()) != null, 5f), "no day's contest");
            // The day's leader must be the player, the only one scoring on that far-off day.
            Assert.Equal(PlayerData.Instance.m_sAutoID, today.m_sUsetID);
            // The day's total prize equals the prize on the player's row, since the one place
            // filled takes it.
            Assert.Equal(prize, today.m_TotalPrizeLabel.text);

            // A week later the last week's page shows that week.
            server.SetClockInHour((ahead + 7) * 86400 + 10 * 60);
            // Seven days on from that Monday is the next Monday, plus 10 minutes, so the week
            // scored above is now last week.
            GameFixture.BootToLobby(Host.DeviceId);
            me = OpenContest().m_RaceItem;
            // Tab 3 is last week's page. The window is reached through the race item's
            // ContestControl, since OpenContest's result here is only used for its row.
            Assert.True(UICamera.Click(me.m_ContestControl.m_TabGO[3]));
            // The player's row must show the same score and place as on the day itself, because
            // the week's points were that one day's.
            Assert.True(Host.RunUntil(() => me.m_ScoreLable.text == score && me.m_RankNoLabel.text == rank, 5f),
                "last week's ranking shows " + me.m_ScoreLable.text + " at " + me.m_RankNoLabel.text);
        }
        finally { server.SetClockInHour(-1); }
    }

    /// <summary>Taps the lobby's contest icon and steps until its window shows the server's ranking; the window.</summary>
    internal static ContestControl OpenContest()
    {
        var icon = Object.FindObjectOfType<ContestEntrance>().m_ContestIcon;
        // The contest icon may appear after the lobby loads, so it is awaited before the click.
        Assert.True(Host.RunUntil(() => icon.activeInHierarchy, 10f), "no contest icon");
        Assert.True(UICamera.Click(icon));
        ContestControl contest = null;
        // The games-left label is only filled once the server's ranking has arrived, so non-empty
        // text marks the window as ready for callers to read.
        Assert.True(Host.RunUntil(() => (contest = Object.FindObjectOfType<ContestControl>()) != null && contest.m_RemainingLabel.text != string.Empty, 10f), "the contest rank did not open; " + GameFixture.LastLines(15));
        return contest;
    }

    // ------------------------------------------------------------------ PK battle tournament

    [Fact]
    public void The_battle_button_opens_the_PK_lobby_with_the_servers_rooms()
    {
        GameFixture.Boot();
        Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("BattleButton").gameObject));
        // Needs both the configured battle scene and an answered PK_GET_LOBBY_INFO; the failure
        // message is the last 10 log lines.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.BattleTournamentName
                                        && GameFixture.Answered("PK_GET_LOBBY_INFO", 0), 20f), GameFixture.LastLines(10));
        // The battle lobby's singleton is set, so its controller started in the loaded scene.
        Assert.NotNull(BattleTournament.BattleTourLobby.Instance);
    }

    // ------------------------------------------------------------------ special bonus

    [Fact]
    public void Four_special_bonuses_and_the_wait_for_the_fifth_star_open_the_daily_game_whose_spin_pays_its_prize()
    {
        var server = GameFixture.Boot();
        // The player's ID, for reading the server's balance around the daily game's spin.
        string me = PlayerData.Instance.m_sAutoID;
        try
        {
            // A bonus a login: each next one is ready after its wait (the server's clock runs on past it).
            for (int star = 1; star <= 4; star++)
            {
                // Each pass collects one star through the lobby's special bonus button.
                Assert.True(UICamera.Click(LobbyHost.Instance.SpecialBonusBtnOn), "no special bonus to collect at star " + star);
                // m_iSpBonusState counts the stars collected and must equal this pass's star
                // before the clock moves on.
                Assert.True(Host.RunUntil(() => GameFixture.Answered("GET_SPECIAL_BONUS", 0) && PlayerData.Instance.m_iSpBonusState == star, 10f),
                    "the bonus was not collected: star " + PlayerData.Instance.m_iSpBonusState);
                // The clock moves 4 hours further each pass (4, 8, 12 and then 16 hours ahead),
                // and a fresh boot then shows the next bonus ready.
                server.SetClockInHour(star * 4 * 3600);
                GameFixture.BootToLobby(Host.DeviceId);
                // Two frames after the boot before the next button is used or checked.
                Host.Step(2);
            }
            // The fifth star is there: the super bonus replaces the bonus button and opens the daily game.
            Assert.False(LobbyHost.Instance.SpecialBonusBtnOn.activeInHierarchy);
            // The click is retried each frame inside RunUntil until the super bonus object takes
            // it, for up to 5 seconds.
            Assert.True(Host.RunUntil(() => UICamera.Click(LobbyHost.Instance.SuperBounsAnimate), 5f), "no super bonus");
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "DailyGame" && GameFixture.Answered("ENTER_SP_GAME", 0), 20f), "the daily game did not open");
            var game = Object.FindObjectOfType<DailyGame>();
            // The server's balance before the daily game's spin; the rise is what the result must
            // show.
            double before = server.BalanceOf(me).Value;
            // Two frames so the game's spin button is set up before the tap.
            Host.Step(2);
            Assert.True(UICamera.Click(game.SpinButtonSet.transform.Find("SpinButton").gameObject));
            Assert.True(Host.RunUntil(() => game.ResultShow.activeInHierarchy, 60f), "no result");
            // The prize, taken from the server as the rise in balance and formatted N0, must
            // appear within the result's win text.
            Assert.Contains((server.BalanceOf(me).Value - before).ToString("N0"), game.TitleWinAmount.text);
            Assert.True(UICamera.Click(game.ResultShow.transform.Find("SuperBonusEnd_window/CollectButton").gameObject));
            // Back in the lobby, the client's coins must equal the server's balance. The nullable
            // comparison is false while the server holds no balance.
            Assert.True(Host.RunUntil(() => GameFixture.InLobby() && PlayerData.Instance.m_dMoneyNum == server.BalanceOf(me), 30f), "not back in the lobby with the prize");
            // After the daily game, the star count is back to 0.
            Assert.Equal(0, PlayerData.Instance.m_iSpBonusState);   // the next round of stars begins
            GameFixture.NoExceptionLogged();
        }
        finally { server.SetClockInHour(-1); }
    }

    // ------------------------------------------------------------------ daily bonus

    [Fact]
    public void The_daily_bonus_window_collects_todays_bonus_and_gives_the_lobby_back_when_closed()
    {
        GameFixture.Boot();
        double balance = PlayerData.Instance.m_dMoneyNum;
        LobbyHost.Instance.SetIsSomethingShowInFront(true);   // as the lobby's DaliyBonus state does before it opens the window
        // Opens the window directly rather than waiting for the lobby's state to reach it; the
        // front flag set above goes with it.
        LobbyHost.Instance.DailyBonusShow();
        DailyBonus window = null;
        // Waits for both the window and an answered GET_DAILY_BONUS.
        Assert.True(Host.RunUntil(() => (window = Object.FindObjectOfType<DailyBonus>()) != null && GameFixture.Answered("GET_DAILY_BONUS", 0), 10f));
        // One frame so the window fills its labels from the reply.
        Host.Step();
        // A new player is on day 1 of the daily bonus.
        Assert.Equal("1", window.m_DayLabel.text);
        // Opening collects the bonus, so the client's coins already exceed their value before the
        // window opened.
        Assert.True(PlayerData.Instance.m_dMoneyNum > balance, "the bonus was not paid");

        Assert.True(UICamera.Click(window.transform.Find("CloseButton").gameObject));
        Host.Step();
        Assert.Null(Object.FindObjectOfType<DailyBonus>());
        // Closing clears the front flag set above, giving the lobby its input back.
        Assert.False(LobbyHost.Instance.GetIsSomethingShowInFront());
    }

    // ------------------------------------------------------------------ lucky wheel

    /// <summary>The lobby's lucky wheel button opens the wheel once the server has let the player in; the wheel.</summary>
    static LuckyWheelNewMain OpenLuckyWheel()
    {
        // The lucky wheel button is found by name under the social UI starter.
        Assert.True(UICamera.Click(Object.FindObjectOfType<SocialUIStarter>().transform.Find("LuckyWheelButton").gameObject));
        // Needs both the server's ENTER_LUCKY_WHEEL answered with 0 and the wheel's object active,
        // so callers get a wheel that can spin.
        Assert.True(Host.RunUntil(() => GameFixture.Answered("ENTER_LUCKY_WHEEL", 0) && LuckyWheelNewMain.Instance.gameObject.activeInHierarchy, 10f), "the wheel did not enter");
        return LuckyWheelNewMain.Instance;
    }

    [Fact]
    public void The_lucky_wheel_spins_to_the_servers_slice_and_pays_its_prize()
    {
        var server = GameFixture.Boot();
        var wheel = OpenLuckyWheel();
        // Gems before the spin; the bet and any gem prize are checked against this value.
        int gems = PlayerData.Instance.m_iTicketBalance;
        // The bet in gems at the wheel's currently selected index.
        int bet = LuckyWheelNewMain.m_sBet[wheel.SelectBet];

        // The wheel has stopped when its slice lights up.
        Assert.True(UICamera.Click(wheel.m_SpinBtn.gameObject));
        // The spin's reply alone is not enough: the wheel has only stopped once a slice lights.
        Assert.True(Host.RunUntil(() => GameFixture.Answered("SPIN_LUCKY_WHEEL", 0) && wheel.m_Disks.Any(d => d.m_light.activeSelf), 15f), "the wheel did not stop");
        var lit = wheel.m_Disks.Where(d => d.m_light.activeSelf).ToArray();
        // Exactly one slice lights, the one the server picked.
        Assert.Single(lit);
        // A gem slice pays gems (the bet was paid in gems), a coin slice pays coins.
        int gemWin = lit[0].awardType == LuckyWheelDisk.AwardType.MEDIUM ? lit[0].awardPrice : 0;
        // A MEDIUM slice counts as gems; any other type adds no gems. For example, 50 gems, a bet
        // of 10 and a MEDIUM slice of 5 must leave 45.
        Assert.Equal(gems - bet + gemWin, PlayerData.Instance.m_iTicketBalance);
        // Whatever the slice, the client's coins must equal the server's balance.
        Assert.Equal(server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
    }

    [Fact]
    public void A_spin_the_gems_do_not_cover_is_refused_with_a_message_whose_OK_goes_back_to_the_lobby()
    {
        GameFixture.Boot();
        var wheel = OpenLuckyWheel();
        // Pressing BET+ as many times as there are bets reaches the top bet from any start. The
        // click results are not asserted, since presses beyond the top may do nothing.
        for (int i = 0; i < LuckyWheelNewMain.m_sBet.Length; i++) UICamera.Click(wheel.transform.Find("BetUpBtn").gameObject);   // the highest bet
        // Spins at the highest bet until the server refuses one.
        for (int spins = 0; GameFixture.Commands().All(c => c.Name != "SPIN_LUCKY_WHEEL" || c.Status == 0); spins++)
        {
            // The loop runs while every SPIN_LUCKY_WHEEL so far has status 0; twenty spins without
            // a refusal fail the test.
            Assert.True(spins < 20, "the gems never ran out");
            // The count before this spin's click. A reply raises it, so the wait below sees this
            // spin's answer and not an earlier one.
            int answered = GameFixture.CommandCount("SPIN_LUCKY_WHEEL");
            Assert.True(UICamera.Click(wheel.m_SpinBtn.gameObject));
            // Each spin ends either with a message box (the refusal) or with a lit slice (a paid
            // spin).
            Assert.True(Host.RunUntil(() => GameFixture.CommandCount("SPIN_LUCKY_WHEEL") > answered
                && (SystemMessageControl.IsMsgShow || wheel.m_Disks.Any(d => d.m_light.activeSelf)), 15f), "the spin did not end");
        }
        // The last SPIN_LUCKY_WHEEL is the refused one. Its status must close the message text in
        // parentheses; status 5, for example, needs the text to end in "(5)".
        int status = GameFixture.Commands().Last(c => c.Name == "SPIN_LUCKY_WHEEL").Status;
        var message = SystemMessageControl.MsgGameObject.GetComponent<MsgButtonHandler>();
        Assert.EndsWith("(" + status + ")", message.m_ContentText.text);
        Host.Run(1f);   // and nothing thrown in the frames after it
        GameFixture.NoExceptionLogged();
        // The message's OK takes the client through the loading scene, which must show within 5
        // seconds.
        Assert.True(UICamera.Click(message.m_OKButton));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "LoadingScene", 5f), "the message did not go back to the lobby");
        // The lobby must then be back within 30 seconds.
        Assert.True(Host.RunUntil(GameFixture.InLobby, 30f), "the lobby did not load");
    }

    [Fact]
    public void The_lucky_wheels_close_button_leaves_the_wheel_and_gives_the_lobby_back()
    {
        GameFixture.Boot();
        var wheel = OpenLuckyWheel();
        // The close button is found by name under the wheel.
        Assert.True(UICamera.Click(wheel.transform.Find("CloseBtn").gameObject));
        // Leaving must tell the server: EXIT_LUCKY_WHEEL answered with 0.
        Assert.True(Host.RunUntil(() => GameFixture.Answered("EXIT_LUCKY_WHEEL", 0), 10f), "the server was not told the player left the wheel");
        // The wheel's object is deactivated and not destroyed, so the reference still reads false
        // here.
        Assert.False(wheel.gameObject.activeInHierarchy);
        // The front flag is cleared, so the lobby takes taps again.
        Assert.False(LobbyHost.Instance.GetIsSomethingShowInFront());
    }

    [Fact]
    public void Raising_the_wheels_bet_raises_every_slices_prize_in_proportion()
    {
        GameFixture.Boot();
        var wheel = OpenLuckyWheel();
        // Starts from the lowest bet whatever was remembered from an earlier visit, and refills
        // the slices' prizes for that bet.
        wheel.SelectBet = 0;
        wheel.SetWheelInfoByBetRemberBet(LuckyWheelNewMain.m_sBet[0]);
        // Every slice's prize at bet index 0.
        int[] low = wheel.m_Disks.Select(d => d.awardPrice).ToArray();

        // One BET+ moves to bet index 1 and refills the prizes.
        Assert.True(UICamera.Click(wheel.transform.Find("BetUpBtn").gameObject));
        int[] high = wheel.m_Disks.Select(d => d.awardPrice).ToArray();
        // Cross-multiplied in long, so high/low must equal bet1/bet0 with no integer division
        // rounding or int overflow. With bets 10 and 20, a prize of 500 must become 1000: 500·20 =
        // 1000·10.
        for (int i = 0; i < low.Length; i++)
            Assert.Equal((long)low[i] * LuckyWheelNewMain.m_sBet[1], (long)high[i] * LuckyWheelNewMain.m_sBet[0]);
        Assert.Equal(1, GameData.Instance.TCBetIndex);   // remembered for the next visit
    }

    // ------------------------------------------------------------------ level up

    [Fact]
    public void A_spin_that_levels_up_shows_the_old_and_new_level_and_closing_it_shows_the_new_level()
    {
        var host = GameFixture.EnterMachine(32);   // G33: its bonus plays in the main game's scene, so the message stays
        // The level before the spins; the message's old level must read it.
        int level = PlayerData.Instance.m_iLvNum;
        // The player is brought one spin short of the next level.
        Assert.True(GameFixture.Server.SetExp(PlayerData.Instance.m_sAutoID, PlayerData.Instance.m_dExpMax - 1));
        // With experience set to one below the level's max just above, the next spin that gives
        // experience levels up. Up to three spins are tried, stopping at the first that shows the
        // message.
        LevelUpMsg message = null;
        for (int i = 0; i < 3 && message == null; i++)
        {
            SlotTests.Spin(host);
            message = Object.FindObjectOfType<LevelUpMsg>();
        }
        Assert.NotNull(message);
        // Two frames so the message fills its labels.
        Host.Step(2);
        Assert.Equal(level.ToString(), message.m_oldLvLabel.text);
        Assert.Equal(PlayerData.Instance.m_iLvNum.ToString(), message.m_newLvLabel.text);
        // The level really went up, so old and new labels differ.
        Assert.True(PlayerData.Instance.m_iLvNum > level);
        // Its boxes show what the level brings: award, max bet, special bonus and VP.
        foreach (var box in new[] { message.m_AwardContent, message.m_MaxBetContent, message.m_SpecialBonusContent, message.m_VPGainedContent })
            Assert.NotEqual(string.Empty, box.m_KeepLabel.GetComponent<UILabel>().text);

        // Closing must destroy the message within 5 seconds.
        Assert.True(UICamera.Click(message.transform.Find("CloseBtn").gameObject));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LevelUpMsg>() == null, 5f), "the message stayed open");
        // The client's current level catches up with the new level once the message closes.
        Assert.Equal(PlayerData.Instance.m_iLvNum, PlayerData.Instance.m_iCurrentLvNum);
        // The machine's top bar shows the new level and the experience into it, as the server gave them.
        var bar = BarManager.Instance.GetTopBarControl();
        // The machine's top bar shows the new level as plain digits.
        Assert.Equal(PlayerData.Instance.m_iLvNum.ToString(), bar.m_LevelLabel.text);
        // The bar's value is experience over max as a float; 30 of 120, for example, reads 0.25.
        Assert.Equal((float)(PlayerData.Instance.m_dExpNum / PlayerData.Instance.m_dExpMax), bar.m_ExpBar.value);
    }

    // ------------------------------------------------------------------ VIP

    [Fact]
    public void The_VIP_banner_opens_the_VIP_status_with_the_players_points_toward_the_next_level()
    {
        GameFixture.Boot();
        var banners = BannerIconCtrl.Instance;
        // Two swipes to the left show the third banner (the VIP club); a tap on it opens the VIP window on its status page.
        for (int i = 0; i < 2; i++)
        {
            // Each drag of −100 on x moves the banners one place; 1.5 seconds lets each slide
            // finish before the next.
            Assert.True(UICamera.Drag(banners.m_DragArea, new Vector2(-100, 0)));
            Host.Run(1.5f);
        }
        // A tap on the drag area opens whichever banner is showing, here the VIP club.
        Assert.True(UICamera.Click(banners.m_DragArea));
        VIPStatus status = null;
        Assert.True(Host.RunUntil(() => (status = Object.FindObjectOfType<VIPStatus>()) != null && GameFixture.Answered("GET_VIP_INFO", 0), 10f), "the VIP status did not open");
        // Two frames so the status page fills its labels after GET_VIP_INFO.
        Host.Step(2);
        // The label reads points/next: 40 points with 100 needed for the next level gives
        // "40/100". The needed points come from the VIP info entry at the player's current VIP
        // type.
        Assert.Equal(PlayerData.Instance.m_iVIPPointNum + "/" + PlayerData.Instance.m_VIPInfoList[PlayerData.Instance.m_iVIPType].m_iNextLvVp, status.m_VPNumLabel.text);
    }

    /// <summary>Opens the store on its coin page from the lobby's coin banner and buys the product of that price, paid.</summary>
    internal static void BuyPaid(GameServer.Server server, string price)
    {
        OpenStore();
        // The product ID is "coin" plus the price, such as "coin0.99", bought from that price's
        // row on page 0.
        GameFixture.PaidPurchase(server, "coin" + price, StoreRow(0, price).gameObject);
    }

    static void OpenStore()
    {
        // One swipe left shows the second banner, the coin banner, and a tap then opens the store.
        var banners = BannerIconCtrl.Instance;
        Assert.True(UICamera.Drag(banners.m_DragArea, new Vector2(-100, 0)));
        Host.Run(1.5f);
        Assert.True(UICamera.Click(banners.m_DragArea));
    }

    /// <summary>Steps until the store's page (0 coins, 1 gems) shows the product of that price; its row.</summary>
    static ProductListItem StoreRow(int page, string price)
    {
        ProductListItem row = null;
        // Matches an active row whose parent is named "Page" plus the page and whose price reads
        // "$ " plus the price; page 1 and "0.99" give a row under "Page1" showing "$ 0.99".
        Assert.True(Host.RunUntil(() => (row = Object.FindObjectsOfType<ProductListItem>().FirstOrDefault(r => r.gameObject.activeInHierarchy
            && r.transform.parent.name == "Page" + page && r.ProductPrice.text == "$ " + price)) != null, 10f), "the store shows no such product");
        return row;
    }

    /// <summary>Opens the store from the coin banner and, once its coin page is shown, taps its tab (1 gems, 2 the pass).</summary>
    static void OpenStoreTab(int tab)
    {
        OpenStore();
        // The coin page's 0.99 row is awaited as the sign that the store has loaded before a tab
        // is tapped.
        StoreRow(0, "0.99");
        // The store's tab group is found by type; index 1 is gems and 2 the pass.
        Assert.True(UICamera.Click(Object.FindObjectOfType<UIRadioTabGroup>().m_TabButtons[tab]));
    }

    // ------------------------------------------------------------------ store

    [Fact]
    public void The_stores_gem_tab_lists_the_gems_and_buys_them_paid()
    {
        var server = GameFixture.Boot();
        int gems = PlayerData.Instance.m_iTicketBalance;
        OpenStoreTab(1);
        GameFixture.PaidPurchase(server, "gem0.99", StoreRow(1, "0.99").gameObject);
        // The gems must rise within 10 seconds of the payment.
        Assert.True(Host.RunUntil(() => PlayerData.Instance.m_iTicketBalance > gems, 10f), "no gems were added");
    }

    [Fact]
    public void A_main_games_top_bar_opens_the_store_which_buys_paid_and_closes_back_to_the_machine()
    {
        GameFixture.EnterMachine(0);
        var server = GameFixture.Server;
        // Sets the VIP window's static panel to buying coins before the top bar's coins option is
        // tapped, so the store opens on its coin page.
        VIPWindow.st_State = VIPWindow.StatePanel.BuyCoin;
        Assert.True(UICamera.Click(BarManager.Instance.GetTopBarControl().m_BuyCoinsOption));
        GameFixture.PaidPurchase(server, "coin0.99", StoreRow(0, "0.99").gameObject);
        // The main game's top bar must show the server's coins after the purchase, as the lobby's
        // does.
        AssertTopBar(server);
        Assert.True(UICamera.Click(Object.FindObjectOfType<PurchaseUICtrl>().transform.Find("CloseButton").gameObject));
        // Closing destroys the store within 5 seconds.
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<PurchaseUICtrl>() == null, 5f), "the store stayed");
        // The machine is back and usable after the store closes.
        GameFixture.BackInTheMainGame();
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void A_purchase_that_reaches_the_next_VIP_level_shows_the_VIP_up_message()
    {
        var server = GameFixture.Boot();
        // A new player starts at VIP 0, so one purchase crosses into VIP 1.
        Assert.Equal(0, PlayerData.Instance.m_iVIPType);
        BuyPaid(server, "19.99");     // 199 VP: VIP 1 opens at 100
        // The purchase result comes first; the VIP-up message may follow it.
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VpObtainedMsg>() != null, 10f), "no purchase result");
        VIPUpMsg up = null;
        Assert.True(Host.RunUntil(() => (up = Object.FindObjectOfType<VIPUpMsg>()) != null, 15f), "no VIP-up message");
        // The client's VIP type is 1 once the message shows.
        Assert.Equal(1, PlayerData.Instance.m_iVIPType);
        Assert.True(UICamera.Click(up.transform.Find("CloseBtn").gameObject));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VIPUpMsg>() == null, 5f), "the VIP-up message stayed open");
    }

    // ------------------------------------------------------------------ rotary prize wheel

    /// <summary>A paid purchase whose result is closed: the prize wheel its commit offered opens; the wheel's view.</summary>
    internal static RotaryRightUICtrl PrizeWheelAfterAPurchase(GameServer.Server server)
    {
        // The 0.99 coin product is bought first; its commit is what offers the prize wheel.
        BuyPaid(server, "0.99");
        VpObtainedMsg result = null;
        // The result's OK is only tapped once it is enabled.
        Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<VpObtainedMsg>()) != null
                                        && result.m_OkBtn.GetComponent<UIButton>().isEnabled, 10f), "no purchase result");
        // Closing the result brings up the prize wheel.
        Assert.True(UICamera.Click(result.m_OkBtn));
        RotaryRightUICtrl view = null;
        // The wheel is ready once its spin button is enabled.
        Assert.True(Host.RunUntil(() => (view = Object.FindObjectOfType<RotaryRightUICtrl>()) != null && view.m_SpinBtn.isEnabled, 5f), "the wheel did not open");
        return view;
    }

    [Fact]
    public void After_a_purchase_the_prize_wheel_bought_stops_on_the_servers_slot_and_pays_that_rate()
    {
        var server = GameFixture.Boot();
        string me = PlayerData.Instance.m_sAutoID;
        RotaryRightUICtrl view = PrizeWheelAfterAPurchase(server);
        double before = server.BalanceOf(me).Value;
        // The wheel's spin is itself a paid product, spec9.99, bought through its spin button.
        GameFixture.PaidPurchase(server, "spec9.99", view.m_SpinBtn.gameObject);

        var wheel = view.m_RotaryWheelCtrl;
        // Up to 30 seconds for the wheel to reach its END state.
        Assert.True(Host.RunUntil(() => wheel.State == RotaryWheelCtrl.WheelState.END, 30f), "the wheel did not stop");
        // It stops on the slot the server assigned, not on whatever slot the spin happened to
        // reach.
        Assert.Equal(wheel.AssignNum, wheel.GetCurrentIndex());
        // The server's balance has risen above its value before the spin's purchase.
        Assert.True(server.BalanceOf(me) > before);
        // The collect button under Step3 must become active; tapping it shows the prize in a
        // purchase-style message.
        Assert.True(Host.RunUntil(() => view.transform.Find("Step3/CollectBtn").gameObject.activeInHierarchy, 15f), "no collect button");
        Assert.True(UICamera.Click(view.transform.Find("Step3/CollectBtn").gameObject));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VpObtainedMsg>() != null, 10f), "the wheel's prize was not shown");
    }

    // ------------------------------------------------------------------ sales pop-ups

    /// <summary>Steps the lobby on, closing its pop-ups (news, adverts) with their OK button, until the condition holds.</summary>
    internal static bool PastPopups(System.Func<bool> done, float seconds)
    {
        return Host.RunUntil(() =>
        {
            // The condition is checked first each frame, so once it holds, no further message is
            // clicked.
            if (done()) return true;
            // Only a message box carrying a MsgButtonHandler is closed. A shown message without
            // one stays open, and the wait runs out.
            if (SystemMessageControl.IsMsgShow && SystemMessageControl.MsgGameObject != null)
            {
                var box = SystemMessageControl.MsgGameObject.GetComponent<MsgButtonHandler>();
                // The click result is ignored; if OK does not take the tap, the next frame tries
                // again.
                if (box != null) UICamera.Click(box.m_OKButton);
            }
            return false;
        }, seconds);
    }

    // ------------------------------------------------------------------ honor roll

    [Fact]
    public void The_honor_roll_shows_the_servers_rankings_one_after_another()
    {
        GameFixture.Boot();
        // The titles of every honor list in the scene, comma-joined, so "max_win" means exactly
        // one list is shown and it is that ranking.
        System.Func<string> shown = () => string.Join(",", Object.FindObjectsOfType<HonorWinnerItemList>().Select(l => l.m_TitleLabel.text));
        Assert.True(Host.RunUntil(() => GameFixture.Answered("GET_HONOR_LIST", 0) && shown() == "max_win", 10f), "the first ranking is not shown: " + shown());
        var first = Object.FindObjectOfType<HonorWinnerItemList>();
        // The first winner's row has a name, so the rows were filled from the server's list.
        Assert.NotEqual(string.Empty, first.m_WinnerItemList[0].m_UserNameLabel.text);   // the ranking's winners
        // After its display time (the server's delay_time) the next ranking rolls in.
        Assert.True(Host.RunUntil(() => shown().Contains("total_win"), 10f), "the roll did not move on: " + shown());
    }

    [Fact]
    public void When_a_contest_day_ends_its_award_shows_the_prize_the_contest_showed_for_the_place_and_the_server_pays_it()
    {
        var server = GameFixture.Server;
        // a day days ahead, where no other player scores, on a week's first day (its end leaves the week running)
        long day = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        // The same weekday arithmetic as the week test, but from 14, which lands on a Monday 8 to
        // 14 days ahead; a Friday gives 4, and 10 days later is a Monday.
        int ahead = 14 - (int)((day + 3) % 7);
        // (before the hour's slots race starts: its titles change by the hour, and a spin in one would have the next lobby show
        // the race's result first)
        server.SetClockInHour(ahead * 86400 + 2 * 60);
        // The finally below hands the server's clock back even if an assertion fails.
        try
        {
            // A spin on machine 0 scores a new player's contest points for that day.
            SlotTests.Spin(GameFixture.EnterMachine(0));            // a new player's contest points of the day
            string me = PlayerData.Instance.m_sAutoID;
            GameFixture.BootToLobby(Host.DeviceId);
            var contest = OpenContest();
            // The player's prize as the contest shows it for the place; the award must show the
            // same string.
            string prize = contest.m_RaceItem.m_RewardLabel.text;    // the place's prize, as the contest shows it
            Assert.True(UICamera.Click(contest.m_CloseButton));
            // The server's balance before the day ends; the award's payment is measured from it.
            double before = server.BalanceOf(me).Value;

            server.SetClockInHour((ahead + 1) * 86400 + 10 * 60);    // the day is over: the next lobby shows its award
            GameFixture.BootToLobby(Host.DeviceId);
            RankAwardCtrl award = null;
            Assert.True(Host.RunUntil(() => (award = Object.FindObjectOfType<RankAwardCtrl>()) != null, 20f), "no contest award");
            // The award's amount label must read exactly the string the contest showed.
            Assert.Equal(prize, award.transform.Find("RewardGroup/Amount").GetComponent<UILabel>().text);
            // The prize is parsed with NumberStyles.Number, so "1,000" reads 1000, and the
            // server's balance must have risen by exactly that.
            Assert.Equal(before + double.Parse(prize, System.Globalization.NumberStyles.Number), server.BalanceOf(me));
            Assert.True(UICamera.Click(award.transform.Find("CollectButton").gameObject));
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<RankAwardCtrl>() == null, 5f), "the award stayed");
            // After the award is collected, the client's coins equal the server's balance.
            Assert.Equal(server.BalanceOf(me), PlayerData.Instance.m_dMoneyNum);
        }
        finally { server.SetClockInHour(-1); }
    }

    // ------------------------------------------------------------------ missions and period rewards

    [Fact]
    public void A_week_card_bought_pays_its_daily_reward_at_the_next_login()
    {
        var server = GameFixture.Boot();
        string me = PlayerData.Instance.m_sAutoID;
        OpenStoreTab(2);     // the store's pass tab
        ProductWeeklyPassItem card = null;
        // Only a week card row with a non-negative ListID is taken.
        Assert.True(Host.RunUntil(() => (card = Object.FindObjectsOfType<ProductWeeklyPassItem>().FirstOrDefault(r => r.ListID >= 0)) != null, 10f), "no week card");
        // The coins per day as the card shows them; the next login's payment must read the same.
        string perDay = card.transform.Find("m_AmountPerDayOnSale").GetComponent<UILabel>().text;   // the coins a day the card shows
        GameFixture.PaidPurchase(server, "spec4.99", card.transform.Find("BuyButton").gameObject);
        // The purchase is committed on the server before the balance is read.
        Assert.True(Host.RunUntil(() => GameFixture.Answered("COMMIT_PURCHASE", 0), 10f), "the week card was not committed");
        // The balance just after the purchase is the base for the next login's reward.
        double bought = server.BalanceOf(me).Value;

        // The next login: the lobby shows the card's daily reward, paid by the server, and its OK collects it on screen.
        GameFixture.BootToLobby(Host.DeviceId);
        // The server pays at login: the rise, formatted N0, must read as the card's per-day label.
        Assert.Equal(perDay, (server.BalanceOf(me).Value - bought).ToString("N0"));
        MsgButtonHandler board = null;
        // The reward board is the message whose topic reads "Week card". PastPopups clears other
        // messages that come before it.
        Assert.True(PastPopups(() => (board = Object.FindObjectsOfType<MsgButtonHandler>().FirstOrDefault(b => b.m_TopicText.text == "Week card")) != null, 20f), "no period reward");
        Assert.True(GameFixture.Answered("GET_PERIOD_REWARD", 0));
        Assert.True(UICamera.Click(board.m_OKButton));
        // After OK, the client's coins catch up with the server's balance within 5 seconds.
        Assert.True(Host.RunUntil(() => PlayerData.Instance.m_dMoneyNum == server.BalanceOf(me), 5f));
    }

    // ------------------------------------------------------------------ slots race

    [Fact]
    public void When_the_slots_race_starts_its_board_shows_the_race_and_a_tap_on_one_of_its_machines_enters_it_whose_panel_follows_the_race_to_its_end()
    {
        var server = GameFixture.Server;
        server.SetClockInHour(4 * 60);      // the hour's race waits to start (minutes 0-4)
        try
        {
            GameFixture.Boot();
            Assert.True(server.SetLevel(PlayerData.Instance.m_sAutoID, 50));   // every race machine open
            // A fresh boot so the client sees level 50.
            GameFixture.BootToLobby(Host.DeviceId);
            // the race is asked for (its tip, or its rank where the last race seen was running)
            Assert.True(Host.RunUntil(() => GameFixture.Answered("GET_CONTEST_RANK_TIP", 0) || GameFixture.Answered("GET_CONTEST_RANK", 0), 10f), "the race was not asked for");

            // Minute 10 of the hour: the race is running, and the client's next poll brings up its
            // board.
            server.SetClockInHour(10 * 60);  // the race has started: the next poll shows its board
            SlotsRaceTipCtrl notice = null;
            // Up to 60 seconds for the poll, the contest info board and an answered
            // GET_CONTEST_GAME_LIST.
            Assert.True(Host.RunUntil(() => (notice = Object.FindObjectOfType<SlotsRaceTipCtrl>()) != null
                && notice.CheckBoardIsShown((int)SlotsRaceTipCtrl.BoardType.ContestInfo) && GameFixture.Answered("GET_CONTEST_GAME_LIST", 0), 60f), "no race board");
            // The first board under the notice is the info board whose buttons are tapped.
            var info = notice.GetComponentsInChildren<SlotsRaceTipBoard>()[0];
            // Two frames so the board fills its text.
            Host.Step(2);
            Assert.NotEqual(string.Empty, info.m_ContentLabel.text);   // the race's machines

            // Button 1 shows the race's machines as icons under the notice.
            Assert.True(UICamera.Click(info.m_Buttons[1]));
            GameIconControl icon = null;
            // (a tap on the machine last played only closes the board, as from inside that machine: another is taken)
            Assert.True(Host.RunUntil(() => (icon = notice.GetComponentsInChildren<GameIconControl>().FirstOrDefault(i => i.CanPlay && i.debugGameID - 1 != GameData.Instance.sceneData.MachineNO)) != null, 5f), "the race's machines are not shown");
            // The scene name for the chosen machine's 0-based index.
            string scene = GameConfig.Instance.ConvertIndexToMGsceneName(icon.debugGameID - 1);
            Assert.True(UICamera.Click(icon.gameObject));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 30f), "the race machine did not load");

            // There the race panel shows the race's rank replies: its players, the places around the player once a spin has
            // placed them and the top places; the prizes by place when its pool is tapped; its pool once the race is over.
            System.Collections.IDictionary rank = null, prizes = null;
            // Each handler keeps the last reply of its kind, and the checks below read these
            // dictionaries directly.
            System.EventHandler onRank = (s, e) => rank = ((NetworkConnt.ReceiveDataArgs)e).m_Data, onPrizes = (s, e) => prizes = ((NetworkConnt.ReceiveDataArgs)e).m_Data;
            // Attached only for the race part; the inner finally detaches both, so the handlers do
            // not outlive this test.
            NetworkConnt.Instance.ReceiveGetContestRankEvent += onRank;
            NetworkConnt.Instance.ReceiveGetContestPrizeListEvent += onPrizes;
            try
            {
                Assert.True(server.PlainSpins(PlayerData.Instance.m_sAutoID));
                GameFixture.WaitForMainGame();
                // TapSpin does not wait for the spin's end; the rank wait below does the waiting.
                SlotTests.TapSpin();
                var panel = Object.FindObjectOfType<SlotsRaceRankTable>();
                // Compares the first three entries of a reply list, as "rank nickname", with the
                // active rows' labels in order. Reply rows 1 A, 2 B and 3 C need the active labels
                // to read exactly "1 A", "2 B" and "3 C".
                System.Func<string, SlotsRaceRankInfo[], bool> shows = (list, places) => ((System.Collections.IList)rank[list]).Cast<System.Collections.IDictionary>().Take(3)
                    .Select(r => r["rank"] + " " + r["nickname"]).SequenceEqual(places.Where(p => p.gameObject.activeSelf).Select(p => p.m_RankLabel.text + " " + p.m_NameLabel.text));
                // A positive player rank means the spin placed the player; the total players label
                // must match the reply, and both lists must show.
                Assert.True(Host.RunUntil(() => rank != null && System.Convert.ToInt32(rank["player_rank"]) > 0 && panel.m_PlayerNumLabelPlus.text == rank["total_player_num"].ToString()
                    && shows("current_rank_list", panel.m_SlotsRaceCurrentRankInfo) && shows("top_rank_list", panel.m_SlotsRaceTopRankInfo), 90f), "the panel does not show the race's ranks");

                // The pool area is tapped to ask for the prizes by place.
                Assert.True(UICamera.Click(panel.transform.Find("OnClickPrizePool").gameObject));
                // The number of active award rows equals the length of the reply's prize list.
                Assert.True(Host.RunUntil(() => prizes != null && panel.m_SlotsRaceAwardTable.m_Rows.Count(r => r.activeSelf) == ((System.Collections.IList)prizes["prize_list"]).Count, 10f), "no prizes");
                // Each prize, formatted N0, matches the non-empty prize labels in order.
                Assert.Equal(((System.Collections.IList)prizes["prize_list"]).Cast<object>().Select(p => System.Convert.ToDouble(p).ToString("N0")),
                    panel.m_SlotsRaceAwardTable.m_PrizeLabels.Where(l => l.text != string.Empty).Select(l => l.text));

                // Minute 52: the race is over.
                server.SetClockInHour(52 * 60);  // the race is over
                // The reply's status must be FINISH and the pool label must read its prize_pool in
                // N0.
                Assert.True(Host.RunUntil(() => System.Convert.ToInt32(rank["status"]) == (int)EnumDef.SLOTSRACE_FLOW_STATUS.FINISH
                    && panel.m_PrizeNumLabelPlus.text == System.Convert.ToDouble(rank["prize_pool"]).ToString("N0"), 60f), "the panel does not show the race's pool: " + panel.m_PrizeNumLabelPlus.text);
            }
            finally
            {
                // Detached whatever the outcome, so the handlers do not keep running against later
                // replies.
                NetworkConnt.Instance.ReceiveGetContestRankEvent -= onRank;
                NetworkConnt.Instance.ReceiveGetContestPrizeListEvent -= onPrizes;
            }
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void A_race_run_on_a_race_machine_is_paid_in_the_lobby_once_it_ends_and_its_points_message_lets_the_lobby_go_on_and_its_winners_take_the_pool_shown()
    {
        var server = GameFixture.Server;
        server.SetClockInHour(10 * 60);      // the race is running
        try
        {
            GameFixture.Boot();
            // Waits for race data that includes a playable game list.
            Assert.True(Host.RunUntil(() => SlotsRaceParseData.Instance != null && SlotsRaceParseData.Instance.getRaceData.m_CanPlayGameList != null, 10f), "no race");
            // The first game of the first group is a game ID, so EnterMachine below gets it minus
            // one.
            int game = SlotsRaceParseData.Instance.getRaceData.m_CanPlayGameList[0].m_iGameIDAry[0];
            SlotTests.Spin(GameFixture.EnterMachine(game - 1));
            string me = PlayerData.Instance.m_sAutoID;

            server.SetClockInHour(52 * 60);  // the race is over: the lobby shows its pool and pays it
            GameFixture.BootToLobby(Host.DeviceId);
            SlotsRaceTipBoard[] boards = null;
            // Three boards, inactive ones included, with the first one shown; that board carries
            // the pool.
            Assert.True(Host.RunUntil(() => (boards = SlotsRaceParseData.Instance.GetComponentsInChildren<SlotsRaceTipBoard>(true)).Length == 3 && boards[0].IsShown, 10f), "no race pool");
            // The pool as the first board's title shows it; the winners' prizes must add up to it.
            string pool = boards[0].m_TitleLabel.text;
            var award = SlotsRaceParseData.Instance.GetComponentInChildren<SlotsRaceAwardCtrl>(true);
            // The award window under the race data must become active.
            Assert.True(Host.RunUntil(() => award.gameObject.activeSelf, 10f), "no race award");
            Assert.True(GameFixture.Answered("GET_CONTEST_RESULT", 0));
            // The prize is already in the client's balance, matching the server, before the
            // collect.
            Assert.Equal(server.BalanceOf(me), PlayerData.Instance.m_dMoneyNum);   // the prize is in the balance shown
            // Collect brings up the race points message.
            Assert.True(UICamera.Click(award.transform.Find("CollectButton").gameObject));
            SlotsRaceScoreMsg points = null;
            Assert.True(Host.RunUntil(() => (points = Object.FindObjectOfType<SlotsRaceScoreMsg>()) != null, 10f), "no race points");
            // m_IsNoMsgShowing is false while the points message is open, so the lobby waits;
            // closing sets it back to true.
            Assert.False(SlotsRaceParseData.Instance.m_IsNoMsgShowing);             // the lobby waits for the message
            Assert.True(UICamera.Click(points.transform.Find("CloseButton").gameObject));
            Assert.True(SlotsRaceParseData.Instance.m_IsNoMsgShowing);

            // Minute 56: awarded, and the next poll shows the winners' board.
            server.SetClockInHour(56 * 60);  // awarded: the next poll shows the winners, whose prizes make up the pool shown
            Assert.True(Host.RunUntil(() => boards[2].IsShown, 60f), "no race winners");
            // Each winner line's last space-separated field is a prize, parsed with thousands
            // separators. Lines "1 A 60,000" and "2 B 40,000" sum to 100000, which must read
            // "100,000" like the pool.
            double paid = boards[2].m_ContentLabel.text.Split('\n').Sum(line => double.Parse(line.Substring(line.LastIndexOf(' ') + 1), System.Globalization.NumberStyles.Number));
            Assert.Equal(pool, paid.ToString("N0"));
        }
        finally { server.SetClockInHour(-1); }
    }

    // ------------------------------------------------------------------ credit tournament

    /// <summary>The lobby's tournament button opens the tournament lobby with its offer to enter; the offer.</summary>
    static TourEnterButtonHandler OpenTournamentOffer()
    {
        // The tournament button is found by name under the lobby host.
        Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("TournamentButton").gameObject));
        TourEnterButtonHandler offer = null;
        // Waits for the configured tournament lobby scene and an entry offer in it.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.TournamentLobbyName
            && (offer = Object.FindObjectOfType<TourEnterButtonHandler>()) != null, 30f), "no tournament offer");
        return offer;
    }

    [Fact]
    public void The_tournament_button_opens_the_tournament_lobby_whose_offer_pays_the_entry_and_plays_the_tournament_machine_on_its_credit()
    {
        var server = GameFixture.Boot();
        server.SetClockInHour(10 * 60);      // the hour's tournament runs for 50 more minutes
        try
        {
            string me = PlayerData.Instance.m_sAutoID;
            // The server's balance before the entry fee is taken.
            double balance = server.BalanceOf(me).Value;
            var offer = OpenTournamentOffer();
            // The offer names a machine by a 1-based game ID.
            Assert.NotEqual(0, offer.GameID);
            Assert.Equal("10,000", offer.m_MoneyLabel.text);   // the server's entry fee

            // The scene name for the offer's game ID minus one.
            string scene = GameConfig.Instance.ConvertIndexToMGsceneName(offer.GameID - 1);
            Assert.True(UICamera.Click(offer.transform.Find("EnterButton").gameObject));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 30f), "the tournament machine did not load");
            // The client is in tournament mode once the machine loads.
            Assert.True(GameData.Instance.IsTournament);
            // The server took the 10,000 entry fee.
            Assert.Equal(balance - 10000, server.BalanceOf(me));
            Assert.Equal(100000, PlayerData.Instance.m_dTournamentCredit);   // the ticket's credit

            // the tournament's lower bar: its SPIN plays on the ticket's credit, which the bar shows as the server answers it
            var bar = TourSceneManager.Instance.m_LowerPartController;
            // The host that runs this tournament machine's spins.
            var host = MainGameAgent.Instance.getMainGameHostInstance();
            Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 60f), "the tournament machine did not start");
            // Control button 2 is the bar's SPIN.
            Assert.True(UICamera.Click(bar.m_ControlButton[2].gameObject));
            // Checked with no frame stepped: the tap at once leaves the host not ready to spin.
            Assert.False(host.IsReadyToSpin());
            Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 30f), "the tournament spin did not end");
            // The credit label's animation targets the client's tournament credit as the server
            // answered it.
            Assert.Equal(PlayerData.Instance.m_dTournamentCredit, bar.m_CreditLabel.GetComponent<NumberAnimation>().targetNumber);
            Assert.Equal(balance - 10000, server.BalanceOf(me));   // the coins are not bet
            var mine = TourSceneManager.Instance.m_RankingPart.GetComponent<TourRankManager>().m_PlayItem.GetComponent<TourRankingItem>();
            // The live rank is awaited until it shows a place other than empty or "0".
            Assert.True(Host.RunUntil(() => mine.m_RankLabel.text != "" && mine.m_RankLabel.text != "0", 10f), "the live rank shows no place");
            // The place shown must be the player's rank as TourRankCtrl holds it.
            Assert.Equal(TourRankCtrl.Instance.GetUserRankNO().ToString(), mine.m_RankLabel.text);

            // the hour ends: the next spin finds the tournament closed, the result window shows the player's place and
            // score, and its button goes back to the tournament lobby, which collects the prize of that place
            server.SetClockInHour(3600 + 10);
            // A spin after the hour's end finds the tournament closed and brings up the result
            // window.
            Assert.True(UICamera.Click(bar.m_ControlButton[2].gameObject));
            TourGameFinishedWin result = null;
            Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<TourGameFinishedWin>()) != null, 30f), "no result window");
            // The closed tournament's spin must not have loaded the disconnect scene.
            Assert.False(SceneManager.GetSceneByName("DisConnectScene").isLoaded, "the closed tournament's spin lost the connection");
            // The place must be 1 to 3, the places with a prize below.
            int rank = int.Parse(result.m_RankLabel.text);
            Assert.InRange(rank, 1, 3);
            // The score label reads the client's tournament score in N0.
            Assert.Equal(PlayerData.Instance.m_dTournamentScore.ToString("N0"), result.m_ScoreLabel.text);
            Assert.True(UICamera.Click(result.transform.Find("BackButton").gameObject));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.TournamentLobbyName
                && Object.FindObjectOfType<TourEnterButtonHandler>() != null, 30f), "not back in the tournament lobby");
            // Prizes are 100,000, 50,000 and 20,000 by place, and rank − 1 indexes them. Place 2
            // gives 50000, so the balance must be the start minus 10000 plus 50000.
            Assert.Equal(balance - 10000 + new[] { 100000, 50000, 20000 }[rank - 1], server.BalanceOf(me));
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void A_tournament_prize_shows_in_the_lobby_with_the_place_and_prizes_and_its_OK_lets_the_bar_show_the_coins_and_gems()
    {
        var server = GameFixture.Boot();
        server.SetClockInHour(2 * 3600 + 10 * 60);   // a later hour's tournament, which no other test's player joins
        try
        {
            var offer = OpenTournamentOffer();
            Assert.True(UICamera.Click(offer.transform.Find("EnterButton").gameObject));
            // Waits for the tournament scene's manager and a host ready to spin.
            Assert.True(Host.RunUntil(() => TourSceneManager.Instance != null && MainGameAgent.Instance.getMainGameHostInstance().IsReadyToSpin(), 60f));
            server.SetClockInHour(3 * 3600 + 10);   // the hour ends: the spin shows the result, the first place
            Assert.True(UICamera.Click(TourSceneManager.Instance.m_LowerPartController.m_ControlButton[2].gameObject));
            TourGameFinishedWin result = null;
            Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<TourGameFinishedWin>()) != null, 30f), "no result window");
            // Back goes to the tournament lobby, which collects the prize.
            Assert.True(UICamera.Click(result.transform.Find("BackButton").gameObject));
            // the tournament lobby (which collects the prize) and its offer's cancel: the lobby shows the prize
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.TournamentLobbyName
                && (offer = Object.FindObjectOfType<TourEnterButtonHandler>()) != null, 30f), "not back in the tournament lobby");
            // Cancel on the offer leaves the tournament lobby for the main lobby.
            Assert.True(UICamera.Click(offer.transform.Find("CancelButton").gameObject));
            Assert.True(Host.RunUntil(GameFixture.InLobby, 30f), "not back in the lobby");
            TourRewardHandler prize = null;
            // The prize message may come after other pop-ups, which PastPopups closes.
            Assert.True(PastPopups(() => (prize = Object.FindObjectOfType<TourRewardHandler>()) != null, 30f), "no tournament prize message");
            // First place of one player, the only one joining that hour.
            Assert.Equal("1 / 1", prize.m_RankLabel.text);
            Assert.Equal("100,000", prize.m_CoinLabel.text);
            // The prize also carries gems, 10 of them, shown on the ticket label.
            Assert.Equal("10", prize.m_TicketLabel.text);
            Assert.True(UICamera.Click(prize.m_OKButton));
            // The shown system message is no longer the prize message.
            Assert.False(SystemMessageControl.MsgGameObject == prize.gameObject, "the prize message stayed open");
            AssertTopBar(server);   // no longer held back by the prize
            GameFixture.NoExceptionLogged();
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void The_tournament_machines_lower_bar_shows_the_lines_and_bet_and_its_bet_buttons_change_them()
    {
        var server = GameFixture.Boot();
        server.SetClockInHour(10 * 60);
        try
        {
            var offer = OpenTournamentOffer();
            Assert.True(UICamera.Click(offer.transform.Find("EnterButton").gameObject));
            Assert.True(Host.RunUntil(() => TourSceneManager.Instance != null && MainGameAgent.Instance.getMainGameHostInstance().IsReadyToSpin(), 60f));
            // The tournament's lower bar, whose control buttons are used by index.
            var bar = TourSceneManager.Instance.m_LowerPartController;
            Assert.Null(Object.FindObjectOfType<MainGameUIAgent>());   // its bar stands for the control bar
            // AssertBetLabels checks the lines, bet and total bet labels against the game's data.
            SlotTests.AssertBetLabels(bar.m_LineLabel, bar.m_BetLabel, bar.m_TotalBetLabel);
            // The bet per line before BET+, to which BET- must bring it back.
            double bet = GameData.Instance.BetPerLine;
            Assert.True(UICamera.Click(bar.m_ControlButton[3].gameObject));   // BET+
            // One second so the change reaches the data and the labels.
            Host.Run(1f);
            // BET+ changed the bet per line.
            Assert.NotEqual(bet, GameData.Instance.BetPerLine);
            SlotTests.AssertBetLabels(bar.m_LineLabel, bar.m_BetLabel, bar.m_TotalBetLabel);
            Assert.True(UICamera.Click(bar.m_ControlButton[4].gameObject));   // BET-
            Host.Run(1f);
            // BET- restored the bet per line shown before BET+.
            Assert.Equal(bet, GameData.Instance.BetPerLine);
            SlotTests.AssertBetLabels(bar.m_LineLabel, bar.m_BetLabel, bar.m_TotalBetLabel);
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void A_swipe_while_the_tournament_bars_LINE_minus_is_held_spins_on_the_lines_shown()
    {
        var server = GameFixture.Boot();
        server.SetClockInHour(10 * 60);
        try
        {
            var offer = OpenTournamentOffer();
            Assert.True(UICamera.Click(offer.transform.Find("EnterButton").gameObject));
            IMainGameHost host = null;
            Assert.True(Host.RunUntil(() => TourSceneManager.Instance != null && (host = MainGameAgent.Instance.getMainGameHostInstance()).IsReadyToSpin(), 60f));
            // Control button 6 is LINE−.
            GameObject lineDec = TourSceneManager.Instance.m_LowerPartController.m_ControlButton[6].gameObject;
            // The slice handler under the input handler takes swipe gestures.
            GameObject slice = Object.FindObjectOfType<InputHandler>().m_SliceInputHandler.gameObject;
            // The lines before the hold; more than one, so LINE− could have lowered them.
            int lines = GameData.Instance.sceneData.Lines;
            Assert.True(lines > 1);
            // Held, not clicked, so the press stays down while the swipe runs.
            Assert.True(UICamera.Hold(lineDec));
            Assert.True(UICamera.Drag(slice, new Vector2(0, -1000)));   // a second finger swipes down: the spin
            Host.Run(0.2f);
            // 0.2 seconds after the swipe the host is busy, so the spin started while LINE− was
            // still down.
            Assert.False(host.IsReadyToSpin());
            Host.Run(2f);
            // LINE− is released only after two more seconds, while the spin runs.
            UICamera.Release(lineDec);
            Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 30f), "the tournament spin did not end");
            Host.Run(2f);
            // Two seconds after the spin ends, the lines are as they were before the hold.
            Assert.Equal(lines, GameData.Instance.sceneData.Lines);
            GameFixture.NoExceptionLogged();
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void An_entry_the_coins_do_not_cover_is_refused_with_its_message_once_and_the_player_stays_in_the_tournament_lobby()
    {
        var server = GameFixture.Boot();
        server.SetClockInHour(10 * 60);
        try
        {
            // A balance of 100 is set on the server, below the entry fee.
            Assert.True(server.SetBalance(PlayerData.Instance.m_sAutoID, 100));   // short of the entry fee
            var offer = OpenTournamentOffer();
            Assert.True(UICamera.Click(offer.transform.Find("EnterButton").gameObject));
            // The entry must be refused with the not-enough-fee status.
            Assert.True(Host.RunUntil(() => GameFixture.Answered("TOURNAMENT_ENTER_GAME", (int)CodeStatus.E_TOURNAMENT_NOT_ENOUGH_ENTRY_FEE), 10f), "the entry was not refused");
            // Two seconds let any second copy of the message appear before counting.
            Host.Run(2f);
            // Messages whose text is the localized not-enough message.
            var shown = Object.FindObjectsOfType<MsgButtonHandler>().Where(b => b.m_ContentText.text == MultLang.GetText(Txt.TOURNAMENT_ERROR_COIN_OR_GEM_NOT_ENOUGH)).ToArray();
            // Exactly one such message.
            Assert.Single(shown);
            Assert.Equal(GameConfig.Instance.TournamentLobbyName, SceneManager.GetActiveScene().name);
            // No result window, and tournament mode stays off.
            Assert.Null(Object.FindObjectOfType<TourGameFinishedWin>());
            Assert.False(GameData.Instance.IsTournament);
            Assert.True(UICamera.Click(shown[0].m_OKButton));
            // OK closes the message within 5 seconds.
            Assert.True(Host.RunUntil(() => !SystemMessageControl.IsMsgShow, 5f), "the message stayed open");
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void Giving_up_the_tournament_credit_asks_first_then_shows_the_players_place_and_score()
    {
        var server = GameFixture.Boot();
        server.SetClockInHour(10 * 60);
        try
        {
            var offer = OpenTournamentOffer();
            Assert.True(UICamera.Click(offer.transform.Find("EnterButton").gameObject));
            Assert.True(Host.RunUntil(() => TourSceneManager.Instance != null && MainGameAgent.Instance.getMainGameHostInstance().IsReadyToSpin(), 60f));
            var giveUp = TourSceneManager.Instance.m_LowerPartController.m_ControlButton[7].gameObject;   // the tab allows a give-up
            // One frame so the bar sets the give-up button's state.
            Host.Step();
            // The give-up button is active, so the tab allows a give-up.
            Assert.True(giveUp.activeSelf);

            Assert.True(UICamera.Click(giveUp));
            Msg2ButtonHandler ask = null;
            // Giving up first asks a two-button question.
            Assert.True(Host.RunUntil(() => (ask = Object.FindObjectOfType<Msg2ButtonHandler>()) != null, 5f), "no give-up question");
            // OK confirms and brings up the result window.
            Assert.True(UICamera.Click(ask.m_OKButton));
            TourGameFinishedWin result = null;
            Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<TourGameFinishedWin>()) != null, 30f), "no result window");
            // The place is read from the server and is at least 1.
            Assert.True(int.Parse(result.m_RankLabel.text) >= 1, "the server's place was not read");
            Assert.Equal(PlayerData.Instance.m_dTournamentScore.ToString("N0"), result.m_ScoreLabel.text);
            // The server answered TOURNAMENT_GIVE_UP_CREDIT with status 0.
            Assert.True(GameFixture.Answered("TOURNAMENT_GIVE_UP_CREDIT", 0));
        }
        finally { server.SetClockInHour(-1); }
    }
}

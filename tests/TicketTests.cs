// The ticket games and some platform features: the ticket center and its games (dice board, god of wealth,
// vampire tiles, scratch card, Mario, triple seven, double-up poker), the main-game video, settings and language,
// audio, the debug components; then the rules and error paths they rest on. Each starts from the lobby on the
// server stand-in, as the program gets there (boot, login, lobby), and goes on as the program does: a button the scene
// holds (the lobby's gem party, the center's menu paged to a game and its icon tapped), the loading scene, the scene
// table's row.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the client the way a player would and checks that what it shows and stores matches what
/// the server sent. Navigation goes through UICamera clicks and drags, and Host.RunUntil polls
/// frames until a condition holds or a time limit passes. Replies are caught by handlers that are
/// attached to NetworkConnt events before the triggering tap and removed in finally blocks. Private
/// state is read by reflection through Field. Singletons such as PlayerData, TicketGameBetData,
/// GameConfig and GameManager outlive a single boot, so values one test leaves behind can shape the
/// next, and some tests restore them when they finish.
/// </summary>
[Collection("Engine")]
public class TicketTests
{
    /// <summary>
    /// Only instance members are searched, whether public or not; Field adds DeclaredOnly so that
    /// each class in the chain is asked only for the fields it declares itself.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Walks from the object's runtime type up through its base types and returns the first field
    /// with the given name, so a derived field hides a base field of the same name. It throws,
    /// naming the runtime type, when no class in the chain has the field, and the cast throws when
    /// the stored value is not a T.
    /// </summary>
    static T Field<T>(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            // Private fields of a base class are not returned when the derived type is queried,
            // which is why each base type is asked separately.
            var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new InvalidOperationException(target.GetType().Name + " has no field " + name);
    }

    /// <summary>Listens to one NetworkConnt event while the action runs; gives the reply's data.</summary>
    static IDictionary Reply(string eventName, Action action, float seconds = 15f)
    {
        // Null means no reply has arrived yet; the wait below ends as soon as the handler sets it.
        IDictionary data = null;
        // The event is looked up by its name; a name NetworkConnt does not declare gives null, and
        // the next line then throws NullReferenceException.
        var ev = typeof(NetworkConnt).GetEvent(eventName);
        // A reply that carries no data becomes an empty Hashtable, so the wait still ends and
        // callers get an empty dictionary rather than a timeout. A second reply raised before the
        // handler is removed overwrites the first.
        EventHandler listen = (s, e) => data = ((NetworkConnt.ReceiveDataArgs)e).m_Data ?? new Hashtable();
        // The handler is attached before the action runs, so a reply raised during the action
        // itself is not missed.
        ev.AddEventHandler(NetworkConnt.Instance, listen);
        try
        {
            action();
            // The failure message carries the last ten log lines.
            Assert.True(Host.RunUntil(() => data != null, seconds), eventName + ": no reply; last log: " + GameFixture.LastLines(10));
        }
        finally
        {
            // Removing the handler in finally, even when the assert fails, keeps it from catching
            // replies meant for later tests.
            ev.RemoveEventHandler(NetworkConnt.Instance, listen);
        }
        return data;
    }

    /// <summary>Opens the ticket center from the lobby's gem party and waits for its menu.</summary>
    static TicketGameMenu OpenCenter()
    {
        // GameObject.Find sees only active objects, so the lobby and its gem party button must
        // already be showing.
        Assert.True(UICamera.Click(GameObject.Find("GemPartyEnter")));
        // Both conditions must hold, so the menu returned already has its game icons in place.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "TicketCenterLobby"
            && UnityEngine.Object.FindObjectsOfType<TicketGameMenuItem>().Length > 0, 30f), "the ticket center was not opened");
        return UnityEngine.Object.FindObjectOfType<TicketGameMenu>();
    }

    /// <summary>The menu's icon of the game where a tap reaches it (the three middle slots), else null.</summary>
    static TicketGameMenuItem Icon(string name)
    {
        // An icon counts only if it is active, carries the game's name and has an OnClick sender
        // with ID 1, 2 or 3. An icon outside those slots gives null, which PageTo uses as its
        // signal to keep paging.
        return UnityEngine.Object.FindObjectsOfType<TicketGameMenuItem>().FirstOrDefault(i => i.gameObject.activeSelf && i.m_strGameName == name
            && i.GetComponents<UIButtonEventSender>().Any(s => s.trigger == UIButtonEventSender.Trigger.OnClick && s.ID >= 1 && s.ID <= 3));
    }

    /// <summary>Pages the center's menu until the game's icon is where a tap reaches it.</summary>
    static TicketGameMenuItem PageTo(TicketGameMenu menu, string name)
    {
        // The server's game order is taken as the menu's order and decides which way to drag.
        var games = TicketGameData.Instance.TicketGameInfoList.Select(g => g.m_strGameNm).ToList();
        // A name the server did not list fails here rather than being paged for in vain.
        Assert.Contains(name, games);
        var page = menu.m_DragPageManager.GetComponentInChildren<UIDragPage>();
        // At most one drag per listed game, so an icon that never reaches the middle slots ends in
        // the assert below instead of an endless loop.
        for (int i = 0; i < games.Count && Icon(name) == null; i++)
        {
            // The centre game is the icon whose first sender has ID 2; First throws if no icon has
            // it.
            string centre = UnityEngine.Object.FindObjectsOfType<TicketGameMenuItem>().First(g => g.GetComponent<UIButtonEventSender>().ID == 2).m_strGameName;
            // Each drag moves half a page, leftwards when the wanted game comes after the centre
            // one. Example: games A to E with C in the centre and E wanted, index 4 is greater
            // than 2, so the drag is -0.5 times the page width.
            float step = menu.m_DragPageManager.pageSize.x * (games.IndexOf(name) > games.IndexOf(centre) ? -0.5f : 0.5f);
            Assert.True(UICamera.Drag(page.gameObject, new Vector2(step, 0f)));
        }
        Assert.NotNull(Icon(name));
        return Icon(name);
    }

    /// <summary>Enters a ticket game as a player does: the ticket center, its menu paged to the game, a tap on its icon.</summary>
    static void EnterTicketGame(string name)
    {
        // The scene the tap loads must be named after the game itself, as the next line expects.
        Assert.True(UICamera.Click(PageTo(OpenCenter(), name).gameObject));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == name, 30f), name + " was not loaded");
    }

    /// <summary>Enters the dice board and waits until the bet explanation asks for a bet.</summary>
    static TicketJBMainControl EnterJackBean()
    {
        EnterTicketGame("JackBeanstalk");
        // Passing null means any board found counts as the new one.
        return JackBeanAsksForABet(null);
    }

    /// <summary>Waits for the dice board (another than the one before, which a collect reloads) to ask for a bet.</summary>
    static TicketJBMainControl JackBeanAsksForABet(TicketJBMainControl before)
    {
        // The lambda below assigns jb on every poll, so once the wait ends it holds the board that
        // satisfied it.
        TicketJBMainControl jb = null;
        // A collect reloads the scene, and the old board can still be found for a few frames;
        // requiring an object other than the one passed in keeps the old board from being
        // returned.
        Assert.True(Host.RunUntil(() => (jb = UnityEngine.Object.FindObjectOfType<TicketJBMainControl>()) != null && jb != before, 30f), "the board was not loaded");
        // The game state is a private field, so it is read by reflection; COMMENT is the state in
        // which the board asks for a bet.
        Assert.True(Host.RunUntil(() => Field<TicketJBMainControl.GameState>(jb, "_nGameState") == TicketJBMainControl.GameState.COMMENT, 15f),
            "the board did not reach its bet explanation");
        Host.Run(1f);
        return jb;
    }

    // ---------------------------------------------------------------- the ticket center

    [Fact]
    public void TicketCenter_TheLobbysGemPartyButtonOpensTheCenterWithTheServersGames()
    {
        // Boot leaves the client in the lobby, where every test here starts.
        GameFixture.Boot();
        IDictionary sent = null;
        EventHandler listen = (s, e) => sent = ((NetworkConnt.ReceiveDataArgs)e).m_Data;
        // Attached before the tap, because the lobby info arrives while the center is loading.
        NetworkConnt.Instance.ReceiveTicketLobbyInfoAryFormatEvent += listen;
        try
        {
            Assert.True(UICamera.Click(GameObject.Find("GemPartyEnter")));
            // Waits both for the scene and for the server's list, so the comparisons below use the
            // list this visit received.
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "TicketCenterLobby" && sent != null, 30f));
            Host.Step(3);
        }
        finally
        {
            NetworkConnt.Instance.ReceiveTicketLobbyInfoAryFormatEvent -= listen;
        }
        // The server's game_list entries, kept in the order it sent them.
        var games = ((IList)sent["game_list"]).Cast<IDictionary>().ToList();
        var listed = TicketGameData.Instance.TicketGameInfoList;
        Assert.Equal(games.Select(g => Convert.ToString(g["game_name"])), listed.Select(g => g.m_strGameNm));
        // Only the exact value "on" counts as available; anything else must show as unavailable.
        Assert.Equal(games.Select(g => Convert.ToString(g["available"]) == "on"), listed.Select(g => g.m_bAvailable));
        // The menu's centre slots show the last ticket game played (an earlier test's), else the first game.
        var icons = UnityEngine.Object.FindObjectsOfType<TicketGameMenuItem>().Where(i => i.gameObject.activeSelf).Select(i => i.m_strGameName);
        // FindIndex gives -1 when the last played game is not listed or none has been played, and
        // Math.Max turns that into 0, the first game. Example: a saved name at index 2 expects
        // listed[2]; an unknown name expects listed[0].
        Assert.Contains(listed[Math.Max(0, listed.FindIndex(g => g.m_strGameNm == GameConfig.Instance.TicketGameName))].m_strGameNm, icons);
    }

    /// <summary>
    /// A freshly booted player has not reached the level that opens SuperSeven, unlike the later
    /// tests that raise the level to 8 first.
    /// </summary>
    [Fact]
    public void TicketCenter_AGameThePlayersLevelHasNotOpenedIsOffAndATapLeavesItShut()
    {
        GameFixture.Boot();
        var icon = PageTo(OpenCenter(), "SuperSeven");
        Assert.False(icon.IsCanPlay);
        Assert.True(UICamera.Click(icon.gameObject));
        // Two seconds pass so that a load, had the tap started one, would already have changed the
        // scene.
        Host.Run(2f);
        Assert.Equal("TicketCenterLobby", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Checks the ticket charge on the ready tap and that the board follows the server's roll.
    /// </summary>
    [Fact]
    public void JackBean_ARollMovesTheJackToTheServersSquareAndTheBetIsPaidInTickets()
    {
        GameFixture.Boot();
        var jb = EnterJackBean();
        int tickets = PlayerData.Instance.m_iTicketBalance;
        // The bet is read from the board's private field, not from its label.
        int bet = Field<int>(jb, "_iServerBetValue");

        Reply("ReceiveStartTicketJackBeanEvent", () => Assert.True(UICamera.Click(jb._ObjReadyButton)));
        Assert.True(Host.RunUntil(() => Field<TicketJBMainControl.GameState>(jb, "_nGameState") == TicketJBMainControl.GameState.PLAY, 5f));
        // The bet is taken from the ticket balance as soon as the game starts, without waiting for
        // the board.
        Assert.Equal(tickets - bet, PlayerData.Instance.m_iTicketBalance);

        IDictionary roll = Reply("ReceiveNextLevelTicketJackBeanEvent", () => Assert.True(UICamera.Click(jb._ObjRollButton)));
        int square = Convert.ToInt32(roll["jack_location"]);
        // The jack walks square by square, so up to 30 seconds are allowed for it to reach the
        // server's square.
        Assert.True(Host.RunUntil(() => Field<int>(jb, "m_iJackNowPosition") == square, 30f), "the jack did not reach square " + square);
        Assert.Equal(Convert.ToInt32(roll["dice_number"]), jb._Dice.m_iNumber);
    }

    [Fact]
    public void JackBean_WithoutTheTicketsForTheBetTheReadyButtonStartsNothing()
    {
        GameFixture.Boot();
        var jb = EnterJackBean();
        // One ticket short of the current bet.
        PlayerData.Instance.m_iTicketBalance = Field<int>(jb, "_iServerBetValue") - 1;
        // The number of start commands sent so far; an unchanged count afterwards shows the tap
        // sent none.
        int starts = GameFixture.CommandCount("START_TICKET_JACK_BEAN");

        Assert.True(UICamera.Click(jb._ObjReadyButton));
        Host.Run(2f);

        Assert.Equal(starts, GameFixture.CommandCount("START_TICKET_JACK_BEAN"));
        // The button's collider stays enabled, so the player can still tap it once they have
        // enough tickets.
        Assert.True(jb._ObjReadyButton.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void JackBean_TheBetButtonsWrapAroundTheServersBetList()
    {
        GameFixture.Boot();
        var jb = EnterJackBean();
        // The server's bets, read from the board's private array.
        int[] bets = Field<int[]>(jb, "m_iServerBetValueAry");

        // This holds only when the board starts on the first bet: stepping down from index 0 wraps
        // to the last bet.
        Assert.True(UICamera.Click(jb.m_BetDecObj));
        Assert.Equal(bets[bets.Length - 1].ToString(), jb.m_BetLabel.text);
        // Stepping up from the last bet wraps back to index 0.
        Assert.True(UICamera.Click(jb.m_BetAddObj));
        Assert.Equal(bets[0].ToString(), jb.m_BetLabel.text);
        // The awards follow the bet: a square's coins are its coins per bet unit times the bet.
        Assert.True(UICamera.Click(jb.m_BetAddObj));
        var items = Field<IList>(jb, "_serverItemListPlus");
        // The first square whose item carries a positive coin balance; squares without one have no
        // coin award to check.
        int first = Enumerable.Range(0, items.Count).First(i => ((IDictionary)items[i]).Contains("balance") && Convert.ToDouble(((IDictionary)items[i])["balance"]) > 0);
        // Award labels share the items' indices. Example: a balance of 2.5 at bet 20 must read 50,
        // formatted with N0 in the current culture.
        Assert.Equal((Convert.ToDouble(((IDictionary)items[first])["balance"]) * bets[1]).ToString("N0"), jb._MainAwards.m_sAwardText[first]);
    }

    [Fact]
    public void JackBean_ASavedBetPastTheServersListFallsBackToAListedBet()
    {
        GameFixture.Boot();
        // Index 4 lies just past the server's four bets.
        TicketGameBetData.Instance.m_iTicketJackBeanBet = 4;     // the server lists four bets: 0..3
        var jb = EnterJackBean();
        int[] bets = Field<int[]>(jb, "m_iServerBetValueAry");
        Assert.Equal(4, bets.Length);
        Assert.InRange(Field<int>(jb, "_iSelectAwardIndex"), 0, bets.Length - 1);
        Assert.Contains(jb.m_BetLabel.text, bets.Select(b => b.ToString()));
        // The bet explanation still shows, so an out-of-range saved bet did not stop the board
        // from reaching it.
        Assert.True(jb._ObjComment.activeSelf);
    }

    /// <summary>
    /// Plays rounds until one ends on a ticket square and checks every collect along the way.
    /// </summary>
    [Fact]
    public void JackBean_ATicketSquaresCollectPaysAndShowsTicketsAsTheServerDoes()
    {
        GameFixture.Boot();
        var jb = EnterJackBean();
        // Rounds are played until one ends on a ticket square (squares 5, 10 and 15 of the server's board); each collect
        // leaves the client's coins and tickets where the server's take left them, and the board shows them.
        IDictionary end = null, user = null;
        // At most 30 rounds; the loop stops early once the final roll's item holds a ticket.
        for (int round = 0; round < 30 && (end == null || !((IDictionary)end["item"]).Contains("ticket")); round++)
        {
            // Every round after the first waits for the board the previous collect reloaded.
            if (round > 0) jb = JackBeanAsksForABet(jb);
            Reply("ReceiveStartTicketJackBeanEvent", () => Assert.True(UICamera.Click(jb._ObjReadyButton)));
            end = null;
            while (end == null)
            {
                Assert.True(Host.RunUntil(() => Field<TicketJBMainControl.GameState>(jb, "_nGameState") == TicketJBMainControl.GameState.PLAY, 30f), "no roll offered");
                IDictionary roll = Reply("ReceiveNextLevelTicketJackBeanEvent", () => Assert.True(UICamera.Click(jb._ObjRollButton)));
                // The roll whose game_state is end_game closes the inner loop; earlier rolls only
                // move the jack.
                if (Convert.ToString(roll["game_state"]) == "end_game") end = roll;
                Assert.True(Host.RunUntil(() => Field<int>(jb, "m_iJackNowPosition") == Convert.ToInt32(roll["jack_location"]), 30f), "the jack did not move");
            }
            // Rounds with a big win are not collected here; clearing end keeps the outer loop
            // going.
            if (Convert.ToInt32(end["big_win"]) != 0) { end = null; continue; }
            Assert.True(Host.RunUntil(() => jb._ObjCollectBoard.activeSelf, 30f), "no collect board");
            // Collecting sends the take, whose user_info holds the totals the client must adopt.
            IDictionary take = Reply("ReceiveTakeTicketGameRewardTicketJackBeanEvent", () => Assert.True(UICamera.Click(jb._ObjCollectBoard)));
            user = (IDictionary)take["user_info"];
            Assert.Equal(Convert.ToInt32(user["ticket"]), PlayerData.Instance.m_iTicketBalance);
            Assert.Equal(Convert.ToDouble(user["balance"]), PlayerData.Instance.m_dMoneyNum);
            Assert.Equal(Convert.ToInt32(user["ticket"]).ToString("N0"), TicketGameManager.Instance.m_TicketLabel.text);
        }
        // Fails when 30 rounds went by without one ending on a ticket square.
        Assert.True(((IDictionary)end["item"]).Contains("ticket"), "no round ended on a ticket square");
        // The board reloads showing the tickets as it starts.
        JackBeanAsksForABet(jb);
        Assert.Equal(Convert.ToInt32(user["ticket"]).ToString("N0"), TicketGameManager.Instance.m_TicketLabel.text);
        // Nothing in the rounds, collects or reloads may have logged an exception.
        GameFixture.NoExceptionLogged();
    }

    /// <summary>Plays rounds until one wins (a round that won nothing: another bet).</summary>
    static void PlayGodRoundsUntilAWin(Ticket_GOW_GameCore gow)
    {
        // Rounds go on until one wins; m_dTotalWin is zero after a round that won nothing.
        PlayGodRound(gow);
        while (gow.m_dTotalWin == 0)
        {
            // Half a second between rounds before the next bet.
            Host.Run(0.5f);
            PlayGodRound(gow);
        }
    }

    /// <summary>Pays a bet and opens the boxes in turn until the round ends, each showing what the server opened; gives the last answer.</summary>
    static NetworkConnt.GodGameArgs PlayGodRound(Ticket_GOW_GameCore gow)
    {
        // The ticket balance and the count of start commands, taken before the tap; the count
        // going up shows the start was sent.
        int tickets = PlayerData.Instance.m_iTicketBalance, starts = GameFixture.CommandCount("START_TICKET_GOD");
        Assert.True(UICamera.Click(GameObject.Find("GOW_OnStart")));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("START_TICKET_GOD") > starts, 10f));
        Assert.True(gow.m_bIsPlaying);
        // The charge is the bet at the core's current bet index.
        Assert.Equal(tickets - gow.m_BetValues[gow.m_iBetIndex], PlayerData.Instance.m_iTicketBalance);

        NetworkConnt.GodGameArgs last = null;
        EventHandler listen = (s, e) => last = (NetworkConnt.GodGameArgs)e;
        NetworkConnt.Instance.ReceiveNextLevelTicketGodEvent += listen;
        try
        {
            // Boxes are opened in order, stopping as soon as the core says the round is over, so a
            // round may use fewer taps than there are boxes.
            for (int i = 0; i < gow._Boxes.Length && gow.m_bIsPlaying; i++)
            {
                // Cleared before each tap, so the wait sees this box's answer and not the previous
                // one's.
                last = null;
                Assert.True(UICamera.Click(gow._Boxes[i]));
                Assert.True(Host.RunUntil(() => last != null, 10f), "box " + i + " got no answer");
                // When the answer has no OpenItem, the last entry of BoxItems is taken as the box
                // just opened.
                int item = last.OpenItem != null ? Convert.ToInt32(last.OpenItem) : Convert.ToInt32(((IList)last.BoxItems)[((IList)last.BoxItems).Count - 1]);
                // A positive item shows as a multiplier, for example 3 as "x3"; a negative one as
                // "GOD"; zero as "END".
                Assert.Equal(item > 0 ? "x" + item : item < 0 ? "GOD" : "END", gow._BoxLabels[i].text);
            }
        }
        finally
        {
            NetworkConnt.Instance.ReceiveNextLevelTicketGodEvent -= listen;
        }
        Assert.False(gow.m_bIsPlaying);
        // The answer that ended the round must be the server's result, and its total win is what
        // the core keeps.
        Assert.Equal("result", last.ProtocolID);
        Assert.Equal(Convert.ToDouble(last.TotalWin), gow.m_dTotalWin);
        return last;
    }

    /// <summary>Enters the god of wealth with the bets of the server's odds table.</summary>
    static Ticket_GOW_GameCore EnterGod()
    {
        // Listened to while the game loads, because the odds table arrives with the enter reply.
        NetworkConnt.GodGameArgs enter = null;
        EventHandler listen = (s, e) => enter = (NetworkConnt.GodGameArgs)e;
        NetworkConnt.Instance.ReceiveEnterTicketGodEvent += listen;
        try
        {
            EnterTicketGame("Olympus");
            Assert.True(Host.RunUntil(() => enter != null, 10f));
        }
        finally
        {
            NetworkConnt.Instance.ReceiveEnterTicketGodEvent -= listen;
        }
        var gow = UnityEngine.Object.FindObjectOfType<Ticket_GOW_GameCore>();
        // The bets follow the server's bet_value list element by element, in order.
        Assert.Equal(((IList)((IDictionary)enter.OddsInfo)["bet_value"]).Cast<object>().Select(Convert.ToInt32), gow.m_BetValues);
        Host.Run(0.5f);
        return gow;
    }

    /// <summary>
    /// Checks that collecting a win adopts the server's tickets and coins and then reloads the
    /// game.
    /// </summary>
    [Fact]
    public void GodOfWealth_ACollectedWinLeavesTheServersTicketsAndCoinsShown()
    {
        GameFixture.Boot();
        var gow = EnterGod();
        PlayGodRoundsUntilAWin(gow);
        Assert.True(Host.RunUntil(() => gow._CollectButton.activeSelf, 5f));
        // The label is kept from before the collect, because the reload replaces the game's
        // objects.
        var shown = TicketGameManager.Instance.m_TicketLabel;

        IDictionary take = Reply("ReceiveDoubleUpTicketGameRewardEvent", () => Assert.True(UICamera.Click(gow._CollectButton)));
        // One frame passes for the client to apply the take's totals.
        Host.Step(1);
        var user = (IDictionary)take["user_info"];
        Assert.Equal(Convert.ToInt32(user["ticket"]), PlayerData.Instance.m_iTicketBalance);
        Assert.Equal(Convert.ToDouble(user["balance"]), PlayerData.Instance.m_dMoneyNum);
        Assert.Equal(Convert.ToInt32(user["ticket"]).ToString("N0"), shown.text);
        // A reload shows as a core other than the old one while the scene is still Olympus.
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Ticket_GOW_GameCore>() != gow && SceneManager.GetActiveScene().name == "Olympus", 30f), "the game was not reloaded");
    }

    /// <summary>
    /// Plays a win into the double-up, turns one card and takes any win.
    /// </summary>
    [Fact]
    public void DoubleUp_AWinTakenToTheDoubleUpShowsTheServersCardAndTheTakenWinIsPaidInTickets()
    {
        GameFixture.Boot();
        var gow = EnterGod();
        PlayGodRoundsUntilAWin(gow);
        Assert.True(Host.RunUntil(() => gow._DoubleUpButton.activeSelf, 5f));

        IDictionary enter = Reply("ReceiveEnterTicketDoubleUpEvent", () => Assert.True(UICamera.Click(gow._DoubleUpButton)));
        var core = TicketDoubleCore.Instance;
        // The double-up starts from exactly the win the round left.
        Assert.Equal(gow.m_dTotalWin, Convert.ToDouble(enter["win_ticket"]));
        Assert.True(Host.RunUntil(() => core.m_TicketDoubleUpTotalWin.m_TicketNumberAnimation.targetNumber == gow.m_dTotalWin, 5f));
        Host.Run(1f);
        // Taken after the double-up has opened, so only the taken win should add to it.
        int tickets = PlayerData.Instance.m_iTicketBalance;

        // Red: the server's card doubles the win or loses it.
        IDictionary hand = Reply("ReceiveNextLevelTicketDoubleUpEvent", () => Assert.True(UICamera.Click(core.m_TicketSuitManager.m_PressObjList[4])));
        int suit = Convert.ToInt32(hand["card_suit"]);
        var card = core.m_TicketPokerManager;
        Assert.True(Host.RunUntil(() => card.m_CardSuitLittle.gameObject.activeSelf, 5f), "the card was not turned");
        // card_suit and card_number index the sprite name tables in TicketScenes.
        Assert.Equal(TicketScenes.CardSuits[suit], card.m_CardSuitLittle.GetComponent<UISprite>().spriteName);
        // Suits 1 and 2 use the red number sprite; every other suit uses the black one.
        var number = suit == 1 || suit == 2 ? card.m_CardNumberRed : card.m_CardNumberBlack;
        Assert.Equal(TicketScenes.CardNumbers[Convert.ToInt32(hand["card_number"])], number.GetComponent<UISprite>().spriteName);
        double win = Convert.ToDouble(hand["win_ticket"]);
        // A lost hand's win is zero, and the total must fall to it.
        Assert.True(Host.RunUntil(() => core.m_TicketDoubleUpTotalWin.m_TicketNumberAnimation.targetNumber == win, 10f), "the total does not show the hand's win");
        // Only a kept win is taken, with button 6; after a loss the double-up returns by itself.
        if (win > 0)
        {
            Host.Run(3f);
            Reply("ReceiveDoubleUpTicketGameRewardEvent", () => Assert.True(UICamera.Click(core.m_TicketSuitManager.m_PressObjList[6])));
            // The balance must rise by exactly the hand's win over the balance taken before the
            // hand.
            Assert.True(Host.RunUntil(() => PlayerData.Instance.m_iTicketBalance == tickets + win, 5f), "the win was not paid");
        }
        // Either way, the double-up must close and hand back to the game's scene.
        Assert.True(Host.RunUntil(() => TicketDoubleCore.Instance == null && SceneManager.GetActiveScene().name == "Olympus", 30f), "the double-up did not go back to the game");
    }

    /// <summary>
    /// Button 7 of the suit manager leaves the double-up without playing a hand.
    /// </summary>
    [Fact]
    public void DoubleUp_TheLeaveButtonGoesBackToTheGame()
    {
        GameFixture.Boot();
        var gow = EnterGod();
        PlayGodRoundsUntilAWin(gow);
        Assert.True(Host.RunUntil(() => gow._DoubleUpButton.activeSelf, 5f));
        Reply("ReceiveEnterTicketDoubleUpEvent", () => Assert.True(UICamera.Click(gow._DoubleUpButton)));
        Host.Run(1f);

        Assert.True(UICamera.Click(TicketDoubleCore.Instance.m_TicketSuitManager.m_PressObjList[7]));
        Assert.True(Host.RunUntil(() => TicketDoubleCore.Instance == null && SceneManager.GetActiveScene().name == "Olympus", 30f), "leave did not go back to the game");
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void MonsterBar_APickedTileShowsTheServersItem()
    {
        var server = GameFixture.Boot();
        // Level 3 lets this player into MonsterBar.
        server.SetLevel(PlayerData.Instance.m_sAutoID, 3);
        EnterTicketGame("MonsterBar");
        var core = TicketMoGameCore.Instance;
        Assert.True(Host.RunUntil(() => core.bIsInitState && core._PlayButton.activeSelf, 10f));
        Reply("ReceiveStartTicketMosterEvent", () => Assert.True(UICamera.Click(core._PlayButton)));
        // The start reply takes the game out of its initial state.
        Assert.False(core.bIsInitState);

        // The fourth tile of the set is picked.
        var tile = core._ItemSet._AllItemObj[3].GetComponent<TicketMoItem>();
        IDictionary open = Reply("ReceiveNextLevelTicketMosterEvent", () => Assert.True(UICamera.Click(tile.gameObject)));
        // The score label is enabled only once the tile has been revealed.
        Assert.True(Host.RunUntil(() => tile._Score.GetComponent<UILabel>().enabled, 5f), "the tile was not revealed");
        Assert.Equal(Convert.ToInt32(open["open_item"]), tile.GetScore());
    }

    /// <summary>
    /// Buys a card, scratches one cell, then collects the card.
    /// </summary>
    [Fact]
    public void ScratchCard_ACellShowsTheServersPrizeAndCollectingPaysTheCard()
    {
        var server = GameFixture.Boot();
        EnterTicketGame("HotChilies");
        var scratch = UnityEngine.Object.FindObjectOfType<ScratchGameCore>();
        Assert.True(Host.RunUntil(() => scratch.m_CardList.Count > 0, 10f), "no cards on offer");
        int tickets = PlayerData.Instance.m_iTicketBalance;
        // The second offered card's serial; its button, at the same index, is tapped below.
        string serial = scratch.m_CardList[1];

        NetworkConnt.ScratchCardArgs bought = null;
        EventHandler buy = (s, e) => bought = (NetworkConnt.ScratchCardArgs)e;
        NetworkConnt.Instance.ReceiveScratchSelectCardEvent += buy;
        try
        {
            Assert.True(UICamera.Click(scratch.m_CardButtons[1]));
            Assert.True(Host.RunUntil(() => scratch.m_bIsPlaying, 10f), "the card was not bought");
        }
        finally
        {
            NetworkConnt.Instance.ReceiveScratchSelectCardEvent -= buy;
        }
        // The server must have sold the very card that was tapped.
        Assert.Equal(serial, bought.CardSerialNumber);
        Assert.Equal(tickets - scratch.m_iBet, PlayerData.Instance.m_iTicketBalance);

        NetworkConnt.ScratchSelectGridArgs cell = null;
        EventHandler listen = (s, e) => cell = (NetworkConnt.ScratchSelectGridArgs)e;
        NetworkConnt.Instance.ReceiveScratchSelectGridEvent += listen;
        try
        {
            // The fifth cell is scratched.
            Assert.True(UICamera.Click(scratch.m_Grids[4].ClickRegionBtn.gameObject));
            Assert.True(Host.RunUntil(() => cell != null, 10f), "the cell got no answer");
        }
        finally
        {
            NetworkConnt.Instance.ReceiveScratchSelectGridEvent -= listen;
        }
        Assert.Equal(cell.Grids[4].Balance, scratch.m_Grids[4].Coin);
        // A cell without a bonus letter must show an empty string, not null.
        Assert.Equal(cell.Grids[4].BonusLetter ?? string.Empty, scratch.m_Grids[4].BonusLetter);
        Assert.NotEqual(ScratchGameCardGrid.Status.Closed, scratch.m_Grids[4].NowStatus);
        // The card's running win is shown with N0 formatting.
        Assert.Equal(cell.CardBalance.ToString("N0"), scratch.m_CardWinLabel.text);

        Assert.True(UICamera.Click(scratch.m_CollectButton));
        Assert.True(Host.RunUntil(() => !scratch.m_bIsPlaying, 10f), "the card was not paid");
        // Collecting sets every cell, not only the scratched one.
        Assert.True(scratch.m_Grids.All(g => g.IsSetted));
        // The coin balance must equal what the server holds for this player.
        Assert.Equal(server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
    }

    [Fact]
    public void Mario_TheCentersMarioLightsTheServersLampAndWaitsForTheWinToBeTaken()
    {
        var server = GameFixture.Boot();
        // Level 5 lets this player into Wonderland.
        server.SetLevel(PlayerData.Instance.m_sAutoID, 5);
        EnterTicketGame("Wonderland");
        MarioGameUpdater mario = null;
        // Waits until the bets have arrived, since the charge below is read from that list.
        Assert.True(Host.RunUntil(() => (mario = UnityEngine.Object.FindObjectOfType<MarioGameUpdater>()) != null && mario.m_BetList.Count > 0, 10f));
        int tickets = PlayerData.Instance.m_iTicketBalance;

        NetworkConnt.MarioSpinArgs args = null;
        EventHandler listen = (s, e) => args = (NetworkConnt.MarioSpinArgs)e;
        NetworkConnt.Instance.ReceiveSpinMarioGameEvent += listen;
        try
        {
            Assert.True(UICamera.Click(mario.m_SpinButton));
            // Needs both the spin's answer and the light coming to rest.
            Assert.True(Host.RunUntil(() => args != null && !mario.m_bIsSpinning, 10f), "the light did not stop");
        }
        finally
        {
            NetworkConnt.Instance.ReceiveSpinMarioGameEvent -= listen;
        }
        Assert.Equal(args.HitIndex, mario.m_iLit);
        Assert.True(mario.m_Lamps[args.HitIndex].activeSelf);
        // The charge is the bet at the machine's current bet index.
        Assert.Equal(tickets - (int)mario.m_BetList[mario.m_iBetIndex], PlayerData.Instance.m_iTicketBalance);
        // The collect button shows exactly when the lit lamp awards coins or tickets.
        Assert.Equal(args.HitAwardCoin > 0 || args.HitAwardTicket > 0, mario.m_CollectButton.activeSelf);
    }

    static SevenSlotCore EnterTripleSeven()
    {
        EnterTicketGame("SuperSeven");
        var seven = UnityEngine.Object.FindObjectOfType<SevenSlotCore>();
        // Spin taps are made only while the machine is idle.
        Assert.True(Host.RunUntil(() => seven.m_bIsIdle, 10f), "the machine did not get ready");
        return seven;
    }

    [Fact]
    public void TripleSeven_ASpinStopsTheReelsOnTheServersSymbolsLightsItsRowAndCollectingPaysIt()
    {
        var server = GameFixture.Boot();
        // Level 8 lets this player into SuperSeven.
        server.SetLevel(PlayerData.Instance.m_sAutoID, 8);
        var seven = EnterTripleSeven();

        IDictionary spin = Reply("ReceivedSpinTripleSevenSlotHandler", () => Assert.True(UICamera.Click(seven.m_SpinBtn.gameObject)));
        // The collect button appears only once the reels have stopped.
        Assert.True(Host.RunUntil(() => seven.m_CollectBtn.gameObject.activeSelf, 15f), "no collect choice after the spin");
        var reels = seven.m_WheelObject.GetComponent<SevenWheelModel>().m_Wheels.Select(r => r.m_iSymbol);
        // The reels' symbols, in wheel order, must be the server's spin_reels.
        Assert.Equal(((IList)spin["spin_reels"]).Cast<object>().Select(Convert.ToInt32), reels);
        // The paytable lights the row at the index of the server's prize.
        Assert.True(seven.m_Paytable.m_BingoLightList[Convert.ToInt32(spin["prize"])].activeSelf);
        var win = ((IList)spin["win_amount"]).Cast<object>().Select(Convert.ToDouble).ToList();
        // The ticket balance the spin reply reports, with the bet already taken.
        int tickets = Convert.ToInt32(((IDictionary)spin["user_info"])["ticket"]);

        Reply("ReceiveDoubleUpTicketGameRewardEvent", () => Assert.True(UICamera.Click(seven.m_CollectBtn.gameObject)));
        Assert.Equal(server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
        // The third win_amount entry is the ticket part, truncated to int. Example: 1,000 tickets
        // and a win of 50 give 1,050.
        Assert.Equal(tickets + (int)win[2], PlayerData.Instance.m_iTicketBalance);
        // The labels count up once the win has flown to them.
        Host.Run(2f);
        Assert.Equal((tickets + (int)win[2]).ToString("N0"), TicketGameManager.Instance.m_TicketLabel.text);
        Assert.Equal(server.BalanceOf(PlayerData.Instance.m_sAutoID)?.ToString("N0"), TicketGameManager.Instance.m_CoinLabel.text);
    }

    [Fact]
    public void TripleSeven_TheLobbysGemPartySuperSlotSpinsItsWinIsTakenThroughTheDoubleUpOntoTheTopBarAndItClosesWithNothingThrown()
    {
        var server = GameFixture.Boot();
        server.SetLevel(PlayerData.Instance.m_sAutoID, 8);     // the bet an earlier test's machine left chosen is allowed
        // The machine opens from the lobby's own button, without going through the ticket center.
        Assert.True(UICamera.Click(GameObject.Find("GemPartySuperSlot")));
        SevenSlotCore seven = null;
        Assert.True(Host.RunUntil(() => (seven = UnityEngine.Object.FindObjectOfType<SevenSlotCore>()) != null && seven.m_bIsIdle, 10f), "the machine did not get ready");

        // The lobby's ticket games' manager has neither labels nor loading circle: the spin's hint of the bet and the
        // double-up's wait show on none.
        Assert.True(UICamera.Click(seven.m_SpinBtn.gameObject));
        // The double-up choice appears once the spin has stopped on a win.
        Assert.True(Host.RunUntil(() => seven.m_DoubleUpBtn.gameObject.activeSelf, 15f), "no double-up choice after the spin");
        Reply("ReceiveEnterTicketDoubleUpEvent", () => Assert.True(UICamera.Click(seven.m_DoubleUpBtn.gameObject)));
        Host.Run(2f);
        // Button 6 of the suit manager takes the win straight away, without a hand.
        Reply("ReceiveDoubleUpTicketGameRewardEvent", () => Assert.True(UICamera.Click(TicketDoubleCore.Instance.m_TicketSuitManager.m_PressObjList[6])));
        // The double-up must close and leave the same machine idle again.
        Assert.True(Host.RunUntil(() => TicketDoubleCore.Instance == null && seven.m_bIsIdle, 15f), "the double-up did not go back to the machine");
        // The lobby's top bar shows the coins and gems the take left the player.
        var bar = BarManager.Instance.GetTopBarControl();
        // Coins and tickets are read together, so a single wait checks both.
        Func<string> shown = () => bar.m_MoneyNumber.GetLabelTxt + " / " + bar.m_TicketLabel.text;
        string owed = server.BalanceOf(PlayerData.Instance.m_sAutoID)?.ToString("N0") + " / " + PlayerData.Instance.m_iTicketBalance.ToString("N0");
        Assert.True(Host.RunUntil(() => shown() == owed, 5f), "the bar reads " + shown() + ", not " + owed);
        Assert.True(UICamera.Click(seven.transform.Find("CloseBtn").gameObject));
        // Unity's == treats a destroyed component as null, so this waits for the machine to be
        // destroyed.
        Assert.True(Host.RunUntil(() => seven == null, 2f), "the machine did not close");
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void TripleSeven_TheBetButtonsStepToTheServersMaxBetAndASpinIsChargedIt()
    {
        var server = GameFixture.Boot();
        server.SetLevel(PlayerData.Instance.m_sAutoID, 8);
        // Entering is wrapped in Reply, so the machine's enter data is caught as the scene loads.
        IDictionary enter = Reply("ReceivedEnterTripleSevenSlotDataHandler", () => EnterTicketGame("SuperSeven"));
        var seven = UnityEngine.Object.FindObjectOfType<SevenSlotCore>();
        Assert.True(Host.RunUntil(() => seven.m_bIsIdle, 10f), "the machine did not get ready");
        var bets = ((IList)enter["bet_info"]).Cast<IDictionary>().Select(b => Convert.ToInt32(b["value"])).ToList();
        // The highest bet index this player may use, as the server sends it.
        int max = Convert.ToInt32(enter["max_bet_id"]);
        Assert.Equal(bets[0].ToString(), seven.m_BetLabel.text);

        // Bet steps up to the max bet the server allows and wraps back; MaxBet goes straight to it.
        for (int id = 1; id <= max + 1; id++)
        {
            Assert.True(UICamera.Click(seven.transform.Find("BetBtn").gameObject));
            Assert.Equal(bets[id > max ? 0 : id].ToString(), seven.m_BetLabel.text);
        }
        Assert.True(UICamera.Click(seven.transform.Find("MaxBetBtn").gameObject));
        Assert.Equal(bets[max].ToString(), seven.m_BetLabel.text);

        int tickets = PlayerData.Instance.m_iTicketBalance;
        IDictionary spin = Reply("ReceivedSpinTripleSevenSlotHandler", () => Assert.True(UICamera.Click(seven.m_SpinBtn.gameObject)));
        // The spin reply's ticket balance shows the max bet was charged.
        Assert.Equal(tickets - bets[max], Convert.ToInt32(((IDictionary)spin["user_info"])["ticket"]));
    }

    /// <summary>
    /// The machine keeps the bet the last player spun at; a player whose level does not allow it has the spin refused,
    /// and the refusal is shown once.
    /// </summary>
    [Fact]
    public void TripleSeven_ASpinTheServerRefusesShowsItsMessageOnce()
    {
        // Level 10 allows the machine's highest bet, which the MaxBet tap below then leaves
        // chosen.
        var server = GameFixture.Boot();
        server.SetLevel(PlayerData.Instance.m_sAutoID, 10);
        var seven = EnterTripleSeven();
        Assert.True(UICamera.Click(seven.transform.Find("MaxBetBtn").gameObject));
        Reply("ReceivedSpinTripleSevenSlotHandler", () => Assert.True(UICamera.Click(seven.m_SpinBtn.gameObject)));

        // A second boot brings a new player, while the machine's saved bet stays.
        GameFixture.Boot();     // a new player, whose level allows a lower bet
        server.SetLevel(PlayerData.Instance.m_sAutoID, 8);
        try
        {
            seven = EnterTripleSeven();
            Assert.True(UICamera.Click(seven.m_SpinBtn.gameObject));
            // Waits until GameFixture records that the server answered the spin command with code
            // 6.
            Assert.True(Host.RunUntil(() => GameFixture.Answered("SPIN_TRIPLE_SEVEN_SLOT", 6), 10f), "the spin was not refused");
            Host.Run(1f);
            // Exactly one message box may be open after the refusal.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<MsgButtonHandler>());
        }
        finally { TicketGameBetData.Instance.m_iTicketSuperSevenBet = 0; }     // the next machine starts at a bet level 8 allows
    }

    // ---------------------------------------------------------------- the main-game video

    [Fact]
    public void MainGameVideo_DownloadsEachClipOnceAndPlaysTheOneAskedFor()
    {
        // Each visit builds the downloader on an inactive object, so its game name and clip list
        // are set before activation.
        GameFixture.Boot();
        string[] clips = { "intro.mp4", "bigwin.mp4" };
        string folder = Path.Combine(Application.persistentDataPath, "Video", "Game47");
        MainGameVideoDownloader video = null;
        // The second visit finds the clips already on disk.
        for (int visit = 0; visit < 2; visit++)     // placed in the main game, and again on the next visit
        {
            var go = new GameObject("Video");
            go.SetActive(false);
            video = go.AddComponent<MainGameVideoDownloader>();
            video.m_sGameName = "Game47";
            video.m_sVideoList = clips;
            go.SetActive(true);
            // Waits until both files exist in the game's video folder.
            Assert.True(Host.RunUntil(() => clips.All(f => File.Exists(Path.Combine(folder, f))), 20f), "the clips were not downloaded");
            Host.Run(1f);
        }
        // The server was asked for each clip once.
        foreach (string clip in clips)
            Assert.Single(GameFixture.Requests(), r => r == "GET /patch/Video/Game47/" + clip + " 200");

        video.PlayVideo("intro.mp4");
        // The played path is built with forward slashes, the way the downloader passes it to the
        // player.
        Assert.Equal(Application.persistentDataPath + "/Video/Game47/intro.mp4", Host.MoviesPlayed.Last());
    }

    // ---------------------------------------------------------------- settings and language

    [Fact]
    public void Settings_ChoosingALanguageSavesItAndReloadsTheLobby()
    {
        GameFixture.Boot();
        // The tool panel opens from the lobby's tool button.
        Assert.True(UICamera.Click(GameObject.Find("ToolButton")));
        ToolPanelUI panel = null;
        Assert.True(Host.RunUntil(() => (panel = UnityEngine.Object.FindObjectOfType<ToolPanelUI>()) != null, 10f));
        Host.Step(2);

        // The JP button chooses Japanese.
        Assert.True(UICamera.Click(panel.m_JPSelectBtns.gameObject));

        // Choosing a language reloads the lobby, so the panel must be gone.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby" && UnityEngine.Object.FindObjectOfType<ToolPanelUI>() == null, 30f));
        Assert.Equal(MultLang.LangType.ja, PlayerData.Instance.m_selectLangType);
        // The language is stored both in PlayerData and in LoginData, and both must hold Japanese.
        Assert.Equal(MultLang.EnumLang.ja, LoginData.Instance.GetSelectLangType());
    }

    // ---------------------------------------------------------------- audio

    [Fact]
    public void Audio_ATicketGamePlaysItsMusicSwitchesItByFadingAndKeepsSilentWhenSoundIsOff()
    {
        GameFixture.Boot();
        EnterJackBean();
        var audio = AudioManager.Instance;
        var music = audio.GetComponent<AudioSource>();
        // Entering the board plays the first track of the manager's list.
        Assert.Same(audio.BGMList[0], music.clip);
        Assert.True(music.isPlaying);

        audio.SetMusicState(1);
        Assert.Same(audio.BGMList[0], music.clip);               // fading out first
        Assert.True(Host.RunUntil(() => music.clip == audio.BGMList[1], 5f), "the music did not switch");

        // GameManager outlives this test, so sound is switched back on in finally.
        GameManager.Instance.m_bIsSoundOn = false;
        try
        {
            audio.StopMusic();
            audio.PlayMusic();
            // With sound off, PlayMusic must leave the source silent.
            Assert.False(music.isPlaying);
        }
        finally
        {
            GameManager.Instance.m_bIsSoundOn = true;
        }
    }

    // ---------------------------------------------------------------- debug components

    [Fact]
    public void HudFps_ShowsTheFrameRateWhereItIsPlaced()
    {
        GameFixture.Boot();
        var go = new GameObject("HUD");
        // The object is inactive while the component is added, so the label is set before the
        // component runs.
        go.SetActive(false);
        var hud = go.AddComponent<HUDFPS>();
        hud.label = go.AddComponent<UILabelPlus>();
        go.SetActive(true);

        Host.Run(1f);

        // The text is derived from the last frame's delta time. Example: a delta of 0.02 seconds
        // gives "50.00 FPS", F2 formatted in the current culture.
        Assert.Equal((1f / Time.deltaTime).ToString("F2") + " FPS", hud.label.text);
    }
}

// The lobby's features a new user meets on the way: the tutorial (the lobby's part, then the main game's), the missions
// (KnockSys, reported through the device plug-in), the treasure game. Each starts from the lobby on the server stand-in, as the program gets there, and goes on by the user's taps.
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class LobbyTutorialTests
{
    // ------------------------------------------------------------------ tutorial

    static FlowObj Step(string panel)
    {
        GameObject go = GameObject.Find(panel);
        return go != null ? go.GetComponent<FlowLine>().m_currentFlow : null;
    }

    static void WaitForStep<T>(string panel) where T : FlowObj
    {
        Assert.True(Host.RunUntil(() => Step(panel) is T, 30f), "the tutorial is not at " + typeof(T).Name + " but " + Step(panel) + "; " + GameFixture.LastLines(10));
    }

    [Fact]
    public void A_new_players_tutorial_goes_from_the_special_bonus_into_a_machine_through_spin_bet_and_spin()
    {
        var server = GameFixture.Boot();
        Assert.True(server.SetTutorial(PlayerData.Instance.m_sAutoID, 1, 0));   // where a player new to it starts
        GameFixture.BootToLobby(Host.DeviceId);
        const string lobby = "Panel Tutorial Step1", game = "Panel Tutorial Step2";
        WaitForStep<Tutorial_Step1_2_1>(lobby);   // the arrow at the special bonus
        Assert.True(UICamera.Click(LobbyHost.Instance.SpecialBonusBtnOn));
        WaitForStep<Tutorial_Step1_3_2>(lobby);
        Assert.True(UICamera.Click(GameObject.Find(lobby).transform.Find("Tutorial panel/step3_2/Btn").gameObject));
        WaitForStep<Tutorial_Step1_5_1>(lobby);   // the arrow at a machine
        Assert.True(UICamera.Click(Object.FindObjectsOfType<GameIconControl>().First(i => i.CanPlay).gameObject));

        WaitForStep<Tutorial_Step2_2_1>(game);    // the arrow at SPIN
        IMainGameHost host = MainGameAgent.Instance.getMainGameHostInstance();
        Assert.True(Host.RunUntil(() => host.IsReadyToSpin() && PlayerData.Instance.m_tutorialStateID == 2, 20f));
        Assert.True(server.PlainSpins(PlayerData.Instance.m_sAutoID));   // the tutorial's spins start no other round
        Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
        WaitForStep<Tutorial_Step2_4_3>(game);    // the arrow at BET+
        Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 30f));
        Assert.True(UICamera.Click(SlotTests.Button("BET Button+")));
        WaitForStep<Tutorial_Step2_5_1>(game);
        Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
        WaitForStep<Tutorial_Step2_7_1>(game);
        Assert.True(UICamera.Click(GameObject.Find(game).transform.Find("Group/Tutorial panel/step7_1/Btn").gameObject));
        Host.Step(2);
        Assert.Null(GameObject.Find(game));
        // The server counted the lobby's part and the three steps here, so the lobby shows no more of it.
        Assert.True(Host.RunUntil(() => PlayerData.Instance.m_tutorialStepID == 3, 10f));
        Assert.Equal(2, PlayerData.Instance.m_tutorialStateID);
        Assert.Equal(4, GameFixture.Commands().Count(c => c.Name == "GUIDE_NEXT_STEP" && c.Status == 0));
    }

    // ------------------------------------------------------------------ missions (KnockSys)

    static int Knocks(string code)
    {
        return Device.AndroidActivity.Calls.Count(c => c.Key == "sendKnockEvent" && (string)c.Value[2] == PlayerData.Instance.m_sAutoID && (string)c.Value[3] == code);
    }

    [Fact]
    public void The_special_bonus_collected_a_seventh_day_in_a_row_reports_the_login_streak_mission()
    {
        GameFixture.Boot();
        string me = PlayerData.Instance.m_sAutoID;
        Assert.Equal(1, Knocks("YOUR_FIRST_LOGIN_EVENT_CODE"));   // the first login's mission
        // Yesterday's collect was the sixth day in a row, as the mission's record on the device holds it.
        LoginData.Instance.SaveLocalFlag("GetSpecialBonus_InARow7Days", "{\"" + me + "\":{\"LastDay\":\"" + System.DateTime.Today.AddDays(-1) + "\",\"GetSpecialBonus_InARow7Days\":6}}");
        Assert.True(UICamera.Click(LobbyHost.Instance.SpecialBonusBtnOn));
        Assert.True(Host.RunUntil(() => Knocks("YOUR_LOGIN_STREAK_EVENT_CODE") == 1, 10f), "no streak mission; " + GameFixture.LastLines(10));
        Assert.Contains("\"GetSpecialBonus_InARow7Days\":7", LoginData.Instance.GetLocalFlag("GetSpecialBonus_InARow7Days"));
    }

    // ------------------------------------------------------------------ treasure game

    [Fact]
    public void The_top_bars_chest_opens_the_treasure_game_whose_draw_pays_the_prizes_picked_and_sells_more_picks_for_gems_or_a_purchase()
    {
        var server = GameFixture.Boot();
        string me = PlayerData.Instance.m_sAutoID;
        Assert.True(server.FillTreasureKeys(me));   // as winning spins would
        GameFixture.BootToLobby(Host.DeviceId);
        GameObject chest = BarManager.Instance.GetTopBarControl().TreasureChest.transform.Find("Touch").gameObject;
        Assert.True(Host.RunUntil(() => UICamera.Click(chest), 10f), "the chest takes no tap");
        TreasureGame.TreasureController game = null;
        GameObject draw = null;
        Assert.True(Host.RunUntil(() => (game = Object.FindObjectOfType<TreasureGame.TreasureController>()) != null
            && (draw = game.transform.Find("DrawButtonBoard/DrawButton").gameObject).GetComponentInChildren<UILabel>(true).text == "5/5", 10f), "the draw is not open; " + GameFixture.LastLines(10));
        Assert.True(draw.GetComponent<Collider>().enabled);   // the server's keys open the chest
        Assert.True(UICamera.Click(draw));
        for (int pick = 0; pick < 3; pick++)
        {
            TreasureGame.TreasurePrize card = null;
            Assert.True(Host.RunUntil(() => (card = game.GetComponentsInChildren<TreasureGame.TreasurePrize>().FirstOrDefault(c => c.IsCanClick)) != null, 10f), "no card to pick; " + GameFixture.LastLines(10));
            Assert.True(UICamera.Click(card.gameObject));
            Assert.True(Host.RunUntil(() => card.IsOpen, 10f), "the card picked did not turn");
        }
        // The three prizes are paid by the server and shown; the offers of more picks follow.
        Assert.True(Host.RunUntil(() => game.transform.Find("ProductBoard").gameObject.activeSelf, 10f), "no extra picks offered");
        Assert.Equal(server.BalanceOf(me), PlayerData.Instance.m_dMoneyNum);
        Assert.Equal(3, GameFixture.Commands().Count(c => c.Name == "SELECT_TREASURE" && c.Status == 0));
        // One more pick bought with gems, then three more with a purchase, each picked.
        int picks = 3;
        foreach (var offer in new[] { "Gems", "USD" })
        {
            var buy = game.transform.Find("ProductBoard/" + offer + "/Buy").gameObject;
            Assert.True(Host.RunUntil(() => game.transform.Find("ProductBoard").gameObject.activeSelf && buy.GetComponent<Collider>().enabled, 10f), "the " + offer + " offer takes no tap");
            if (offer == "USD") GameFixture.PaidPurchase(server, "treasure_box", buy);
            else Assert.True(UICamera.Click(buy));
            TreasureGame.TreasurePrize more = null;
            Assert.True(Host.RunUntil(() => (more = game.GetComponentsInChildren<TreasureGame.TreasurePrize>().FirstOrDefault(c => c.IsCanClick)) != null, 10f), "no pick bought with " + offer + "; " + GameFixture.LastLines(10));
            Assert.True(UICamera.Click(more.gameObject));
            Assert.True(Host.RunUntil(() => GameFixture.Commands().Count(c => c.Name == "SELECT_TREASURE" && c.Status == 0) == picks + 1, 10f), "the pick bought was not paid");
            picks++;
        }
        // Closed with picks left: the server ends the draw and the game leaves the lobby.
        Assert.True(UICamera.Click(game.transform.Find("CloseButton").gameObject));
        Assert.True(Host.RunUntil(() => game == null && GameFixture.Answered("END_TREASURE_GAME", 0), 10f), "the game did not close");
    }
}

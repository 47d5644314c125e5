// The server's answers that the lobby's features show and that hang on the player's state or the clock: the flash sale's
// countdown, the contest's games left and places changed.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class LobbyServerTests
{
    [Fact]
    public void The_flash_sale_page_counts_down_the_time_left_in_the_servers_sale()
    {
        DateTime asked = DateTime.Now;
        GameFixture.Boot();
        FlashSaleItem item = null;
        Assert.True(LobbyTests.PastPopups(() => (item = UnityEngine.Object.FindObjectsOfType<FlashSaleItem>()
            .FirstOrDefault(i => i.TimeLabel.text != string.Empty)) != null, 30f), "no sale countdown");
        double shown = TimeSpan.Parse(item.TimeLabel.text).TotalSeconds;
        // The sale's time left in the server's reply, as the client logged it; the label has counted down since (its fraction dropped).
        const string mark = "AllCmdCallback: <color=yellow>GET_FLASH_SALE</color> cmdData:";
        string reply;
        lock (GameFixture.Log) reply = GameFixture.Log.Last(l => l.Value.StartsWith(mark)).Value.Substring(mark.Length);
        double left = JsonNode.Parse(reply)["data"]["left_time"].GetValue<double>();
        Assert.InRange(shown, left - (DateTime.Now - asked).TotalSeconds - 1, left);
    }

    [Fact]
    public void A_spin_counts_one_of_the_days_contest_games_and_a_rival_passing_shows_as_places_lost()
    {
        GameFixture.Boot();
        Assert.True(GameFixture.Server.PlainSpins(PlayerData.Instance.m_sAutoID));
        var rival = OtherPlayer.Login(GameFixture.Server, "contest-rival-" + Guid.NewGuid());   // behind the player while neither has points
        var before = LobbyTests.OpenContest();
        int gamesLeft = int.Parse(before.m_RemainingLabel.text);
        GameFixture.TapMachineIcon(0);
        SlotTests.Spin(GameFixture.WaitForMainGame());
        // the place the player's spin won (its win may score points too) is the one the rival then passes
        GameFixture.BootToLobby(Host.DeviceId);
        var spun = LobbyTests.OpenContest();
        Assert.Equal(gamesLeft - 1, int.Parse(spun.m_RemainingLabel.text));
        int place = int.Parse(spun.m_RaceItem.m_RankNoLabel.text);
        Assert.Equal(0, rival.Send("START_GAME", new JsonObject { ["game_id"] = 1 }));
        // spins at a bet that scores contest points, past what the player's one spin won (a drawn round would make them
        // free, scoring none)
        Assert.True(GameFixture.Server.PlainSpins(rival.Id));
        for (int i = 0; i < 50; i++) Assert.Equal(0, rival.Send("SPIN", new JsonObject { ["bet_id"] = 3 }));

        GameFixture.BootToLobby(Host.DeviceId);
        var after = LobbyTests.OpenContest().m_RaceItem;
        Assert.True(int.Parse(after.m_RankNoLabel.text) > place, place + " " + after.m_RankNoLabel.text);
        Assert.True(after.m_RankUpGO.gameObject.activeSelf);
        Assert.Equal("WeeklyRank_o_02", after.m_RankUpGO.spriteName);   // places lost
    }
}

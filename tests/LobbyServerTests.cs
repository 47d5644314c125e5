// The server's answers that the lobby's jobs show and that hang on the player's state or the clock: the flash sale's
// countdown (L5), the gem advert among the lobby's pop-ups (P9), the contest's games left and places changed (L12).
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
    public void The_flash_sale_page_counts_down_to_the_end_of_the_sales_hour()
    {
        long asked = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        GameFixture.Boot();
        FlashSaleItem item = null;
        Assert.True(LobbyTests.PastPopups(() => (item = UnityEngine.Object.FindObjectsOfType<FlashSaleItem>()
            .FirstOrDefault(i => i.TimeLabel.text != string.Empty)) != null, 30f), "no sale countdown");
        double shown = TimeSpan.Parse(item.TimeLabel.text).TotalSeconds;
        // The seconds to the hour at some moment the sale may have been asked for (the label drops the fraction).
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.Contains(shown, Enumerable.Range(-1, (int)(now - asked) + 4).Select(i => (double)(3600 - (asked + i) % 3600 - 1)));
    }

    /// <summary>Passes the lobby's pop-ups until the server's adverts are answered and shown; true if the gem advert (its "GO" button) came up.</summary>
    static bool GemAdvertShown()
    {
        bool shown = false;
        LobbyTests.PastPopups(() =>
        {
            var box = SystemMessageControl.MsgGameObject?.GetComponent<MsgButtonHandler>();
            shown |= SystemMessageControl.IsMsgShow && box != null && box.m_OKButtonText.text == "GO";
            return false;
        }, 20f);
        return shown;
    }

    [Fact]
    public void The_gem_advert_comes_up_once_a_day_for_a_player_short_of_gems()
    {
        GameFixture.Boot();                      // the run's first lobby shows the news; later ones the adverts
        GameFixture.Boot();
        Assert.True(GemAdvertShown(), "no gem advert");
        GameFixture.BootToLobby(Host.DeviceId, true);
        Assert.False(GemAdvertShown(), "the advert came up again the same day");
    }

    [Fact]
    public void A_spin_counts_one_of_the_days_contest_games_and_a_rival_passing_shows_as_places_lost()
    {
        var host = SlotTests.EnterMachine(0);
        ContestData Rank()
        {
            var net = new ContestNet();
            ContestData got = null;
            net.ReceiveContestRankData = a => got = (ContestData)a;
            net.SendGetContestRank(ContestRankType.Today);
            Assert.True(Host.RunUntil(() => got != null, 10f), "no contest rank arrived");
            return got;
        }
        var rival = OtherPlayer.Login(GameFixture.Server, "contest-rival-" + Guid.NewGuid());   // behind the player while neither has points
        var before = Rank();
        SlotTests.Spin(host);
        Assert.Equal(0, rival.Send("START_GAME", new JsonObject { ["game_id"] = 1 }));
        Assert.Equal(0, rival.Send("SPIN", new JsonObject { ["bet_id"] = 3 }));   // a bet that scores contest points
        var after = Rank();
        Assert.Equal(before.game_left - 1, after.game_left);
        Assert.True(after.me.rank > before.me.rank, before.me.rank + " " + after.me.rank);
        Assert.Equal(before.me.rank - after.me.rank, after.me.rank_variation);
    }
}

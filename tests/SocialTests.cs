// The lobby's store and social features: banners, jackpots, store, carrier billing, gifts, friends and
// invites, chat, coupons and link rewards; then the rules they rest on. Each starts from the lobby on the server
// stand-in, as the program gets there (boot, login, lobby). The billing stand-in answers every purchase unpaid: only
// these tests' own SetNextPurchasePaid (the store) and MarkOrderPaid (the billing side of the server) pay one.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class SocialTests
{
    /// <summary>Opens the store on the coin page, as the lobby top bar's buy button does; gives its first product row.</summary>
    static ProductListItem OpenStore()
    {
        VIPWindow.st_State = VIPWindow.StatePanel.BuyCoin;
        Assert.True(UICamera.Click(LobbyHost.Instance.m_TopBarCtrl.m_BuyCoinsOption));
        ProductListItem row = null;
        Assert.True(Host.RunUntil(() => (row = UnityEngine.Object.FindObjectsOfType<ProductListItem>()
            .FirstOrDefault(r => r.gameObject.activeInHierarchy && r.m_iProductID >= 0)) != null, 10f), "the store shows no product");
        return row;
    }

    /// <summary>
    /// Makes this player (in the lobby) and another player on the same server friends: this player asks through the
    /// game, the other asks back (the second ask makes them friends).
    /// </summary>
    static OtherPlayer Befriend(GameServer.Server server, string device = "social-other-device")
    {
        var other = OtherPlayer.Login(server, device);
        int asks = GameFixture.CommandCount("ADD_FRIEND");
        NetworkConnt.Instance.sendAddFriend(other.Id);
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("ADD_FRIEND") > asks, 10f), "no friend request was sent");
        Assert.Equal(0, other.Send("ADD_FRIEND", new JsonObject { ["friend_id"] = PlayerData.Instance.m_sAutoID }));
        return other;
    }

    // ------------------------------------------------------------------ banners

    [Fact]
    public void A_banner_tap_opens_the_page_it_links_to()
    {
        GameFixture.Boot();
        var banners = BannerIconCtrl.Instance;
        Assert.NotNull(banners);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseUICtrl>());

        // A swipe to the left shows the next banner (the server's second, a coin offer); a tap on it opens the store on the coin page.
        Assert.True(UICamera.Drag(banners.m_DragArea, new Vector2(-100, 0)));
        Host.Run(1.5f);
        Assert.True(UICamera.Click(banners.m_DragArea));

        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PurchaseUICtrl>());   // a copy of the bar's store, shown
        Assert.Equal(VIPWindow.StatePanel.BuyCoin, VIPWindow.st_State);
    }

    // ------------------------------------------------------------------ jackpots

    [Fact]
    public void The_lobby_jackpot_shows_the_servers_pool()
    {
        GameFixture.Boot();
        var jackpot = UnityEngine.Object.FindObjectOfType<JackpotInLobby>();
        Assert.NotNull(jackpot);
        double pool = -1;
        JpStatusDelegate listen = data => pool = data.ToDouble("mega_pool");
        NetworkConnt.Instance.JpStatusCallbackEvent += listen;
        try
        {
            Assert.True(Host.RunUntil(() => pool > 0 && jackpot.HighestLabel.gameObject.activeSelf && jackpot.HighestLabel.text == pool.ToString("N0"), 30f), "shown: " + jackpot.HighestLabel.text + ", the server's pool: " + pool);
        }
        finally { NetworkConnt.Instance.JpStatusCallbackEvent -= listen; }
    }

    [Fact]
    public void Every_winner_the_server_sends_is_listed_newest_first_and_a_winners_head_opens_the_players_profile()
    {
        var server = GameFixture.Server;
        // Two other players hit the grand jackpot (forced on the server), the second last.
        var winners = new[] { "jp-winner-a", "jp-winner-b" }.Select(name =>
        {
            var other = OtherPlayer.Login(server, name);
            Assert.Equal(0, other.Send("UPDATE_USER_INFO", new JsonObject { ["nickname"] = name }));
            Assert.Equal(0, other.Send("START_GAME", new JsonObject { ["game_id"] = 1 }));
            Assert.True(server.ForceJackpot(other.Id));
            Assert.Equal(0, other.Send("SPIN", new JsonObject()));
            return other;
        }).ToArray();
        GameFixture.Boot();
        var jackpot = UnityEngine.Object.FindObjectOfType<JackpotInLobby>();
        Assert.True(UICamera.Click(jackpot.transform.Find("TopButton").gameObject));
        JackpotWinnerItem[] shown = null;
        Assert.True(Host.RunUntil(() => (shown = jackpot.GetComponentsInChildren<JackpotWinnerItem>().Where(i => i.IsInited).ToArray()).Length >= 2, 10f), "the winners are not listed");
        Assert.Equal(new[] { "jp-winner-b", "jp-winner-a" }, shown.Take(2).Select(i => i.NameLabel.text));
        Assert.False(jackpot.transform.Find("m_NoWinnerLabel").gameObject.activeSelf);
        // The rows stay filled once their first frame has run.
        Host.Step(2);
        Assert.All(shown, i => Assert.True(i.IsInited, i.NameLabel.text + " is no longer filled"));
        GameFixture.NoExceptionLogged();

        // A winner's head opens the profile of that player; its exit closes it, and the next head opens again.
        for (int i = 1; i >= 0; i--)
        {
            Assert.True(UICamera.Click(shown[1 - i].transform.Find("HeadButton").gameObject));
            SocialPlayerInfoUI profile = null;
            Assert.True(Host.RunUntil(() => (profile = UnityEngine.Object.FindObjectOfType<SocialPlayerInfoUI>()) != null, 5f), "no profile opened");
            Assert.Equal(winners[i].Id, profile.m_IDLabel.text);
            Assert.True(UICamera.Click(profile.transform.Find("ExitButton").gameObject));
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<SocialPlayerInfoUI>() == null && SystemMessageControl.m_BlackBlockGo == null, 5f), "the profile stayed");
        }
    }

    // ------------------------------------------------------------------ store

    [Fact]
    public void A_store_purchase_gives_coins_only_once_it_is_paid()
    {
        var server = GameFixture.Boot();
        string me = PlayerData.Instance.m_sAutoID;
        double before = server.BalanceOf(me).Value;
        var row = OpenStore();

        // Unpaid: the store answers cancelled, nothing is committed.
        int orders = server.OrderIds.Count;
        Assert.True(UICamera.Click(row.gameObject));
        Assert.True(Host.RunUntil(() => server.OrderIds.Count == orders + 1, 10f), "no order was made");
        Host.Run(2f);
        Assert.Equal(0, GameFixture.CommandCount("COMMIT_PURCHASE"));
        Assert.Equal(before, server.BalanceOf(me));
        Assert.Equal(before, PlayerData.Instance.m_dMoneyNum);

        // Paid in the store and on the billing side: the commit gives the product's coins.
        GameFixture.PaidPurchase(server, BuyCtrl.Instance.BuyingProduct.m_sPayID, row.gameObject);
        Assert.True(Host.RunUntil(() => server.BalanceOf(me) > before, 10f), "the paid order was not committed");
        Assert.True(Host.RunUntil(() => PlayerData.Instance.m_dMoneyNum == server.BalanceOf(me), 10f), "the balance shown is not the server's");
    }

    [Fact]
    public void A_receipt_the_server_refused_is_kept_and_committed_once_paid()
    {
        var server = GameFixture.Boot();
        string me = PlayerData.Instance.m_sAutoID;
        double before = server.BalanceOf(me).Value;
        var row = OpenStore();

        // Paid in the store, but the server has no payment for the order yet: its commit is refused.
        Billing.StorePlugins.SetNextPurchasePaid(GameFixture.Receipt("coin_1"));
        Assert.True(UICamera.Click(row.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("COMMIT_PURCHASE") == 1, 10f), "no commit was sent");
        Host.Run(1f);
        Assert.Equal(before, server.BalanceOf(me));

        // Once the payment is known, the kept receipt is sent again when the lobby handles the stored receipts (as
        // LobbyHost does on entry).
        Assert.True(server.MarkOrderPaid(server.OrderIds.Last()));
        Assert.True(BuyCtrl.Instance.HandleStorageAndUnfinishReceipt(), "no receipt was kept");
        Assert.True(Host.RunUntil(() => server.BalanceOf(me) > before, 10f), "the kept receipt was not committed");
        Host.Run(1f);   // the commit's reply reaches the client
        Assert.False(BuyCtrl.Instance.HandleStorageAndUnfinishReceipt(), "the committed receipt is still kept");
    }

    [Fact]
    public void The_stores_close_goes_back_to_the_lobby_and_the_store_opens_again()
    {
        GameFixture.Boot();
        var store = OpenStore().GetComponentInParent<PurchaseUICtrl>();
        Assert.True(UICamera.Click(store.transform.Find("CloseButton").gameObject));
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<PurchaseUICtrl>() == null, 5f), "the store stayed");
        Assert.False(LobbyHostAgent.Instance.IsBuyCoinPageOpen());   // the lobby goes on (its entry messages wait while the store is open)
        OpenStore();
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void The_back_key_closes_the_open_store_and_the_next_asks_whether_to_leave_the_app()
    {
        GameFixture.Boot();
        OpenStore();
        Host.KeysHeld.Add(KeyCode.Escape); try { Host.Step(2); } finally { Host.KeysHeld.Clear(); }
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<PurchaseUICtrl>() == null, 5f), "the store stayed");
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Msg2ButtonHandler>(), m => m.name.StartsWith("ExitAppMsg"));
        Host.Run(1f);   // the key is let go
        Host.KeysHeld.Add(KeyCode.Escape); try { Host.Step(2); } finally { Host.KeysHeld.Clear(); }
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Msg2ButtonHandler>(), m => m.name.StartsWith("ExitAppMsg"));
        GameFixture.NoExceptionLogged();
    }

    // ------------------------------------------------------------------ carrier billing

    [Fact]
    public void The_carrier_top_up_goes_back_to_the_operator_list_only_from_an_operators_items()
    {
        GameFixture.Boot();
        var page = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Social/CarrierTopUp", typeof(GameObject)))).GetComponent<BuyCoinUIAllStore>();
        Host.Step();
        Assert.True(page.m_SelectPanel.activeSelf);

        // The page buttons send their function names to the window, as their UIButtonMessage does.
        page.SendMessage("GotoTelecom01_Select_Panel");
        page.SendMessage("GotoTelecom_ChungHwa_Items_Panel");
        Assert.True(page.m_CreditPanel.activeSelf);
        Assert.Equal(BuyCoinUIAllStore.BuyCoinType.Telecom, page.m_BuyCoinType);
        page.SendMessage("GotoSelectPanel_TelecomSelectPanel");
        Assert.True(page.m_Telecom01_Select_Panel.activeSelf);

        page.SendMessage("GotoSelectPanel");
        page.SendMessage("GotoCreditPanel");
        page.SendMessage("GotoSelectPanel_TelecomSelectPanel");
        Assert.True(page.m_SelectPanel.activeSelf);
        Assert.False(page.m_CreditPanel.activeSelf);
    }

    // ------------------------------------------------------------------ gifts

    [Fact]
    public void A_friends_gift_is_collected_into_the_balance()
    {
        var server = GameFixture.Boot();
        var other = Befriend(server);
        string me = PlayerData.Instance.m_sAutoID;
        Assert.Equal(0, other.Send("SEND_GIFT", new JsonObject { ["friend_id"] = new JsonArray { me } }));
        double before = server.BalanceOf(me).Value;

        Assert.True(UICamera.Click(UnityEngine.Object.FindObjectOfType<SocialUIStarter>().transform.Find("GiftButton").gameObject));
        GiftCollectListItem gift = null;
        Assert.True(Host.RunUntil(() => (gift = UnityEngine.Object.FindObjectsOfType<GiftCollectListItem>().FirstOrDefault(g => g.CanCollect)) != null, 10f), "no gift is listed");
        Assert.Equal(other.Id, gift.SenderID);

        Assert.True(UICamera.Click(GiftCollectUI.Instance.m_CollectAllButton.gameObject));
        Assert.True(Host.RunUntil(() => server.BalanceOf(me) > before, 10f), "the gift was not collected");
        Assert.True(Host.RunUntil(() => PlayerData.Instance.m_dMoneyNum == server.BalanceOf(me), 10f), "the balance shown is not the server's");
    }

    [Fact]
    public void A_gift_collected_once_the_send_page_listed_the_friends_is_sent_back_and_the_window_closes()
    {
        var server = GameFixture.Boot();
        var other = Befriend(server);
        Assert.Equal(0, other.Send("SEND_GIFT", new JsonObject { ["friend_id"] = new JsonArray { PlayerData.Instance.m_sAutoID } }));
        Assert.True(UICamera.Click(UnityEngine.Object.FindObjectOfType<SocialUIStarter>().transform.Find("GiftButton").gameObject));
        LobbyGiftUIMgr window = null;
        Assert.True(Host.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<LobbyGiftUIMgr>()) != null, 5f), "the gift window did not open");

        // The send page lists the friends; back on the collect page, a collected gift of a friend can be sent back.
        Assert.True(UICamera.Click(window.transform.Find("TabGroup/SendTab").gameObject));
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<GiftSendListItem>().Length == 1 && GameFixture.Answered("GET_FRIENDS", 0), 10f), "the send page lists no friend");
        Assert.True(UICamera.Click(window.transform.Find("TabGroup/CollectTab").gameObject));
        GiftCollectListItem gift = null;
        Assert.True(Host.RunUntil(() => (gift = UnityEngine.Object.FindObjectsOfType<GiftCollectListItem>().FirstOrDefault(g => g.CanCollect)) != null, 10f), "no gift is listed");
        Assert.True(UICamera.Click(window.transform.Find("TabGroup/CollectTab").gameObject));   // the open page's tab again
        Host.Step(2);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GiftCollectUI>());
        Assert.True(UICamera.Click(gift.m_CollectButton.gameObject));
        Assert.True(Host.RunUntil(() => gift.m_GiftBackButton.gameObject.activeInHierarchy, 10f), "no send-back button");
        int sends = GameFixture.CommandCount("SEND_GIFT");
        Assert.True(UICamera.Click(gift.m_GiftBackButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("SEND_GIFT") > sends && !gift.CanSendBack, 10f), "the gift was not sent back");
        Assert.Equal(("SEND_GIFT", 0), GameFixture.Commands().Last(c => c.Name == "SEND_GIFT"));   // the friend's gift was answered 0 before

        Assert.True(UICamera.Click(window.transform.Find("CloseButton").gameObject));
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyGiftUIMgr>() == null, 5f), "the gift window stayed open");
        Assert.False(LobbyHost.Instance.GetIsSomethingShowInFront());
    }

    [Fact]
    public void The_send_page_sends_a_friend_a_gift_and_send_all_the_rest_which_the_friends_then_hold()
    {
        var server = GameFixture.Boot();
        var friends = new[] { Befriend(server), Befriend(server, "social-second-device") };
        string me = PlayerData.Instance.m_sAutoID;
        Assert.True(UICamera.Click(UnityEngine.Object.FindObjectOfType<SocialUIStarter>().transform.Find("GiftButton").gameObject));
        LobbyGiftUIMgr window = null;
        Assert.True(Host.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<LobbyGiftUIMgr>()) != null, 5f), "the gift window did not open");
        Host.Step(2);
        Assert.True(UICamera.Click(window.transform.Find("TabGroup/SendTab").gameObject));
        GiftSendListItem[] rows = null;
        Assert.True(Host.RunUntil(() => (rows = UnityEngine.Object.FindObjectsOfType<GiftSendListItem>()).Length == 2, 10f), "the send page lists no two friends");

        // One friend's send button, then send-all for the other: each friend holds a gift of this player's.
        var first = rows.First(r => r.UserID == friends[0].Id);
        Assert.True(UICamera.Click(first.m_SendButton.gameObject));
        Assert.True(Host.RunUntil(() => first.m_StatusLabel.gameObject.activeInHierarchy, 10f), "the row does not show its gift sent");
        Assert.True(UICamera.Click(GiftSendUI.Instance.m_SendAllButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.Commands().Count(c => c == ("SEND_GIFT", 0)) == 2, 10f), "send-all sent no gift");
        foreach (var friend in friends)
            Assert.Contains(friend.Ask("GET_GIFT_INFO", null)["data"]["gift_list"].AsArray(), g => (string)g["friend_id"] == me);
        // The page, refreshed, lists no friend left to send to today.
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<GiftSendListItem>().Length == 0, 10f), "the friends sent to are still listed");
    }

    // ------------------------------------------------------------------ friends and invites

    /// <summary>The lobby's friend button opens the friend window, and the tab is tapped; the window.</summary>
    static LobbyFriendUIMgr OpenFriendWindowTab(string tab)
    {
        Assert.True(UICamera.Click(UnityEngine.Object.FindObjectOfType<SocialUIStarter>().transform.Find("FriendButton").gameObject));
        LobbyFriendUIMgr window = null;
        Assert.True(Host.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<LobbyFriendUIMgr>()) != null, 5f), "the friend window did not open");
        Host.Step(2);
        Assert.True(UICamera.Click(window.transform.Find("TabGroup/" + tab).gameObject));
        return window;
    }

    [Fact]
    public void An_invite_by_player_id_asks_that_player_to_be_a_friend()
    {
        var server = GameFixture.Boot();
        var other = OtherPlayer.Login(server, "social-other-device");

        // The friend window opens on the page it remembers; its invite tab opens the invite page.
        var window = OpenFriendWindowTab("InviteTab");
        InviteFriendUI invite = null;
        Assert.True(Host.RunUntil(() => (invite = UnityEngine.Object.FindObjectOfType<InviteFriendUI>()) != null, 5f), "the invite page did not open");
        Host.Step(2);
        invite.m_InputIDField.value = other.Id;
        Assert.True(UICamera.Click(invite.m_InviteButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.Answered("ADD_FRIEND", 0), 10f), "the server took no friend request");

        // The player is told the invitation went out, and the field is cleared for the next.
        Assert.True(Host.RunUntil(() => SystemMessageControl.IsMsgShow && invite.m_InputIDField.value == string.Empty, 5f), "no word of the invitation");
        GameFixture.NoExceptionLogged();

        Assert.True(UICamera.Click(window.transform.Find("CloseButton").gameObject));
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyFriendUIMgr>() == null, 5f), "the friend window stayed open");
    }

    // ------------------------------------------------------------------ chat

    static ChatRoomWindow OpenChat(string with)
    {
        var window = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Social/ChatRoom", typeof(GameObject)))).GetComponent<ChatRoomWindow>();
        Host.Step();
        window.Open(with);
        return window;
    }

    static bool Shows(ChatRoomWindow window, string text)
    {
        return window.m_BubbleGrid.GetComponentsInChildren<UILabel>().Any(l => l.gameObject.activeSelf && l.text == text);
    }

    [Fact]
    public void A_chat_shows_the_other_players_message_and_sends_the_reply()
    {
        var server = GameFixture.Boot();
        var other = OtherPlayer.Login(server, "social-other-device");
        string me = PlayerData.Instance.m_sAutoID;
        Assert.Equal(0, other.Send("PUSH_MSG", new JsonObject { ["target"] = me, ["msg"] = "hello there" }));

        var window = OpenChat(other.Id);
        Assert.True(Host.RunUntil(() => Shows(window, "hello there"), 10f), "the other player's message is not shown");

        int sent = GameFixture.CommandCount("PUSH_MSG");      // the other player's among them
        window.m_Input.value = "hi back";
        Assert.True(UICamera.Click(window.m_SendButton.gameObject));
        Assert.True(Host.RunUntil(() => Shows(window, "hi back"), 10f), "the reply is not shown");
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("PUSH_MSG") > sent, 10f), "the reply was not sent");
        Assert.Equal(("PUSH_MSG", 0), GameFixture.Commands().Last(c => c.Name == "PUSH_MSG"));
    }

    [Fact]
    public void A_blacklisted_player_can_no_longer_write()
    {
        var server = GameFixture.Boot();
        var other = OtherPlayer.Login(server, "social-other-device");
        string me = PlayerData.Instance.m_sAutoID;
        var window = OpenChat(other.Id);
        Host.Run(1f);

        Assert.True(UICamera.Click(window.m_BlockButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.Answered("ADD_BLACK_FRIEND", 0), 10f), "the blacklist was not taken");
        other.Send("PUSH_MSG", new JsonObject { ["target"] = me, ["msg"] = "still there?" });

        // The chat opened again pulls the unread messages: the blocked player's is not among them.
        UnityEngine.Object.Destroy(window.gameObject);
        Host.Step();
        int pulls = GameFixture.CommandCount("PULL_MSG");
        window = OpenChat(other.Id);
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("PULL_MSG") > pulls, 10f), "the chat pulled no messages");
        Host.Run(1f);
        Assert.False(Shows(window, "still there?"));
    }

    // ------------------------------------------------------------------ coupons

    [Fact]
    public void A_coupon_a_friend_shared_is_collected_into_the_balance()
    {
        var server = GameFixture.Boot();
        var other = Befriend(server);
        string me = PlayerData.Instance.m_sAutoID;
        Assert.Equal(0, other.Send("SHARE_LUCK", new JsonObject { ["coupon_id"] = "share-test" }));
        double before = server.BalanceOf(me).Value;

        OpenFriendWindowTab("CouponTab");
        ActivityListItem coupon = null;
        Assert.True(Host.RunUntil(() => (coupon = UnityEngine.Object.FindObjectsOfType<ActivityListItem>().FirstOrDefault(i => i.gameObject.activeInHierarchy)) != null, 10f), "no coupon is listed");

        Assert.True(UICamera.Click(coupon.m_Button.gameObject));
        Assert.True(Host.RunUntil(() => server.BalanceOf(me) > before, 10f), "the coupon was not collected");
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void A_link_reward_and_a_coupon_the_app_was_opened_with_are_claimed_at_login_the_unknown_coupon_refused()
    {
        // The device hands the game a link reward and a coupon that no one shared with this player.
        Device.AndroidActivity.LinkRewardId = "7";
        Device.AndroidActivity.Coupon = "1,5000,0,C-unknown";
        try
        {
            var server = GameFixture.Boot();
            Assert.True(GameFixture.Answered("GET_LINK_REWARD", 0));
            Assert.True(GameFixture.Commands().Any(c => c.Name == "COLLECT_COUPON" && c.Status != 0));

            // The lobby shows the link's reward first, paid by the server, then the coupon's refusal.
            MsgButtonHandler reward = null;
            Assert.True(Host.RunUntil(() => (reward = UnityEngine.Object.FindObjectOfType<MsgButtonHandler>()) != null, 10f), "no link reward is shown");
            Assert.DoesNotContain(reward.m_TopicText.text, new[] { MultLang.GetText(Txt.LINKREWARD_EXPIRED_TITLE), MultLang.GetText(Txt.LINKREWARD_COLLECTED_TITLE),
                                                                   MultLang.GetText(Txt.LINKREWARD_NOT_QUALIFIED_TITLE), MultLang.GetText(Txt.Its_too_bad_Coupon) });
            Assert.Equal(server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
            Assert.True(UICamera.Click(reward.m_OKButton));
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<MsgButtonHandler>().Any(b => b != reward
                && b.m_ContentText.text == MultLang.GetText(Txt.The_share_was_already_collected_Coupon)), 10f), "the coupon's refusal is not shown");
            // Claimed once: the device no longer holds them.
            Assert.Equal(string.Empty, Device.AndroidActivity.LinkRewardId + Device.AndroidActivity.Coupon);
        }
        finally { Device.AndroidActivity.LinkRewardId = Device.AndroidActivity.Coupon = string.Empty; }
    }
}

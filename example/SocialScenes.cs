// The lobby's store, social and sales windows as the lobby scene file and its prefabs hold them (component classes and
// serialized field values by name, so the rows may name classes whose files are not in the build): the store window
// under the top bar (TopBarControl.m_BuyCoinUI: PurchaseUICtrl with its coin, gem and weekly-pass pages and their
// product rows, each row's buy button wired to ProductListItem.OnBuyBtnClicked), the lobby's banner carousel
// (BannerIconCtrl), and the gift window that SocialUIStarter loads ("GiftUIBasic": LobbyGiftUIMgr with its collect
// page, GiftCollectUI, whose collect-all button calls OnCollectOrSendAll, and its gift rows with their send-back
// button, its send page, GiftSendUI, whose send-all button calls SendAll, and its friend rows with their send button,
// its tabs and close button), the friend window ("FriendUIBasic": LobbyFriendUIMgr with its friend-list, invite and
// coupon pages, tabs and close button; the invite button calls OnInviteClick), the lobby's jackpot panel
// (JackpotInLobby: its winner rows, whose heads open the winner's profile), the one-to-one chat window (ChatRoomWindow)
// and the carrier top-up window (BuyCoinUIAllStore); the VIP window (the top bar's gem window: VIPWindow on its VIP
// status page, VIPStatus), the purchase result and VIP-up messages (VpObtainedMsg, VIPUpMsg) and the rotary prize wheel
// (RotaryMainCtrl).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class SocialScenes
{
    const int ProductRows = 6;

    /// <summary>The prefabs the windows are made of.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        prefabs.Add("Social/PurchaseUI", "PurchaseUICtrl");
        prefabs.Add("Social/ProductPage", "PurchaseUIList");
        // NGUI parts by type: a class name is looked up only among the assemblies loaded so far.
        prefabs.Add("Social/ProductRow", "ProductListItem");
        prefabs.Add("Social/ProductRow", typeof(UIButton));
        prefabs.Add("Social/PassPage", "PurchaseUIPass");
        prefabs.Add("Social/PassRow", "ProductWeeklyPassItem").Build = go => Button(go, "BuyButton", go, "OnBuy");
        // The promo reward boards (period rewards and the like: MONA_StringMsg) with their OK button.
        prefabs.Add("SystemMsg/MONA_StringMsg", "MsgButtonHandler").Build = go =>
            Set(go.GetComponent("MsgButtonHandler"), "m_OKButton", Button(go, "OK", go, "PushOKBtnUIEvent"));

        prefabs.Add("GiftUIBasic", typeof(UIPanel));
        prefabs.Add("GiftUIBasic", "LobbyGiftUIMgr").Build += go =>
        {
            var mgr = go.GetComponent("LobbyGiftUIMgr");
            Set(mgr, "m_GiftCollectPanelPrefab", Resources.Load("Social/GiftCollectPanel", typeof(GameObject)));
            Set(mgr, "m_GiftSendPanelPrefab", Resources.Load("Social/GiftSendPanel", typeof(GameObject)));
            // Its collect and send tabs, and its close button.
            Tabs(Child(go, "TabGroup").AddComponent<UIRadioTabGroup>(), go, "CollectTab", "SendTab");
            Button(go, "CloseButton", go, "DismissGiftUI");
        };
        prefabs.Add("Social/GiftCollectPanel", "GiftCollectUI").Build += go =>
        {
            var page = go.GetComponent("GiftCollectUI");
            Set(page, "m_ListItemPrefab", Resources.Load("Social/GiftCollectRow", typeof(GameObject)));
            var all = Child(go, "CollectAllButton");
            Set(page, "m_CollectAllButton", all.AddComponent<UIButton>());
            var message = all.AddComponent<UIButtonMessage>();
            message.target = go;
            message.functionName = "OnCollectOrSendAll";
        };
        prefabs.Add("Social/GiftCollectRow", "GiftCollectListItem").Build += go =>
        {
            var back = Child(go, "GiftBackButton");
            Child(back, "Background").AddComponent<UISlicedSprite>();
            Child(back, "Label").AddComponent<UILabel>();
            Set(go.GetComponent("GiftCollectListItem"), "m_GiftBackButton", back.AddComponent<UIButton>());
            Set(AddC(back, "UIButtonEventSender"), "ID", 1);   // the row's handler tells its buttons apart by their ids (1: send back)
        };
        prefabs.Add("Social/GiftSendPanel", "GiftSendUI").Build += go =>
        {
            var page = go.GetComponent("GiftSendUI");
            Set(page, "m_ListItemPrefab", Resources.Load("Social/GiftSendRow", typeof(GameObject)));
            Set(page, "m_SendAllButton", Button(go, "SendAllButton", go, "SendAll").AddComponent<UIButton>());
        };
        // A friend's row: its send button, whose sender the row's handler listens to.
        prefabs.Add("Social/GiftSendRow", "GiftSendListItem").Build += go =>
        {
            var send = Child(go, "SendButton");
            AddC(send, "UnityEngine.BoxCollider");
            AddC(send, "UIButtonEventSender");
            Set(go.GetComponent("GiftSendListItem"), "m_SendButton", send.AddComponent<UIButton>());
        };

        prefabs.Add("FriendUIBasic", typeof(UIPanel));
        prefabs.Add("FriendUIBasic", "LobbyFriendUIMgr").Build += go =>
        {
            var mgr = go.GetComponent("LobbyFriendUIMgr");
            Set(mgr, "friendListPrefab", Resources.Load("Social/FriendListPanel", typeof(GameObject)));
            Set(mgr, "inviteFriendPrefab", Resources.Load("Social/InvitePanel", typeof(GameObject)));
            Set(mgr, "activityPanelPrefab", Resources.Load("Social/ActivityPanel", typeof(GameObject)));
            // Its tabs (LobbyFriendUIMgr.FriendTapGroup's order), and its close button.
            var tabs = Child(go, "TabGroup").AddComponent<UIRadioTabGroup>();
            Set(mgr, "TabGroup", Tabs(tabs, go, "FriendListTab", "InviteTab", "CouponTab", "DecorateTab"));
            Button(go, "CloseButton", go, "DismissFriendUI");
        };
        prefabs.Add("Social/FriendListPanel", "FacebookFriendListUI");
        prefabs.Add("Social/InvitePanel", "InviteFriendUI").Build += go =>
        {
            var invite = Child(go, "InviteButton");
            Set(go.GetComponent("InviteFriendUI"), "m_InviteButton", invite.AddComponent<UIButton>());
            var message = invite.AddComponent<UIButtonMessage>();
            message.target = go;
            message.functionName = "OnInviteClick";
            // The invite-code reward button and its parts, that the page shows, unlocks and marks new by the player's state.
            var reward = Child(Child(go, "SubPanel1"), "Btn_InviteReward");
            foreach (var part in new[] { "Blocker Panel", "Btn_new", "ADDLabel", "UnlockLabel" }) Child(reward, part);
        };
        prefabs.Add("Social/ActivityPanel", "ActivityListUI").Build += go =>
            Set(go.GetComponent("ActivityListUI"), "m_ListItemPrefab", Resources.Load("Social/ActivityRow", typeof(GameObject)));
        // A row's sharer line: its label (UILabelPlus), which the row measures to place the amount after the name.
        prefabs.Add("Social/ActivityRow", "ActivityListItem").Build = go =>
        {
            var provider = Child(go, "ProviderMessage");
            Set(AddC(provider, "UIMultiFont"), "label", AddC(provider, "UILabelPlus"));
            Set(go.GetComponent("ActivityListItem"), "m_ProviderMessage", provider.GetComponent("UIMultiFont"));
        };

        // The VIP window (the top bar's gem window) and its VIP status page.
        prefabs.Add("Social/VIPWindow", "VIPWindow");
        prefabs.Add("Social/VIPStatus", "VIPStatus");
        // The purchase result (VpObtainedUP_Msg: the VP it gave, closed by OK once the VP bar is filled) and the VIP-up message.
        prefabs.Add("SystemMsg/VpObtainedUP_Msg", "VpObtainedMsg").Build = go =>
        {
            var msg = go.GetComponent("VpObtainedMsg");
            // Each item's sign sits in its own box (the message hides an item's box when it gives none).
            foreach (var sign in new[] { "m_CoinSign", "m_GemSign", "m_PKTicketSign" })
                Set(msg, sign, Child(Child(go, sign + "Box"), sign));
            foreach (var name in new[] { "m_CloseBtn", "m_OkBtn" })
            {
                var button = Button(go, name, go, "Close");
                button.AddComponent<UIButton>();
                Set(msg, name, button);
            }
        };
        prefabs.Add("SystemMsg/VIP_UP_Msg", "VIPUpMsg").Build = go => Button(go, "CloseBtn", go, "Close");

        // The rotary prize wheel (RotaryWheelMsg) offered after a purchase: its normal and special views, each with its wheel,
        // the four steps it fades through, the spin button (which buys the wheel's deal), and its close and collect buttons.
        prefabs.Add("SystemMsg/RotaryWheelMsg", "RotaryMainCtrl").Build = go =>
        {
            var views = Array.CreateInstance(SceneTable.FindType("RotaryRightUICtrl"), 2);
            for (int v = 0; v < views.Length; v++)
            {
                var view = Child(go, v == 0 ? "NormalView" : "SpecialView");
                view.SetActive(false);   // a view wakes when the wheel opens it, with its parts in place
                var ui = FillRefs(AddC(view, "RotaryRightUICtrl"));
                var wheel = AddC(Child(view, "Wheel"), "RotaryWheelCtrl");
                var slots = new UILabel[16];
                for (int i = 0; i < slots.Length; i++) slots[i] = Child(wheel.gameObject, "Slot" + i).AddComponent<UILabel>();
                Set(wheel, "m_SlotLabels", slots);
                Set(ui, "m_RotaryWheelCtrl", wheel);
                var steps = new TweenAlpha[4];
                for (int i = 0; i < steps.Length; i++) steps[i] = Child(view, "Step" + i).AddComponent<TweenAlpha>();
                Set(ui, "m_StepTweenObjs", steps);
                foreach (var field in new[] { "m_OriProductUIs", "m_NowProductUIs" })
                    Set(ui, field, new[] { Child(view, field + "Coin"), Child(view, field + "Gem"), Child(view, field + "Both") });
                var coins = AddC(Child(view, "NowCoin"), "NumberAnimation");
                var coinArray = Array.CreateInstance(coins.GetType(), 1);
                coinArray.SetValue(coins, 0);
                Set(ui, "m_NowSaleCoinLabels", coinArray);
                var clips = new AudioClip[5];
                for (int i = 0; i < clips.Length; i++) clips[i] = new AudioClip { name = "RotarySound" + i, length = 1f };
                Set(ui, "m_audioClip", clips);
                foreach (var (field, function) in new[] { ("m_SpinBtn", "BuyRotarySale"), ("m_CloseBtn", "OnCloseBtnClick") })
                {
                    var button = ((Component)Get(ui, field)).gameObject;
                    AddC(button, "UnityEngine.BoxCollider");
                    var press = (UIButtonMessage)AddC(button, "UIButtonMessage");
                    press.target = view;
                    press.functionName = function;
                }
                Button(steps[3].gameObject, "CollectBtn", view, "OnCollectBtnClick");
                views.SetValue(ui, v);
            }
            Set(go.GetComponent("RotaryMainCtrl"), "m_RotaryRightUICtrl", views);
        };

        // A row of the jackpot panel's winners list: its head opens the winner's profile.
        prefabs.Add("Social/JackpotWinnerRow", "JackpotWinnerItem").Build = go => Button(go, "HeadButton", go, "OpenInfo");

        prefabs.Add("Social/ChatRoom", "ChatRoomWindow");
        prefabs.Add("Social/CarrierTopUp", "BuyCoinUIAllStore");
    }

    /// <summary>Adds the windows to a lobby scene row.</summary>
    public static void Add(SceneTable table, string scene)
    {
        table.Add(scene, "BannerIconCtrl", "JackpotInLobby").Setup += s =>
        {
            foreach (Action<Scene> build in new Action<Scene>[] { BuildBanners, BuildJackpot, BuildSocialButtons })
            {
                try { build(s); }
                catch (Exception e) { Debug.LogError("[SocialScenes] " + scene + ": " + e.Message); }
            }
        };
    }

    /// <summary>The store and gem window under the top bar (the prefab the lobbies and main games share).</summary>
    public static void BuildStore(Component bar)
    {
        var store = Make("Social/PurchaseUI", bar.transform, "BuyCoinUI");
        store.SetActive(false);
        Set(bar, "m_BuyCoinUI", store);
        var ctrl = store.GetComponent("PurchaseUICtrl");

        var pageType = SceneTable.FindType("PurchaseUIPage");
        var pages = Array.CreateInstance(pageType, 3);
        for (int p = 0; p < 2; p++)
        {
            var page = Make("Social/ProductPage", store.transform, "Page" + p).GetComponent("PurchaseUIList");
            var rows = Array.CreateInstance(SceneTable.FindType("ProductListItem"), ProductRows);
            for (int i = 0; i < ProductRows; i++)
            {
                var row = Make("Social/ProductRow", page.transform, "Product" + i);
                var item = row.GetComponent("ProductListItem");
                Set(item, "ProductImg", new[] { Child(row, "CoinImg"), Child(row, "GemImg"), Child(row, "PassImg") });
                var flags = new TweenAlpha[4];    // one per ProductTag
                for (int f = 0; f < flags.Length; f++) flags[f] = Child(row, "Tag" + f).AddComponent<TweenAlpha>();
                Set(item, "BestFlagObj", flags);
                UnityEngine.Object.DestroyImmediate(((Component)Get(item, "m_purchaseUICtrl")).gameObject);   // the row's blank store
                Set(item, "m_purchaseUICtrl", ctrl);
                EventDelegate.Add(row.GetComponent<UIButton>().onClick, new EventDelegate((MonoBehaviour)item, "OnBuyBtnClicked"));
                rows.SetValue(item, i);
            }
            Set(page, "m_ProductItem", rows);
            pages.SetValue(page, p);
        }
        var pass = Make("Social/PassPage", store.transform, "Page2").GetComponent("PurchaseUIPass");
        var passRows = Array.CreateInstance(SceneTable.FindType("ProductWeeklyPassItem"), 1);
        passRows.SetValue(Make("Social/PassRow", pass.transform, "Pass0").GetComponent("ProductWeeklyPassItem"), 0);
        Set(pass, "m_ItemList", passRows);
        UnityEngine.Object.DestroyImmediate(((Component)Get(pass, "m_PurchaseCtrl")).gameObject);   // the page's blank store
        Set(pass, "m_PurchaseCtrl", ctrl);
        pages.SetValue(pass, 2);
        Set(ctrl, "m_Pages", pages);

        // The gem window: the VIP window on its VIP status page (VIPWindow.st_State picks the page when it opens).
        var vip = Make("Social/VIPWindow", bar.transform, "BuyTicketUI");
        vip.SetActive(false);
        var status = Make("Social/VIPStatus", vip.transform, "VIPStatusPanel");
        Set(vip.GetComponent("VIPWindow"), "m_VIPStatusPanel", status);
        Set(bar, "m_BuyTicketUI", vip);

        // The store's tabs (coins, gems, the pass), each selecting its page, and its close button.
        Tabs((UIRadioTabGroup)Get(ctrl, "m_TabRoot"), store, "CoinTab", "GemTab", "PassTab");
        Button(store, "CloseButton", store, "CloseUI");
    }

    /// <summary>The carousel: the banner picture that is copied once per place, and the container that slides (its
    /// tween tells the carousel when a slide ends).</summary>
    static void BuildBanners(Scene scene)
    {
        var banners = Root(scene, "BannerIconCtrl");
        var picture = Child(banners.gameObject, "BaseBannerBG");
        picture.AddComponent<UITexture>();
        Set(banners, "m_BaseBannerBG", picture);
        var container = Child(banners.gameObject, "BannerBGContainer");
        var slide = container.AddComponent<TweenPosition>();
        slide.enabled = false;
        EventDelegate.Add(slide.onFinished, (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), banners, "TweenFinished"));
        Set(banners, "m_BannerBGContainer", container);
    }

    /// <summary>The jackpot panel's winner list scrolls, its rows made from the winner row, and its top shows it; its pool
    /// label shows 0 until the pool arrives.</summary>
    static void BuildJackpot(Scene scene)
    {
        var jackpot = Root(scene, "JackpotInLobby");
        var list = Child(jackpot.gameObject, "WinnerRedList");
        list.AddComponent<UIScrollView>();
        Set(jackpot, "m_WinnerRedList", list);
        Set(jackpot, "m_WinnerBoxPrefabs", Resources.Load("Social/JackpotWinnerRow", typeof(GameObject)));
        var gold = ((Component)Get(jackpot, "m_GoldWinnerBox")).gameObject;   // the newest winner's box, its head as a row's
        Button(gold, "HeadButton", gold, "OpenInfo");
        // The pool's label starts with the text the scene file gives it.
        ((UILabel)Get(jackpot, "HighestLabel")).text = "0";
        // The panel's top opens and closes the winners list.
        Button(jackpot.gameObject, "TopButton", jackpot.gameObject, "OnClickTop");
    }

    /// <summary>The lobby's gift, friend and lucky-wheel buttons (SocialUIStarter opens their windows).</summary>
    static void BuildSocialButtons(Scene scene)
    {
        var starter = Root(scene, "SocialUIStarter").gameObject;
        foreach (var (name, function) in new[] { ("GiftButton", "StartGiftUI"), ("FriendButton", "StartFriendUI"), ("LuckyWheelButton", "startLuckyWheel") })
            Button(starter, name, starter, function);
    }

    /// <summary>A window's tab group: a tab button per name that selects its tab (UIButtonMessage →
    /// UIRadioTabGroup.OnSelectButton), which the group tells the window (OnTabSelect with the tab's index).</summary>
    static UIRadioTabGroup Tabs(UIRadioTabGroup group, GameObject window, params string[] names)
    {
        group.m_Receiver = window;
        group.m_TabButtons = Array.ConvertAll(names, name => Button(group.gameObject, name, group.gameObject, "OnSelectButton"));
        return group;
    }

    /// <summary>An instance of a prefab row, under that parent.</summary>
    static GameObject Make(string prefab, Transform parent, string name)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab, typeof(GameObject)), parent);
        go.name = name;
        return go;
    }
}

// The PK battle lobby (scene "BattleTournament") as its scene file holds it: the rooms' items, each joined by a tap, the
// battle history's grid and its item prefab (BattleTourMatchStateItem with its result button), and the windows that the
// window handler loads by name (the ticket payment, with its round-one join button, and the ticket store); BattleTourCtrl,
// that goes with the player from the PK lobby into a battle's game and back, sits on the network object that outlives
// every scene. A battle's game adds the prefabs PKWindowHandler (its result windows: won, lost, tie, unfinished) and
// PKTopBar2017 (the contest bar).
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using BattleTournament;
using static SceneParts;

public static class BattleScenes
{
    const string MatchStatePrefab = "BattleTour/MatchStateItem";

    public static void Add(SceneTable table)
    {
        // BattleTourCtrl goes under the network object (BootScenes), so it outlives the scenes with it.
        table.Add("Boot", "BattleTournament.BattleTourCtrl").Setup += s =>
        {
            GameObject network = null, ctrl = null;
            foreach (var go in s.GetRootGameObjects())
            {
                if (go.GetComponent("NetworkObjectCS") != null) network = go;
                if (go.GetComponent<BattleTourCtrl>() != null) ctrl = go;
            }
            ctrl.transform.SetParent(network.transform, false);
        };
        table.Add("BattleTournament", new System.Type[0]).Setup += s =>
        {
            var lobby = (BattleTourLobby)Root(s, "BattleTourLobby");
            // Two rooms (the server's room list fills them in order), each with its join button.
            var rooms = lobby.m_BattleTourRoomsCtrl;
            rooms.m_RoomItemObj = new GameObject[2];
            for (int i = 0; i < rooms.m_RoomItemObj.Length; i++)
            {
                var item = (BattleTourRoomItem)FillRefs(AddC(Child(rooms.gameObject, "Room" + i), "BattleTournament.BattleTourRoomItem"));
                item.m_RoomBGSpriteNameAry = new[] { "room_low", "room_mid", "room_high" };
                Button(item.gameObject, "JoinButton", item.gameObject, "ClickJoinRoomBtn");
                rooms.m_RoomItemObj[i] = item.gameObject;
            }
            // The history: its grid and the item it makes per battle.
            var history = lobby.m_BattleTourMatchesStateCtrl;
            history.m_GridObj.AddComponent<UIGrid>();
            history.m_MatchStatePrefab = (GameObject)Resources.Load(MatchStatePrefab, typeof(GameObject));
            // The windows: loaded from Resources by name the first time they open.
            var windows = (BattleTourWindowHandler)Root(s, "BattleTourWindowHandler");
            windows.m_MsgNameList = new[] { "AppVersionUpdate", "GameNotExits", "TicketPay", "BuyTicket" };
            windows.m_MsgPrefabList = new GameObject[windows.m_MsgNameList.Length];
        };
    }

    public static void AddPrefabs(SceneTable prefabs)
    {
        prefabs.Add(MatchStatePrefab, "BattleTournament.BattleTourMatchStateItem").Build = go =>
        {
            var item = go.GetComponent<BattleTourMatchStateItem>();
            // The result button: its normal and countdown faces; a tap on it goes to the item.
            var result = Button(go, "ResultBtn", go, "OnClickButton");
            item.m_ResultBtn = (BattleTourMatchResultBtn)AddC(result, "BattleTournament.BattleTourMatchResultBtn");
            Host.Fill(item.m_ResultBtn);
            item.m_RoomTypeSpriteNameList = new[] { "room_low", "room_mid", "room_high" };
        };
        // A battle's game: its window handler (the result windows, loaded by name) and the contest top bar, that starts the battle.
        prefabs.Add("PKWindowHandler", "BattleTournament.BattleTourWindowHandler").Build = go =>
        {
            var windows = go.GetComponent<BattleTourWindowHandler>();
            // The result window, held closed in the prefab (a prefab's empty slot would get a blank placeholder).
            var result = (GameObject)Object.Instantiate(Resources.Load("BattleResult", typeof(GameObject)));
            result.transform.SetParent(go.transform, false);
            result.SetActive(false);
            windows.m_MsgNameList = new[] { "BattleResult" };
            windows.m_MsgPrefabList = new[] { result };
        };
        prefabs.Add("PKTopBar2017", "BattleTournament.BattleTourContestTopBarCtrl").Build = go =>
        {
            var bar = go.GetComponent<BattleTourContestTopBarCtrl>();
            // Each side's state: its name label and picture, that the bar fills in.
            foreach (var side in new[] { "m_LGameState", "m_RGameState" })
            {
                var state = (BattleTourContestTopBarGameState)AddC(Child(go, side), "BattleTournament.BattleTourContestTopBarGameState");
                state.m_PlayerNameGO = Child(state.gameObject, "PlayerName");
                state.m_PlayerNameGO.AddComponent<UILabel>();
                state.m_PlayerPicGO = Child(state.gameObject, "PlayerPic");
                AddC(state.m_PlayerPicGO, "UserFBPic");
                Host.Fill(state);
                Set(bar, side, state);
            }
            // Its scores, fighting bar and the opponent's feature state, with their parts, and the round's light.
            foreach (var (field, type) in new[] { ("m_MyScore", "BattleTourContestTopBarScore"), ("m_OppoScore", "BattleTourContestTopBarScore"),
                                                  ("m_FightingBar", "BattleTourContestTopBarFightingBar"), ("m_OppoFeatureState", "BattleTourContestTopBarFeatureState") })
            {
                var part = AddC(Child(go, field), "BattleTournament." + type);
                Host.Fill(part);
                Set(bar, field, part);
            }
            // The opponent's signs: one per kind of win it shows (big, mega, super win, free games).
            bar.m_OppoFeatureState.m_FeatureSignAry = new[] { FeatureSignType.BIG_WIN, FeatureSignType.MEGA_WIN, FeatureSignType.SUPER_WIN, FeatureSignType.FREE_GAME }
                .Select(t => new FeatureSign { m_sFeatureSignType = t, m_FeatureSignGO = Child(bar.m_OppoFeatureState.gameObject, t.ToString()), m_fStayTime = 2f, m_fSlideInDuration = 0.3f }).ToArray();
            bar.m_RoundLightUI = Child(go, "RoundLight");
            AddC(bar.m_RoundLightUI, "NGUISpriteChange");
        };
        // The battle's result: one window per outcome (won, lost, tie, the opponent still playing), each with its buttons.
        prefabs.Add("BattleResult", "BattleTournament.BattleTourMsgBattleResult").Build = go =>
        {
            var result = go.GetComponent<BattleTourMsgBattleResult>();
            result.m_Window = new BattleTourResultWindow[] { Window<BattleTourWindowWin>(go), Window<BattleTourWindowLose>(go), Window<BattleTourWindowTie>(go), Window<BattleTourWindowUnfinish>(go) };
        };
        prefabs.Add("TicketPay", "BattleTournament.BattleTourMsgTicketPay").Build = go =>
        {
            var pay = go.GetComponent<BattleTourMsgTicketPay>();
            pay.m_JoinRoundOneBtn = Button(go, "JoinRoundOne", go, "ClickJoinRoomAndSelectRoundOneBtn").AddComponent<UIButton>();
        };
        // The ticket store (no tickets, or too few, for a room): a place per ticket pack the store sells (two), with its count
        // (the label's text is the count's format), price and buy button; saved closed, as the handler opens it with the packs.
        prefabs.Add("BuyTicket", "BattleTournament.PKBuyTicketWindow").Build = go =>
        {
            go.SetActive(false);
            go.GetComponent<PKBuyTicketWindow>().m_ProductUIAry = Enumerable.Range(0, 2).Select(i =>
            {
                var pack = (ProductUI)AddC(Child(go, "Pack" + i), "BattleTournament.ProductUI");
                pack.m_TicketCntLabel = pack.gameObject.AddComponent<UILabel>();
                pack.m_TicketCntLabel.text = "{0}";
                pack.m_PriceLabel = Child(pack.gameObject, "Price").AddComponent<UILabel>();
                Button(pack.gameObject, "BuyButton", pack.gameObject, "OnBuyClick");
                return pack;
            }).ToArray();
        };
    }

    static T Window<T>(GameObject parent) where T : BattleTourResultWindow
    {
        var go = Child(parent, typeof(T).Name);
        var window = go.AddComponent<T>();
        foreach (var (field, function) in new[] { ("m_LobbyBtn", "ClickBackToLobbyBtn"), ("m_NextRoundBtn", "ClickNextRoundBtn"), ("m_GetPrizeBtn", "ClickGetPrize"), ("m_RetryBtn", "ClickRetryBtn") })
            if (typeof(T).GetField(field) != null) Set(window, field, Button(go, field, go, function).AddComponent<UIButton>());
        if (window is BattleTourWindowWin win) AddC(win.m_RoundLightUI = Child(go, "RoundLight"), "NGUISpriteChange");
        if (window is BattleTourWindowLose lose)
        {
            // Its texts in each language (en, zh_Hant, zh_Hans, ja, es).
            lose.m_UpperTextMultiLang = Enumerable.Range(0, 5).Select(i => Child(go, "Upper" + i)).ToArray();
            lose.m_LowerTextMultiLang = Enumerable.Range(0, 5).Select(i => Child(go, "Lower" + i)).ToArray();
        }
        Host.Fill(window);
        return window;
    }
}

// The lobby scenes of the scene table ("Lobby" and "VIP_LOBBY", GameConfig's names): what their scene files hold, written
// as a scene file names it (component classes and serialized field values by name), so the rows may name classes whose
// files are not in the build. Each holds LobbyHost with the machine picker (MachineStartMenu) and the menu it lays out
// (MachineMenuBuilder_NoPage: a scroll view of icon grids, one game icon prefab per machine), the top bar, and the
// lobby's panels with the components LobbyHost reads from them, the honor roll, the flash sale and the company-account panel.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class LobbyScenes
{
    const string GameIconPrefab = "Lobby/GameIcon";
    const string WheelSlicePrefab = "Lobby/LuckyWheelDisk";
    public const string SalePagePrefab = "Lobby/FlashSalePage";
    const string HonorListPrefab = "Lobby/HonorWinners";
    public const string RaceNoticePrefab = "Lobby/SlotsRaceNotice", RaceMenuPrefab = "Lobby/SlotsRaceMenu", RacePointsPrefab = "Lobby/SlotsRacePoints";
    const string TourLowerPrefab = "Tour/TourLowerPart", TourRankingPrefab = "Tour/TourRanking";

    public static SceneDef Add(SceneTable table, string scene)
    {
        var def = table.Add(scene, "LobbyHost", "MachineStartMenu", "MachineMenuBuilder_NoPage",
                            "LuckyWheelManager", "LuckyWheelNewMain", "FlashSaleCtrl", "HonorRollBar", "LoginMsg", "SlotsRaceParseData");
        // The rank contests' entrance icon, and the UI camera that its window opens under.
        table.Add(scene, "ContestEntrance");
        table.Add(scene, typeof(UICamera));
        def.Setup += s =>
        {
            // The layer that system messages open on (SystemMessageControl looks it up by its tag).
            new GameObject("Message").tag = "Message";
            // A lobby whose classes are not in the build is left as the placeholders made it.
            try { Build(s); }
            catch (Exception e) { Debug.LogError("[LobbyScenes] " + scene + ": " + e.Message); }
        };
        return def;
    }

    /// <summary>
    /// The scenes the lobby's features load (GameConfig's names): the daily game (DailyGame, with its prize-box and
    /// star templates), the PK battle lobby and the credit tournament's lobby.
    /// </summary>
    public static void AddFeatureScenes(SceneTable table)
    {
        table.Add("DailyGame", "DailyGame", "MainGameAudioManager").Setup += s =>
        {
            try
            {
                var game = Root(s, "DailyGame");
                // The prize box template: its backgrounds, hit light and effect, and the labels of its amount and free spins.
                var box = FillRefs(AddC((GameObject)Get(game, "LightBoxSetBase"), "LightBoxSet"));
                foreach (var label in new[] { "WinCoins", "MaxWinCoins", "HitCoins", "FreespinTimes" }) AddC((GameObject)Get(box, label), "UILabelPlus");
                AddC((GameObject)Get(box, "Hit"), "UISprite");
                // The star effect template: three stars (gold uses three, silver two).
                var stars = (GameObject)Get(game, "MutiStarEffectBase");
                for (int i = 0; i < 3; i++) new GameObject("Star" + i).transform.SetParent(stars.transform, false);
                // The spin button, and the result window (its pop-up tween) whose collect button goes back to the lobby.
                Button((GameObject)Get(game, "SpinButtonSet"), "SpinButton", game.gameObject, "DoSpinEffect").AddComponent<UIButton>();
                var end = Child((GameObject)Get(game, "ResultShow"), "SuperBonusEnd_window");
                end.AddComponent<TweenScale>().enabled = false;
                Button(end, "CollectButton", game.gameObject, "ShareAndClose");
            }
            catch (Exception e) { Debug.LogError("[LobbyScenes] DailyGame: " + e.Message); }
        };
        table.Add("BattleTournament", "BattleTournament.BattleTourLobby", "BattleTournament.BattleTourWindowHandler", "BattleTournament.BattleTourMainUI");
        table.Add("Tournament_LOBBY", "TournamentLobbyHost");
    }

    /// <summary>The prefabs the lobby loads: the game icon that the menu makes once per machine.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        // The icon's frame sprites (normal, selected) and its download hint: a label in its own box.
        prefabs.Add(GameIconPrefab, "GameIconControl").Build = go =>
        {
            var icon = go.GetComponent("GameIconControl");
            // One icon per machine the game holds (machine numbers 1..48), as the prefab counts them.
            Set(icon, "m_iGameIocnPerfabCnt", 48);
            Set(icon, "m_BorderSpriteNames", new[] { "icon_frame", "icon_frame_select" });
            Set(icon, "m_DownloadHintLabel", AddC(Child(Child(go, "DownloadHint"), "Label"), "UILabel"));
        };
        // The question a long press on a downloaded machine's icon opens: delete its content, or close; with its texts.
        prefabs.Add("SystemMsg/CheckDeleteAssetBundleMsg", "DelAssetBundleMsg").Build = go =>
        {
            var box = go.GetComponent("DelAssetBundleMsg");
            var delete = Button(go, "DeleteButton", go, "PushDeleteBtnUIEvent");
            Set(box, "m_CloseButton", Button(go, "CloseButton", go, "ClickCloseButton"));
            Set(box, "m_TopicText", Label(go, "Title", "Delete"));
            Set(box, "m_ContentText", Label(go, "Content", "Delete this game's download? You can download it again."));
            Set(box, "m_OKButtonText", Label(delete, "Label", "Delete"));
        };
        prefabs.Add(WheelSlicePrefab, "LuckyWheelDisk");
        prefabs.Add("DailyBonus", "DailyBonus").Build = go => Button(go, "CloseButton", go, "OnClickClose");
        // The rank contests' window (ContestEntrance adds a copy): its five tabs (today, yesterday, this week, last week,
        // contest info: ContestControl's order), hidden until the server opens them, its close button and the info tab's days.
        prefabs.Add("ContestRank", "ContestControl").Build = go =>
        {
            var contest = go.GetComponent("ContestControl");
            var tabs = new UIToggle[5];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = Child(go, "Tab" + i).AddComponent<UIToggle>();
                AddC(tabs[i].gameObject, "UnityEngine.BoxCollider");
                tabs[i].gameObject.SetActive(false);
            }
            Set(contest, "m_TabToggle", tabs);
            Set(contest, "m_TabGO", Array.ConvertAll(tabs, t => t.gameObject));
            var close = Child(go, "CloseButton");
            AddC(close, "UnityEngine.BoxCollider");
            Set(contest, "m_CloseButton", close);
            // The contest info tab's day buttons (yesterday, today), one selected at a time; each lists its day's contests.
            var days = Array.CreateInstance(SceneTable.FindType("ContestDayItem"), 2);
            for (int i = 0; i < days.Length; i++)
            {
                var day = Child(go, "Day" + i);
                var toggle = day.AddComponent<UIToggle>();
                toggle.group = 1;
                var item = AddC(day, "ContestDayItem");
                Set(item, "m_ContestControl", contest);
                Set(item, "m_ButtonToggle", toggle);
                Set(item, "m_BoxCollider", AddC(day, "UnityEngine.BoxCollider"));
                EventDelegate.Add(toggle.onChange, new EventDelegate((MonoBehaviour)item, "OnChangeLabelColor"));
                days.SetValue(FillRefs(item), i);
            }
            Set(contest, "m_DailyButton", days);
        };
        // The sale page the top bar shows a copy of (flash sale, special-sale gifts, resale): its four layouts (one per
        // SaleType), each with three product places (labels, symbol, buy button).
        prefabs.Add(SalePagePrefab, "FlashSalePage").Build = go =>
        {
            var page = go.GetComponent("FlashSalePage");
            var items = Array.CreateInstance(SceneTable.FindType("FlashSaleItem"), 4);
            for (int i = 0; i < items.Length; i++)
            {
                var item = FillRefs(AddC(Child(go, "SaleItem" + i), "FlashSaleItem"));
                Set(item, "m_FlashSalePage", page);
                foreach (var field in new[] { "CoinLabel", "GemLabel", "VPLabel", "SaleLabel" })
                    Set(item, field, Places(item.gameObject, field, typeof(UILabel), p => p.AddComponent<UILabel>()));
                Set(item, "ProductSymbol", Places(item.gameObject, "ProductSymbol", SceneTable.FindType("NGUISpriteChange"), p => AddC(p, "NGUISpriteChange")));
                Set(item, "BuyItemButtons", Places(item.gameObject, "BuyItemButton", typeof(UIButton), p => { AddC(p, "UnityEngine.BoxCollider"); return p.AddComponent<UIButton>(); }));
                items.SetValue(item, i);
            }
            Set(page, "SaleItems", items);
            // its close button (UIButton.onClick → FlashSalePage.CloseBtnClicked, a voluntary close)
            var close = Child(go, "CloseBtn");
            AddC(close, "UnityEngine.BoxCollider");
            EventDelegate.Add(close.AddComponent<UIButton>().onClick, new EventDelegate((MonoBehaviour)page, "CloseBtnClicked"));
            Set(page, "CloseBtn", close);
        };
        // The honor roll's list of winners (the bar rolls two copies): the ranking's title and three winners, each with
        // its name, flag and picture, tapped for the winner's profile.
        prefabs.Add(HonorListPrefab, typeof(TweenTransform));   // NGUI parts by type: a class name finds only loaded assemblies
        prefabs.Add(HonorListPrefab, "HonorWinnerItemList").Build = go =>
        {
            go.SetActive(false);   // saved idle: the bar shows one copy and keeps the other for the next roll
            var list = go.GetComponent("HonorWinnerItemList");
            Set(list, "m_TitleLabel", AddC(Child(go, "Title"), "UILabelPlus"));
            var items = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(SceneTable.FindType("HonorWinnerItem")));
            for (int i = 0; i < 3; i++)
            {
                var row = Child(go, "Winner" + i);
                var item = FillRefs(AddC(row, "HonorWinnerItem"));
                Set(item, "m_UserNameLabel", AddC(((GameObject)Get(item, "m_NameObj")), "UILabelPlus"));
                AddC(row, "UnityEngine.BoxCollider");
                items.Add(item);
            }
            Set(list, "m_WinnerItemList", items);
        };
        // The slots race's machine menu (as the lobby's, built for the race's notice board; saved idle, so a copy wakes
        // only with the board that holds it).
        prefabs.Add(RaceMenuPrefab, "MachineStartMenu", "MachineMenuBuilder_NoPage").Build = go =>
        {
            go.SetActive(false);
            Set(go.GetComponent("MachineMenuBuilder_NoPage"), "m_buildType", Enum.Parse(SceneTable.FindType("MachineMenuBuilder_NoPage").GetNestedType("BuildType"), "SRTipBoard"));
        };
        // The slots race's notice: its contest-info, machine-choice and winners boards (SlotsRaceTipCtrl.BoardType order),
        // each with its close button; the contest info's second button opens the machine choice.
        prefabs.Add(RaceNoticePrefab, "SlotsRaceTipCtrl").Build = go =>
        {
            var boards = Array.CreateInstance(SceneTable.FindType("SlotsRaceTipBoard"), 3);
            string[] classes = { "SlotsRaceTipBoard", "SlotsRaceChooseGameBoard", "SlotsRaceTipBoard" };
            for (int i = 0; i < boards.Length; i++)
            {
                var box = Child(go, "Board" + i);
                // the machine choice starts awake, slid out of sight (its Start clears its machine list, so it must not first
                // wake when it is shown); the others start closed
                if (i == 1) box.transform.localPosition = new Vector3(0, 500, 0);
                else box.SetActive(false);
                var board = FillRefs(AddC(box, classes[i]));
                ((UISprite)Get(board, "m_IconSprite")).spriteName = "SlotsRace_Level1";   // the contest level's icon
                Set(board, "m_Buttons", new[] { Button(box, "Button0", box, "OnClickButton"), Button(box, "Button1", box, "OnClickButton") });
                Button(box, "CloseButton", box, "OnClickClose");
                boards.SetValue(board, i);
            }
            var choose = (Component)boards.GetValue(1);
            AddC(((Component)Get(choose, "m_TitleLabel")).gameObject, "NumberAnimation");
            Set(choose, "m_TimeLeft", FillRefs(AddC(Child(choose.gameObject, "TimeLeft"), "SlotsRaceTimeLeft")));
            var menu = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(RaceMenuPrefab, typeof(GameObject)), ((GameObject)Get(choose, "m_GamesGroup")).transform);
            Menu(menu.GetComponent("MachineMenuBuilder_NoPage"), menu.GetComponent("MachineStartMenu"));
            menu.SetActive(true);   // it wakes with the board's copy
            Set(choose, "m_GameMenu", menu.GetComponent("MachineStartMenu"));
            Set(go.GetComponent("SlotsRaceTipCtrl"), "m_Boards", boards);
        };
        // The slots race's points message: a points, rank and machines-left label per race kind (daily, weekly), and its close button.
        prefabs.Add(RacePointsPrefab, "SlotsRaceScoreMsg").Build = go =>
        {
            var msg = go.GetComponent("SlotsRaceScoreMsg");
            foreach (var field in new[] { "m_PointsLabels", "m_RankLabels", "m_GamesLeftLabels" })
                Set(msg, field, new[] { (UILabel)AddC(Child(go, field + "0"), "UILabel"), (UILabel)AddC(Child(go, field + "1"), "UILabel") });
            Button(go, "CloseButton", go, "OnClickClose");
        };
        // The tournament machine's lower bar (LowerPartController.BTN_ID order; the result button is aimed by TourSceneManager),
        // its score and credit counters, and the ranking panel beside it.
        prefabs.Add(TourLowerPrefab, "LowerPartController").Build = go =>
        {
            var bar = FillRefs(go.GetComponent("LowerPartController"));
            string[] presses = { "OnMaxLineButtonPress", "GameHelpShowSwitch", "OnSpinButtonPress", "AddBetButtonsPress", "DecBetButtonsPress",
                                 "AddLineButtonsPress", "DecLineButtonsPress", null };
            var buttons = Array.CreateInstance(SceneTable.FindType("UIComboButton"), presses.Length);
            for (int i = 0; i < presses.Length; i++)
            {
                var button = Button(go, "Button" + i, go, presses[i]);
                buttons.SetValue(AddC(button, "UIComboButton"), i);
                if (i < 3 || i > 6) continue;
                // the bet and line buttons, held to repeat: pressed on the touch, one step on its release
                button.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
                var release = button.AddComponent<UIButtonMessage>();
                release.target = go;
                release.functionName = presses[i].Replace("Press", "Release");
                release.trigger = UIButtonMessage.Trigger.OnRelease;
            }
            Set(bar, "m_ControlButton", buttons);
            foreach (var label in new[] { "m_ScoreLabel", "m_CreditLabel" }) AddC(((Component)Get(bar, label)).gameObject, "NumberAnimation");
        };
        prefabs.Add(TourRankingPrefab, "TourRankManager", "TourPlayerRank").Build = go =>
        {
            // the live rank: the player's row, the rows around it (named and numbered by place from the top) and the top three
            var manager = go.GetComponent("TourRankManager");
            Set(go.GetComponent("TourPlayerRank"), "m_TourRankManager", manager);
            Func<string, GameObject> row = name =>
            {
                var item = Child(go, name);
                FillRefs(AddC(item, "TourRankingItem"));
                AddC(item, "TourRankMovement");
                return item;
            };
            Set(manager, "m_PlayItem", row("Player"));
            var rows = new System.Collections.Generic.List<GameObject>();
            for (int i = 1; i <= 6; i++) { rows.Add(row(i.ToString())); Set(rows[i - 1].GetComponent("TourRankMovement"), "m_iID", i); }
            Set(manager, "m_RankItemList", rows);
            Set(manager, "m_TopItemList", new System.Collections.Generic.List<GameObject> { row("Top1"), row("Top2"), row("Top3") });
            FillRefs(manager);
        };
        // TourGameManager's parts on the tournament machine: its time left, the give-up question (its buttons aimed by the
        // manager) and the result window, whose button goes back to the tournament lobby.
        prefabs.Add("TimeLeft", "TourRankTimeLeft").Build = go => FillRefs(go.GetComponent("TourRankTimeLeft"));
        prefabs.Add("GiveUpConfirmMsg", "Msg2ButtonHandler").Build = go =>
        {
            Set(go.GetComponent("Msg2ButtonHandler"), "m_OKButton", Button(go, "OKButton", null, null));
            Set(go.GetComponent("Msg2ButtonHandler"), "m_NOButton", Button(go, "NOButton", null, null));
        };
        prefabs.Add("GameFinished", "TourGameFinishedWin").Build = go =>
        {
            FillRefs(go.GetComponent("TourGameFinishedWin"));
            Button(go, "BackButton", go, "BackToTourLobby");
        };
        // The tournament lobby's offer to enter a tournament, with its enter and cancel buttons.
        prefabs.Add("SystemMsg/EnterTourGame2BtnMsg", "TourEnterButtonHandler").Build = go =>
        {
            Button(go, "EnterButton", go, "PushEnterBtnUIEvent");
            Button(go, "CancelButton", go, "PushCancelBtnUIEvent");
        };
        // The level-up message (SystemMessageControl's LV_UP_Msg), closed by its button; its four boxes (award, max bet, special
        // bonus, VP gained), each showing its value on its keep label.
        prefabs.Add("SystemMsg/LV_UP_Msg", "LevelUpMsg").Build = go =>
        {
            Button(go, "CloseBtn", go, "CloseButton");
            foreach (var box in new[] { "m_AwardContent", "m_MaxBetContent", "m_SpecialBonusContent", "m_VPGainedContent" })
            {
                var content = AddC(Child(go, box), "LevelUpBoxContent");
                var keep = Child(content.gameObject, "KeepLabel");
                AddC(keep, "UILabel");
                Set(content, "m_KeepLabel", keep);
                Set(go.GetComponent("LevelUpMsg"), box, content);
            }
        };
        // The contests' award messages (SystemMessageControl's RankMsg rows): the leaders' places, the message's four lines,
        // the prize's icon and amount, and the collect button.
        foreach (var kind in new[] { "DailyContestAwardMsg", "WeeklyContestAwardMsg" })
            prefabs.Add("SystemMsg/RankMsg/" + kind, "RankAwardCtrl").Build = go =>
            {
                var award = go.GetComponent("RankAwardCtrl");
                Set(award, "m_RankItemAry", Array.CreateInstance(SceneTable.FindType("RankAwardItem"), 3));
                Set(award, "m_DetailLabelAry", new UILabel[4]);
                var reward = Child(go, "RewardGroup");
                AddC(Child(reward, "Icon"), "UISprite");
                AddC(Child(reward, "Amount"), "UILabel");
                Set(award, "_RewardGroup", reward);
                Button(go, "CollectButton", go, "OnCollectBtnClick");
            };
    }

    /// <summary>Three product places of a sale layout, each an object with its part.</summary>
    static Array Places(GameObject item, string name, Type type, Func<GameObject, Component> part)
    {
        var parts = Array.CreateInstance(type, 3);
        for (int i = 0; i < parts.Length; i++) parts.SetValue(part(Child(item, name + i)), i);
        return parts;
    }

    /// <summary>
    /// A main-game scene's tournament parts (TourSceneManager, awake only in a tournament): the places of its lower bar and
    /// game, the prefabs it swaps in and the UniPanel anchor its ranking goes under.
    /// </summary>
    public static void BuildTourParts(Scene scene)
    {
        var tour = Root(scene, "TourSceneManager");
        // the scene holds no lower bar of its own (m_LowerPartController is the tournament bar's, set in Awake): no blank one
        UnityEngine.Object.DestroyImmediate(((Component)Get(tour, "m_LowerPartController")).gameObject);
        Set(tour, "m_OriLowerPartDynamic", Root(scene, "MainGameUIAgent").gameObject);   // the control bar the tournament bar stands for
        Set(tour, "m_GameTempleTransform", Child(tour.gameObject, "GameTemple").transform);
        Set(tour, "m_LowerParentTransform", Child(tour.gameObject, "LowerParent").transform);
        Set(tour, "m_sNewLowerPrefabName", TourLowerPrefab);
        Set(tour, "m_sRankingPrefabName", TourRankingPrefab);
        var uni = Child(tour.gameObject, "UniPanel");
        uni.tag = "UniPanel";
        AddC(Child(uni, "Panel"), "UIPanel");
    }

    /// <summary>A machine menu: a scroll view over one grid of icons, and its picker's download dialog.</summary>
    static void Menu(Component builder, Component picker)
    {
        AddC(builder.gameObject, "UIScrollView");
        var grid = Child(builder.gameObject, "DragGrid_00");
        AddC(grid, "UIGrid");
        Set(builder, "m_DragGrids", new[] { grid });
        Set(builder, "gameIconPrefab", Resources.Load(GameIconPrefab, typeof(GameObject)));
        // the dialog's Yes (download the machine's content) and No buttons
        var dialog = (GameObject)Get(picker, "m_DownloadDialogObj");
        AddC(dialog, "UIRelated.DownloadDialog");
        Button(dialog, "YesButton", dialog, "OnYes");
        Button(dialog, "NoButton", dialog, "OnNo");
    }

    static void Build(Scene scene)
    {
        var host = Root(scene, "LobbyHost");
        foreach (var panel in new[] { "InputFiledControl:CheckInput", "SocialFriendShow:ItemConter", "SocialGiftShow:ItemConter",
                                      "ObjNumberAni:NumberAnimation", "userInfoPanel:UIPanel", "userInfoPanel:UserInfoUI" })
        {
            var p = panel.Split(':');
            FillRefs(AddC((GameObject)Get(host, p[0]), p[1]));
        }
        // The top bar (the prefab the game's lobbies share) and the special bonus's five star bars.
        var blank = Get(host, "m_TopBarCtrl") as Component;
        if (blank != null) UnityEngine.Object.DestroyImmediate(blank.gameObject);
        var topBar = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TopBarPrefab", typeof(GameObject)));
        Set(host, "m_TopBarCtrl", topBar.GetComponent("TopBarControl"));
        UnityEngine.Object.DestroyImmediate((GameObject)Get(topBar.GetComponent("TopBarControl"), "m_JackpotObject"));   // the lobby's jackpot is JackpotInLobby
        // The super deal's button, plain or in its rush-sale face (limited stock), opens the flash sale page again.
        var deal = (Component)Get(Root(scene, "FlashSaleCtrl"), "m_superDealBtnCtrl");
        foreach (var face in new[] { (GameObject)Get(deal, "ButtonObj"), ((Component)Get(deal, "RushSaleBG")).gameObject })
        {
            AddC(face, "UnityEngine.BoxCollider");
            EventDelegate.Add(face.AddComponent<UIButton>().onClick, () => topBar.GetComponent<TopBarControl>().ShowFlashSaleUI(true));
        }
        var giftBtn = (Component)Get(host, "m_SpecialSaleGiftBtnCtrl");
        var giftBar = Get(giftBtn, "m_TopBarCtrl") as Component;
        if (giftBar != null) UnityEngine.Object.DestroyImmediate(giftBar.gameObject);
        Set(giftBtn, "m_TopBarCtrl", topBar.GetComponent("TopBarControl"));
        // The special-sale gifts' controllers (VIP up, level up, birthday): each asks the server for its gift and shows it on the bar.
        foreach (var kind in new[] { "vip_level_up", "game_level_up", "birthday" })
        {
            var gift = AddC(new GameObject("SpecialSaleGift_" + kind), "SpecialSaleGiftCtrl");
            Set(gift, "m_eventType", Enum.Parse(((FieldInfo)Member(gift.GetType(), "m_eventType")).FieldType, kind));
            Set(gift, "_topBarCtrl", topBar.GetComponent("TopBarControl"));
        }
        var bars = Array.CreateInstance(SceneTable.FindType("UIFilledSprite"), 5);
        for (int i = 0; i < bars.Length; i++) bars.SetValue(AddC(new GameObject("SpBonusBar" + i), "UIFilledSprite"), i);
        Set(host, "m_SpBonusBarSp1", bars);
        // The special bonus's button, and the PK battle's.
        var bonus = (GameObject)Get(host, "SpecialBonusBtnOn");
        AddC(bonus, "UnityEngine.BoxCollider");
        var press = (UIButtonMessage)AddC(bonus, "UIButtonMessage");
        press.target = host.gameObject;
        press.functionName = "PushSpecialBonusBtn";
        // Its super bonus, shown once the fifth star is there: a tap opens the daily game.
        var super = (GameObject)Get(host, "SuperBounsAnimate");
        AddC(super, "UnityEngine.BoxCollider");
        press = (UIButtonMessage)AddC(super, "UIButtonMessage");
        press.target = host.gameObject;
        press.functionName = "PushSuperBonusBtn";
        Button(host.gameObject, "BattleButton", host.gameObject, "ToBattleTournament");
        // The rank contests' icon, hidden until the server opens a contest page.
        var contestIcon = (GameObject)Get(Root(scene, "ContestEntrance"), "m_ContestIcon");
        AddC(contestIcon, "UnityEngine.BoxCollider");
        contestIcon.SetActive(false);

        // The honor roll: its list prefab and the three places a list moves through when the bar rolls.
        var honor = Root(scene, "HonorRollBar");
        Set(honor, "m_WinnersPrefab", Resources.Load(HonorListPrefab, typeof(GameObject)));
        foreach (var place in new[] { "m_MoveTopTransform", "m_MoveMidTransform", "m_MoveBottomTransform" })
            Set(honor, place, Child(honor.gameObject, place).transform);

        BootScenes.AccountPanel(Root(scene, "LoginMsg"));

        Menu(Root(scene, "MachineMenuBuilder_NoPage"), Root(scene, "MachineStartMenu"));
        // The credit tournament's button (it opens the tournament lobby).
        Button(host.gameObject, "TournamentButton", host.gameObject, "EnterTournamentLobby");
        // The table games' button: it opens the table-game lobby (the fish game's way in).
        var tableGames = Child(host.gameObject, "TableGameButton");
        AddC(tableGames, "UnityEngine.BoxCollider");
        EventDelegate.Add(tableGames.AddComponent<UIButton>().onClick, GameManager.Instance.LoadPassSceneToTableGameLobby);
        // The VIP lobby's door, in the normal lobby.
        if (scene.name == "Lobby") Button(host.gameObject, "VIPLobbyButton", host.gameObject, "EnterVIPLobby");

        // The slots race's notice board, its points message and its award window (closed until a result comes) with its collect button.
        var race = Root(scene, "SlotsRaceParseData");
        Set(race, "m_NoticeBoardPrefabs", Resources.Load(RaceNoticePrefab, typeof(GameObject)));
        Set(race, "m_PointsBoardPrefabs", Resources.Load(RacePointsPrefab, typeof(GameObject)));
        var award = FillRefs(AddC(Child(race.gameObject, "SlotsRaceAward"), "SlotsRaceAwardCtrl")).gameObject;
        Button(award, "CollectButton", award, "OnClickCollect");
        award.SetActive(false);

        // The lucky wheel (twenty slices) inside the wheel window that SocialUIStarter opens.
        var wheel = Root(scene, "LuckyWheelNewMain");
        var slices = Array.CreateInstance(SceneTable.FindType("LuckyWheelDisk"), 20);
        for (int i = 0; i < slices.Length; i++)
        {
            var slice = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(WheelSlicePrefab, typeof(GameObject)));
            slice.transform.SetParent(wheel.transform, false);
            slices.SetValue(slice.GetComponent(SceneTable.FindType("LuckyWheelDisk")), i);
        }
        Set(wheel, "m_Disks", slices);
        var spin = (Component)Get(wheel, "m_SpinBtn");
        AddC(spin.gameObject, "UnityEngine.BoxCollider");
        Set(spin, "m_LuckyWheelHandle", wheel.gameObject);
        Set(spin, "m_clickHandleMethod", "OnSpin");
        var betUp = AddC(Child(wheel.gameObject, "BetUpBtn"), "LuckyWheelNewBtn");   // and the bet chooser's up button
        AddC(betUp.gameObject, "UnityEngine.BoxCollider");
        Set(betUp, "m_LuckyWheelHandle", wheel.gameObject);
        Set(betUp, "m_clickHandleMethod", "OnBetUp");
        Button(wheel.gameObject, "CloseBtn", wheel.gameObject, "OnClose");   // and the window's close button
        foreach (var go in scene.GetRootGameObjects())
        {
            var starter = go.GetComponent("SocialUIStarter");
            if (starter == null) continue;
            var window = (Component)Get(starter, "m_luckyWheel");
            wheel.transform.SetParent(((GameObject)Get(window, "m_WheelRoot")).transform, false);
        }
    }
}

// The main-game scenes of the scene table: what each machine's scene file holds, written as a scene file names it
// (component classes and serialized field values by name), so a row may name a class whose file is not in the build.
// Every main-game scene holds MainGameAgent with its host, the control bar (InputHandler, MainGameUIAgent and its
// buttons), the reels of its framework with their symbols, the award display, effects, audio, the pay table on the
// UI camera and the help; the scene data loader carries the machine's inspector values and its DataSet its tables.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class SlotScenes
{
    /// <summary>The reel frameworks (GameData.moduleType).</summary>
    public enum Stack { Default = 0, Ver2 = 1, Grid = 2 }

    // Where the symbols of a reel sit (local y, top first) and where the lowest one stops, by framework:
    // the reels wrap one spacing below the lowest symbol, and their controllers brake between there and the stop.
    static readonly float[] s_DefaultY = { 500, 250, 0, -250, -500 };
    static readonly float[] s_Ver2Y = { 600, 400, 200, 0, -200, -400 };
    static readonly float[] s_GridY = { 150, 0, -150 };
    // The Ver2 titles of five codes a reel (three in view), as their files index the result.
    static readonly HashSet<string> s_Ver2FiveCodes = new HashSet<string> { "G31_DataSet", "G47_DataSet" };

    // The inspector's symbol table where the DataSet's list lacks a paying kind (G33 pays the bonus, code 3, too).
    static readonly Dictionary<string, int[]> s_SymbolTables = new Dictionary<string, int[]>
    {
        { "G33_DataSet", new[] { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2, 3 } },
    };

    // The inspector's symbol kinds for the DataSets whose pay table holds more rows than their symbol indexes (SetPayTable
    // writes rows 0..12 in G12, 0..10 in G35, 0..13 in G38).
    static readonly Dictionary<string, int> s_SymbolKinds = new Dictionary<string, int> { { "G12_DataSet", 13 }, { "G35_DataSet", 11 }, { "G38_DataSet", 14 } };

    // The fever symbol's result code (FeverGameBase.iFeverID), by machine, for the titles whose fever class reads it (to
    // count, frame or pay it as a wild), as each title's data gives its fever symbol: G18, G19 and G24 the scatter (2),
    // G33 and G38 the bonus (3), G34 the first of its fever symbols (FeverSymbolID 4, 5, 6).
    static readonly Dictionary<int, int> s_FeverIDs = new Dictionary<int, int> { { 17, 2 }, { 18, 2 }, { 23, 2 }, { 32, 3 }, { 33, 4 }, { 37, 3 } };

    // The titles with a pay table of their own (G21, G23, G26), by machine: its manager's and button's class names' prefix.
    static readonly Dictionary<int, string> s_TitlePayTables = new Dictionary<int, string> { { 20, "Aladdin" }, { 22, "RainBowLuck" }, { 25, "NewYear" } };

    /// <summary>
    /// Adds a machine's main-game scene: the framework's pieces, the machine's DataSet (null when it has none) and the
    /// title's own components (by class name).
    /// </summary>
    public static SceneDef Add(SceneTable table, string scene, int machineNO, Stack stack, string dataSet, params string[] titleComponents)
    {
        var roots = new List<string>
        {
            "MainGameAgent", "GameSceneDataLoader", "InputHandler", "MainGameUIAgent", "MainGameUICloner",
            "AwardDisplayControl", "EffectManager", "MainGameAudioManager", "NewAwardProcessCtrl", "GameHelp", "TourSceneManager",
            "SlotsRaceParseData", "SlotsRaceMainCtrl", "SlotsRaceRankTable",
        };
        switch (stack)
        {
            case Stack.Default: roots.Add("MainGameHostPlus"); roots.Add("WheelController"); break;
            case Stack.Ver2: roots.Add("MainGameHostVer2"); roots.Add("WheelStateController"); roots.Add("WheelManager"); roots.Add("PreWinController"); break;
            case Stack.Grid: roots.Add("MainGameHostPlus_Grid"); roots.Add("WheelController_Grid"); break;
        }
        if (dataSet != null) roots.Add(dataSet);
        roots.AddRange(titleComponents);
        var def = table.Add(scene, roots.ToArray());
        table.Add(scene, typeof(UICamera));   // by type: NGUI's assembly may not be loaded yet when the table is filled
        def.Setup = s =>
        {
            // The layer that system messages open on (SystemMessageControl looks it up by its tag).
            new GameObject("Message").tag = "Message";
            // A scene whose framework classes are not in the build is left as the placeholders made it.
            try { Build(s, machineNO, stack, dataSet); }
            catch (Exception e) { Debug.LogError("[SlotScenes] " + scene + ": " + e.Message); }
        };
        return def;
    }

    /// <summary>The prefabs the main-game scripts load from Resources, and those the scenes' inspector references name.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        // The help panel (GameHelp's MainHelpPrefabs): a drag board holding the pages (the symbols, the free game, the
        // odds, the lines), the page lamps and a close button. The odds page's boxes show the pays of the symbols from
        // code 10 up (GameHelperPage.SetOddsTable), eight, as many as every title has.
        prefabs.Add("SlotHelp/MainHelp", "GameHelper").Build = go =>
        {
            var helper = go.GetComponent(SceneTable.FindType("GameHelper"));
            var drag = Child(go, "DragBoard");
            AddC(drag, "UnityEngine.BoxCollider");
            var board = Child(drag, "Board");
            foreach (var type in new[] { "Symbol", "FreeGame", "ODDS", "Lines" })
            {
                var page = AddC(Child(board, type), "GameHelperPage");
                Set(page, "PageType", Enum.Parse(((FieldInfo)Member(page.GetType(), "PageType")).FieldType, type));
                for (int i = 0; type == "ODDS" && i < 8; i++)
                {
                    var box = Child(page.gameObject, "Odds" + (10 + i));
                    var odds = AddC(box, "GameHelperOddBox");
                    Set(odds, "ValueLabel", AddC(box, "UILabel"));
                    Set(odds, "Symbol", AddC(box, "UISprite"));
                }
            }
            Set(helper, "m_DragBoard", drag);
            Set(helper, "m_Board", board);
            Set(helper, "m_Indicator", AddC(Child(go, "PageLamps"), "PageBallCtrl"));
            var close = Child(go, "Close");
            AddC(close, "UnityEngine.BoxCollider");
            var press = AddC(close, "UIButtonMessage");
            Set(press, "target", go);
            Set(press, "functionName", "OnCloseClick");
        };
        prefabs.Add("SliceListener", "SliceInputHandler", "UnityEngine.BoxCollider");
        var topBar = prefabs.Add("TopBarPrefab", "TopBarControl");
        topBar.Build = go =>
        {
            // The coins (NumberAnimation counts them on their label), the gems (tickets) and the level, each on its own label;
            // the level's LvNumCtrl and the exp bar's ExpBarNumberAnimation show a level-up's level and exp (LevelUpMsg).
            var bar = go.GetComponent(SceneTable.FindType("TopBarControl"));
            Set(bar, "m_MoneyNumber", Part(go, "MoneyNumber", "UILabel", "NumberAnimation").GetComponent("NumberAnimation"));
            Set(bar, "m_TicketLabel", AddC(Child(go, "TicketLabel"), "UILabel"));
            Set(bar, "m_LevelLabel", Part(go, "LevelLabel", "UILabel", "LvNumCtrl").GetComponent("UILabel"));
            var exp = Part(go, "ExpBar", "UISlider", "ExpBarNumberAnimation");
            Set(bar, "m_ExpBar", exp.GetComponent("UISlider"));
            Set(exp.GetComponent("ExpBarNumberAnimation"), "m_ExpBar", exp.GetComponent("UISlider"));
            // The treasure chest with its sprite and touch area; the slots-race hint with its places in the main and bonus games.
            go.tag = "TopBar";   // the sale pages and VIP windows find the bar by its tag
            foreach (var page in new[] { "m_FlashSaleUI", "m_SpecialSaleGiftUI", "m_ReSaleCoinUI", "m_ReSaleGemUI", "m_ReSaleLuckyWheelUI" })
                Set(bar, page, Resources.Load(LobbyScenes.SalePagePrefab, typeof(GameObject)));   // the sale pages it shows a copy of
            var chest = Child(go, "TreasureChest");
            chest.SetActive(false);   // it wakes once its parts are in place
            AddC(Child(chest, "Touch"), "UnityEngine.BoxCollider");
            var top = AddC(chest, "TreasureGame.TreasureTop");
            Set(top, "m_Sprite", AddC(chest, "UISprite"));
            Set(top, "m_OpenParticle", AddC(Child(chest, "OpenParticle"), "UnityEngine.ParticleSystem"));
            Set(top, "m_ChangeParticle", AddC(Child(chest, "ChangeParticle"), "UnityEngine.ParticleSystem"));
            Set(bar, "TreasureChest", top);
            chest.SetActive(true);
            SocialScenes.BuildStore(bar);   // the store and gem window the bar opens, closed at first
            Set(bar, "m_BuyCoinsOption", Button(go, "BuyCoinsOption", go, "OpenBuyCoinUI"));   // and the buy button that opens it
            Set(bar, "m_BuyTicketOption", Button(go, "BuyTicketOption", go, "OpenBuyTicketUI"));   // the gems' (tickets') buy button
            var hint = AddC(Child(go, "SlotsRaceHint"), "SlotsRaceHintCtrl");
            Set(hint, "m_twp", AddC(hint.gameObject, "TweenPosition"));
            Set(hint, "m_HintHidePos", new Vector3[2]);
            Set(hint, "m_HintShowPos", new Vector3[2]);
            Set(bar, "m_SlotsRaceHintCtrl", hint);
            // The in-slot jackpot (JackpotInSlot, under m_JackpotObject): its pool, lit at the minimum bet, and the boards
            // and winner list it fades in and out.
            var jackpot = Child(go, "Jackpot");
            var inSlot = AddC(Child(jackpot, "JackpotInSlot"), "JackpotInSlot");
            foreach (var board in new[] { "m_NotBoard", "m_OkBoard", "m_MiniBetTipBoard", "WinnerList" })
                Set(inSlot, board, AddC(Child(inSlot.gameObject, board), "UISprite").gameObject);
            var newWinner = AddC(Child(inSlot.gameObject, "NewWinnerBoard"), "JackpotWinnerItem");
            AddC(newWinner.gameObject, "UISprite");
            Set(inSlot, "m_NewWinnerBoard", newWinner);
            Host.Fill(inSlot);
            ((UILabel)Get(Get(inSlot, "m_JackpotTop"), "m_AwardLabel")).text = "0";   // the pool, until the server's comes
            Set(bar, "m_JackpotObject", jackpot);
        };
        // The grand jackpot's message (SystemMessageControl.ShowJackpotGrandMsg): JackpotGrand counts the award up on its
        // label and pays it on its collect button.
        prefabs.Add("SystemMsg/GrandJackpotMsg", "JackpotGrand", "SetRenderQDynamic").Build = go =>
        {
            var grand = go.GetComponent(SceneTable.FindType("JackpotGrand"));
            var collect = Button(go, "CollectButton", go, "OnClickToExit");
            Set(grand, "CollectButton", AddC(collect, "UIButton"));
            collect.SetActive(false);   // until the award is shown
            var counter = Child(go, "AwardCounter");
            AddC(counter, "UILabel");
            Set(grand, "m_AwardCounter", AddC(counter, "NumberAnimation"));
        };
    }

    static void Build(Scene scene, int machineNO, Stack stack, string dataSet)
    {
        int lines, kinds;
        LineAndSymbolCount(dataSet, out lines, out kinds);

        // The machine's inspector values (GameSceneDataLoader.sceneInitalData).
        var data = Get(Root(scene, "GameSceneDataLoader"), "sceneInitalData");
        Set(data, "MachineNO", machineNO);
        Set(data, "LinesMax", lines);
        Set(data, "Lines", lines);
        Set(data, "TotalOfSymbolKind", kinds);
        // The symbols' picture indexes, as the inspector holds them for the DataSets that do not set them (G33).
        var dataSetType = dataSet == null ? null : SceneTable.FindType(dataSet);
        var symbolIndex = dataSetType == null ? null : dataSetType.GetField("m_SymbolIndex", Any | BindingFlags.Static);
        int[] symbolTable;
        if (dataSet != null && s_SymbolTables.TryGetValue(dataSet, out symbolTable)) Set(data, "SymbolIndexTable", symbolTable.Clone());
        else if (symbolIndex != null && symbolIndex.IsStatic) Set(data, "SymbolIndexTable", ((int[])symbolIndex.GetValue(null)).Clone());

        BuildControls(scene);
        BuildSharePanel(scene);
        int feverID;
        if (s_FeverIDs.TryGetValue(machineNO, out feverID))
        {
            foreach (var go in scene.GetRootGameObjects())
            {
                var fever = go.GetComponent(SceneTable.FindType("FeverGameBase"));
                if (fever != null) Set(fever, "iFeverID", feverID);
            }
        }
        BuildAwardLines(scene, lines);
        BuildPayTable(scene);
        string title;
        if (s_TitlePayTables.TryGetValue(machineNO, out title)) BuildTitlePayTable(scene, title);
        var help = Root(scene, "GameHelp");
        Set(help, "Attach_Node", help.transform);
        Set(help, "MainHelpPrefabs", Resources.Load("SlotHelp/MainHelp") as GameObject);
        switch (stack)
        {
            case Stack.Default: BuildDefaultReels(scene, kinds); break;
            case Stack.Ver2: BuildVer2Reels(scene, kinds, s_Ver2FiveCodes.Contains(dataSet ?? "") ? s_DefaultY : s_Ver2Y); break;
            case Stack.Grid: BuildGridReels(scene, kinds); break;
        }

        // The host sits under MainGameAgent, which finds the Ver2 and grid hosts among its children.
        var agent = Root(scene, "MainGameAgent");
        // Nor does a Ver2 or grid scene hold a MainGameHostPlus: the agent's reference to one is left unset, not a second
        // host that runs the free spins of START_GAME beside the scene's own.
        if (stack != Stack.Default) UnityEngine.Object.DestroyImmediate(((Component)Get(agent, "m_MainGameHostPlus")).gameObject);
        var host = Root(scene, stack == Stack.Default ? "MainGameHostPlus" : stack == Stack.Ver2 ? "MainGameHostVer2" : "MainGameHostPlus_Grid");
        host.transform.SetParent(agent.transform, false);
        LobbyScenes.BuildTourParts(scene);
        BuildSlotsRace(scene);
    }

    // The slots race (SlotsRaceParseData, with the lobby's notice board) and its panel, which SlotsRaceMainCtrl hands the
    // race's data: three places in each rank list, its pool's counter on the pool's label, the tabs' frames, a row a
    // prize, and its buttons.
    static void BuildSlotsRace(Scene scene)
    {
        Set(Root(scene, "SlotsRaceParseData"), "m_NoticeBoardPrefabs", Resources.Load(LobbyScenes.RaceNoticePrefab, typeof(GameObject)));
        var panel = Root(scene, "SlotsRaceRankTable");
        foreach (var list in new[] { "m_CurrentPlayerFBPic", "m_TopPlayerFBPic", "m_SlotsRaceCurrentRankInfo", "m_SlotsRaceTopRankInfo" })
            Set(panel, list, Array(panel, list, new List<Component>(new Component[3])));
        Host.Fill(panel);
        foreach (var tab in new[] { "m_CurrentBackgroundSP", "m_TopRankBackgroundSP" })
            AddC(((Component)Get(panel, tab)).gameObject, "NGUISpriteChange");
        Set(panel, "m_NumberCount", AddC(((Component)Get(panel, "m_PrizeNumLabelPlus")).gameObject, "NumberCount"));
        var prizes = (Component)Get(panel, "m_SlotsRaceAwardTable");
        foreach (var list in new[] { "m_Rows", "m_RankLabels", "m_PrizeLabels", "m_MyRankMarks" })
            Set(prizes, list, System.Array.CreateInstance(((FieldInfo)Member(prizes.GetType(), list)).FieldType.GetElementType(), 5));
        Host.Fill(prizes);
        foreach (var button in new[] { "OnClickPrizePool", "OnClickButtonCurrentAndTop", "OpenInfoPage", "CloseInfoPage" })
            Button(panel.gameObject, button, panel.gameObject, button);
    }

    // The control bar: nine buttons, the STOP button ninth as InputHandler reads it; SPIN carries the auto play.
    static void BuildControls(Scene scene)
    {
        var ui = Root(scene, "MainGameUIAgent");
        AddC(ui.gameObject, "UIPanel");   // the lower bar's panel, raised over a grand jackpot's effect
        var input = Root(scene, "InputHandler").gameObject;
        string[,] buttons =
        {
            { "SPIN", "OnSpinButtonPress", null }, { "MAX BET", "OnMaxBetButtonPress", null }, { "MAX LINES", "OnMaxLineButtonPress", null },
            { "BET Button-", "OnBetDecButtonPress", "OnBetDecButtonRelease" }, { "BET Button+", "OnBetButtonPress", "OnBetButtonRelease" },
            { "PAY TABLE", "ShowPayTable", null }, { "GIFT", null, null }, { "HELP", "GameHelpShowSwitch", null },
            { "STOP", "OnStopButtonPress", null },
        };
        var list = new List<Component>();
        for (int i = 0; i < buttons.GetLength(0); i++)
        {
            var go = Child(ui.gameObject, buttons[i, 0]);
            AddC(go, "BoxCollider");
            list.Add(AddC(go, "UIComboButton"));
            var press = AddC(go, "UIButtonMessage");
            Set(press, "target", buttons[i, 0] == "HELP" ? Root(scene, "GameHelp").gameObject
                : buttons[i, 0] == "PAY TABLE" ? Root(scene, "UICamera").gameObject : input);
            Set(press, "functionName", buttons[i, 1]);
            if (buttons[i, 2] != null)
            {
                Set(press, "trigger", Enum.Parse(press.GetType().GetField("trigger").FieldType, "OnPress"));
                var release = go.AddComponent(press.GetType());
                Set(release, "target", input);
                Set(release, "functionName", buttons[i, 2]);
                Set(release, "trigger", Enum.Parse(release.GetType().GetField("trigger").FieldType, "OnRelease"));
            }
            if (buttons[i, 0] == "SPIN")
            {
                // Held, SPIN opens its times menu: a button a count of spins, showing the count.
                var auto = AddC(go, "AutoPlayHandler");
                var menu = Child(go, "TimesMenu");
                var times = (int[])Get(auto, "m_TimesOptions");
                for (int t = 0; t < times.Length; t++)
                {
                    var option = Child(menu, "Times" + times[t]);
                    AddC(option, "BoxCollider");
                    ((UILabel)AddC(option, "UILabel")).text = times[t].ToString();
                    int index = t;
                    EventDelegate.Add(((UIButton)AddC(option, "UIButton")).onClick, () => auto.SendMessage("OnSelectTimes", index));
                }
                menu.SetActive(false);
                Set(auto, "m_TImesMenuRoot", menu);
            }
        }
        Set(ui, "userControlButtons", Array(ui, "userControlButtons", list));
        AddC((GameObject)Get(ui, "startButton"), "UIButtonMessage");
        var props = AddC(((Component)Get(ui, "propsButtons")).gameObject, "PropsListButton");
        Set(props, "objAmountLable", AddC(Child(props.gameObject, "Amount"), "UILabel"));
        Set(props, "objAmountShowBase", AddC(Child(props.gameObject, "AmountBase"), "UISlicedSprite"));
        AddC(((Component)Get(ui, "winNumber")).gameObject, "UILabel");
        var labels = new[] { "betLabelUI", "totalBetLabelUI", "lineLabelUI" };
        foreach (var l in labels) if (Get(ui, l) == null) Set(ui, l, AddC(Child(ui.gameObject, l), "UILabel"));
    }

    // The panel that shows a fever's or bonus's win (EffectManager.m_SharePanel), hidden until then: its OK and cancel
    // buttons close it, the cancel button also when it closes by itself.
    static void BuildSharePanel(Scene scene)
    {
        var effects = Root(scene, "EffectManager");
        var share = (Component)Get(effects, "m_SharePanel");
        var buttons = new List<Component>();
        foreach (var name in new[] { "OK", "Cancel" })
        {
            var go = Child(share.gameObject, name);
            AddC(go, "BoxCollider");
            var press = AddC(go, "UIButtonMessage");
            Set(press, "target", effects.gameObject);
            Set(press, "functionName", "CloseSharePanel");
            buttons.Add(press);
        }
        Set(share, "m_closeBtns", Array(share, "m_closeBtns", buttons));
        share.gameObject.SetActive(false);
    }

    // One drawn line a pay line, for the award display (AwardDisplayControl.Lines).
    static void BuildAwardLines(Scene scene, int lines)
    {
        var award = Root(scene, "AwardDisplayControl");
        var field = award.GetType().GetField("Lines");
        var array = System.Array.CreateInstance(field.FieldType.GetElementType(), lines);
        for (int i = 0; i < lines; i++)
        {
            var entry = Activator.CreateInstance(field.FieldType.GetElementType());
            var line = AddC(Child(award.gameObject, "Line" + (i + 1)), "UISpriteLine");
            Set(line, "lineID", i);
            Set(line, "lineSegments", Activator.CreateInstance(Member(line.GetType(), "lineSegments") is FieldInfo lf ? lf.FieldType : null));
            Set(entry, "line", line);
            array.SetValue(entry, i);
        }
        field.SetValue(award, array);
        // The line effects (a moving spark along each drawn line, a frame on each paid cell) are art the scene lacks: off.
        var effects = AddC(award.gameObject, "LineEffectManager");
        Set(effects, "_AwardDisplayControl", award);
        Set(effects, "_SymbolFrameEffect", System.Array.CreateInstance(SceneTable.FindType("LineEffect"), 0));
        Set(effects, "IsLineEffectUse", false);
        Set(effects, "IsFrameEffectUse", false);
        Set(award, "m_LineEffectManager", effects);
    }

    // The pay table lives on the UI camera, where MainGameUIAgent sends the PAY TABLE button: three pages.
    static void BuildPayTable(Scene scene)
    {
        var camera = Root(scene, "UICamera").gameObject;
        var pay = AddC(camera, "PayTableControl");
        var pageRoot = Child(camera, "PayTablePages");
        var controlRoot = Child(camera, "PayTableControls");
        pageRoot.SetActive(false);
        controlRoot.SetActive(false);
        var pages = new GameObject[3];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = Child(pageRoot, "Page" + (i + 1));
            pages[i].SetActive(false);
        }
        Set(pay, "payTablePageRoot", pageRoot);
        Set(pay, "payTableControlRoot", controlRoot);
        Set(pay, "payTablePages", pages);
        // Its controls: the page before and after, and close.
        Button(controlRoot, "Previous", camera, "ShowPreviousPage");
        Button(controlRoot, "Next", camera, "ShowNextPage");
        Button(controlRoot, "Close", camera, "Hide");
    }

    /// <summary>
    /// A title's own pay table, which the HELP button opens through the title's PayTableButton: its manager on the object
    /// named PayTable, sliding in on its tween over the swipe area, three pages (the first with the title's odds table) and
    /// buttons to turn them and close it.
    /// </summary>
    static void BuildTitlePayTable(Scene scene, string title)
    {
        var table = new GameObject("PayTable");
        table.SetActive(false);   // it wakes once its parts are in place
        table.AddComponent<TweenPosition>().enabled = false;
        var manager = AddC(table, title + "PayTableManager");
        Set(manager, "_SliceControll", AddC(Child(table, "Slice"), "SliceInputHandler2"));
        Set(manager, "_SliceBG", Child(table, "SliceBG").transform);
        var pages = (List<GameObject>)Get(manager, "_Page");
        for (int i = 0; i < 3; i++) pages.Add(Child(table, "Page" + (i + 1)));
        // The first page's odds table: G23's and G26's rows, one a symbol from code 10 (ten: 10 to 19, as many as each
        // has and the most it fills), each with its labels for the counts and the pays.
        var odds = AddC(pages[0], title + "OddsTable");
        var rows = odds.GetType().GetField("_SymbolOdds")?.GetValue(odds) as List<GameObject>;
        for (int i = 0; rows != null && i < 10; i++)
        {
            var row = Child(pages[0], "SymbolOdds_" + (10 + i));
            AddC(Child(row, "Symbol_Number"), "UILabel");
            AddC(Child(row, "Symbol_Pay"), "UILabel");
            rows.Add(row);
        }
        var buttons = (List<GameObject>)Get(manager, "_Button");
        buttons.Add(Button(table, "Previous", table, "LastPage"));
        buttons.Add(Button(table, "Next", table, "NextPage"));
        buttons.Add(Button(table, "Close", table, "ClosePayTable"));
        table.SetActive(true);
        var opener = AddC(new GameObject(title + "PayTableButton"), title + "PayTableButton");
        Set(opener, "PayTable", manager);
        Root(scene, "MainGameUIAgent").transform.Find("HELP").GetComponent<UIButtonMessage>().target = opener.gameObject;
    }

    // A symbol: a sprite that shows one picture of the machine's symbols (NGUISpriteChange), the Symbol on it.
    internal static Component MakeSymbol(GameObject parent, string name, float y, int kinds)
    {
        var go = Child(parent, name);
        go.transform.localPosition = new Vector3(0, y, 0);
        AddC(go, "UISprite");
        var change = AddC(go, "NGUISpriteChange");
        var sprites = (List<string>)Get(change, "m_sprites");
        for (int k = 0; k < kinds; k++) sprites.Add("Symbol_" + k.ToString("00"));
        return AddC(go, "Symbol");
    }

    static Array Symbols(Component owner, string field, GameObject wheel, float[] ys, int kinds)
    {
        var list = new List<Component>();
        for (int j = 0; j < ys.Length; j++) list.Add(MakeSymbol(wheel, "Symbol" + j, ys[j], kinds));
        return Array(owner, field, list);
    }

    /// <summary>Five reels of the class side by side under the reel root, each with its symbols at the heights.</summary>
    static List<Component> Reels(Component root, string className, float[] ys, int kinds)
    {
        var wheels = new List<Component>();
        for (int i = 0; i < 5; i++)
        {
            var go = Child(root.gameObject, className + i);
            go.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
            var wheel = AddC(go, className);
            Set(wheel, "wheelNo", i);
            Set(wheel, "Symbols", Symbols(wheel, "Symbols", go, ys, kinds));
            Set(wheel, "DownStopPosition", ys[ys.Length - 1]);
            wheels.Add(wheel);
        }
        return wheels;
    }

    static void BuildDefaultReels(Scene scene, int kinds)
    {
        var controller = Root(scene, "WheelController");
        var wheels = Reels(controller, "Wheel", s_DefaultY, kinds);
        Set(controller, "m_WheelAry", Array(controller, "m_WheelAry", wheels));
        var host = Root(scene, "MainGameHostPlus");
        Set(host, "Wheels", Array(host, "Wheels", wheels));
    }

    static void BuildVer2Reels(Scene scene, int kinds, float[] ys)
    {
        var manager = Root(scene, "WheelManager");
        var wheels = Reels(manager, "WheelNew", ys, kinds);
        Set(manager, "Wheels", Array(manager, "Wheels", wheels));
        var prewin = Root(scene, "PreWinController");
        var frames = new GameObject[5];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = Child(prewin.gameObject, "PreWinWheel" + i);
            frames[i].SetActive(false);
        }
        Set(prewin, "PreWinWheelObjAry", frames);
    }

    static void BuildGridReels(Scene scene, int kinds)
    {
        var controller = Root(scene, "WheelController_Grid");
        var wheels = new List<Component>();
        for (int i = 0; i < 15; i++)
        {
            // cell i = column * 3 + row, row 0 on top
            var go = Child(controller.gameObject, "Wheel_Grid" + i);
            go.transform.localPosition = new Vector3(-400 + 200 * (i / 3), 150 - 150 * (i % 3), 0);
            var wheel = AddC(go, "Wheel_Grid");
            Set(wheel, "wheelNo", i);
            Set(wheel, "Symbols", Symbols(wheel, "Symbols", go, s_GridY, kinds));
            var stop = Child(go, "SymbolStopPosition");
            stop.transform.localPosition = new Vector3(0, s_GridY[s_GridY.Length - 1], 0);
            Set(wheel, "SymbolStopPosition", stop.transform);
            // The symbols' layer, hidden while the cell spins fast, and the spinning blur shown then.
            Set(wheel, "RealSymbol", Child(go, "RealSymbol"));
            var blur = Child(go, "FakeSymbolAnim");
            AddC(blur, "UISprite");
            Set(wheel, "FakeSymbolAnim", AddC(blur, "UISpriteAnimationPlus"));
            wheels.Add(wheel);
        }
        Set(controller, "Wheels", Array(controller, "Wheels", wheels));
        Set(controller, "m_MainGameHost", Root(scene, "MainGameHostPlus_Grid"));
        var host = Root(scene, "MainGameHostPlus_Grid");
        Set(host, "WheelController", controller);
    }

    /// <summary>The machine's pay lines and symbol kinds, as its DataSet's tables hold them.</summary>
    static void LineAndSymbolCount(string dataSet, out int lines, out int kinds)
    {
        lines = 0;
        kinds = 0;
        var type = dataSet == null ? null : SceneTable.FindType(dataSet);
        if (type == null) return;
        const BindingFlags All = Any | BindingFlags.Static;
        object instance = Activator.CreateInstance(type, true);
        var lineField = type.GetField("iBingoSymbol", All);
        var symbolField = type.GetField("m_SymbolIndex", All);
        if (lineField != null && lineField.GetValue(lineField.IsStatic ? null : instance) is int[,] table) lines = table.GetLength(0);
        if (symbolField != null && symbolField.GetValue(symbolField.IsStatic ? null : instance) is int[] symbols) kinds = symbols.Length;
        int[] symbolTable;
        if (s_SymbolTables.TryGetValue(dataSet, out symbolTable)) kinds = symbolTable.Length;
        int rows;
        if (s_SymbolKinds.TryGetValue(dataSet, out rows)) kinds = rows;
    }

    /// <summary>G36's bubble emitters, which its G36_BubbleEffecter plays by turns.</summary>
    public static void AddBubbles(Scene scene)
    {
        var effecter = Root(scene, "G36_BubbleEffecter");
        Set(effecter, "_DelayTime", 2f);
        var bubbles = (System.Collections.IList)Get(effecter, "_Bubbles");
        for (int i = 0; i < 2; i++) bubbles.Add(AddC(Child(effecter.gameObject, "Bubble" + i), "ParticleSystem"));
    }

    /// <summary>An array of the field's element type holding the items.</summary>
    static Array Array(object owner, string field, List<Component> items)
    {
        var m = Member(owner.GetType(), field);
        var type = (m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType).GetElementType();
        var a = System.Array.CreateInstance(type, items.Count);
        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
        return a;
    }
}

// The ticket center and the table-game lobby as their scene files and prefabs hold them (component classes and
// serialized field values by name, so the rows may name classes whose files are not in the build): the lobby's
// gem-party entrance (GemPartyHost with its buttons), the ticket center lobby (TicketCenterLobby with the paged
// menu TicketGameMenu, its icon and drag-page prefabs), the ticket games by the names the game loads them under
// (TicketGameData: "JackBeanstalk" the dice board, "MonsterBar" the vampire tiles, "Olympus" the god-of-wealth
// boxes, "HotChilies" the scratch card, "SuperSeven" the triple seven, "Wonderland" the Mario game), each with the ticket
// games' manager (and the scene's AudioManager where the game plays its sounds through it) and the layer system messages
// open on, the double-up screen they open, and the table-game lobby with its menu, its audio, the fish game's enter panel
// (FishHunterOpenUI) and a lobby's host and parts.
// Art is blank: sprites, clips and animations are placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class TicketScenes
{
    const string GameIconPrefab = "Ticket/GameIcon";
    const string DragPagePrefab = "Ticket/DragPage";
    const string ScratchCellPrefab = "Ticket/ScratchCell";
    const string SmallPokerPrefab = "Ticket/SmallPoker";
    const string SuperWinPrefab = "Ticket/SuperWin";

    /// <summary>The prefabs the ticket games load: the center menu's icon and drag page, the double-up screen, the
    /// scratch card's cell, and the triple-seven machine and the Mario game that the lobby's gem party opens.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        prefabs.Add(GameIconPrefab, "TicketGameMenuItem").Build = BuildIcon;
        prefabs.Add(DragPagePrefab, "UIDragPage");
        prefabs.Add("TicketDoubleUp", "TicketDoubleCore").Build = BuildDoubleUp;
        prefabs.Add(SmallPokerPrefab, "TicketPokerManager").Build = BuildCard;
        prefabs.Add("TripleSevenMachine", "SevenSlotCore").Build = go =>
        {
            BuildSeven(go);
            Set(go.GetComponent("SevenSlotCore"), "m_GameRoot", go);   // the lobby's machine closes back to the lobby
            Button(go, "CloseBtn", go, "ClosedMachine");
        };
        prefabs.Add(SuperWinPrefab, "TicketGameSuperWin");
        prefabs.Add(ScratchCellPrefab, "ScratchGameCardGrid");
        prefabs.Add("MarioGame_newOne", "MarioGameUpdater").Build = BuildMario;
    }

    /// <summary>Adds the gem-party entrance (GemPartyHost with its buttons: the ticket center, the triple-seven machine and
    /// the Mario game) to a lobby scene row.</summary>
    public static void AddLobby(SceneTable table, string scene)
    {
        Setup(table.Add(scene, "GemPartyHost"), scene, s =>
        {
            var host = Root(s, "GemPartyHost");
            Button(host.gameObject, "GemPartyEnter", host.gameObject, "OpenMsg");
            Button(host.gameObject, "GemPartySuperSlot", host.gameObject, "SuperSlotPress");
            Button(host.gameObject, "GemPartyMario", host.gameObject, "MarioGamePress");
        });
    }

    /// <summary>The ticket center lobby, the ticket games and the table-game lobby.</summary>
    public static void Add(SceneTable table)
    {
        Setup(table.Add("TicketCenterLobby", "TicketCenterLobby", "TicketGameMenu", "TicketGameManager"), "TicketCenterLobby", BuildCenter);
        Setup(table.Add("JackBeanstalk", "TicketJBMainControl", "TicketGameManager", "AudioManager"), "JackBeanstalk", BuildJackBean);
        Setup(table.Add("MonsterBar", "TicketMoGameCore", "TicketGameManager", "AudioManager"), "MonsterBar", BuildMonster);
        Setup(table.Add("Olympus", "Ticket_GOW_GameCore", "TicketGameManager"), "Olympus", BuildOlympus);
        Setup(table.Add("HotChilies", "ScratchGameCore", "TicketGameManager"), "HotChilies", BuildScratch);
        // The triple seven and the Mario game as the ticket center enters them: the lobby's machines in scenes of their own.
        Setup(table.Add("SuperSeven", "SevenSlotCore", "TicketGameManager"), "SuperSeven", s => BuildSeven(Root(s, "SevenSlotCore").gameObject));
        Setup(table.Add("Wonderland", "MarioGameUpdater", "TicketGameManager"), "Wonderland", s => BuildMario(Root(s, "MarioGameUpdater").gameObject));
        Setup(table.Add("TableGameLobby", "TableGameLobby", "TableGameMenu", "MainGameAudioManager", "FishHunterOpenUI"), "TableGameLobby",
            s => Set(Root(s, "FishHunterOpenUI"), "m_UIPrefab", Resources.Load(FishScenes.EnterPanel, typeof(GameObject))));
        // It stands where a lobby's host is (its menu shows the lobby's loading panel, the enter panel reads its loading circle).
        LobbyScenes.Add(table, "TableGameLobby");
    }

    static void Setup(SceneDef def, string scene, Action<Scene> build)
    {
        def.Setup += s =>
        {
            // The layer that system messages open on (SystemMessageControl looks it up by its tag).
            new GameObject("Message").tag = "Message";
            try { build(s); }
            catch (Exception e) { Debug.LogError("[TicketScenes] " + scene + ": " + e.Message); }
        };
    }

    /// <summary>The menu icon's download hint: its label sits in the holder that the icon shows and hides.</summary>
    static void BuildIcon(GameObject prefab)
    {
        var hint = new GameObject("DownloadHint");
        hint.transform.SetParent(prefab.transform, false);
        var label = new GameObject("HintLabel");
        label.transform.SetParent(hint.transform, false);
        Set(prefab.GetComponent(SceneTable.FindType("TicketGameMenuItem")), "m_DownloadHintLabel", AddC(label, "UILabel"));
    }

    /// <summary>The suits by the card's suit number (0-based: spades, hearts, diamonds, clubs), and the card numbers (ace to king).</summary>
    public static readonly string[] CardSuits = { "Spades", "Hearts", "Diamonds", "Clubs" };
    public static readonly string[] CardNumbers = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

    /// <summary>A playing card (TicketPokerManager): its cover and face, number and suit sprites by index, and its flip animation.</summary>
    static void BuildCard(GameObject card)
    {
        card.SetActive(false);       // it wakes once its parts are in place
        var poker = AddC(card, "TicketPokerManager");
        AddC(card, "Animation");
        foreach (var part in new[] { ("m_CardNumberBlack", CardNumbers), ("m_CardNumberRed", CardNumbers), ("m_CardSuitLittle", CardSuits),
            ("m_CardSuitBig", CardSuits), ("m_JQKSpades", CardNumbers[10..]), ("m_JQKHearts", CardNumbers[10..]), ("m_JQKDiamonds", CardNumbers[10..]), ("m_JQKClubs", CardNumbers[10..]) })
        {
            var go = Child(card, part.Item1.Substring(2));
            AddC(go, "UISprite");
            var change = AddC(go, "NGUISpriteChange");
            ((System.Collections.Generic.List<string>)Get(change, "m_sprites")).AddRange(part.Item2);
            Set(poker, part.Item1, change);
        }
        Blank(poker);
        card.SetActive(true);
    }

    /// <summary>The double-up screen: its card, the eight buttons (four suits, red, black, take, leave) that darken as one is
    /// chosen, the card shuffle (a widget with its five cards) and its row of small cards.</summary>
    static void BuildDoubleUp(GameObject prefab)
    {
        var core = prefab.GetComponent(SceneTable.FindType("TicketDoubleCore"));
        var card = Child(prefab, "Poker");
        BuildCard(card);
        Set(core, "m_TicketPokerManager", card.GetComponent(SceneTable.FindType("TicketPokerManager")));
        var suits = AddC(Child(prefab, "Suits"), "TicketSuitManager");
        var buttons = new System.Collections.Generic.List<GameObject>();
        foreach (var name in new[] { "Spades", "Hearts", "Diamonds", "Clubs", "Red", "Black", "Take", "Leave" })
        {
            var button = Child(suits.gameObject, name);
            AddC(button, "BoxCollider");
            AddC(button, "TweenColorAll");
            buttons.Add(button);
        }
        Set(suits, "m_PressObjList", buttons);
        Set(suits, "m_PressDarkObjList", new System.Collections.Generic.List<GameObject>(buttons));
        Set(suits, "m_HoverObjList", buttons.GetRange(0, 6).ConvertAll(b => Child(b, "Hover")));
        Blank(suits);
        Set(core, "m_TicketSuitManager", suits);
        var shiny = Child(prefab, "ShinyEffect");
        AddC(shiny, "ParticleSystem");
        Set(core, "m_PokerShinyEffectObj", shiny);
        var wash = new GameObject("WashCard");
        wash.transform.SetParent(prefab.transform, false);
        AddC(wash, "UISprite");
        var cards = new GameObject[5];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i] = new GameObject("Card" + i);
            cards[i].transform.SetParent(wash.transform, false);
        }
        var manager = AddC(wash, "TicketDUWashCardManager");
        Set(manager, "m_ObjCardAry", cards);
        Set(core, "_WashCardManager", manager);
        // The row of the last hands: small cards made from their prefab.
        var pool = new GameObject("SmallPokerPool");
        pool.transform.SetParent(prefab.transform, false);
        AddC(pool, "TweenPosition");
        var smallPool = AddC(pool, "TicketDoubleSmallPool");
        Set(smallPool, "m_SmallPokerPrefabs", Resources.Load(SmallPokerPrefab, typeof(GameObject)));
        Set(core, "m_SmallPokerPool", smallPool);
    }

    /// <summary>The Mario game's twelve lamps with their award labels, and its buttons.</summary>
    static void BuildMario(GameObject prefab)
    {
        var mario = prefab.GetComponent(SceneTable.FindType("MarioGameUpdater"));
        var lamps = new GameObject[12];
        var labels = Array.CreateInstance(SceneTable.FindType("UILabel"), 12);
        for (int i = 0; i < lamps.Length; i++)
        {
            var slot = new GameObject("Slot" + i);
            slot.transform.SetParent(prefab.transform, false);
            labels.SetValue(AddC(slot, "UILabel"), i);
            lamps[i] = new GameObject("Lamp");
            lamps[i].transform.SetParent(slot.transform, false);
            AddC(lamps[i], "UISprite");
        }
        Set(mario, "m_Lamps", lamps);
        Set(mario, "m_AwardLabels", labels);
        foreach (var name in new[] { "m_BetButton", "m_SpinButton", "m_CollectButton", "m_DoubleUpButton", "m_CloseButton" })
        {
            var button = new GameObject(name.Substring(2));
            button.transform.SetParent(prefab.transform, false);
            AddC(button, "BoxCollider");
            Set(mario, name, button);
        }
    }

    /// <summary>The triple-seven machine: three reels, the paytable's ten rows with their lights, the spin, collect,
    /// double-up, bet and max-bet buttons, the big-win screen, and the entry tween that tells the machine it stands.</summary>
    static void BuildSeven(GameObject root)
    {
        var core = root.GetComponent(SceneTable.FindType("SevenSlotCore"));
        var wheel = Child(root, "Wheel");
        var model = AddC(wheel, "SevenWheelModel");
        var reels = Array.CreateInstance(SceneTable.FindType("SevenWheelModel+Reel"), 3);
        for (int i = 0; i < reels.Length; i++)
        {
            var reel = Activator.CreateInstance(reels.GetType().GetElementType());
            Set(reel, "m_Drum", Child(wheel, "Drum" + i).transform);
            reels.SetValue(reel, i);
        }
        Set(model, "m_Wheels", reels);
        Set(core, "m_WheelObject", wheel);
        var paytable = AddC(Child(root, "Paytable"), "SevenSlotPaytable");
        var labels = Array.CreateInstance(SceneTable.FindType("UILabelPlus"), 10);
        var lights = new GameObject[10];
        for (int i = 0; i < lights.Length; i++)
        {
            labels.SetValue(AddC(Child(paytable.gameObject, "Odds" + i), "UILabelPlus"), i);
            lights[i] = Child(paytable.gameObject, "Light" + i);
        }
        Set(paytable, "m_OddsLabelList", labels);
        Set(paytable, "m_BingoLightList", lights);
        Set(core, "m_Paytable", paytable);
        foreach (var b in new[] { ("m_SpinBtn", "SpinPress"), ("m_CollectBtn", "OnClickCollectHandle") })
        {
            var button = Child(root, b.Item1.Substring(2));
            AddC(button, "BoxCollider");
            var message = button.AddComponent<UIButtonMessage>();
            message.target = root;
            message.functionName = b.Item2;
            Set(core, b.Item1, AddC(button, "UIButton"));
        }
        root.transform.Find("CollectBtn").gameObject.SetActive(false);      // shown with a win
        Button(root, "BetBtn", root, "BetPress");
        Button(root, "MaxBetBtn", root, "MaxBetPress");
        var doubleUp = Child(root, "DoubleUpBtn");
        AddC(doubleUp, "BoxCollider");
        var doubleUpBtn = AddC(doubleUp, "LuckyWheelNewBtn");
        Set(doubleUpBtn, "m_LuckyWheelHandle", root);
        Set(doubleUpBtn, "m_clickHandleMethod", "OnClickDoubleUpHandle");
        Set(core, "m_DoubleUpBtn", doubleUpBtn);
        Set(core, "SuperWinPrefabs", Resources.Load(SuperWinPrefab, typeof(GameObject)));
        var entry = (UITweener)AddC(root, "TweenPosition");
        entry.duration = 0.5f;
        entry.eventReceiver = root;
        entry.callWhenFinished = "MachineTweenPosEnd";
    }

    static void BuildCenter(Scene scene)
    {
        var menu = Root(scene, "TicketGameMenu");
        var page = (GameObject)Resources.Load(DragPagePrefab, typeof(GameObject));
        var hook = new GameObject("Hook_00");
        hook.transform.SetParent(page.transform, false);
        Set(AddC(page, "UIDragPage"), "hooks", new[] { hook.transform });
        Set(menu, "m_GameDragPagePrefab", page);
        Set(menu, "m_MenuItemPrefab", Resources.Load(GameIconPrefab, typeof(GameObject)));
    }

    static void BuildJackBean(Scene scene)
    {
        var jb = Root(scene, "TicketJBMainControl");
        foreach (var name in new[] { "_ObjRollButton", "_ObjReadyButton", "_ObjCollectBoard", "m_BetAddObj", "m_BetDecObj" })
            AddC(Obj(jb, name), "BoxCollider");
        ((Behaviour)AddC(Obj(jb, "_ObjRollButton"), "TweenScale")).enabled = false;
        AddC(Obj(jb, "_ObjScaleDice"), "TweenScale");
        AddC(Obj(jb, "_ObjDice"), "Animation");
        foreach (GameObject go in (GameObject[])Get(jb, "_ObjRollTimeLabelAry")) AddC(go, "TweenScale");
        foreach (GameObject go in (GameObject[])Get(jb, "_ObjPlanePositionAry")) AddC(go, "Animation");
        foreach (GameObject go in (GameObject[])Get(jb, "_ObjPlusOneRollAry")) AddC(go, "TicketJBPlusOneRollEffect");
        foreach (GameObject go in (GameObject[])Get(jb, "_ObjJackPositionAry"))
        {
            var jack = AddC(go, "TicketJBJackMain");
            Set(jack, "m_Sprite", AddC(go, "UISprite"));
            Set(jack, "m_SpriteAnimation", AddC(go, "UISpriteAnimation"));
            Set(jack, "m_MainControl", jb);
        }
        // The objects the game finds by name: the comment panel and the collect button.
        AddC(new GameObject("Panel(Comment)"), "TweenScale");
        var collect = new GameObject("Button_Collect");
        AddC(collect, "UIButton");
        AddC(collect, "TweenScale");
        // The collect board, shown at a round's end, and its other choice: the double-up.
        Obj(jb, "_ObjCollectBoard").SetActive(false);
        Button(Obj(jb, "_ObjCollectBoard"), "Button_DoubleUp", jb.gameObject, "OnClickDoubleUpHandle");
        Sounds(scene, Enum.GetNames(SceneTable.FindType("SOUND_NAME")).Length, 3);
    }

    static void BuildMonster(Scene scene)
    {
        var core = Root(scene, "TicketMoGameCore");
        var set = (Component)Get(core, "_ItemSet");
        // The tile board: twelve face-down tiles, each with its actor and score; no wheel.
        Set(set, "Trigger", null);
        Set(set, "TriggerStart", null);
        Set(set, "Wheel", null);
        var scores = (System.Collections.IList)Get(set, "Score");
        var types = (System.Collections.IList)Get(set, "ItemType");
        for (int i = 1; i <= 12; i++)
        {
            var tile = new GameObject("Actor" + i);
            tile.transform.SetParent(set.transform, false);
            AddC(tile, "BoxCollider");
            AddC(tile, "UISprite");
            var item = AddC(tile, "TicketMoItem");
            var actor = new GameObject("Actor");
            actor.transform.SetParent(tile.transform, false);
            AddC(actor, "UISprite");
            AddC(actor, "TicketMoActor");
            var score = new GameObject("Score");
            score.transform.SetParent(tile.transform, false);
            AddC(score, "UILabel");
            Set(item, "_ItemObj", actor);
            Set(item, "_Score", AddC(score, "TicketMoScore"));
            Set(item, "_ColliderControl", set);
            Set(item, "_AttachObj", null);
            scores.Add(0);
            types.Add(0);
        }
        var play = (GameObject)Get(core, "_PlayButton");
        AddC(play, "BoxCollider");
        AddC(play, "TicketMoPlayButton");
        foreach (var name in new[] { "_Life", "_TotalWin" })
        {
            var holder = ((Component)Get(core, name)).gameObject;
            AddC(holder, "UILabelPlus");
        }
        Sounds(scene, 11, 1);
    }

    static void BuildOlympus(Scene scene)
    {
        var core = Root(scene, "Ticket_GOW_GameCore");
        var boxes = new GameObject[12];
        var labels = Array.CreateInstance(SceneTable.FindType("UILabel"), 12);
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i] = new GameObject("Box" + i);
            boxes[i].transform.SetParent(core.transform, false);
            AddC(boxes[i], "BoxCollider");
            labels.SetValue(AddC(boxes[i], "UILabel"), i);
        }
        Set(core, "_Boxes", boxes);
        Set(core, "_BoxLabels", labels);
        var items = Array.CreateInstance(SceneTable.FindType("Ticket_GOW_CollectItem"), 2);
        for (int i = 0; i < items.Length; i++)
        {
            var item = new GameObject("God" + i);
            item.transform.SetParent(core.transform, false);
            var icon = new GameObject("Icon");
            icon.transform.SetParent(item.transform, false);
            AddC(icon, "UISprite");
            var flash = new GameObject("Flash");
            flash.transform.SetParent(item.transform, false);
            AddC(flash, "UISprite");
            AddC(flash, "TweenAlpha");
            var c = item.AddComponent(SceneTable.FindType("Ticket_GOW_CollectItem"));
            Set(c, "_Icon", icon);
            Set(c, "_Flash", flash);
            Set(c, "DisplayTime", 0.5f);
            items.SetValue(c, i);
        }
        Set(core, "_CollectItems", items);
        // The bet buttons send their function to the core.
        foreach (var name in new[] { "OnBetAdd", "OnBetDec", "OnStart" })
        {
            var button = new GameObject("GOW_" + name);
            button.transform.SetParent(core.transform, false);
            AddC(button, "BoxCollider");
            var c = AddC(button, "Ticket_GOW_BetButton");
            Set(c, "_Main", core.gameObject);
            Set(c, "_CallFunctionName", name);
        }
    }

    static void BuildScratch(Scene scene)
    {
        var core = Root(scene, "ScratchGameCore");
        var prefab = (GameObject)Resources.Load(ScratchCellPrefab, typeof(GameObject));
        var cells = Array.CreateInstance(SceneTable.FindType("ScratchGameCardGrid"), 9);
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = (GameObject)UnityEngine.Object.Instantiate(prefab, core.transform);
            cell.name = "Cell" + i;
            var grid = cell.GetComponent("ScratchGameCardGrid");
            var region = ((Component)Get(grid, "ClickRegionBtn")).gameObject;
            AddC(region, "BoxCollider");
            AddC(((Component)Get(grid, "ScratchAnim")).gameObject, "UISprite");
            cells.SetValue(grid, i);
        }
        Set(core, "m_Grids", cells);
        var cards = new GameObject[3];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i] = new GameObject("Card" + i);
            cards[i].transform.SetParent(core.transform, false);
            AddC(cards[i], "BoxCollider");
        }
        Set(core, "m_CardButtons", cards);
    }

    /// <summary>The scene's AudioManager with its blank sound clips (the games play them by index) and music.</summary>
    static void Sounds(Scene scene, int sounds, int music)
    {
        var audio = Root(scene, "AudioManager");
        // The music fade tells the manager when it ends (OnFadeIn swaps the clip).
        ((UITweener)AddC(audio.gameObject, "TweenVolume")).eventReceiver = audio.gameObject;
        var list = (System.Collections.Generic.List<AudioClip>)Get(audio, "SoundList");
        for (int i = 0; i < sounds; i++) list.Add(new AudioClip { name = "Sound" + i, length = 1f });
        var bgm = (System.Collections.Generic.List<AudioClip>)Get(audio, "BGMList");
        for (int i = 0; i < music; i++) bgm.Add(new AudioClip { name = "Music" + i, length = 60f });
    }

    static GameObject Obj(object target, string name) { return (GameObject)Get(target, name); }

    /// <summary>A part built with its prefab: its unset object fields get blank children, as the prefab file holds them.</summary>
    static void Blank(Component c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null) f.SetValue(c, Child(c.gameObject, f.Name));
    }
}

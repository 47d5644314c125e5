// The bonus scenes' parts for the titles whose cores read a protocol of their own (G01, G03, G09, G13, G15, G16, G18,
// G19, G21, G37): what each scene file holds for its core (the objects the core and its parts look up, the lists
// they index, the buttons a player taps, the timelines and the inspector values). Each is added to the title's row in
// Scenes.cs (BonusScenes.Add(...).Setup += BonusCoreScenes.Gnn) and runs after the row has named the core's object,
// before the scene's objects wake. The parts built here get placeholders for what they leave unset (Host.Fill).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class BonusCoreScenes
{
    /// <summary>Fills the unset references of the part's game classes (call after setting what the part must point at).</summary>
    static GameObject Filled(GameObject go)
    {
        foreach (var c in go.GetComponents<Component>())
            if (c.GetType().Assembly.GetName().Name == "Assembly-CSharp") Host.Fill(c);
        return go;
    }

    /// <summary>The placeholder object a reference of the owner got, with the components named added to it.</summary>
    static GameObject With(Component owner, string field, params string[] components)
    {
        var value = Get(owner, field);
        var go = value as GameObject ?? ((Component)value).gameObject;
        foreach (var c in components) AddC(go, c);
        return go;
    }

    /// <summary>Points a reference the scene load had filled at the value, dropping the blank placeholder it held.</summary>
    static void Put(object owner, string field, Component value)
    {
        var old = Get(owner, field) as Component;
        if (old != null && old.gameObject.name == field && old.transform.parent == ((Component)owner).transform)
            Object.DestroyImmediate(old.gameObject);
        Set(owner, field, value);
    }

    /// <summary>The scene's sound object, which AudioManager.Instance looks up by its name.</summary>
    static void Audio()
    {
        var go = new GameObject("AudioManager");
        AddC(go, "AudioSource");
        Host.Fill(AddC(go, "AudioManager"));
    }

    /// <summary>Sets the owner's list or array to the items, made as the field's type.</summary>
    static void Items(object owner, string field, IEnumerable items)
    {
        var m = Member(owner.GetType(), field);
        var type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
        var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
        foreach (var item in items) list.Add(item);
        if (!type.IsArray)
        {
            Set(owner, field, list);
            return;
        }
        var array = System.Array.CreateInstance(element, list.Count);
        list.CopyTo(array, 0);
        Set(owner, field, array);
    }

    /// <summary>A list of n parts made by the function.</summary>
    static List<T> Many<T>(int n, System.Func<int, T> make)
    {
        var l = new List<T>();
        for (int i = 0; i < n; i++) l.Add(make(i));
        return l;
    }

    /// <summary>A page (start or result) of the core: its OK button calls the core's method.</summary>
    static GameObject Page(Component core, string field, string method, params string[] components)
    {
        var page = With(core, field, components);
        Button(page, "OK", core.gameObject, method);
        return Filled(page);
    }

    /// <summary>The result page: a child holding the page's text class and its labels, and its OK button.</summary>
    static void ResultPage(Component core, string field, string textClass, string method = "OnOkay")
    {
        Filled(Part(Page(core, field, method), "Text", textClass));
    }

    /// <summary>n lives (one sprite each) of a Life.</summary>
    static void Lives(Component life, string field, int n)
    {
        Items(life, field, Many(n, i => Part(life.gameObject, "Life" + i, "UISprite")));
    }

    /// <summary>An animation clip of that length whose end calls the method (an animation event).</summary>
    static void Clip(GameObject go, string name, float length, string method)
    {
        var clip = new AnimationClip { name = name, length = length };
        clip.AddEvent(new AnimationEvent { functionName = method, time = length });
        (go.GetComponent<Animation>() ?? go.AddComponent<Animation>()).clip = clip;
    }

    /// <summary>A cut scene (a fade) whose end calls the core's method.</summary>
    static void Cut(Component core, string field, string method)
    {
        var cut = With(core, field, "TweenAlpha", "Cutscenes").GetComponent("Cutscenes");
        Set(cut, "EventReceiver", core.gameObject);
        Set(cut, "CallWhenFinished", method);
        Set(cut, "Duration", 0.5f);
    }

    /// <summary>A window of the core (WindowEffect) that tells the core OnClose when it is out.</summary>
    static void Window(Component core, string field)
    {
        Set(With(core, field, "WindowEffect").GetComponent("WindowEffect"), "_EventReceiver", core.gameObject);
    }

    /// <summary>The scene's music and sound lists (BgmManager, SoundManager), found as the singletons they are.</summary>
    static void Music()
    {
        Host.Fill(AddC(new GameObject("BgmManager"), "BgmManager"));
        Host.Fill(AddC(new GameObject("SoundManager"), "SoundManager"));
    }

    /// <summary>A button that sends the handler's method when pressed (LuckyWheelNewBtn).</summary>
    static Component WheelButton(GameObject parent, string name, GameObject handle, string method)
    {
        var button = Part(parent, name, "BoxCollider", "LuckyWheelNewBtn").GetComponent("LuckyWheelNewBtn");
        Set(button, "m_LuckyWheelHandle", handle);
        Set(button, "m_clickHandleMethod", method);
        return button;
    }

    /// <summary>A timeline's frame event: the method of the receiver called at the frame, with the argument if any.</summary>
    static UITimeLine.FrameEvent Event(int frame, GameObject receiver, string method, object arg = null)
    {
        return new UITimeLine.FrameEvent { Frame = frame, Receiver = receiver, Method = method, Arg = arg };
    }

    // G01 MagicBrush: ten cloth panels (Canvas1..10), each with its cloth (Fabric), points (Score, whose fade-in tells
    // the core OnDisplay) and ghost; three lives; the start and result pages.
    public static void G01(Scene s)
    {
        Audio();
        var core = Root(s, "Main");
        var canvas = (Component)Get(core, "_Canvas");
        Items(canvas, "Score", Many(10, i => 0));
        for (int i = 1; i <= 10; i++)
        {
            var panel = Child(canvas.gameObject, "Canvas" + i);
            var fabric = Part(panel, "Fabric", "UISprite", "TweenAlpha", "TweenColor", "BoxCollider", "Fabric");
            var score = Part(panel, "Score", "UILabel", "TweenAlpha", "TweenPosition", "Score");
            var ghost = Part(panel, "Ghost", "UISprite", "TweenAlpha", "Ghost");
            ((Behaviour)ghost.GetComponent("TweenAlpha")).enabled = false;   // Ghost.ShowGhost turns its fade on
            ((Behaviour)score.GetComponent("TweenAlpha")).enabled = false;   // LostScore.ShowPoint turns its fade and rise on
            ((Behaviour)score.GetComponent("TweenPosition")).enabled = false;
            Set(score.GetComponent("Score"), "_ScoreLable", score.GetComponent("UILabel"));
            Set(score.GetComponent("Score"), "_EventReceiver", core.gameObject);
            Set(score.GetComponent("Score"), "_CallWhenFinished", "OnDisplay");
            var f = fabric.GetComponent("Fabric");
            Set(f, "_Canvas", canvas);
            Set(f, "_Score", score.GetComponent("Score"));
            Set(f, "_Ghost", ghost.GetComponent("Ghost"));
            Set(f, "_Flash", Part(fabric, "Flash", "UISprite", "TweenAlpha"));
            Set(f, "_IndexID", i - 1);
            Filled(fabric);
            Filled(score);
        }
        Lives((Component)Get(core, "_Life"), "_AllLifeObj", 3);
        Page(core, "_CommentObj", "OnOkay");
        ResultPage(core, "_ResultObj", "PageComment");
    }

    // G03 Fastfood: five covered dishes (ItemBox1..5, each a cover, its points and its dish), the start and result pages.
    public static void G03(Scene s)
    {
        Audio();
        var core = Root(s, "FoodMain");
        var box = (Component)Get(core, "_ItemBox");
        Items(box, "Score", Many(5, i => 0));
        for (int i = 1; i <= 5; i++)
        {
            var item = Child(box.gameObject, "ItemBox" + i);
            var cover = Part(item, "Cover", "UISprite", "TweenAlpha", "BoxCollider", "Cover");
            Set(cover.GetComponent("Cover"), "_Score", Part(item, "Score", "UILabel", "Food_Score").GetComponent("Food_Score"));
            Set(cover.GetComponent("Cover"), "_Item", Filled(Part(item, "Dish", "UISprite", "Item")).GetComponent("Item"));
        }
        Page(core, "_CommentObj", "OnOkay");
        ResultPage(core, "_ResultObj", "PageComment");
    }

    // G09 Pirate: the fight (a platform of three buttons, each with its sword and miss, rising and falling with the
    // core told), the treasure stage (five treasures, each its points and ghost), both lives, the pages.
    public static void G09(Scene s)
    {
        Audio();
        var core = Root(s, "PirateMain");
        var player = (Component)Get(core, "_PlayerLife");
        var enemy = (Component)Get(core, "_EnemyLife");
        Lives(player, "_AllLifeObj", 3);
        Lives(enemy, "_AllLifeObj", 3);
        var fight = Part(core.gameObject, "Level1", "PirateLevel").GetComponent("PirateLevel");
        var treasure = Part(core.gameObject, "Level2", "PirateLevel").GetComponent("PirateLevel");
        Items(core, "_Levels", Many(2, i => i == 0 ? fight : treasure));

        var platform = Part(fight.gameObject, "Platform", "UITimeLine", "TweenPosition", "PirateFightPlatform").GetComponent("PirateFightPlatform");
        ((Behaviour)platform.GetComponent("UITimeLine")).enabled = false;
        Set(platform, "UpPos", new Vector3(0f, 0f, 0f));
        Set(platform, "DownPos", new Vector3(0f, -400f, 0f));
        Set(platform, "DisplayWait", 1f);
        Items(platform, "Fights", Many(3, i => 0));
        Items(platform, "_Buttons", Many(3, i =>
        {
            var button = Part(platform.gameObject, "Button" + i, "UISprite", "UISpriteAnimationPlus", "BoxCollider", "PirateFightButton");
            var b = button.GetComponent("PirateFightButton");
            Set(b, "ID", i);
            Set(b, "_BtnPlatform", platform);
            Set(b, "Sword", Part(button, "Sword", "UISprite", "UISpriteAnimationPlus", "PirateSword"));
            Set(b, "Miss", Part(button, "Miss", "UISprite", "UISpriteAnimationPlus", "PirateGhost"));
            return b;
        }));
        Set(platform, "_EnemyLife", enemy);
        Set(platform, "_HitBonus", Part(platform.gameObject, "HitBonus", "UILabel", "PirateScore").GetComponent("PirateScore"));
        Set(platform, "_EventReceiver", core.gameObject);
        Set(platform, "_CallWhenFinishedUp", "OnFightUp");
        Set(platform, "_CallWhenFinishedDown", "OnFightDown");
        Set(platform, "_twp", platform.GetComponent("TweenPosition"));
        Filled(platform.gameObject);
        Put(core, "_Platform", platform);
        Items(fight, "_Select", Many(1, i => platform.gameObject));
        Items(fight, "_score", Many(1, i => 0));

        Items(treasure, "_Select", Many(5, i =>
        {
            var item = Part(treasure.gameObject, "Treasure" + i, "BoxCollider", "PirateSelect");
            var select = item.GetComponent("PirateSelect");
            Set(select, "ID", i);
            Set(select, "_Score", Part(item, "Score", "UILabel", "PirateScore").GetComponent("PirateScore"));
            Set(select, "_Ghost", Part(item, "Ghost", "UISprite", "UISpriteAnimationPlus", "PirateGhost").GetComponent("PirateGhost"));
            return item;
        }));
        Items(treasure, "_score", Many(5, i => 0));
        Page(core, "_CommentObj", "OnOkay");
        ResultPage(core, "_ResultObj", "PageComment");
    }

    // G13 Dragon: the game set's five cards, the three roles' attacks, the role and the dragon (whose fall's clip ends
    // in deathLater), the three gifts (whose jump's clip ends in giftJumpLater), the pages.
    public static void G13(Scene s)
    {
        Audio();
        var core = Root(s, "DragonMain");
        var set = Root(s, "DragonGameSet");
        var group = (Component)Get(set, "m_playCardGroup");
        Items(set, "m_playCardList", Many(5, i =>
        {
            var card = Part(group.gameObject, "Card" + i, "BoxCollider", "DragonPlayCard");
            return Filled(card).GetComponent("DragonPlayCard");
        }));
        With(set, "m_role", "UISprite", "NGUISpriteChange");
        Items(set, "m_roleAttList", Many(3, i => Filled(Part(set.gameObject, "RoleAtt" + i, "DragonRoleAtt")).GetComponent("DragonRoleAtt")));
        Clip(((Component)Get(set, "m_dragonDeath")).gameObject, "DragonDeath", 1f, "deathLater");
        var gifts = (Component)Get(core, "_GiftSet");
        Items(gifts, "m_giftList", Many(3, i =>
        {
            var gift = Part(gifts.gameObject, "Gift" + i, "BoxCollider", "DragonGift");
            Set(gift.GetComponent("DragonGift"), "m_score", Part(gift, "Score", "UILabelPlus"));
            Clip(gift, "GiftJump", 0.5f, "giftJumpLater");
            return Filled(gift).GetComponent("DragonGift");
        }));
        Page(core, "_CommentObj", "OnOkay");
        ResultPage(core, "_ResultObj", "PageComment");
    }

    // G15 SpinFighter: the turning platform of three fighters, the plane (the 3D camera) with its missile, the enemies,
    // the fire button, the dashboard (its timeline shows a hit, a miss or missiles won, then reloads), the cut scenes,
    // the mask and the pages.
    public static void G15(Scene s)
    {
        Audio();
        var core = Root(s, "AirFighter_BonusGameCore");
        var plane = With(core, "_Camera3D", "AirFighter_FlightController").GetComponent("AirFighter_FlightController");
        Set(plane, "MissilePrefab", Part(plane.gameObject, "Missile", "AirFighter_Missile"));
        Filled(plane.gameObject);
        With(core, "_MissileUI", "BoxCollider");
        Put(Get(core, "_MissileUI"), "_Control", plane);
        var platform = With(core, "_SelectControl", "BoxCollider", "AirFighter_SelectPlatform").GetComponent("AirFighter_SelectPlatform");
        Items(platform, "_Fighters", Many(3, i => Part(platform.gameObject, "Fighter" + i, "UISprite")));
        Items(platform, "_LifeLabels", Many(3, i => Part(platform.gameObject, "Life" + i, "UILabel").GetComponent("UILabel")));
        Cut(core, "_StartCutObj", "NextStep");
        Cut(core, "_EndCutObj", "OnClose");
        With(core, "_MaskObj", "MaskObj");
        Window(core, "_CommentObj");
        Page(core, "_CommentObj", "OnOkay");
        Window(core, "_ResultObj");
        ResultPage(core, "_ResultObj", "PageComment");

        var dashboard = Root(s, "AirFighter_Dashboard");
        Put(dashboard, "_Control", plane);
        With(dashboard, "_MissText", "TweenPosition");
        var timeline = AddC(dashboard.gameObject, "UITimeLine");
        ((Behaviour)timeline).enabled = false;
        Set(timeline, "Length", 300);
        Set(timeline, "StopFrames", new[] { 60, 130, 270 });
        var on = new ArrayList { true };
        var off = new ArrayList { false };
        var go = dashboard.gameObject;
        Set(timeline, "Events", new[]
        {
            Event(20, go, "DisplayHitNumber", on), Event(20, go, "PlayBingoVoice"), Event(60, go, "DisplayHitNumber", off), Event(60, go, "ShowEnd"),
            Event(90, go, "DisplayMissEffect", on), Event(90, go, "DisplayMissText", on), Event(130, go, "DisplayMissEffect", off),
            Event(130, go, "DisplayMissText", off), Event(130, go, "PlayTryAgainVoice"), Event(130, go, "ShowEnd"),
            Event(230, go, "DisplayAddNumber", on), Event(270, go, "DisplayAddNumber", off), Event(270, go, "ShowEnd"),
        });
    }

    // G16 HomeRunBaseball: the five direction buttons, the ball, three lives, the result page and the end cut.
    public static void G16(Scene s)
    {
        Audio();
        Music();
        var core = Root(s, "BaseballBonusGame");
        var round = (Component)Get(core, "_roundGameDataMgr");
        Items(round, "m_directionBtnList", Many(5, i => Part(round.gameObject, "Direction" + i, "UISprite", "BoxCollider")));
        var life = (Component)Get(core, "_Life");
        Items(life, "m_lifeObjList", Many(3, i => Part(life.gameObject, "Life" + i, "UISprite")));
        With(core, "_EndCutObj", "TweenAlpha", "Cutscenes");
        Window(core, "_ResultObj");
        ResultPage(core, "_ResultObj", "Baseball_BG_PageComment");
    }

    // G18 WeAreHeroines: the figures (Heroines_BG_Player order, each with its animations), the heroine and attack
    // buttons with the attack kinds' icons, the scores, ranks and dark screens, the cut scenes, the result table and
    // its button, the effects, the music lists.
    public static void G18(Scene s)
    {
        Audio();
        Music();
        var core = Root(s, "Heroines_BG_GameManager");
        var figures = (Component)Get(core, "_playerMgr");
        Items(figures, "m_players", Many(13, i => Part(figures.gameObject, "Figure" + i, "Animation")));
        var ui = (Component)Get(core, "_uiMgr");
        var go = ui.gameObject;
        Items(ui, "m_playerBtns", Many(4, i => Part(go, "Heroine" + i, "UISprite", "BoxCollider")));
        Items(ui, "m_playerBtnLights", Many(4, i => Part(go, "HeroineLight" + i, "UISprite").GetComponent("UISprite")));
        Items(ui, "m_playerBtnGamePos", Many(4, i => new Vector3(-300f + 200f * i, 0f, 0f)));
        Items(ui, "m_atkBtns", Many(4, i => Part(go, "Attack" + i, "UISprite", "BoxCollider")));
        Items(ui, "m_atkTypeIcons", Many(16, i => Part(go, "AttackKind" + i, "UISprite").GetComponent("UISprite")));
        Items(ui, "m_gameViewScores", Many(4, i => Part(go, "Score" + i, "UILabel").GetComponent("UILabel")));
        Items(ui, "m_inforScores", Many(4, i => Part(go, "Total" + i, "UILabel").GetComponent("UILabel")));
        Items(ui, "m_rankUIs", Many(4, i => Part(go, "Rank" + i)));
        Items(ui, "m_darkScreens", Many(3, i => Part(go, "Dark" + i, "UISprite").GetComponent("UISprite")));
        With(ui, "m_startCut", "TweenAlpha", "Cutscenes");
        With(ui, "m_endCut", "TweenAlpha", "Cutscenes");
        Set(Part(With(ui, "m_resultTable"), "OK", "BoxCollider", "Heroines_BG_PageComment").GetComponent("Heroines_BG_PageComment"), "Type", 1);
        var effects = (Component)Get(core, "_effectMgr");
        foreach (var field in new[] { "m_atkBtnClickEffects", "m_bigAtkEffects", "m_normalAtkEffects" })
            Items(effects, field, Many(4, i => Part(effects.gameObject, field + i)));
    }

    // G19 CandyShop: seven jars, the catch (its area taken by the finger, the catcher, the candy with its sparkle and
    // score), the candies left, the total, the cut scenes, the windows and pages.
    public static void G19(Scene s)
    {
        Audio();
        var core = Root(s, "CandyShopGameMain");
        With(core, "_TotalWin", "UILabelPlus");
        var jars = (Component)Get(core, "_candySelect");
        Items(jars, "candyJarList", Many(7, i =>
        {
            var jar = Filled(Part(jars.gameObject, "Jar" + i, "BoxCollider", "CandyJar"));
            jar.GetComponent<Collider>().enabled = false;   // until the jars are shown for the choice (SelectCandyJarSet.init)
            return jar.GetComponent("CandyJar");
        }));
        var game = (Component)Get(core, "_candyGame");
        Put(Get(game, "m_playBtn"), "m_gameSet", game);
        With(game, "m_playBtn", "BoxCollider");
        var candy = Part(game.gameObject, "Candy", "BoxCollider", "CandyObject");
        Set(candy.GetComponent("CandyObject"), "m_getEffect", Part(candy, "GetEffect", "CandyGetEffect").GetComponent("CandyGetEffect"));
        Put(game, "m_candy", Filled(candy).GetComponent("CandyObject"));
        Cut(core, "_StartCutObj", "NextStep");
        Cut(core, "_EndCutObj", "OnClose");
        Window(core, "_CommentObj");
        Page(core, "_CommentObj", "OnOkay");
        Window(core, "_ResultObj");
        ResultPage(core, "_ResultObj", "CandyComment");
    }

    // G21 Aladdin: five chests, each a timeline (its frame 30 opens it and shows its prize), the start and result pages
    // (AladdinPageComment sends OnMsgStartClick to the core when pressed) and the total.
    public static void G21(Scene s)
    {
        Audio();
        var core = Root(s, "AladdinBonusCore");
        var manager = Root(s, "AladdinChestManager");
        With(core, "_TotalWin", "UILabel");
        foreach (var page in new[] { "_CommentObj", "_ResultObj" })
            Set(With(core, page, "BoxCollider", "AladdinPageComment").GetComponent("AladdinPageComment"), "_Main", core.gameObject);
        Filled(((GameObject)Get(core, "_CommentObj")));
        Filled(((GameObject)Get(core, "_ResultObj")));
        Items(manager, "m_SelectChestList", Many(5, i =>
        {
            var chest = Part(manager.gameObject, "Chest" + (i + 1), "BoxCollider", "UITimeLine", "AladdinChestAnimControl", "AladdinChestPressDarkControl");
            var timeline = chest.GetComponent("UITimeLine");
            Set(timeline, "Length", 60);
            Set(timeline, "StopFrames", new[] { 20, 60 });
            Set(timeline, "Events", new[] { Event(10, chest, "ShowChestWait"), Event(30, chest, "DisableChestWait"), Event(30, chest, "ShowChestOpenWin") });
            ((Behaviour)timeline).enabled = false;
            Set(chest.GetComponent("AladdinChestAnimControl"), "m_ChestUITimeLine", timeline);
            Filled(chest);
            With(chest.GetComponent("AladdinChestPressDarkControl"), "m_ChestPressDarkParentObj", "TweenColorAll");
            return chest;
        }));
    }

    // G37 ZombieNewYear: the bonus manager with its intro's skip button, spin button, ladder lights and result table;
    // the zombies (nine of each of their parts, each with its animations) around the wheel, the wheel's nine slots and
    // dark covers, the ladder's free spins.
    public static void G37(Scene s)
    {
        Audio();
        var core = Root(s, "ZombieNewYearBgManager");
        var zombies = Root(s, "ZombieManager");
        var wheel = Root(s, "BonusWheelMain");
        var ladder = Root(s, "FreeSpinListManager");
        var go = core.gameObject;
        WheelButton(go, "Skip", go, "onSkipBtnClickHandle");
        var spin = WheelButton(go, "Spin", go, "sendSpinWheel");
        Put(core, "SpinButton", spin);
        Items(core, "FreeSpinListLights", Many(8, i => Part(go, "Light" + i, "TweenScale")));
        var result = (Component)Get(core, "ResultTableController");
        Set(result, "m_ZombieNewYearBgManager", core);
        Set(result, "m_objResultTable", Get(core, "ResultTable"));
        Button((GameObject)Get(core, "ResultTable"), "OK", result.gameObject, "CloseResult");

        foreach (var field in new[] { "Zombies", "ZombiesPath", "ZombiesBurn", "FusesPath", "EatFuses", "FuseFires", "Explosives",
                                      "SmokeParticle", "TrailParticle", "ZombiesDummy" })
            Items(zombies, field, Many(9, i => Part(zombies.gameObject, field + i, "Animation")));
        foreach (var field in new[] { "LisferMoves", "LisferFaces", "Wheel" })
            With(zombies, field, "Animation");
        Set(wheel, "m_Wheel", ((GameObject)Get(zombies, "Wheel")).transform);
        Items(wheel, "m_diskList", Many(9, i => Filled(Part(wheel.gameObject, "Slot" + i, "LuckyWheelDisk")).GetComponent("LuckyWheelDisk")));
        Items(wheel, "m_darkDisk", Many(9, i => Part(wheel.gameObject, "Dark" + i)));
        Put(wheel, "m_SpinBtn", spin);
        Items(ladder, "m_spinTimes", Many(8, i => Part(ladder.gameObject, "Rung" + i, "UILabelPlus").GetComponent("UILabelPlus")));
    }
}

// The machines' bonus games (GameConfig's _BG scene names): the title's bonus core on the root object it finds
// itself by name ("BonusGame", or the name its Instance looks for), with the scene's BonusGame, and the scene's other
// root components.
// A title's builder (added to the row's Setup) writes what its scene file holds beyond the placeholders: the pick
// items, lives, windows, cutscenes and buttons, with the inspector values the core reads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class BonusScenes
{
    public static SceneDef Add(SceneTable table, string scene, string objectName, string core, params string[] others)
    {
        var def = table.Add(scene, core);
        if (others.Length > 0) table.Add(scene, others);
        string typeName = core.Substring(core.LastIndexOf('.') + 1);
        def.Setup = s =>
        {
            foreach (var go in s.GetRootGameObjects())
            {
                if (go.name != typeName) continue;
                go.name = objectName;
                AddC(go, "BonusGame");   // the scene's BonusGame, alive while the bonus is shown
            }
        };
        return def;
    }

    /// <summary>A cutscene fade (Cutscenes on its TweenAlpha, still until played), inactive, calling back when done.</summary>
    static GameObject Cutscene(GameObject go, GameObject receiver, string callWhenFinished)
    {
        Still(go, "TweenAlpha");
        var cut = AddC(go, "Cutscenes");
        Set(cut, "EventReceiver", receiver);
        Set(cut, "CallWhenFinished", callWhenFinished);
        go.SetActive(false);
        return go;
    }

    /// <summary>A child with the components a scene file gives it; its tweens and sprite animations wait, off, until played.</summary>
    static GameObject Part(GameObject parent, string name, params string[] classes)
    {
        var go = SceneParts.Part(parent, name, classes);
        foreach (var b in go.GetComponents<Behaviour>())
            if (b is UITweener || b.GetType().Name == "UISpriteAnimationPlus") b.enabled = false;
        return go;
    }

    /// <summary>Sets a reference that the scene load gave a blank placeholder (a child named as the field), and drops that placeholder.</summary>
    static void Swap(Component owner, string field, object value)
    {
        var old = Get(owner, field);
        var go = old is Component c ? c.gameObject : old as GameObject;
        if (go != null && go.name == field && go.transform.parent == owner.transform) UnityEngine.Object.DestroyImmediate(go);
        Set(owner, field, value);
    }

    /// <summary>A tween (or other behaviour) that waits, off, until its script plays it.</summary>
    static Component Still(GameObject go, string className)
    {
        var c = AddC(go, className);
        ((Behaviour)c).enabled = false;
        return c;
    }

    /// <summary>A score label with its fade (and slide) tweens, reporting to the core when shown.</summary>
    static Component ScoreLabel(GameObject go, string className, GameObject core, string callWhenFinished)
    {
        Still(go, "TweenAlpha");
        Still(go, "TweenPosition");
        var score = AddC(go, className);
        Set(score, "_ScoreLable", AddC(go, "UILabel"));
        Set(score, "_EventReceiver", core);
        Set(score, "_CallWhenFinished", callWhenFinished);
        return score;
    }

    /// <summary>A window that comes and goes (WindowEffect), telling the core when it is out.</summary>
    static GameObject Window(GameObject go, GameObject core)
    {
        Set(AddC(go, "WindowEffect"), "_EventReceiver", core);
        return go;
    }

    /// <summary>n sprites under the holder (lives, picks left).</summary>
    static List<GameObject> Sprites(GameObject holder, string name, int n)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < n; i++)
        {
            var go = Child(holder, name + (i + 1));
            AddC(go, "UISprite");
            list.Add(go);
        }
        return list;
    }

    /// <summary>
    /// G02 (OceanMain): seven treasures (TreasureBox1..7, each its shell, score and fish), one life a stage, the enter
    /// and exit cutscenes, the change particles and the result page that is tapped to leave.
    /// </summary>
    public static void Ocean(Scene s)
    {
        var core = Root(s, "OceanMain");
        var box = (Component)Get(core, "_TreasureBox");
        Set(box, "Score", new List<int>(new int[7]));
        for (int i = 1; i <= 7; i++)
        {
            var slot = Child(box.gameObject, "TreasureBox" + i);
            var shell = Child(slot, "Treasure");
            AddC(shell, "UISprite");
            Still(shell, "TweenAlpha");
            AddC(shell, "UnityEngine.BoxCollider");
            var score = Child(slot, "Score");
            AddC(score, "UILabel");
            Still(score, "TweenAlpha");
            var fish = Child(slot, "Fish");
            AddC(fish, "UISprite");
            Still(fish, "TweenAlpha");
            AddC(fish, "OceanFish");
            var treasure = AddC(shell, "Treasure");
            Set(treasure, "_Score", AddC(score, "OceanScore"));
            Set(treasure, "_FishObj", fish);
        }
        var life = (Component)Get(core, "_Life");
        Set(life, "_AllLifeObj", Sprites(life.gameObject, "Life", 1));
        AddC((GameObject)Get(core, "_ChangeObj"), "UnityEngine.ParticleSystem");
        Frame(core, "_EnterSceneObj", "_ExitSceneObj");
        ResultPage((GameObject)Get(core, "_ResultObj"), core.gameObject, "OceanComment");
    }

    /// <summary>
    /// G04 (BankMain): fifteen banks (Bank1..15, each its flash, points and ghost that report their reveal to the core),
    /// three lives, the start and end cutscenes and the result page.
    /// </summary>
    public static void Bank(Scene s)
    {
        var core = Root(s, "BankMain");
        var banks = (Component)Get(core, "_Banks");
        Set(banks, "Score", new List<int>(new int[15]));
        for (int i = 1; i <= 15; i++)
        {
            var bank = Child(banks.gameObject, "Bank" + i);
            AddC(bank, "UISprite");
            Still(bank, "TweenColor");
            AddC(bank, "UnityEngine.BoxCollider");
            var flash = Child(bank, "Flash");
            AddC(flash, "UISprite");
            Still(flash, "TweenAlpha");
            var ghost = Child(bank, "Ghost");
            AddC(ghost, "UISprite");
            Still(ghost, "TweenAlpha");
            Still(ghost, "UISpriteAnimationPlus");
            var ghostC = AddC(ghost, "BankGhost");
            Set(ghostC, "_EventReceiver", core.gameObject);
            Set(ghostC, "_CallWhenFinished", "OnAddBonus");
            var bonus = AddC(bank, "BankBonus");
            Set(bonus, "IndexID", i - 1);
            Set(bonus, "_Banks", banks);
            Set(bonus, "_Flash", flash);
            Set(bonus, "_Ghost", ghostC);
            Set(bonus, "_Score", ScoreLabel(Child(bank, "Score"), "BankScore", core.gameObject, "OnAddBonus"));
        }
        var life = (Component)Get(core, "_Life");
        Set(life, "_AllLifeObj", Sprites(life.gameObject, "Life", 3));
        Frame(core, "_StartCutObj", "_EndCutObj");
        ResultPage((GameObject)Get(core, "_ResultObj"), core.gameObject, "PageComment");
    }

    /// <summary>
    /// G05 and G11 (MarcoPolo_GameCore, HaGameCore): five stages of one pick (the actor, three stages of multiples, the
    /// multiplier), each its item set (Actor1..n: the grid, its light and score), no lives, the cutscenes and the result.
    /// </summary>
    public static Action<Scene> MarcoPolo(string coreClass) => s =>
    {
        var core = Root(s, coreClass);
        int[] items = { 5, 5, 5, 5, 3 };
        var stages = new GameObject[items.Length];
        var sets = Array.CreateInstance(SceneTable.FindType("MarcoPolo_ItemSet"), items.Length);
        for (int st = 0; st < items.Length; st++)
        {
            stages[st] = Child(core.gameObject, "Stage" + st);
            var set = AddC(stages[st], "MarcoPolo_ItemSet");
            Set(set, "Score", new List<int>(new int[items[st]]));
            Set(set, "_AllItemObj", new List<GameObject>());
            for (int i = 1; i <= items[st]; i++)
            {
                var actor = Child(stages[st], "Actor" + i);
                AddC(actor, "UnityEngine.BoxCollider");
                var grid = Child(actor, "Grid");
                AddC(grid, "UISprite");
                Still(grid, "TweenAlpha");
                var light = Child(actor, "Light");
                AddC(light, "UISprite");
                Still(light, "UISpriteAnimationPlus");
                var score = Child(actor, "Score");
                AddC(score, "UILabelPlus");
                var item = AddC(actor, "HaItem");
                Set(item, "_ItemObj", grid);
                Set(item, "_SelectObj", light);
                Set(item, "_Score", AddC(score, "HaScore"));
            }
            sets.SetValue(set, st);
        }
        Set(core, "_StageObjAry", stages);
        Set(core, "_ItemSetAry", sets);
        Swap(core, "_ItemSet", sets.GetValue(0));
        Set(core, "GameStageOfCredit", new[] { 1, 2, 3, 4 });
        Swap(core, "_Life", null);
        AddC(Child(((Component)Get(core, "_TotalWin")).gameObject, "Label"), "UILabelPlus");
        Frame(core, "_EnterSceneObj", "_ExitSceneObj");
        ResultPage((GameObject)Get(core, "_ResultObj"), core.gameObject, "MarcoPolo_Comment");
    };

    /// <summary>
    /// G06 (MoGameCore): the first stage's wheel (twelve slots, its spin button, the score show) and the second stage's
    /// three items (Actor1..3, each its score and actor), the cutscenes and the result page.
    /// </summary>
    public static void Monster(Scene s)
    {
        var core = Root(s, "MoGameCore");
        var stage1 = (GameObject)Get(core, "_StageObj");
        var stage2 = (GameObject)Get(core, "_StageObj2");
        var wheelSet = MoItemSet(stage1, 12);
        AddC(wheelSet.gameObject, "UnityEngine.Animation");
        Set(wheelSet, "ItemType", new List<int>(new int[12]));
        Set(wheelSet, "AllType", new List<string> { "Drink0", "Drink1", "Drink2", "Drink3", "Drink4", "Drink5", "Drink6", "Drink7" });
        var trigger = Child(wheelSet.gameObject, "Trigger");
        AddC(trigger, "UnityEngine.BoxCollider");
        Set(wheelSet, "Trigger", AddC(trigger, "MoTrigger"));
        var wheel = AddC(Child(wheelSet.gameObject, "Wheel"), "MoWheel");
        Set(wheel, "m_ItemSet", wheelSet);
        Set(wheelSet, "Wheel", wheel);
        var show = Child(wheelSet.gameObject, "ScoreAnimation");
        AddC(show, "UnityEngine.Animation");
        var anim = AddC(show, "MoAnimation");
        Set(anim, "_Drink", AddC(Child(show, "Drink"), "UISprite"));
        var label = Child(show, "Score");
        AddC(label, "UILabel");
        Set(anim, "_ScoreObj", label);
        Set(anim, "_NextStageObj", Child(show, "NextStage"));
        var spin = Child(show, "Wheel");
        AddC(spin, "UISprite");
        Still(spin, "UISpriteAnimationPlus");
        Set(anim, "_WheelObj", spin);
        Set(wheelSet, "ScoreAnimation", anim);
        Swap(core, "_ItemSet", wheelSet);

        var pickSet = MoItemSet(stage2, 3);
        for (int i = 1; i <= 3; i++)
        {
            var actor = Child(pickSet.gameObject, "Actor" + i);
            AddC(actor, "UISprite");
            Still(actor, "TweenAlpha");
            AddC(actor, "UnityEngine.BoxCollider");
            var figure = Child(actor, "Figure");
            Set(AddC(figure, "MoActor"), "AllAct", new List<GameObject>());
            var score = Child(actor, "Score");
            AddC(score, "UILabel");
            var item = AddC(actor, "MoItem");
            Set(item, "_Score", AddC(score, "MoScore"));
            Set(item, "_ItemObj", figure);
        }
        Swap(core, "_ItemSet2", pickSet);
        stage2.SetActive(false);

        AddC(Child(((Component)Get(core, "_TotalWin")).gameObject, "Label"), "UILabelPlus");
        Frame(core, "_EnterSceneObj", "_ExitSceneObj");
        var result = (GameObject)Get(core, "_ResultObj");
        Window(result, core.gameObject);
        var page = Child(result, "Page");
        AddC(page, "UnityEngine.BoxCollider");
        AddC(Child(page, "BonusWin"), "UILabelPlus");
        AddC(Child(page, "Rule"), "UILabelPlus");
        AddC(page, "MoComment");
    }

    /// <summary>A G06 item set (MoItemSet) of n scores under the stage, its lists as a scene file holds them.</summary>
    static Component MoItemSet(GameObject stage, int n)
    {
        var set = AddC(Child(stage, "ItemSet"), "MoItemSet");
        Set(set, "Score", new List<int>(new int[n]));
        foreach (var list in new[] { "ItemType", "_AllItemObj", "AttachList", "AttachMode", "AllType" })
        {
            var type = ((System.Reflection.FieldInfo)Member(set.GetType(), list)).FieldType;
            Set(set, list, Activator.CreateInstance(type));
        }
        return set;
    }

    /// <summary>
    /// G25 (HalloWin_BG_BonusGameCore): three doors (each its character and fail marks) and a spider, fifteen pumpkins
    /// under leaves (each its pumpkin, frog and gold prop), the score ladder with its tag, four lives, the three
    /// characters, the end cutscene and the result page.
    /// </summary>
    public static void HalloWin(Scene s)
    {
        var core = Root(s, "HalloWin_BG_BonusGameCore");
        var choose = (Component)Get(core, "_ChooseMgr");
        var doors = (System.Collections.IList)Get(choose, "_Items");
        for (int i = 0; i < 3; i++)
        {
            var door = AddC(Part(choose.gameObject, "Door" + (i + 1), "UnityEngine.BoxCollider"), "HalloWin_BG_ChooseItem");
            Set(door, "DoorID", i);
            Set(door, "_Mgr", choose);
            Set(door, "_Background", Part(door.gameObject, "Background", "UISprite"));
            Set(door, "_Character", Part(door.gameObject, "Character", "UISprite", "TweenColor"));
            Set(door, "_Door", Part(door.gameObject, "Door", "UISprite", "UISpriteAnimationPlus"));
            var fails = (System.Collections.IList)Get(door, "_FailIcon");
            for (int k = 1; k <= 4; k++) fails.Add(Part(door.gameObject, "Fail" + k, "UISprite"));
            doors.Add(door);
        }
        ((System.Collections.IList)Get(choose, "_Spiders")).Add(AddC(Part(choose.gameObject, "Spider", "TweenPosition", "UnityEngine.AudioSource"), "HalloWin_BG_Spider"));

        var select = (Component)Get(core, "_SelectMgr");
        var pumpkins = (System.Collections.IList)Get(select, "_AllSelectItems");
        for (int i = 1; i <= 15; i++)
        {
            var item = AddC(Part(select.gameObject, "Select" + i, "UnityEngine.BoxCollider", "TweenColor"), "HalloWin_BG_SelectItem");
            var go = item.gameObject;
            Set(item, "_SelectMgr", select.gameObject);
            Set(item, "TouchEffectTime", 0.5f);
            Set(item, "_Leaf", Node(item, AddC(Part(go, "Leaf", "UISprite", "UISpriteAnimationPlus"), "HalloWin_BG_Leaf")));
            Set(item, "_Pumpkin", Node(item, AddC(Part(go, "Pumpkin", "UISprite", "UISpriteAnimationPlus", "TweenColor", "TweenAlpha"), "HalloWin_BG_Pumpkin")));
            var frog = Node(item, AddC(Child(go, "Frog"), "HalloWin_BG_Frog"));
            Set(frog, "_Frog", Part(frog.gameObject, "Sprite", "UISprite", "UISpriteAnimationPlus", "TweenColor", "TweenAlpha"));
            Set(frog, "_Fail", Part(frog.gameObject, "Fail", "TweenAlpha"));
            Set(item, "_Frog", frog);
            var prop = Node(item, AddC(Part(go, "Gold", "UnityEngine.Animation", "UnityEngine.AudioSource"), "HalloWin_BG_SpecialProp"));
            Set(prop, "_PrewarmEffect", Child(prop.gameObject, "Prewarm"));
            Set(prop, "_LoopEffect", Child(prop.gameObject, "Loop"));
            Set(prop, "_Score", AddC(Part(prop.gameObject, "Score", "TweenColor"), "UILabel"));
            Set(prop, "_Prop", AddC(Part(prop.gameObject, "Prop", "TweenColor"), "UISprite"));
            Set(item, "_SpecialProp", prop);
            pumpkins.Add(item);
        }

        var board = (Component)Get(core, "_ScoreBoard");
        var labels = (System.Collections.IList)Get(board, "_AllScoreObj");
        for (int i = 1; i <= 11; i++) labels.Add(AddC(Child(board.gameObject, "Score" + i), "UILabel"));
        var tag = (Component)Get(board, "_WinTag");
        Set(tag, "_ScoreMgr", board);
        Set(tag, "_Frame", Part(tag.gameObject, "Frame", "TweenPosition"));
        Set(tag, "_PumpkinIcon", Part(tag.gameObject, "PumpkinIcon", "UISprite", "TweenPosition", "UISpriteAnimationPlus"));

        var lifes = (Component)Get(core, "_Lifes");
        for (int i = 1; i <= 4; i++)
        {
            var life = Child(lifes.gameObject, "Life" + i);
            ((System.Collections.IList)Get(lifes, "_AllLifeObj")).Add(life);
            ((System.Collections.IList)Get(lifes, "_AllLifeIcon")).Add(AddC(Child(life, "Fail"), "UISprite"));
        }
        foreach (var name in new[] { "mummy", "sorceress", "vampire" })
        {
            var figure = AddC(Child(core.gameObject, name), "HalloWin_BG_Character");
            Set(figure, "_SpriteObj", Part(figure.gameObject, "Sprite", "UISprite", "UISpriteAnimationPlus"));
            Set(figure, "_CategoryName", name);
            figure.gameObject.SetActive(false);
            ((System.Collections.IList)Get(core, "_Characters")).Add(figure);
        }
        Frame(core, "_StartCutObj", "_EndCutObj");
        ResultPage((GameObject)Get(core, "_ResultObj"), core.gameObject, "FIFA_BG_PageComment");
    }

    /// <summary>
    /// G27 (GladiatorBgMainControl, on "MainControl"): twelve weapons on the choice board (each its sprite, value and
    /// kind marks), the board's and the round's animations, the screen block, and the result board with its start button.
    /// </summary>
    public static void Gladiator(Scene s)
    {
        var core = Root(s, "GladiatorBgMainControl");
        var board = (GameObject)Get(core, "m_ObjMainChoice");
        AddC(board, "UnityEngine.Animation");
        var objs = new GameObject[12];
        var btns = Array.CreateInstance(SceneTable.FindType("GladiatorBgChoiceBtn"), 12);
        for (int i = 0; i < 12; i++)
        {
            objs[i] = Part(board, "Choice" + (i + 1), "UnityEngine.BoxCollider");
            var btn = AddC(objs[i], "GladiatorBgChoiceBtn");
            Set(btn, "m_iChoiceNum", i);
            Set(btn, "m_BtnSprite", AddC(objs[i], "UISprite"));
            Set(btn, "m_ScoreLabel", AddC(Child(objs[i], "Score"), "UILabel"));
            Set(btn, "m_KindObjs", new[] { Child(objs[i], "Beast"), Child(objs[i], "Win"), Child(objs[i], "Next") });
            btns.SetValue(btn, i);
        }
        Set(core, "m_ObjChoiceAry", objs);
        Set(core, "m_ChoiceBtnAry", btns);
        Set(Get(core, "m_MainChoice"), "m_ChoiceBtns", btns);
        AddC((GameObject)Get(Get(core, "m_RoundStage"), "m_MainRound"), "UnityEngine.Animation");
        Still((GameObject)Get(core, "m_ObjChoiceScreenBlock"), "TweenAlpha");

        var result = AddC(Child((GameObject)Get(core, "m_ObjBonusTable"), "ResultBoard"), "GladiatorBgResultBoard");
        Set(result, "m_WindowEffect", AddC(result.gameObject, "WindowEffect"));
        Set(result, "m_TotalWin", AddC(Child(result.gameObject, "TotalWin"), "UILabelPlus"));
        Set(result, "m_WinRule", AddC(Child(result.gameObject, "WinRule"), "UILabelPlus"));
        Button(Child(result.gameObject, "Start"), core.gameObject, "OnMsgStartClick");
        Swap(core, "m_ResultBoard", result);
        Swap(core, "m_ObjEndMessageTable", result.gameObject);
    }

    /// <summary>
    /// G30 (ThreePigsBgMainControl): the three houses' pieces as buttons (stage and piece number), the 3D zone's
    /// animated objects (the wolf, the houses, the pigs, the score boxes), the score boards over the pieces with their
    /// marks, and the result table with its button back.
    /// </summary>
    public static void ThreePigs(Scene s)
    {
        var core = Root(s, "ThreePigsBgMainControl");
        Root(s, "AudioManager").gameObject.SetActive(true);   // the core's Awake finds it by name
        var zone = (Component)Get(core, "m_ThreePigsBg3DZoneMain");
        foreach (var f in new[] { "m_ObjPigAry", "m_ObjThrowOneAry", "m_ObjThrowTwoAry", "m_ObjTakeThreePigsAry", "m_ObjStage" })
            Set(zone, f, new[] { Child(zone.gameObject, f + 0), Child(zone.gameObject, f + 1), Child(zone.gameObject, f + 2) });
        foreach (var f in zone.GetType().GetFields())
            foreach (var go in f.GetValue(zone) is GameObject one ? new[] { one } : f.GetValue(zone) as GameObject[] ?? new GameObject[0])
                AddC(go, "UnityEngine.Animation");

        var suit = Get(core, "m_ThreePigsBgMainSelectSuit");
        var boardType = SceneTable.FindType("ThreePigsBgMainSelectSuit+StageBoard");
        var boards = Array.CreateInstance(boardType, 4);
        string[] houses = { "m_ObjGrassHouseBtnAry", "m_ObjWoodHouseBtnAry", "m_ObjBrickHouseBtnAry" };
        for (int h = 0; h < 3; h++)
        {
            var btns = (GameObject[])Get(core, houses[h]);
            var board = Activator.CreateInstance(boardType);
            var root = Child(((Component)suit).gameObject, "Stage" + (h + 1));
            var labels = new UILabel[btns.Length];
            var canSelect = new GameObject[btns.Length];
            var selected = new GameObject[btns.Length];
            for (int i = 0; i < btns.Length; i++)
            {
                AddC(btns[i], "UnityEngine.BoxCollider");
                var btn = AddC(btns[i], "ThreePigsBgChoiceBtn");
                Set(btn, "m_iStage", h + 1);
                Set(btn, "m_iChoiceNum", i);
                labels[i] = (UILabel)AddC(Child(root, "Score" + i), "UILabel");
                (canSelect[i] = Child(root, "CanSelect" + i)).SetActive(false);
                (selected[i] = Child(root, "Selected" + i)).SetActive(false);
            }
            Set(board, "m_Root", root);
            Set(board, "m_ScoreLabels", labels);
            Set(board, "m_CanSelectMarks", canSelect);
            Set(board, "m_SelectedMarks", selected);
            boards.SetValue(board, h + 1);
        }
        Set(suit, "m_Stages", boards);
        var table = (GameObject)Get(core, "ResultTable");
        Set(Get(core, "m_ThreePigsBgResultControl"), "m_objResultTable", table);
        Button(Child(table, "OK"), core.gameObject, "EndGame");
    }

    /// <summary>
    /// G08 (LostMain): the board's sixteen squares (each its points), the player with its balloon and the thief (both
    /// stepping by clips), the four events (a scale tween, then a fade that calls the core back), the three move buttons
    /// on their platform, the final chests on their timeline, one life, the cutscenes and the result page.
    /// </summary>
    public static void Lost(Scene s)
    {
        var core = Root(s, "LostMain");
        var go = core.gameObject;
        var bonus = (Component)Get(core, "_Bonus");
        for (int i = 0; i <= 15; i++)
        {
            ((System.Collections.IList)Get(bonus, "_AllBonusObj")).Add(ScoreLabel(Child(bonus.gameObject, "Square" + i), "LostScore", go, "OnAddBonus").gameObject);
            ((System.Collections.IList)Get(bonus, "Score")).Add(0);
        }
        var player = (Component)Get(core, "_Player");
        AddC(player.gameObject, "UnityEngine.Animation");
        Set(player, "_Player", Part(player.gameObject, "Icon", "UISprite"));
        var balloon = Part(player.gameObject, "Balloon", "TweenPosition");
        AddC(Child(balloon, "Sprite"), "UISprite");
        Set(player, "_AirBallon", balloon);
        var thief = (Component)Get(core, "_Thief");
        AddC(thief.gameObject, "UnityEngine.Animation");
        Set(thief, "_Thief", Part(thief.gameObject, "Icon", "UISprite"));

        var events = (Component)Get(core, "_Events");
        foreach (var (field, end) in new[] { ("_START", "OnStartEventEnd"), ("_STAR", "OnStarEventEnd"), ("_BADEND", "OnBadEnd"), ("_HAPPYEND", "OnHappyEnd") })
        {
            var ev = (GameObject)Get(events, field);
            var tweens = field == "_BADEND" ? Child(ev, "Tweens") : ev;   // the bad end keeps its tweens on a child
            var scale = Still(tweens, "TweenScale");
            Set(scale, "eventReceiver", events.gameObject);
            Set(scale, "callWhenFinished", "OnEventEnd");
            var fade = Still(tweens, "TweenAlphaTo");
            Set(fade, "eventReceiver", go);
            Set(fade, "callWhenFinished", end);
            ev.SetActive(false);
        }

        var platform = (Component)Get(core, "_ButtonPlatform");
        var buttons = (Array)Get(platform, "_Buttons");
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = (Component)buttons.GetValue(i);
            AddC(button.gameObject, "UnityEngine.BoxCollider");
            Set(button, "ID", i);
            Set(button, "_Platform", platform);
            AddC((GameObject)Get(button, "_Image"), "UISprite");
            var label = (GameObject)Get(button, "_Label");
            AddC(label, "UILabel");
            Still(label, "TweenAlpha");
        }

        // The final chests: a timeline whose part for each chest plays its opening and ends the bonus (OnBonusEnd).
        var final = (GameObject)Get(core, "_FinalBonus");
        var timeline = Still(final, "UITimeLine");
        Set(timeline, "Length", 700);
        Set(timeline, "StopFrames", new[] { 220, 440, 660 });
        var frameType = SceneTable.FindType("UITimeLine+FrameEvent");
        var frames = Array.CreateInstance(frameType, 6);
        for (int i = 0; i < 6; i++)
        {
            var e = Activator.CreateInstance(frameType);
            Set(e, "Frame", i < 3 ? 60 + 220 * i : 220 * (i - 2));
            Set(e, "Method", i < 3 ? "OpenChestSE" : "OnBonusEnd");
            frames.SetValue(e, i);
        }
        Set(timeline, "Events", frames);
        var finalBonus = AddC(final, "LostFinalBonus");
        var chests = (System.Collections.IList)Activator.CreateInstance(((System.Reflection.FieldInfo)Member(finalBonus.GetType(), "_TreasureChests")).FieldType);
        for (int i = 0; i < 3; i++)
        {
            var chest = AddC(Part(final, "Chest" + (i + 1), "UnityEngine.BoxCollider"), "LostChest");
            Set(chest, "_BonusLabel", AddC(Child(chest.gameObject, "Bonus"), "UILabel"));
            Set(chest, "_Treasure", AddC(Child(chest.gameObject, "Treasure"), "UISprite"));
            chests.Add(chest);
        }
        Set(finalBonus, "_TreasureChests", chests);
        final.SetActive(false);

        var life = (Component)Get(core, "_Life");
        Set(life, "_AllLifeObj", Sprites(life.gameObject, "Life", 1));
        Frame(core, "_StartCutObj", "_EndCutObj");
        var music = (System.Collections.IList)Get(Root(s, "AudioManager"), "BGMList");   // a piece for each state, as SELECT logs it
        for (int i = 0; i <= 10; i++) music.Add(Activator.CreateInstance(typeof(AudioClip), true));
        var result = (GameObject)Get(core, "_ResultObj");
        Set(ResultPage(result, go, "LostPageComment"), "_Main", go);
        AddC(Child(result, "Ending"), "NGUISpriteChange");
    }

    /// <summary>A pumpkin's part, pointed at its pumpkin (_SelectNode).</summary>
    static Component Node(Component item, Component part)
    {
        if (part.GetType().GetField("_SelectNode") != null) Set(part, "_SelectNode", item);
        return part;
    }

    /// <summary>The bonus's frame: its comment window and its enter and exit cutscenes, which move the core on.</summary>
    static void Frame(Component core, string enterCut, string exitCut)
    {
        Window((GameObject)Get(core, "_CommentObj"), core.gameObject);
        Cutscene((GameObject)Get(core, enterCut), core.gameObject, "NextStep");
        Cutscene((GameObject)Get(core, exitCut), core.gameObject, "OnClose");
    }

    /// <summary>
    /// The result window (WindowEffect) and its page with the win and rule labels, tapped to leave: a Comment kind sends
    /// OnOkay through its button and closes its tables, another kind calls it itself.
    /// </summary>
    static Component ResultPage(GameObject result, GameObject core, string commentClass)
    {
        Window(result, core);
        var page = Child(result, "Page");
        AddC(page, "UnityEngine.BoxCollider");
        var comment = AddC(page, commentClass);
        Set(comment, "_BonusWin", AddC(Child(page, "BonusWin"), "UILabelPlus"));
        Set(comment, "_Rule", AddC(Child(page, "Rule"), "UILabelPlus"));
        if (SceneTable.FindType("Comment").IsInstanceOfType(comment))
        {
            Still(result, "TweenScale");
            Button(page, core, "OnOkay");
            Set(comment, "BgPayTable", result);
            Set(comment, "BgEndTable", result);
        }
        return comment;
    }
}

// The bonus scenes' parts for the titles whose cores read a protocol of their own (G01, G03, G09, G13, G15, G16, G18,
// G19, G21, G37): what each scene file holds for its core (the objects the core and its parts look up, the lists
// they index, the buttons a player taps, the timelines and the inspector values). Each is added to the title's row in
// Scenes.cs (BonusScenes.Add(...).Setup += BonusCoreScenes.Gnn) and runs after the row has named the core's object,
// before the scene's objects wake. The parts built here get placeholders for what they leave unset (Host.Fill).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class BonusCoreScenes
{
    /// <summary>An object under the parent with the components named; its unset references get placeholders.</summary>
    static GameObject Part(GameObject parent, string name, params string[] components)
    {
        var go = Child(parent, name);
        foreach (var c in components) AddC(go, c);
        return go;
    }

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

    /// <summary>A tappable object under the parent that calls the target's method (NGUI's UIButtonMessage).</summary>
    static GameObject Button(GameObject parent, string name, GameObject target, string method)
    {
        var go = Part(parent, name, "BoxCollider", "UIButtonMessage");
        var msg = go.GetComponent("UIButtonMessage");
        Set(msg, "target", target);
        Set(msg, "functionName", method);
        return go;
    }

    /// <summary>The scene's sound object, which AudioManager.Instance looks up by its name.</summary>
    static void Audio()
    {
        var go = new GameObject("AudioManager");
        AddC(go, "AudioSource");
        Host.Fill(AddC(go, "AudioManager"));
    }

    /// <summary>A list of n parts made by the function.</summary>
    static List<T> Many<T>(int n, System.Func<int, T> make)
    {
        var l = new List<T>();
        for (int i = 0; i < n; i++) l.Add(make(i));
        return l;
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
        Set(manager, "m_SelectChestList", Many(5, i =>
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
        Set(life, field, Many(n, i => Part(life.gameObject, "Life" + i, "UISprite")));
    }

    // G01 MagicBrush: ten cloth panels (Canvas1..10), each with its cloth (Fabric), points (Score, whose fade-in tells
    // the core OnDisplay) and ghost; three lives; the start and result pages.
    public static void G01(Scene s)
    {
        Audio();
        var core = Root(s, "Main");
        var canvas = (Component)Get(core, "_Canvas");
        Set(canvas, "Score", Many(10, i => 0));
        for (int i = 1; i <= 10; i++)
        {
            var panel = Child(canvas.gameObject, "Canvas" + i);
            var fabric = Part(panel, "Fabric", "UISprite", "TweenAlpha", "TweenColor", "BoxCollider", "Fabric");
            var score = Part(panel, "Score", "UILabel", "TweenAlpha", "TweenPosition", "Score");
            var ghost = Part(panel, "Ghost", "UISprite", "TweenAlpha", "Ghost");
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
        Set(box, "Score", Many(5, i => 0));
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

    static UITimeLine.FrameEvent Event(int frame, GameObject receiver, string method)
    {
        return new UITimeLine.FrameEvent { Frame = frame, Receiver = receiver, Method = method };
    }
}

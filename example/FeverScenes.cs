// The fever games' parts of the main-game scenes: what each title's fever object holds in its scene file (the
// objects it looks up by name, the tweens and animations on them, the lists it indexes) and its inspector values.
// Each is added to the title's row in Scenes.cs (SlotScenes.Add(...).Setup += FeverScenes.Gnn) and runs after the
// row's own parts are built, before the scene's objects wake.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class FeverScenes
{
    /// <summary>An object under the parent with the given components.</summary>
    static GameObject Part(GameObject parent, string name, params string[] components)
    {
        var go = Child(parent, name);
        foreach (var c in components) AddC(go, c);
        return go;
    }

    /// <summary>The title's music and sound list (AudioManager), on the object it is looked up by.</summary>
    static Component Audio(Scene scene, string name = "AudioManager")
    {
        var go = new GameObject(name);
        AddC(go, "AudioSource");
        return AddC(go, "AudioManager");
    }

    // G12 GodOfWild: the dark and normal backgrounds and frames it fades between, the spin-count bar, its music, the
    // timeline of its dark-background animation and a fever wild over each cell (wheel * 5 + row).
    public static void G12(Scene scene)
    {
        var fever = Root(scene, "GodOfWild_FeverGame");
        var go = fever.gameObject;
        AddC(go, "UITimeLine");
        foreach (var f in new[] { "_BackgroundNormal", "_BackgroundDark", "_FrameNormal", "_FrameDark" })
            Set(fever, f, Part(go, f, "UISprite", "TweenAlpha"));
        Set(fever, "_FeverAudioManager", Audio(scene));
        Set(fever, "_FeverSymbolArray", Cells(go, "FeverWild", "UISprite", "UITimeLine", "GodOfWild_FeatureSymbol"));
    }

    /// <summary>A button that sends functionName to the target when tapped (NGUI's UIButtonMessage on a collider).</summary>
    static GameObject Button(GameObject parent, string name, GameObject target, string functionName)
    {
        var go = Part(parent, name, "BoxCollider");
        var press = AddC(go, "UIButtonMessage");
        Set(press, "target", target);
        Set(press, "functionName", functionName);
        return go;
    }

    /// <summary>One object per cell (wheel * 5 + row), hidden, for the fever symbols a title shows over the reels.</summary>
    static List<GameObject> Cells(GameObject parent, string name, params string[] components)
    {
        var cells = new List<GameObject>();
        for (int i = 0; i < 25; i++)
        {
            cells.Add(Part(parent, name + i, components));
            cells[i].SetActive(false);
        }
        return cells;
    }

    /// <summary>
    /// The share panel the fevers' totals are shown on (EffectManager.OpenSharePanel), hidden at first: its OK and
    /// cancel buttons close it, and it closes itself with the second after a while.
    /// </summary>
    static void SharePanel(Scene scene)
    {
        var effects = Root(scene, "EffectManager");
        var panel = (Component)Get(effects, "m_SharePanel");
        var buttons = new[] { "OK", "Cancel" };
        var close = System.Array.CreateInstance(SceneTable.FindType("UIButtonMessage"), 2);
        for (int i = 0; i < 2; i++) close.SetValue(Button(panel.gameObject, buttons[i], effects.gameObject, "CloseSharePanel").GetComponent("UIButtonMessage"), i);
        Set(panel, "m_closeBtns", close);
        panel.gameObject.SetActive(false);
    }

    // G26 ChineseNewYear: the start message with its start button (on once the fever's first data is in), the end
    // message, the dark cover, the fever symbols over the cells and the music.
    public static void G26(Scene scene)
    {
        SharePanel(scene);
        var fever = Root(scene, "NewYearFeverCore");
        var go = fever.gameObject;
        var start = Part(go, "FeverStart");
        start.SetActive(false);
        Set(fever, "FeverStartObj", start);
        Set(fever, "FeverStartClickObj", Button(start, "StartButton", go, "OnMsgStartClick"));
        foreach (var f in new[] { "FeverEndObj", "FeverDarkObj" }) Set(fever, f, Part(go, f));
        Set(fever, "m_FeverSymbolArray", Cells(go, "FeverSymbol", "UISprite"));
        Set(fever, "m_FeverAudioManager", Audio(scene));
    }
}

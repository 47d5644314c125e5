// The fever games' parts of the main-game scenes: what each title's fever object holds in its scene file (the
// objects it looks up by name, the tweens and animations on them, the lists it indexes) and its inspector values.
// Each is added to the title's row in Scenes.cs (SlotScenes.Add(...).Setup += FeverScenes.Gnn) and runs after the
// row's own parts are built, before the scene's objects wake.
using System.Collections.Generic;
using UnityEngine;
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
        var symbols = new List<GameObject>();
        for (int i = 0; i < 25; i++) symbols.Add(Part(go, "FeverWild" + i, "UISprite", "UITimeLine", "GodOfWild_FeatureSymbol"));
        foreach (var s in symbols) s.SetActive(false);
        Set(fever, "_FeverSymbolArray", symbols);
    }
}

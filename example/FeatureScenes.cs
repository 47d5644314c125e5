// The main-game scenes' feature and free-game parts: what each title's scene file holds for its in-reel feature, its
// free game and G47's own rounds, with the inspector values their classes read (lists with their entries, the
// components that the code fetches from them). A title's row in Scenes.cs adds them with .With(FeatureScenes.Gnn).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class FeatureScenes
{
    /// <summary>Adds the title's parts to its main-game row, after what the row builds.</summary>
    public static SceneDef With(this SceneDef def, Action<Scene> parts)
    {
        var setup = def.Setup;
        def.Setup = s =>
        {
            setup?.Invoke(s);
            try { parts(s); }
            catch (Exception e) { Debug.LogError("[FeatureScenes] " + def.Name + ": " + e.Message); }
        };
        return def;
    }

    /// <summary>G09 bomb: a blast per cell shown (reel * 3 + row), each with its timelines toward the eight neighbours.</summary>
    public static void G09(Scene s)
    {
        var feature = Root(s, "G09_FeatureRemote");
        var symbols = new List<Component>();
        for (int i = 0; i < 15; i++)
        {
            var symbol = Part(feature.gameObject, "FeatureSymbol" + i, "G09_FeatureSymbol");
            var lines = new List<Component>();
            for (int j = 0; j < 8; j++)
            {
                var line = Part(symbol.gameObject, "BoomLine" + j, "UITimeLine");
                Set(line, "Length", 15);
                ((Behaviour)line).enabled = false;
                lines.Add(line);
            }
            Set(symbol, "m_BoomTimeLineArray", Items(symbol, "m_BoomTimeLineArray", lines));
            Set(symbol, "m_BoomSpriteAnimate", Part(symbol.gameObject, "Boom", "UISpriteAnimationPlus", "UISprite"));
            symbols.Add(symbol);
        }
        Set(feature, "m_FeatureSymbolArray", Items(feature, "m_FeatureSymbolArray", symbols));
    }

    /// <summary>G23 rainbow: the scene's sound object, the rainbow symbol's animation per row and a star per cell.</summary>
    public static void G23(Scene s)
    {
        AudioManager();
        var feature = Root(s, "RainbowLuckFeatureRemote");
        var rows = new GameObject[3];
        for (int i = 0; i < rows.Length; i++) rows[i] = Part(((Component)Get(feature, "m_RainbowSymAni")).gameObject, "Row" + i, "UISpriteAnimationPlus", "UISprite").gameObject;
        Set(Get(feature, "m_RainbowSymAni"), "m_RowAnims", rows);
        var stars = new GameObject[15];
        for (int i = 0; i < stars.Length; i++) (stars[i] = Child(((Component)Get(feature, "m_StarHandler")).gameObject, "Star" + i)).SetActive(false);
        Set(Get(feature, "m_StarHandler"), "m_Stars", stars);
    }

    // ------------------------------------------------------------------ parts

    /// <summary>The scene's sound object, which AudioManager.Instance looks up by its name.</summary>
    static Component AudioManager()
    {
        return AddC(new GameObject("AudioManager"), "AudioManager");
    }

    /// <summary>A child holding the class (and the other components named), returned by the class.</summary>
    static Component Part(GameObject parent, string name, string className, params string[] with)
    {
        var go = Child(parent, name);
        foreach (var c in with) AddC(go, c);
        return AddC(go, className);
    }

    /// <summary>An array of the field's element type holding the items.</summary>
    static Array Items(object owner, string field, List<Component> items)
    {
        var m = Member(owner.GetType(), field);
        var type = (m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType).GetElementType();
        var a = Array.CreateInstance(type, items.Count);
        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
        return a;
    }
}

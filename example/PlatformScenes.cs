// The lobby's sound and settings as the lobby scene file and its prefabs hold them (component classes and serialized
// field values by name, so the rows may name classes whose files are not in the build): the lobby's audio
// (MainGameAudioManager, whose music source loops, started by the lobby as the sound switch allows; its clip is a
// blank placeholder), the social starter with the settings button (UIButtonMessage → SocialUIStarter.StartToolUI),
// and the settings panel prefab that the starter loads (ToolPanel_NEW: ToolPanelUI, with its language buttons, its
// Facebook, Twitter and WeChat sign-in buttons, its sound switch and its close button).
using System;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class PlatformScenes
{
    /// <summary>The prefabs the lobby loads for its settings.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        prefabs.Add("ToolPanel_NEW", "ToolPanelUI").Build = ToolPanel;
    }

    /// <summary>The settings panel's language buttons, each sending its choice to the panel, its Facebook, Twitter and WeChat
    /// sign-in buttons, its sound switch and its close button.</summary>
    static void ToolPanel(GameObject panel)
    {
        var ui = panel.GetComponent("ToolPanelUI");
        foreach (var site in new[] { "Facebook", "Twitter", "WeChat" })
        {
            var button = Button(panel, site + "Button", panel, "On" + site + "ButtonClick");
            Set(ui, "m_" + site + "Button", AddC(button, "UIMultiStateButton"));
        }
        var sound = AddC(Child(panel, "MusicSwitch"), "UIDragSwitch");
        AddC(sound.gameObject, "UnityEngine.BoxCollider");
        Set(sound, "eventReceiver", panel);
        Set(sound, "functionName", "OnMusicSwitchMove");
        Set(ui, "m_MusicSwitch", sound);
        Button(panel, "CloseButton", panel, "DismissFriendUI");
        foreach (var b in new[] { "EN", "JP:JA", "CHT", "ES", "CHS" })
        {
            var p = b.Split(':');
            var button = new GameObject("Lang" + p[0]);
            button.transform.SetParent(panel.transform, false);
            button.AddComponent<BoxCollider>();
            var field = ui.GetType().GetField("m_" + p[0] + "SelectBtns", Any);
            field.SetValue(ui, button.AddComponent<UIButton>());
            var message = button.AddComponent<UIButtonMessage>();
            message.target = panel;
            message.functionName = "OnSelect" + p[p.Length - 1] + "Click";
        }
    }

    /// <summary>Adds the lobby's audio and settings button to a lobby scene row.</summary>
    public static void Add(SceneTable table, string scene)
    {
        table.Add(scene, "MainGameAudioManager", "SocialUIStarter").Setup += s =>
        {
            try { Build(s); }
            catch (Exception e) { Debug.LogError("[PlatformScenes] " + scene + ": " + e.Message); }
        };
    }

    static void Build(Scene scene)
    {
        var music = (AudioSource)Get(Root(scene, "MainGameAudioManager"), "LobbyBgAudio");
        music.clip = new AudioClip { name = "LobbyBGM", length = 120f };
        music.loop = true;
        music.playOnAwake = false;

        var starter = Root(scene, "SocialUIStarter");
        var button = new GameObject("ToolButton");
        button.transform.SetParent(starter.transform, false);
        var message = button.AddComponent<UIButtonMessage>();
        message.target = starter.gameObject;
        message.functionName = "StartToolUI";
    }
}

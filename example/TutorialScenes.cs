// The tutorial as the scene files and its prefabs hold it: the lobby's part (Panel Tutorial Step1) and tour (Panel Tutorial
// Step3) go on the anchor above the lobby's top message panel, the main game's part (Panel Tutorial Step2) on the host's
// message panel, three levels under MainGameAgent, which holds the host as "MainGameHost" (the steps look both up so).
// Each panel is a FlowLine over its steps (FlowObj, keyed by their objects' names), with the screen blocker and its mask,
// the arrows, character and windows that the steps show and hide, the buttons that go on, and the tutorial's sounds.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class TutorialScenes
{
    /// <summary>The panels' prefabs, and the lobbies' and main games' places for them (rows already in the table).</summary>
    public static void Add(SceneTable table, SceneTable prefabs)
    {
        // A part is "path[:class][@in-animation seconds]", made hidden when it starts with '-'; a step's key is its name.
        prefabs.Add("Panel Tutorial Step1", "FlowLine", "Tutorial_Step1_1").Build = go => Panel(go, "step1",
            "Screen Blocker/Mask:UITexture", "-Screen Blocker/step2_1:Tutorial_Step1_2_1", "-Screen Blocker/step5_1:Tutorial_Step1_5_1",
            "-Tutorial panel/arrow1", "-Tutorial panel/arrow2", "Tutorial panel/Mona1", "Tutorial panel/InfoWindows1",
            "-Tutorial panel/Mona2", "-Tutorial panel/InfoWindows2", "-Tutorial panel/step3_1:Tutorial_Step1_3_1",
            "-Tutorial panel/step3_2:Tutorial_Step1_3_2", "Tutorial panel/step3_2/Btn", "-Tutorial panel/step4_1:Tutorial_Step1_4_1",
            "-Tutorial panel/step4_2:Tutorial_Step1_4_2");
        // The main game's steps 3_1 and 6_1 wait while the spin they follow is shown; its first step, the panel itself,
        // stays shown when it is left.
        prefabs.Add("Panel Tutorial Step2", "FlowLine", "Tutorial_Step2_1_1").Build = go => { Panel(go, "step1_1",
            "Group/Screen Blocker/Mask:UITexture", "Group/Screen Blocker/Blocker4", "-Group/Screen Blocker/step2_1:Tutorial_Step2_2_1",
            "-Group/Screen Blocker/step4_3:Tutorial_Step2_4_3", "-Group/Tutorial panel/arrow1", "-Group/Tutorial panel/arrow2",
            "Group/Tutorial panel/Mona1", "Group/Tutorial panel/InfoWindows1", "-Group/Tutorial panel/InfoWindows2",
            "-Group/Tutorial panel/step4_1:Tutorial_Step2_4_1", "-Group/Tutorial panel/step4_2:Tutorial_Step2_4_2",
            "-Group/Tutorial panel/step7_1:Tutorial_Step2_7_1", "Group/Tutorial panel/step7_1/Btn", "-BlockerAll",
            "-step3_1:Tutorial_Step2_3_1@3", "-step5_1:Tutorial_Step2_5_1", "-step6_1:Tutorial_Step2_6_1@3");
            go.GetComponent<FlowObj>().m_isTransformHide = false; };
        var tour = new System.Collections.Generic.List<string>
        {
            "Group/Screen Blocker/Mask:UITexture", "-Group/Tutorial panel/step1_1:Tutorial_Step3_1_1", "Group/Tutorial panel/step1_1/Btn1",
            "Group/Tutorial panel/step1_1/Btn2", "-Group/Tutorial panel/step2_2:Tutorial_Step3_2_2", "Group/Tutorial panel/step2_2/Btn1",
            "Group/Tutorial panel/step2_2/Btn2", "Group/Tutorial panel/step2_2/LabelPlus1", "Group/Tutorial panel/InfoWindows2/Btn1",
            "Group/Tutorial panel/InfoWindows2/Btn2", "-Group/Tutorial panel/step9_2:Tutorial_Step3_9_2", "Group/Tutorial panel/step9_2/Btn1",
            "Group/Tutorial panel/step9_2/Btn2", "-Group/Screen Blocker/Blocker13_step9_1", "-Group/Screen Blocker/Blocker11_step9_1",
        };
        // The tour's highlights (step N_1, its arrow, the blocker its window's button puts up) and their windows (step N_2).
        foreach (var s in new[] { "2:1:1", "3:2:2", "4:3:3", "5:4:4", "6:5:5", "7:8:9", "8:7:8", "9:11:" })
        {
            var p = s.Split(':');
            tour.Add("-Group/Screen Blocker/step" + p[0] + "_1:Tutorial_Step3_" + p[0] + "_1");
            tour.Add("-Group/Tutorial panel/arrow" + p[1]);
            if (p[2] != "") tour.Add("-Group/Screen Blocker/Blocker" + p[2] + "_step" + p[0] + "_1");
            if (p[0] != "2" && p[0] != "9") tour.Add("-Group/Tutorial panel/InfoWindows2/step" + p[0] + "_2:Tutorial_Step3_" + p[0] + "_2");
        }
        prefabs.Add("Panel Tutorial Step3", "FlowLine").Build = go => Panel(go, null, tour.ToArray());

        foreach (var lobby in new[] { "Lobby", "VIP_LOBBY" }) table.Find(lobby).Setup += Lobby;
        foreach (var row in table.Rows)
            if (row.Roots.Exists(t => t.Name == "MainGameAgent")) row.Setup += MainGame;
    }

    /// <summary>Builds a panel's parts, its sounds, and its steps into the FlowLine's list; the root's own step is rootKey.</summary>
    static void Panel(GameObject root, string rootKey, params string[] parts)
    {
        var line = root.GetComponent("FlowLine");
        var list = (IList)Get(line, "m_FlowObjList");
        var entryType = SceneTable.FindType("FlowObjMapData");
        Action<string, Component> addStep = (key, step) =>
        {
            var entry = Activator.CreateInstance(entryType);
            Set(entry, "key", key);
            Set(entry, "value", step);
            list.Add(entry);
        };
        if (rootKey != null) addStep(rootKey, root.GetComponent<FlowObj>());
        var sound = AddC(Child(root, "TutorialSound"), "TutorialSoundMgr");
        AddC(Child(sound.gameObject, "ButtonSound"), "AudioSource");
        AddC(Child(sound.gameObject, "WindowInSound"), "AudioSource");
        foreach (var part in parts)
        {
            string spec = part.TrimStart('-');
            string[] timed = spec.Split('@');
            string[] typed = timed[0].Split(':');
            var go = root;
            foreach (var name in typed[0].Split('/'))
            {
                var child = go.transform.Find(name);
                go = child != null ? child.gameObject : Child(go, name);
            }
            if (part.StartsWith("-")) go.SetActive(false);
            if (go.name.StartsWith("Btn")) { AddC(go, "UnityEngine.BoxCollider"); AddC(go, "UIButtonMessage"); }
            if (typed.Length < 2) continue;
            var c = AddC(go, typed[1]);
            if (timed.Length > 1) Set(c, "m_InAnimDuration", float.Parse(timed[1]));
            if (typed[1].StartsWith("Tutorial_Step")) addStep(go.name, c);
        }
    }

    /// <summary>
    /// The lobby: the anchor above its top message panel, the dynamic UI panel with the notify bar that the tour hides, the
    /// machine picker's page manager (its pages hold still while the tutorial runs), and the special bonus button the
    /// tutorial points at.
    /// </summary>
    static void Lobby(Scene scene)
    {
        var host = Root(scene, "LobbyHost");
        var top = (Component)Get(host, "TopMsgPanel");
        top.transform.SetParent(Child(host.gameObject, " Anchor").transform, false);
        Child(Child(host.gameObject, "Panel 10 (user UI dynamic)"), "NotifyBar(Clone)");
        AddC(Child(Root(scene, "MachineStartMenu").gameObject, "SubWindow"), "UIDragPageManager");
        var bonus = (GameObject)Get(host, "SpecialBonusBtnOn");
        AddC(bonus, "UnityEngine.BoxCollider");
        var press = (UIButtonMessage)AddC(bonus, "UIButtonMessage");
        press.target = host.gameObject;
        press.functionName = "PushSpecialBonusBtn";
    }

    /// <summary>The main game: the host named as the steps find it, and its message panel three levels under MainGameAgent.</summary>
    static void MainGame(Scene scene)
    {
        var agent = Root(scene, "MainGameAgent");
        var host = agent.GetComponentInChildren(SceneTable.FindType("MainGameHost"), true);
        host.gameObject.name = "MainGameHost";
        Set(host, "m_MsgShowPanel", Child(Child(Child(agent.gameObject, "UI Root"), "Camera"), "MsgShowPanel"));
    }
}

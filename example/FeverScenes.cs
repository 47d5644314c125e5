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
    /// <summary>
    /// Sets a fever's reference to the part built for it, dropping the blank placeholder the scene load made for it (an
    /// object named as the field, which would otherwise wake and run as a second, empty part).
    /// </summary>
    static void Put(object owner, string field, object value)
    {
        var old = Get(owner, field);
        var go = old is Component c ? c.gameObject : old as GameObject;
        if (go != null && go.name == field && go.transform.parent != null && !ReferenceEquals(old, value)) UnityEngine.Object.DestroyImmediate(go);
        Set(owner, field, value);
    }

    /// <summary>The title's music and sound list (AudioManager), on the object it is looked up by.</summary>
    static Component Audio(Scene scene, string name = "AudioManager")
    {
        var go = new GameObject(name);
        AddC(go, "AudioSource");
        return AddC(go, "AudioManager");
    }

    /// <summary>A blank atlas holding the frames prefix00.. (the art of the sprite animations a fever waits on).</summary>
    static UIAtlas Atlas(string prefix, int count)
    {
        var atlas = (UIAtlas)AddC(new GameObject(prefix + "Atlas"), "UIAtlas");
        for (int i = 0; i < count; i++) atlas.spriteList.Add(new UISpriteData { name = prefix + i.ToString("00") });
        return atlas;
    }

    /// <summary>A sprite of the atlas on the object and its animation through the atlas's frames, played once.</summary>
    static Component Frames(GameObject go, UIAtlas atlas)
    {
        ((UISprite)AddC(go, "UISprite")).atlas = atlas;
        var anim = AddC(go, "UISpriteAnimationPlus");
        Set(anim, "namePrefix", atlas.spriteList[0].name.Substring(0, atlas.spriteList[0].name.Length - 2));
        Set(anim, "style", UITweener.Style.Once);
        return anim;
    }

    // G10 Alice: the fever's two sounds and its fever symbol; the clocks (three faces to pick, up to bottom, each with
    // its body, light and hint; the three faces shown for the clocks not picked; the numbers 1..3 that move to the
    // lines; the hint bar), and Alice (her prepare and jump animations, and the wild she stands as), hidden until
    // she jumps in.
    public static void G10(Scene scene)
    {
        var fever = Root(scene, "G10_FeverGameNew");
        var go = fever.gameObject;
        Set(fever, "iFeverID", 4);
        Put(fever, "m_Sounds", new[] { (AudioSource)AddC(Part(go, "ClockAppear"), "AudioSource"), (AudioSource)AddC(Part(go, "ClockHit"), "AudioSource") });

        var clock = AddC(Part(go, "Clock"), "G10_FeverClock");
        string[] lines = { "Up", "Center", "Bottom" };
        for (int i = 0; i < 3; i++)
        {
            var face = Part(clock.gameObject, "ClockFace" + lines[i], "G10_FeverClock_FI", "TweenAlpha");
            face.transform.localPosition = new Vector3(0, 250 - 250 * i, 0);
            Button(face, "Touch", face, "BeClick");
            var fi = face.GetComponent("G10_FeverClock_FI");
            Put(fi, "ClockRoot", Part(face, "ClockRoot", "UISprite", "UISpriteAnimationPlus"));
            Put(fi, "ClockLight", Part(face, "ClockLight", "UISprite", "UISpriteAnimationPlus"));
            Put(fi, "ClockHint", Part(face, "ClockHint", "UISprite", "TweenAlpha"));
            face.SetActive(false);
            Put(clock, "ClockFace" + lines[i], face);
            var outFace = Part(clock.gameObject, "ClockFaceOut" + lines[i], "G10_FeverClock_FO");
            outFace.transform.localPosition = face.transform.localPosition;
            var fo = outFace.GetComponent("G10_FeverClock_FO");
            Put(fo, "ClockRoot", Part(outFace, "ClockRoot", "UISprite", "TweenAlpha", "TweenColor"));
            Put(fo, "ShowNumber", Part(outFace, "ShowNumber", "UISprite", "TweenAlpha"));
            outFace.SetActive(false);
            Put(clock, "ClockFaceOut" + lines[i], outFace);
        }
        var number = Part(clock.gameObject, "Number");
        for (int n = 1; n <= 3; n++) Part(number, "NB" + n, "UISprite", "Animation", "TweenPosition");
        Put(clock, "Number", number);
        var hint = Part(clock.gameObject, "HintBar");
        Part(hint, "Words", "UILabel");
        Put(clock, "HintBar", hint);
        Put(fever, "m_Clock", clock);

        var alice = AddC(Part(go, "Alice"), "G10_FeverAlice");
        var prepare = Part(alice.gameObject, "AlicePrepare");
        Frames(Part(prepare, "Alice_ani"), Atlas("AlicePrepare", 4));
        var jump = Part(alice.gameObject, "AliceJump");
        AddC(Frames(Part(jump, "Alice_ani"), Atlas("AliceJump", 6)).gameObject, "TweenAlpha");
        var wild = Part(alice.gameObject, "AliceWildBase");
        Part(wild, "Sprite_Alice", "UISprite");
        Part(wild, "Sprite_AliceEye", "UISprite");
        Part(wild, "Sprite_BasePic", "UISprite", "TweenPosition", "TweenAlpha");
        Part(wild, "Sprite_BaseFrame", "UISprite", "TweenPosition", "TweenAlpha");
        Frames(Part(wild, "Sprite_BaseEff"), Atlas("AliceLight", 4));
        Part(wild, "WILD", "Animation");
        Put(alice, "AlicePrepare", prepare);
        Put(alice, "AliceJump", jump);
        Put(alice, "AliceWildBase", wild);
        Set(alice, "WildAniNames", new[] { "Wild_In", "Wild_Loop" });
        alice.gameObject.SetActive(false);
        Put(fever, "m_Alice", alice);
    }

    /// <summary>The scene's music and sound entries (MonoSingleton&lt;BgmManager&gt;), each with its source and volume tween.</summary>
    static Component Bgm(params string[] ids)
    {
        var bgm = AddC(new GameObject("BgmManager"), "BgmManager");
        var field = (System.Reflection.FieldInfo)Member(bgm.GetType(), "m_bgmAudioParamArray");
        var entries = System.Array.CreateInstance(field.FieldType.GetElementType(), ids.Length);
        for (int i = 0; i < ids.Length; i++)
        {
            var entry = System.Activator.CreateInstance(entries.GetType().GetElementType());
            var source = Part(bgm.gameObject, ids[i], "AudioSource", "TweenVolume");
            Set(entry, "m_id", ids[i]);
            Set(entry, "m_audioSource", source.GetComponent("AudioSource"));
            Set(entry, "m_tweenVolume", source.GetComponent("TweenVolume"));
            entries.SetValue(entry, i);
        }
        field.SetValue(bgm, entries);
        return bgm;
    }

    // G12 GodOfWild: the dark and normal backgrounds and frames it fades between, the spin-count bar, its music, the
    // timeline of its dark-background animation and a fever wild over each cell (wheel * 5 + row).
    public static void G12(Scene scene)
    {
        var fever = Root(scene, "GodOfWild_FeverGame");
        var go = fever.gameObject;
        AddC(go, "UITimeLine");
        foreach (var f in new[] { "_BackgroundNormal", "_BackgroundDark", "_FrameNormal", "_FrameDark" })
            Put(fever, f, Part(go, f, "UISprite", "TweenAlpha"));
        Put(fever, "_FeverAudioManager", Audio(scene));
        Put(fever, "_FeverSymbolArray", Cells(go, "FeverWild", "UISprite", "UITimeLine", "GodOfWild_FeatureSymbol"));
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
        Put(panel, "m_closeBtns", close);
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The animation cover over each reel (WheelController.m_SymbolAnimAry, WheelManager.SymbolAnimCovers): its symbols
    /// laid as the reel's own (from the top, a step apart), that the fevers reset and animate.
    /// </summary>
    static System.Array Covers(Scene scene, GameObject parent, int rows, float top, float step)
    {
        int kinds = (int)Get(Get(Root(scene, "GameSceneDataLoader"), "sceneInitalData"), "TotalOfSymbolKind");
        var covers = System.Array.CreateInstance(SceneTable.FindType("SymbolAnimCover"), 5);
        for (int i = 0; i < 5; i++)
        {
            var cover = AddC(Part(parent, "SymbolAnimCover" + i), "SymbolAnimCover");
            cover.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
            var symbols = System.Array.CreateInstance(SceneTable.FindType("Symbol"), rows);
            for (int j = 0; j < rows; j++) symbols.SetValue(SlotScenes.MakeSymbol(cover.gameObject, "Symbol" + j, top - step * j, kinds), j);
            Set(cover, "Symbols", symbols);
            covers.SetValue(cover, i);
        }
        return covers;
    }

    static void SymbolCovers(Scene scene)
    {
        var controller = Root(scene, "WheelController");
        Put(controller, "m_SymbolAnimAry", Covers(scene, controller.gameObject, 5, 500, 250));
    }

    /// <summary>Components of a type on new objects under the parent, as an array of that type.</summary>
    static System.Array Many(GameObject parent, string className, int count)
    {
        var a = System.Array.CreateInstance(SceneTable.FindType(className), count);
        for (int i = 0; i < count; i++) a.SetValue(AddC(Part(parent, className + i), className), i);
        return a;
    }

    // G18 Heroines: the three cards to pick (a tap on one picks it), the result table's button that ends the fever, and
    // the music it plays through MonoSingleton<BgmManager>.
    public static void G18(Scene scene)
    {
        Bgm("bgm_freemenu", "bgm_free01", "bgm_freeresult");
        var fever = Root(scene, "Heroines_MG_FeverGame");
        var cards = (System.Collections.IList)Get(fever, "m_feverItemList");
        for (int i = 0; i < 3; i++) cards.Add(AddC(Part(fever.gameObject, "Card" + i, "BoxCollider"), "Heroines_MG_FeverItemController"));
        Button(((Component)Get(fever, "m_resultTableTwn")).gameObject, "OK", fever.gameObject, "EndFeverGame");
    }

    /// <summary>The object's animation: one clip whose end sends functionName to the object (an animation event).</summary>
    static void Clip(GameObject go, string functionName)
    {
        var clip = new AnimationClip { name = functionName, length = 0.5f };
        clip.AddEvent(new AnimationEvent { functionName = functionName, time = 0.5f });
        ((Animation)AddC(go, "Animation")).clip = clip;
    }

    // G19 CandyShop: the reels' animation covers; the candy jar (its opening animation sends the candy flying, with
    // the candy's pictures), the word that rises with each reward (its animation hands back), a candy key over each
    // cell of rows 1..3 (its unlock animation opens the jar) and the share panel.
    public static void G19(Scene scene)
    {
        SharePanel(scene);
        SymbolCovers(scene);
        var fever = Root(scene, "CandyShopFeverGame");
        var go = fever.gameObject;
        var jar = AddC(Part(go, "CandyJar"), "FeverCandyJar");
        Clip(jar.gameObject, "disappearLater");
        var fly = Part(jar.gameObject, "Fly", "UISprite", "NGUISpriteChange");
        ((List<string>)Get(fly.GetComponent("NGUISpriteChange"), "m_sprites")).AddRange(new[] { "Candy_Spins", "Candy_Rate", "Candy_Win" });
        Set(jar, "m_candyFly", fly);
        Set(jar, "m_candyPassOff", Part(jar.gameObject, "PassOff", "UISprite"));
        foreach (var f in new[] { "m_twinkStar", "m_dialog" }) Set(jar, f, Part(jar.gameObject, f, "UISprite"));
        foreach (var f in new[] { "m_getNumerLabel", "m_getTypeLabel" }) Set(jar, f, Part(jar.gameObject, f, "UILabelPlus").GetComponent("UILabelPlus"));
        Put(fever, "m_CandyJar", jar);
        var word = Part(go, "WordUp", "FreverCandyWordAnimation");
        Clip(word, "wordAnimationLater");
        Put(fever, "m_aniWordUp", word.GetComponent("Animation"));
        Put(fever, "m_wordUpLabel", Part(word, "Word", "UILabelPlus", "UIWidgetColorAnimation").GetComponent("UILabelPlus"));
        var atlas = Atlas("CandyKey", 3);
        var lines = System.Array.CreateInstance(SceneTable.FindType("FeverCandyKeyLine"), 5);
        for (int r = 0; r < 5; r++)
        {
            var line = AddC(Part(go, "KeyLine" + r), "FeverCandyKeyLine");
            var keys = System.Array.CreateInstance(SceneTable.FindType("FeverCandyKey"), 3);
            for (int k = 0; k < 3; k++)
            {
                var keyGo = Frames(Part(line.gameObject, "Key" + k), atlas).gameObject;
                var key = AddC(keyGo, "FeverCandyKey");
                Set(key, "m_receiveGameObj", go);
                Set(key, "m_receiveMethodName", "keyAnimationLater");
                keys.SetValue(key, k);
            }
            Set(line, "m_keyList", keys);
            lines.SetValue(line, r);
        }
        Put(fever, "m_keyLineList", lines);
    }

    // G22 RobinHood: a disk over each reel (its symbol prefab laid by the machine's symbol pictures), and over each cell
    // (reel * 3 + row from the bottom) the three arrow effects, each with its wild, action, lights, horn and wild
    // spread, and a fire.
    public static void G22(Scene scene)
    {
        var fever = Root(scene, "RobinHoodFeverGame");
        var go = fever.gameObject;
        int kinds = (int)Get(Get(Root(scene, "GameSceneDataLoader"), "sceneInitalData"), "TotalOfSymbolKind");
        var prefab = Part(go, "RobinHoodSymbol", "RobinHoodSymbol");
        var sprite = Part(prefab, "Sprite", "UISprite", "NGUISpriteChange");
        var names = (List<string>)Get(sprite.GetComponent("NGUISpriteChange"), "m_sprites");
        for (int k = 0; k < kinds; k++) names.Add("Symbol_" + k.ToString("00"));
        Put(prefab.GetComponent("RobinHoodSymbol"), "m_spriteChange", sprite.GetComponent("NGUISpriteChange"));
        prefab.SetActive(false);
        var disks = Many(go, "RobinHoodWheelControl", 5);
        for (int i = 0; i < 5; i++)
        {
            var disk = (Component)disks.GetValue(i);
            disk.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
            Set(disk, "m_defaultSymbolObject", prefab);
        }
        Put(fever, "m_WheelControls", disks);
        var atlas = Atlas("RobinEffect", 3);
        var features = Many(go, "RobinHoodFeature", 15);
        var fires = Many(go, "RobinHoodFire", 15);
        for (int c = 0; c < 15; c++)
        {
            var feature = (Component)features.GetValue(c);
            feature.transform.localPosition = new Vector3(-400 + 200 * (c / 3), -250 + 250 * (c % 3), 0);
            Set(feature, "m_index", c);
            foreach (var (field, type) in new[] { ("m_crossEffect", "RobinHoodCrossEffect"), ("m_boxEffect", "RobinHoodBoxEffect"), ("m_xEffect", "RobinHoodXEffect") })
            {
                var effect = AddC(Part(feature.gameObject, type), type);
                Set(effect, "m_wildSymbol", Part(effect.gameObject, "WildSymbol", "UISprite"));
                foreach (var f in effect.GetType().GetFields())
                    if (f.FieldType.Name == "UISpriteAnimationPlus") f.SetValue(effect, Frames(Part(effect.gameObject, f.Name), atlas));
                Put(feature, field, effect);
            }
            var fire = (Component)fires.GetValue(c);
            fire.transform.localPosition = feature.transform.localPosition;
            Set(fire, "m_index", c);
            Frames(fire.gameObject, atlas);
        }
        Put(fever, "m_Features", features);
        Put(fever, "m_Fires", fires);
    }

    // G30 ThreePigs: the fever's own spin button (a tap spins) and unlock button, the swipe area that also spins, the
    // music and the share panel.
    public static void G30(Scene scene)
    {
        SharePanel(scene);
        var fever = Root(scene, "ThreePigsMgFeverMainControl");
        var go = fever.gameObject;
        foreach (var f in new[] { "m_ObjSpinButton", "m_ObjUnlockedWildButton" }) Put(fever, f, Part(go, f, "BoxCollider"));
        Put(fever, "m_SliceInput", AddC(Part(go, "SliceInput", "BoxCollider"), "SliceInputHandler"));
        Put(fever, "m_AudioManager", Audio(scene));
    }

    // G31 IntoTheMine: the fever's transit (the lamp it crossfades, the top bars it fades between, the reels drawn on
    // the origin and fever backgrounds, a lock frame and a shine over each cell, wheel * 5 + row) and a diamond over
    // each cell that shows its amount.
    public static void G31(Scene scene)
    {
        var fever = Root(scene, "G31_FeverGameHost");
        var transit = Root(scene, "G31_FeverTransitCtrl");
        var host = Get(transit, "m_MainGameHostVer2");
        int kinds = (int)Get(Get(Root(scene, "GameSceneDataLoader"), "sceneInitalData"), "TotalOfSymbolKind");
        var lamp = AddC(Part(transit.gameObject, "LampNormal", "Animation"), "G31_LampAnim");
        Set(lamp, "m_MainGameHostVer2", host);
        Put(transit, "m_LampNormalObj", lamp.gameObject);
        var topBar = AddC(Part(transit.gameObject, "TopBar"), "G31_FeverTopBarTween");
        foreach (var f in new[] { "m_FeverTopBarObj", "m_MainGameTopBarObj" }) Set(topBar, f, Part(topBar.gameObject, f, "UISprite", "TweenAlpha"));
        foreach (var f in new[] { "m_JPWinLightObj", "m_AddJPTotalLightObj" }) Set(topBar, f, Part(topBar.gameObject, f));
        Put(transit, "m_FeverTopBarTween", topBar);
        foreach (var f in new[] { "m_OriginFrameSpriteChangeObj", "m_FeverFrameSpriteChangeObj" })
        {
            var wheels = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                var wheel = AddC(Part(transit.gameObject, f + i), "WheelNew");
                wheel.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
                var symbols = System.Array.CreateInstance(SceneTable.FindType("Symbol"), 5);
                for (int j = 0; j < 5; j++) symbols.SetValue(SlotScenes.MakeSymbol(wheel.gameObject, "Symbol" + j, 500 - 250 * j, kinds), j);
                Set(wheel, "Symbols", symbols);
                Set(wheel, "DownStopPosition", -500f);
                wheels[i] = wheel.gameObject;
            }
            Put(transit, f, wheels);
        }
        var frameRoot = Part(transit.gameObject, "FeverFrameRoot");
        Put(transit, "m_FeverFrameRootObj", frameRoot);
        var atlas = Atlas("G31LockFrame", 3);
        var frames = new GameObject[25];
        var shines = new GameObject[25];
        var diamonds = new GameObject[25];
        for (int c = 0; c < 25; c++)
        {
            frames[c] = Frames(Part(frameRoot, "LockFrame" + c), atlas).gameObject;
            shines[c] = Part(frameRoot, "LockShiny" + c, "UISprite");
            diamonds[c] = Part(fever.gameObject, "Diamond" + c, "G31_DiamondSymbolCtrl");
        }
        Put(transit, "m_FeverLockFrameObj", frames);
        Put(transit, "m_FeverLockShinyObj", shines);
        var group = AddC(Part(fever.gameObject, "DiamondSymbols"), "G31_DiamondSymbolGroup");
        Set(group, "m_DiamondSymAry", diamonds);
        Put(fever, "m_DiamondSymbolGroup", group);
    }

    // G32 MonsterBuster: its fever symbol and wild, the fire running down each reel (with its sound), a lock frame on
    // each cell of rows 1..4 (reel * 4 + row - 1) and a fever symbol over each cell (reel * 6 + row).
    public static void G32(Scene scene)
    {
        var fever = Root(scene, "G32_FeverGame");
        var go = fever.gameObject;
        Set(fever, "_FeverSymbolID", 10);
        Set(fever, "_WIldSymbilID", 1);
        Set(fever, "_FireFreq", 0.2f);
        Set(fever, "_LockFreq", 0.2f);
        var fires = (System.Collections.IList)Get(fever, "_FireAnime");
        for (int i = 0; i < 5; i++) fires.Add(AddC(Part(go, "Fire" + i, "AudioSource"), "G32_FireEffect"));
        var frames = new List<GameObject>();
        for (int i = 0; i < 20; i++) frames.Add(Part(go, "LockFrame" + i, "UISprite", "G32_FireFrame"));
        Put(fever, "_LockFrames", frames);
        var symbols = new List<GameObject>();
        for (int i = 0; i < 30; i++) symbols.Add(Part(go, "FeverSymbol" + i, "UISprite", "UITimeLine", "G32_FeverSymbol"));
        foreach (var symbol in symbols) symbol.SetActive(false);
        Put(fever, "_FeverSymbolAry", symbols);
    }

    // G33 FortunePanda: its fever symbol (the bonus), the Ver2 reels' animation covers, the fever background it fades
    // in, the music, and one panda control (with its window pandas) shared by the fever and the panda that adds a wild.
    public static void G33(Scene scene)
    {
        var fever = Root(scene, "FortunePandaFeverCore");
        var go = fever.gameObject;
        Set(fever, "iFeverID", 3);
        var manager = Root(scene, "WheelManager");
        Put(manager, "SymbolAnimCovers", Covers(scene, manager.gameObject, 6, 600, 200));
        var bg = AddC(Part(go, "FortunePandaBG"), "FortunePandaBGCtrl");
        Set(bg, "m_FeverBGObj", Part(bg.gameObject, "FeverBG", "UISprite", "TweenAlpha"));
        Put(fever, "m_FortunePandaBGCtrl", bg);
        Put(fever, "m_FeverAudioManager", Audio(scene, "FeverAudio"));
        var panda = AddC(Part(go, "PandaCtrl"), "FortunePandaPandaCtrl");
        Set(panda, "m_MainGameHostVer2", Get(fever, "m_MainGameHostVer2"));
        var window = AddC(Part(panda.gameObject, "PandaWindow"), "FortunePandaPandaWindow");
        Set(window, "m_PandaLeftObj", Part(window.gameObject, "PandaLeft", "UISprite", "UISpriteAnimationPlus"));
        Set(window, "m_PandaRightObj", Part(window.gameObject, "PandaRight", "UISprite", "UISpriteAnimationPlus"));
        Set(panda, "m_FortunePandaPandaWindow", window);
        Set(panda, "m_FortunePandaPaPaObj", new GameObject[0]);
        Put(fever, "m_FortunePandaPandaCtrl", panda);
        var plusWild = Get(fever, "m_FortunePandaPlusWildCtrl");
        Put(plusWild, "m_FortunePandaPandaCtrl", panda);
        var plusWildGo = ((Component)plusWild).gameObject;
        Put(plusWild, "m_BackGroundObj", Part(plusWildGo, "m_BackGroundObj", "UISprite", "TweenAlpha"));
        Put(plusWild, "m_CoverSpriteObj", Part(plusWildGo, "m_CoverSpriteObj", "TweenPosition"));
    }

    // G38 Volcano: its fever symbol (the bonus), the Ver2 reels' animation covers, the fever background it fades in,
    // the music, a sticky wild over each cell of rows 1..4 (reel * 4 + row - 1), its start button and the share panel.
    public static void G38(Scene scene)
    {
        SharePanel(scene);
        var fever = Root(scene, "G38_Volcano_FeverGame");
        var go = fever.gameObject;
        Set(fever, "iFeverID", 3);
        var manager = Root(scene, "WheelManager");
        Put(manager, "SymbolAnimCovers", Covers(scene, manager.gameObject, 6, 600, 200));
        Put(fever, "m_FeverBGObj", Part(go, "m_FeverBGObj", "UISprite", "TweenAlpha"));
        Put(fever, "m_FeverAudioManager", Audio(scene, "FeverAudio"));
        var wilds = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            wilds[i] = Part(go, "StickyWild" + i, "UISprite", "UISpriteAnimationPlus", "G38_Volcano_FeverGame_FeatureSymbol");
            wilds[i].transform.localPosition = new Vector3(-400 + 200 * (i / 4), 400 - 200 * (i % 4), 0);
            wilds[i].SetActive(false);
        }
        Put(fever, "m_StickyWild", wilds);
        var start = Button(go, "StartButton", go, "OnStartSpGameBtnClick");
        start.SetActive(false);
        Put(fever, "m_StartSpGameBtn", start);
    }

    // G35 ThreeKingdoms: a fever symbol, a tip and a frame over each cell (column * 3 + row), the fever reel it drops
    // in, the overall win board and the music.
    public static void G35(Scene scene)
    {
        Bgm("FeverGameBgm", "feverBingo", "feverMarkup", "FeverResultBgm");
        var fever = Root(scene, "G35_FeverGame");
        var go = fever.gameObject;
        var symbols = (System.Collections.IList)Get(fever, "_FeverSymbols");
        var tips = (System.Collections.IList)Get(fever, "_FeverTips");
        var frames = (System.Collections.IList)Get(fever, "_FeverFrames");
        for (int c = 0; c < 15; c++)
        {
            symbols.Add(AddC(Part(go, "FeverSymbol" + c, "UISprite", "UISpriteAnimationPlus"), "G35_FeverSymbol"));
            var tip = AddC(Part(go, "FeverTip" + c), "G35_MG_FeverTip");
            Set(tip, "_TipSprite", Part(tip.gameObject, "Tip", "UISprite", "UISpriteAnimationPlus").GetComponent("UISprite"));
            tips.Add(tip);
            frames.Add(Part(go, "FeverFrame" + c, "UISprite").GetComponent("UISprite"));
        }
        var reel = AddC(Part(go, "FeverReel", "TweenPosition", "TweenScale"), "G35_MG_FeverReel");
        Set(reel, "_Reel", Part(reel.gameObject, "Reel", "UISprite", "UISpriteAnimationPlus"));
        Set(reel, "_Effect", Part(reel.gameObject, "Effect", "UISprite", "UISpriteAnimationPlus"));
        Put(fever, "_FeverReelObj", reel);
        var overall = AddC(Part(go, "OverallNumber", "TweenScale"), "G35_MG_OverallNumber");
        Set(overall, "_Win", Part(overall.gameObject, "Win", "UISprite"));
        Set(overall, "_Number", Part(overall.gameObject, "Number", "UILabel"));
        Set(overall, "_DarkScreen", Part(overall.gameObject, "DarkScreen", "UISprite"));
        Put(fever, "_OverNumberObj", overall);
    }

    // G34 MaxBoxZombies: the fever symbols of reels 2, 3, 4, the spin-count bar, the fever's opening animation and dark
    // cover, the result page and its button, and its sounds (the win line sounds of the fever and of the main game
    // are entries 5 and 6).
    public static void G34(Scene scene)
    {
        var fever = Root(scene, "G34_FeverGame");
        var go = fever.gameObject;
        Set(fever, "FeverSymbolID", new[] { 4, 5, 6 });
        var bar = AddC(Part(go, "FeverBar", "TweenPosition"), "G34_FeverBar");
        Set(bar, "_content", Part(bar.gameObject, "Content", "UILabelPlus").GetComponent("UILabelPlus"));
        Put(fever, "_FeverGameBar", bar);
        Put(fever, "_FeverBeginAnim", Part(go, "_FeverBeginAnim", "UISprite", "UISpriteAnimationPlus", "TweenAlpha"));
        Put(fever, "_DarkScreenAnim", Part(go, "_DarkScreenAnim", "UISprite", "TweenAlpha"));
        var page = AddC(Part(go, "ResultPage"), "ResultMsg");
        Set(page, "m_WinLabel", Part(page.gameObject, "Win", "UILabel").GetComponent("UILabel"));
        Button(page.gameObject, "OK", go, "ClickMsgButton");
        Put(fever, "_ResultPage", page);
        Put(fever, "_BgmManager", Bgm("FEVER_BeginSE", "FEVER_SpinSE", "FEVER_ResultSE", "3", "4", "WinLineFree", "WinLineNormal"));
    }

    // G27 Gladiator: the reels' animation covers, the music, the sword over each reel with its animation, the start
    // button shown when the fever wins again, and the share panel that shows its total.
    public static void G27(Scene scene)
    {
        SharePanel(scene);
        SymbolCovers(scene);
        var fever = Root(scene, "GladitorFeverMain");
        var go = fever.gameObject;
        Put(fever, "m_AudioManager", Audio(scene));
        foreach (GameObject sword in (GameObject[])Get(Get(fever, "m_SwordControl"), "m_ObjSwordMain")) AddC(sword, "Animation");
        var start = Button(go, "StartButton", go, "OnStartSpGameBtnClick");
        start.SetActive(false);
        Put(fever, "m_StartSpGameBtn", start);
    }

    // G28 Easter: its fever symbol, the rainbow cover that locks each reel, and the share panel that shows its total.
    public static void G28(Scene scene)
    {
        SharePanel(scene);
        var fever = Root(scene, "Easter_FeverGame");
        Set(fever, "FeverSymbolID", 4);
        var covers = (System.Collections.IList)Get(fever, "_FeverCoverAry");
        for (int i = 0; i < 5; i++) covers.Add(AddC(Part(fever.gameObject, "Cover" + i, "Animator", "SpriteRenderer"), "Easter_RainbowCover"));
    }

    // G24 Xmas: the icicle flashes across the rows, a gift at the left end of each row, the music, the share panel
    // that shows its total, and the reels' animation covers.
    public static void G24(Scene scene)
    {
        SharePanel(scene);
        SymbolCovers(scene);
        var fever = Root(scene, "XmasFeverGame");
        Put(fever, "m_thwartIcicleList", Many(fever.gameObject, "XmasIcicleThwart", 3));
        Put(fever, "m_iceBreakerList", Many(fever.gameObject, "XmasIceBreaker", 3));
        Put(fever, "m_AudioManager", Audio(scene));
        ((Component)Get(fever, "m_defaultWizard")).gameObject.SetActive(false);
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
        Put(fever, "FeverStartObj", start);
        Put(fever, "FeverStartClickObj", Button(start, "StartButton", go, "OnMsgStartClick"));
        foreach (var f in new[] { "FeverEndObj", "FeverDarkObj" }) Put(fever, f, Part(go, f));
        Put(fever, "m_FeverSymbolArray", Cells(go, "FeverSymbol", "UISprite"));
        Put(fever, "m_FeverAudioManager", Audio(scene));
    }

    // G21 AladdinGod: the fever's sounds; the boxes over the three fever symbols (reel * 3 + 3 - row, each with its
    // faces) and the nine cards to pick (their back, symbol, dark tint and turning animation) on the selecting board; the
    // picked card's flight to the free spins (a card per place); the free spins' card, dark screen and spin-count bar
    // (the free spins' own cards over the cells are the feature row's: their card pictures); the share panel the total is shown on.
    public static void G21(Scene scene)
    {
        SharePanel(scene);
        var fever = Root(scene, "AladdinFeverCore");
        var go = fever.gameObject;
        var audio = Audio(scene, "FeverAudioManager");
        Put(fever, "m_FeverAudioManager", audio);

        var selecting = Part(go, "FeverUIWhileSelecting");
        var three = Part(selecting, "ScatterThreeChooseOne");
        var boxes = AddC(Part(three, "ScatterBoxManager"), "AladdinScatterBoxManager");
        Set(boxes, "m_FeverAudioManager", audio);
        var boxList = (List<GameObject>)Get(boxes, "m_ScatterObjectList");
        for (int i = 0; i < 15; i++)
        {
            var box = FillRefs(AddC(Part(three, "ScatterBox" + i, "BoxCollider"), "AladdinScatterBox"));
            AddC((GameObject)Get(box, "m_PressDarkObj"), "TweenColorAll");
            boxList.Add(box.gameObject);
        }
        Put(fever, "m_ScatterThreeChooseOneObj", three);
        Put(fever, "m_AladdinScatterBoxManager", boxes);

        var nine = Part(selecting, "ScatterNineChooseOne", "TweenAlpha");
        var cards = AddC(Part(nine, "ScatterCardManager"), "AladdinScatterCardManager");
        Set(cards, "m_StageTwoParentObj", nine);
        Set(cards, "m_FeverAudioManager", audio);
        var cardList = (List<GameObject>)Get(cards, "m_ScatterCardObjList");
        for (int i = 0; i < 9; i++)
        {
            var card = AddC(Part(nine, "ScatterCard" + i, "BoxCollider", "TweenColorAll", "Animation"), "AladdinScatterCard");
            card.transform.localPosition = new Vector3(-300 + 300 * (i % 3), 200 - 200 * (i / 3), 0);
            Set(card, "m_CardBackObj", Part(card.gameObject, "CardBack", "UISprite"));
            Set(card, "m_SpCardSymbol", CardSymbol(card.gameObject));
            Set(card, "m_PressDarkColor", new Color32(90, 90, 90, 255));
            cardList.Add(card.gameObject);
        }
        Put(fever, "m_ScatterNineChooseOneObj", nine);
        Put(fever, "m_AladdinScatterCardManager", cards);

        var free = (Component)Get(fever, "m_AladdinFreeSpinManager");
        var playing = (GameObject)Get(free, "m_ScatterPlayingObj");
        var flight = Part(go, "ScatterNineChooseOneTweenEffect");
        var tween = AddC(Part(go, "CardTweenCtrl"), "AladdinCardTweenCtrl");
        Set(tween, "m_StageTwoTweenEffectObj", flight);
        Set(tween, "m_FeverUIWhileSelectingObj", selecting);
        Set(tween, "m_FeverUIWhilePlayingObj", playing);
        var flights = (List<GameObject>)Get(tween, "m_ScatterCardTweenObjList");
        for (int i = 0; i < 9; i++)
        {
            var card = AddC(Part(flight, "TweenCard" + i, "TweenPosition", "TweenScale"), "AladdinCardTweenEffect");
            Set(card, "m_SpCardSymbol", CardSymbol(card.gameObject));
            flights.Add(card.gameObject);
        }
        Put(fever, "m_ScatterNineChooseOneTweenEffectObj", flight);
        Put(fever, "m_AladdinCardTweenCtrl", tween);

        Put(fever, "m_ScatterPlayingObj", playing);
        Set(free, "m_SpCardSymbol", CardSymbol(playing));
        foreach (var list in new[] { "m_FreeSpinSpecialSymbolList", "m_FreeSpinOriginSymbolList" })
            foreach (Component card in (System.Collections.IList)Get(free, list))
                foreach (var face in new[] { "m_SpCardLightSymbol", "m_SpCardNormalSymbol" }) CardSprites((Component)Get(card, face));
        var bar = AddC(Part(playing, "FeverBar"), "AladdinFeverBar");
        Set(bar, "_content", AddC(Part(bar.gameObject, "Content"), "UILabelPlus"));
        Put(fever, "m_AladdinFeverBar", bar);
    }

    /// <summary>A G21 card's symbol: the sprites of the card symbols (10..19), picked by code - 10.</summary>
    static Component CardSymbol(GameObject card)
    {
        return CardSprites(AddC(Part(card, "CardSymbol", "UISprite"), "NGUISpriteChange"));
    }

    static Component CardSprites(Component symbol)
    {
        for (int i = 0; i < 10; i++) ((List<string>)Get(symbol, "m_sprites")).Add("Card_" + (10 + i));
        return symbol;
    }
}

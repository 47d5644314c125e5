// The main-game scenes' feature and free-game parts: what each title's scene file holds for its in-reel feature, its
// free game and G47's own rounds, with the inspector values their classes read (lists with their entries, the
// components that the code fetches from them). A title's row in Scenes.cs adds them to its setup (Setup += FeatureScenes.Gnn).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class FeatureScenes
{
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

    /// <summary>
    /// G11 boats: online the server's map gives the boats and the spins each stays (the feature turns them to wilds and keeps
    /// them shown between spins); a boat per cell shown (reel * 3 + row), whose opening ends on its loop and number.
    /// </summary>
    public static void G11(Scene s)
    {
        var feature = Root(s, "G11_FeatureRemote");
        Set(feature, "m_bNeedChangeResult", true);
        Set(feature, "m_bIsNeedCheckResult", true);
        var atlas = Atlas(feature.gameObject, Frames("G12_MG_Symbol_012_", 8), Frames("G11_MG_Boat_Loop_", 8), Frames("G11_MG_Number_", 3));
        var symbols = new List<Component>();
        for (int i = 0; i < 15; i++)
        {
            var symbol = Part(feature.gameObject, "FeatureSymbol" + i, "G11_FeatureSymbol", "UISprite");
            Set(symbol.GetComponent("UISprite"), "atlas", atlas);
            Set(symbol, "m_AnimationPlus", AddC(symbol.gameObject, "UISpriteAnimationPlus"));
            Set(Get(symbol, "m_AnimationPlus"), "style", Enum.Parse(SceneTable.FindType("UITweener+Style"), "Once"));
            Set(symbol, "m_NumberSP", Part(symbol.gameObject, "Number", "UISprite"));
            Set(Get(symbol, "m_NumberSP"), "atlas", atlas);
            Set(symbol, "m_PrefixNumberName", "G11_MG_Number_");
            Set(symbol, "m_PrefixBoatLoopName", "G11_MG_Boat_Loop_");
            symbols.Add(symbol);
        }
        Set(feature, "m_FeatureSymolAry", Items(feature, "m_FeatureSymolAry", symbols));
    }

    /// <summary>
    /// G20 wedding: the reels' places, a bride-and-groom animation per row shown (rows 1..3; entry 0 is the scene's
    /// spare), the WILD letters the big wild looks up by name; the free game's midday and dusk scenery and the line-win
    /// sounds it swaps.
    /// </summary>
    public static void G20(Scene s)
    {
        var feature = Root(s, "Wedding_FeatureRemote");
        var data = Get(feature, "m_featureData");
        for (int i = 0; i < 5; i++) ((List<Vector3>)Get(data, "SYMBOL_WHEEL_POS")).Add(new Vector3(-400 + 200 * i, 0, 0));
        for (int n = 0; n < 4; n++)   // by the cells between the pair
        {
            ((List<Vector3>)Get(data, "BIGWILD_PORTRAIT_POS")).Add(new Vector3(0, 60, 0));
            ((List<Vector3>)Get(data, "BIGWILD_WORD_POS")).Add(new Vector3(0, -80, 0));
            ((List<Vector3>)Get(data, "BIGWILD_WORD_SCALE")).Add(Vector3.one);
            ((List<Vector3>)Get(data, "FLASH_SCALE")).Add(new Vector3(n + 2, 1, 1));
        }
        Set(data, "SYMBOL_DEF_SCALE", new Vector3(200, 250, 1));
        var combis = (System.Collections.IList)Get(feature, "_FeatureCombiAry");
        for (int i = 0; i < 4; i++)
        {
            var combi = Part(feature.gameObject, "Combi" + i, "Wedding_CombiAnim", "UIPanel");
            Set(combi, "_FeatureRemote", feature);
            Set(combi, "_WomanWild", WeddingWild(combi, "Woman"));
            Set(combi, "_ManWild", WeddingWild(combi, "Man"));
            var big = Part(combi.gameObject, "BigWild", "Wedding_BigWild", "TweenAlpha");
            Set(big, "_Background", Part(big.gameObject, "Background", "NGUISpriteChange", "UISprite").gameObject);
            Set(big, "_Portarit", Part(big.gameObject, "Portrait", "UISpriteAnimationPlus", "UISprite").gameObject);
            var word = Part(big.gameObject, "WildWord", "Animation");
            Set(word, "clip", new AnimationClip { name = "WildWord", length = 1f });
            Set(big, "_WildWord", word.gameObject);
            if (i == 0) foreach (var letter in new[] { "W", "I", "L", "D" }) Part(word.gameObject, letter, "UISprite");
            Set(combi, "_BigWild", big);
            Set(combi, "_Flash", Part(combi.gameObject, "Flash", "TweenAlpha").gameObject);
            Set(combi, "_LoveEffect", Child(combi.gameObject, "LoveEffect"));
            combis.Add(combi);
        }

        var free = Root(s, "Wedding_FreeGame");
        foreach (var list in new[] { "_Backgrounds", "_Frames" })
            foreach (var time in new[] { "Midday", "Dusk" })
                ((List<GameObject>)Get(free, list)).Add(Part(free.gameObject, time + list, "TweenAlpha", "UISprite").gameObject);
        Sounds(Get(free, "_BgmMgr"), "WinLine_Normal", "WinLine_Free", "WILD_FeatureMove");
        Set(free, "WinLineNormalID", 0);
        Set(free, "WinLineFreeID", 1);
    }

    /// <summary>A bride's or groom's wild of the pair animation: its board widens toward the other, its effect moves over.</summary>
    static Component WeddingWild(Component combi, string type)
    {
        var wild = Part(combi.gameObject, type + "Wild", "Wedding_FeatureWild", "TweenAlpha");
        Set(wild, "_Type", Enum.Parse(Member(wild.GetType(), "_Type") is FieldInfo f ? f.FieldType : null, type));
        Set(wild, "_WeddingCombi", combi.gameObject);
        Set(wild, "_Board", Part(wild.gameObject, "Board", "TweenWidth", "UISprite").gameObject);
        Set(wild, "_Background", Part(wild.gameObject, "Background", "TweenAlpha").gameObject);
        Set(wild, "_Portrait", Child(wild.gameObject, "Portrait"));
        Set(wild, "_Effect", Part(wild.gameObject, "Effect", "TweenPosition").gameObject);
        return wild;
    }

    /// <summary>
    /// G33 panda: a wild drop per reel place (reel * 6 + place from the bottom), the dark cover, the pandas and the
    /// times each part of the show takes.
    /// </summary>
    public static void G33(Scene s)
    {
        var feature = Root(s, "FortunePandaFeatureRemote");
        var wilds = (System.Collections.IList)Get(feature, "m_FeatureWildPos");
        for (int i = 0; i < 30; i++)
        {
            var wild = Part(feature.gameObject, "FeatureWild" + i, "FortunePandaFeatureWild");
            Set(wild, "m_SpriteChange", Part(wild.gameObject, "Wild", "NGUISpriteChange", "UISprite"));
            wilds.Add(wild);
        }
        Set(feature, "m_BlackDock", Part(feature.gameObject, "BlackDock", "UISprite").gameObject);
        Set(feature, "m_BlackShowDuration", 0.5f);
        Set(feature, "m_BigPandaStartRunTime", 0.5f);
        Set(feature, "m_BigPandaRunToMiddle", 0.5f);
        Set(feature, "m_RunPandaShowDuration", 2f);
        Set(feature, "m_BigPandaFallDuration", 1.5f);   // the last of four wilds (0.5 s apart) lands 3.2 s after the first
        Set(feature, "m_SmallPandaShowFailDuration", 1.5f);
    }

    /// <summary>
    /// G21 lamp and free spins: the scene's sound object, a lamp per middle-reel row and a smoke per cell shown (reel * 3 +
    /// row), each playing lamp, smoke and changed symbol to their ends; the fever's free-spin cards over the 25 cells.
    /// </summary>
    public static void G21(Scene s)
    {
        AudioManager();
        var feature = Root(s, "AladdinFeatureCore");
        var atlas = Atlas(feature.gameObject, Frames("MG_Lamp_", 6), Frames("MG_Smoke_A", 4), Frames("MG_Smoke_B", 4));
        var lamps = (System.Collections.IList)Get(feature, "m_LampSymAniList");
        for (int i = 0; i < 3; i++) lamps.Add(LampSymbol(feature, "Lamp" + i, atlas));
        var smokes = (List<GameObject>)Get(feature, "FeatureSmokeList");
        for (int i = 0; i < 15; i++) smokes.Add(LampSymbol(feature, "Smoke" + i, atlas).gameObject);

        var free = (Component)Get(Root(s, "AladdinFeverCore"), "m_AladdinFreeSpinManager");
        foreach (var obj in new[] { "m_ScatterPlayingObj", "m_FreeSpinsBackgroundObj" }) Set(free, obj, Part(free.gameObject, obj, "TweenAlpha").gameObject);
        var cards = (System.Collections.IList)Get(free, "m_FreeSpinSpecialSymbolList");
        var origins = (System.Collections.IList)Get(free, "m_FreeSpinOriginSymbolList");
        for (int i = 0; i < 25; i++)
        {
            cards.Add(Card(free, "Card" + i, "AladdinFreeSpinSymbolChange"));
            origins.Add(Card(free, "OriginCard" + i, "AladdinFreeSpinMainWheelOriginSymbol"));
        }
    }

    /// <summary>A lamp (or smoke) of the G21 feature: its animations end on the atlas's frames and call back by name.</summary>
    static Component LampSymbol(Component feature, string name, Component atlas)
    {
        var lamp = Part(feature.gameObject, name, "AladdinFeatureLampSymbol");
        Set(lamp, "m_AladdinFeatureCore", feature);
        Set(lamp, "m_SymbolLampAnim", Anim(lamp.gameObject, "Lamp", "MG_Lamp_", atlas, "TweenAlpha"));
        var smoke = Anim(lamp.gameObject, "Smoke", "MG_Smoke_B", atlas);
        Set(lamp, "m_SymbolSmokeAnim", smoke);
        var firstHalf = smoke.gameObject.AddComponent(smoke.GetType());
        Set(firstHalf, "style", Get(smoke, "style"));
        Set(lamp, "m_SymbolSmokeFirstHalfAnim", firstHalf);
        Set(lamp, "m_SymbolWildAnim", Anim(lamp.gameObject, "Wild", "MG_Wild_", atlas));
        Set(lamp, "m_SpChangeSymbolOnly", Part(lamp.gameObject, "Symbol", "NGUISpriteChange", "UISprite"));
        Set(lamp, "m_SpChangeSymbolWithFrame", Part(lamp.gameObject, "FramedSymbol", "NGUISpriteChange", "UISprite"));
        Set(lamp, "m_Frame", Part(lamp.gameObject, "Frame", "UISprite"));
        return lamp;
    }

    /// <summary>A G21 free-spin card over a cell: its light and plain pictures.</summary>
    static Component Card(Component free, string name, string className)
    {
        var card = Part(free.gameObject, name, className);
        Set(card, "m_SpCardLightSymbol", Part(card.gameObject, "Light", "NGUISpriteChange", "UISprite"));
        Set(card, "m_SpCardNormalSymbol", Part(card.gameObject, "Normal", "NGUISpriteChange", "UISprite"));
        card.gameObject.SetActive(false);
        return card;
    }

    /// <summary>
    /// G31 mine cars: a car per middle-reel row with its fake reel, and a car symbol per cell shown (reel * 3 + row)
    /// with its change to wild and its final symbol.
    /// </summary>
    public static void G31(Scene s)
    {
        var feature = Root(s, "G31_FeatureGameHost");
        var cars = new List<Component>();
        for (int i = 0; i < 3; i++)
        {
            var car = Part(feature.gameObject, "Car" + i, "G31_FeatureCarCtrl");
            var fake = Part(car.gameObject, "FakeWheel", "G31_FeatureFakeWheelCtrl", "Animator");
            Set(fake, "m_Animatior", fake.GetComponent("Animator"));
            var fakeSymbols = new List<Component>();
            for (int j = 0; j < 3; j++) fakeSymbols.Add(Part(fake.gameObject, "Symbol" + j, "Symbol", "UISprite"));
            Set(fake, "m_Symbol", Items(fake, "m_Symbol", fakeSymbols));
            Set(car, "m_FakeWheelCtrl", fake);
            Set(car, "m_iMainWheelSymID", i);
            cars.Add(car);
        }
        Set(feature, "m_FeatureCarCtrl", Items(feature, "m_FeatureCarCtrl", cars));
        var symbols = new List<Component>();
        for (int i = 0; i < 15; i++)
        {
            var symbol = Part(feature.gameObject, "MineCarSymbol" + i, "G31_FeatureMineCarSym");
            Set(symbol, "m_WildChangeObjAry", new[] { Child(symbol.gameObject, "WildChange") });
            Set(symbol, "m_fWaitTimeAry", new[] { 0.2f });
            Set(symbol, "m_StaticSymShowAnimPlus", Part(symbol.gameObject, "StaticSymbol", "UISpriteAnimationPlus", "UISprite"));
            symbols.Add(symbol);
        }
        Set(feature, "m_FeatureMineCarSymAry", Items(feature, "m_FeatureMineCarSymAry", symbols));
        Set(feature, "m_fDelayStartFeature", 0.5f);
    }

    /// <summary>G34 knives: an animal per cell shown (reel * 3 + row) that a knife turns into a wild, and the knives' flight.</summary>
    public static void G34(Scene s)
    {
        var feature = Root(s, "G34_FeatureRemote");
        var symbols = new List<Component>();
        for (int i = 0; i < 15; i++)
        {
            var symbol = Part(feature.gameObject, "FeatureSymbol" + i, "G34_FeatureSymbol");
            Set(symbol, "_AnimalObj", Part(symbol.gameObject, "Animal", "UISpriteAnimationPlus", "UISprite").gameObject);
            Set(symbol, "_KnifeObj", Part(symbol.gameObject, "Knife", "UISpriteAnimationPlus", "UISprite", "TweenPosition", "AudioSource").gameObject);
            Set(symbol, "_BloodEffect", Part(symbol.gameObject, "Blood", "UISpriteAnimationPlus", "UISprite").gameObject);
            Set(symbol, "_WildObj", Part(symbol.gameObject, "Wild", "UISpriteAnimationPlus", "UISprite", "TweenAlpha").gameObject);
            Set(symbol, "_KnifeHitAudio", AddC(symbol.gameObject, "AudioSource"));
            for (int k = 20; k <= 24; k++)   // by the animal's code
            {
                ((List<AudioClip>)Get(symbol, "_YellSounds")).Add(new AudioClip { name = "Yell" + k });
                ((List<AudioClip>)Get(symbol, "_HitSounds")).Add(new AudioClip { name = "Hit" + k });
            }
            symbols.Add(symbol);
        }
        Set(feature, "m_FeatureSymbols", Items(feature, "m_FeatureSymbols", symbols));
        var knives = Part(feature.gameObject, "Knifes", "G34_Knifes", "TweenPosition", "AudioSource");
        Set(knives, "_KnifeAnim", Part(knives.gameObject, "KnifeAnim", "UISpriteAnimationPlus", "UISprite").gameObject);
        Set(feature, "m_Knifes", knives);
        // The fever's symbols on reels 2, 3 and 4 (its check of the result runs after every round, the feature's too).
        Set(Root(s, "G34_FeverGame"), "FeverSymbolID", new[] { 4, 5, 6 });
    }

    /// <summary>
    /// G47: the four jackpot pools (grand to mini) with the masks the bet level lays over them, the bars that show
    /// which symbols the bet's level turns golden, and the egg board of the egg pick (twelve eggs that crack to a
    /// jackpot).
    /// </summary>
    public static void G47(Scene s)
    {
        var bet = Root(s, "G47_SpecialBetLineCtrl");
        var sound = AudioManager();
        var display = (Component)Get(bet, "m_JackpotDisplayCtrl");
        var pools = List(display, "m_JackpotPoolList");
        foreach (var name in new[] { "Grand", "Major", "Minor", "Mini" })
        {
            var pool = Part(display.gameObject, name, "G47_JackpotDisplay");
            Set(pool, "m_HighestLabel", Part(pool.gameObject, "Amount", "UILabel", "NumberCount"));
            Set(pool, "m_Mask", Part(pool.gameObject, "Mask", "TweenAlpha", "UISprite").gameObject);
            ((GameObject)Get(pool, "m_Mask")).SetActive(false);
            Set(pool, "m_Particle", Child(pool.gameObject, "Particle"));
            Set(pool, "m_AudioManager", sound);
            pools.Add(pool);
        }
        var bars = (Component)Get(bet, "m_SymbolChangeBarCtrl");
        foreach (var size in new[] { "Big", "Small" })
        {
            var bar = Get(bars, "m_" + size + "Bar");
            Set(bar, "m_Root", Child(bars.gameObject, size + "Bar"));
            Set(bar, "m_Sprite", Part((GameObject)Get(bar, "m_Root"), "Symbols", "UISprite"));
            Set(bar, "m_LevelSpriteNames", new[] { "MG_Bar_Level5", "MG_Bar_Level4", "MG_Bar_Level3", "MG_Bar_Level2", "MG_Bar_Level1" });
            ((GameObject)Get(bar, "m_Root")).SetActive(false);
        }

        var eggs = Root(s, "G47_FeverGame");
        UnityEngine.Object.DestroyImmediate(((Component)Get(eggs, "m_JackpotDisplayCtrl")).gameObject);   // one display: the pools'
        Set(eggs, "m_JackpotDisplayCtrl", display);
        var board = (Component)Get(eggs, "m_SelectItemList");
        Set(board, "m_AudioManager", sound);
        var list = List(board, "m_SelectItemList");
        for (int i = 0; i < 12; i++)
        {
            var egg = Part(board.gameObject, "Egg" + i, "G47_EggCtrl", "UnityEngine.BoxCollider");
            Set(egg, "m_EggSprite", AddC(egg.gameObject, "UISprite"));
            Set(egg, "m_EggAnim", AddC(egg.gameObject, "UISpriteAnimationPlus"));
            Set(egg, "m_AwardSprite", Part(egg.gameObject, "Award", "UISprite"));
            Set(egg, "m_AwardSpriteNames", new[] { "BG_Award_Grand", "BG_Award_Major", "BG_Award_Minor", "BG_Award_Mini" });
            Set(egg, "m_Mask", Child(egg.gameObject, "Mask"));
            Set(egg, "m_PreWinParticle", Child(egg.gameObject, "PreWin"));
            list.Add(egg.gameObject);
        }
        UnityEngine.Object.DestroyImmediate((GameObject)Get(eggs, "m_EggBoard"));
        Set(eggs, "m_EggBoard", board.gameObject);
    }

    /// <summary>
    /// G42 wild reels: the free game's background and, over the reels, a wild wheel per reel (three pictures each) with
    /// the multiplier wheel beside them (its number, the numbers it turns through and its frame).
    /// </summary>
    public static void G42(Scene s)
    {
        var free = Root(s, "G42_FreeGame");
        var ctrl = Part(free.gameObject, "WildWheels", "G42_FSWildSymbolWheelCtrl");
        var wheels = new List<Component>();
        for (int i = 0; i < 5; i++)
        {
            var wheel = Part(ctrl.gameObject, "WildWheel" + i, "G42_FSWildSymbolWheel");
            var pictures = new List<Component>();
            for (int j = 0; j < 3; j++) pictures.Add(Part(wheel.gameObject, "Symbol" + j, "UISprite"));
            Set(wheel, "m_Symbol", Items(wheel, "m_Symbol", pictures));
            wheels.Add(wheel);
        }
        Set(ctrl, "m_WildSymbolWheel", Items(ctrl, "m_WildSymbolWheel", wheels));
        var numbers = Part(Part(ctrl.gameObject, "NumWheel", "G42_NumWheelParticleCtrl").gameObject, "Numbers", "G42_FSNumWheelCtrl");
        var frame = Part(numbers.gameObject, "Frame", "G42_FrameEF");
        Set(frame, "m_ShineEffect", Child(frame.gameObject, "Shine"));
        Set(frame, "m_NumResult", Items(frame, "m_NumResult", new List<Component> { Part(frame.gameObject, "Num", "UILabelPlus") }));
        Set(numbers, "m_NumLabel", Part(numbers.gameObject, "Num", "UILabel"));
        Set(numbers, "m_FrameEF", frame);
        Set(numbers, "m_iNumArr", new[] { 1, 2, 3, 5 });
        Set(free, "m_NumWheelCtrl", numbers);
        Set(free, "m_WildWheelCtrl", ctrl);
        Set(free, "m_WildWheelRoot", ctrl.gameObject);
        Set(free, "m_AudioManager", AudioManager(4));   // the wheels' stop sound is the fourth
    }

    /// <summary>G28 Easter: the line-win sounds the free game swaps (WinLineNormalID, WinLineFreeID).</summary>
    public static void G28(Scene s)
    {
        var free = Root(s, "Easter_FreeGame");
        Sounds(Get(free, "_BgmMgr"), "WinLine_Normal", "WinLine_Free");
        Set(free, "WinLineNormalID", 0);
        Set(free, "WinLineFreeID", 1);
    }

    // ------------------------------------------------------------------ parts

    /// <summary>The scene's sound object, which AudioManager.Instance looks up by its name, with its sound clips.</summary>
    static Component AudioManager(int sounds = 0)
    {
        var go = new GameObject("AudioManager");
        go.SetActive(false);
        var audio = AddC(go, "AudioManager");
        for (int i = 0; i < sounds; i++) ((List<AudioClip>)Get(audio, "SoundList")).Add(new AudioClip { name = "Sound" + i });
        go.SetActive(true);
        return audio;
    }

    /// <summary>A child holding the class (and the other components named), returned by the class.</summary>
    static Component Part(GameObject parent, string name, string className, params string[] with)
    {
        return AddC(SceneParts.Part(parent, name, with), className);
    }

    /// <summary>A sprite animation played once over the atlas's frames of its prefix (and the other components named).</summary>
    static Component Anim(GameObject parent, string name, string prefix, Component atlas, params string[] with)
    {
        var anim = Part(parent, name, "UISpriteAnimationPlus", with);
        Set(anim.GetComponent("UISprite") ?? AddC(anim.gameObject, "UISprite"), "atlas", atlas);
        Set(anim, "namePrefix", prefix);
        Set(anim, "style", Enum.Parse(SceneTable.FindType("UITweener+Style"), "Once"));
        return anim;
    }

    /// <summary>The sprite names of an animation's frames (prefix00, prefix01...).</summary>
    static string[] Frames(string prefix, int count)
    {
        var names = new string[count];
        for (int i = 0; i < count; i++) names[i] = prefix + i.ToString("00");
        return names;
    }

    /// <summary>An atlas holding the named sprites (the art is not in the project: names only).</summary>
    static Component Atlas(GameObject owner, params string[][] sprites)
    {
        var atlas = Part(owner, "Atlas", "UIAtlas");
        var list = (System.Collections.IList)Get(atlas, "spriteList");
        var entry = SceneTable.FindType("UISpriteData");
        foreach (var names in sprites)
            foreach (var name in names)
            {
                var sprite = Activator.CreateInstance(entry);
                Set(sprite, "name", name);
                list.Add(sprite);
            }
        return atlas;
    }

    /// <summary>The music and sound entries of a BgmManager, each with its source and volume tween, by id.</summary>
    static void Sounds(object bgm, params string[] ids)
    {
        var field = (FieldInfo)Member(bgm.GetType(), "m_bgmAudioParamArray");
        var entries = Array.CreateInstance(field.FieldType.GetElementType(), ids.Length);
        for (int i = 0; i < ids.Length; i++)
        {
            var entry = Activator.CreateInstance(entries.GetType().GetElementType());
            var source = Part(((Component)bgm).gameObject, ids[i], "AudioSource", "TweenVolume");
            Set(entry, "m_id", ids[i]);
            Set(entry, "m_audioSource", source);
            Set(entry, "m_tweenVolume", source.GetComponent("TweenVolume"));
            Set(entry, "m_volumeDefault", 1f);
            entries.SetValue(entry, i);
        }
        field.SetValue(bgm, entries);
    }

    /// <summary>The list a field holds, made when the field holds none yet (a part built here, which no placeholder filled).</summary>
    static System.Collections.IList List(object owner, string field)
    {
        if (Get(owner, field) == null) Set(owner, field, Activator.CreateInstance(((FieldInfo)Member(owner.GetType(), field)).FieldType));
        return (System.Collections.IList)Get(owner, field);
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

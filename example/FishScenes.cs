// The fish game's scenes and prefabs as its scene files and bundles hold them (component classes by name, so the rows may
// name classes whose files are not in the build): the entry scene FishHunter_Init (GameLogic_Lobby with the loading
// page under it, so both outlive the scene change), the table scene FishHunter (the seats' layout, the sea, the input
// field, the seat panels, the cannons and bullets, the weapon window, awards, the environment, messages, the exit and the main
// camera), the scene Transition it leaves through, and the prefabs the table loads from the fish game's bundles: one per fish kind
// (Fish2D with its body, radar and steering, a round collider and a model with its sprite layers and masks), one per
// room's stage (its scenery handler), the game's sounds (AudioStocker) and one per bullet of the gun table (BulletNormal
// on a body with a round collider), the awards a catch shows and the weapon window's gun views. Art is left blank.
using System;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using static SceneParts;

public static class FishScenes
{
    /// <summary>The bullets of the gun table (src/Resources/FishTables/GunTemplate).</summary>
    static readonly string[] s_Bullets = { "Bullet_00", "Bullet_01", "Bullet_02", "Bullet_03" };

    /// <summary>The boards a special catch or skill declares (the prefabs "SpecialDeclare_" + name).</summary>
    static readonly string[] s_DeclaredBoards = { "Drill", "Electric", "Vortex", "Flash", "Bomb", "BlazingDragon" };

    /// <summary>The fish game's enter panel (FishHunterOpenUI opens it in the table-game lobby).</summary>
    public const string EnterPanel = "FishHunter/EnterGameUI";

    public static void AddPrefabs(SceneTable prefabs)
    {
        // The enter panel: the jackpot pool, the jackpot winners' list and the rooms' bet buttons (one a room, made from its box).
        prefabs.Add(EnterPanel, "FishHunterEnterGameCtrl").Build = EnterGameUI;
        prefabs.Add("FishHunter/BetBtnBox", "BetBtnBoxCtrl", "UnityEngine.BoxCollider");
        prefabs.Add("FishHunter/JPWinnerBox", "JPWinnerBoxCtrl");
        var kinds = SceneTable.FindType("UnitySteer2D.Behaviors.Fish2D+enumFishType");
        if (kinds != null)
            foreach (var name in Enum.GetNames(kinds))
            {
                if (!name.StartsWith("enumType_")) continue;
                var fish = name.Substring("enumType_".Length);
                foreach (var asset in new[] { fish, fish + "Twister" })
                    prefabs.Add(asset, "UnitySteer2D.Behaviors.Fish2D", "UnitySteer2D.Behaviors.FishRigidBody2D", "UnitySteer2D.Behaviors.FishRadar2D",
                        "UnitySteer2D.Behaviors.SteerForOceanKing2D").Build = Model;
            }
        // The stage of each room (EnviromentManager's levels) with its scenery handler.
        foreach (var stage in new[] { "Standard", "Elite", "Master", "Epic" })
            prefabs.Add(stage + "StageBackGround", "OceanTreasure." + stage + "EnviromentHandler").Build = Backgrounds;
        prefabs.Add("InGameAudio", "OceanTreasure.AudioStocker");
        // The skills (SkillSystem.AddSkill loads "Skill_" + the skill's name from the games bundle).
        foreach (var skill in new[] { "Lock", "Summon", "Freeze", "Laser", "Drill", "Electric", "Bomb", "Flash", "Wind" })
            prefabs.Add("Skill_" + skill, "OceanTreasure.Skill" + skill).Build = Skill;
        // The boards a special catch or skill declares (PlayerDeclaredBoard: its animated board with the foreground, and the money).
        foreach (var board in s_DeclaredBoards)
            prefabs.Add("SpecialDeclare_" + board, "UnityEngine.RectTransform", "OceanTreasure.PlayerDeclaredBoard").Build = DeclaredBoard;
        // A fish a skill kills burns (FishBurnEffect).
        prefabs.Add("FireExplosionEffect", "OceanTreasure.FishBurnEffect");
        // The skills' own guns (gun table 54001 the drill, 55001 the electric gun); the electric gun's bullet takes the fish its
        // round field covers.
        // Each one's fire point is at its barrel's tip, ahead of where the cannon turns about (its shot flies that way).
        Action<GameObject> firePoint = gun =>
        {
            var tip = Part(gun, "BulletFirePos");
            tip.transform.localPosition = new Vector3(0f, 100f, 0f);
            SceneParts.Set(gun.GetComponent(SceneTable.FindType("OceanTreasure.GunManager")), "m_BulletFirePos", tip);
        };
        prefabs.Add("Gun_Drill", "OceanTreasure.GunManager", "UnityEngine.Animator", "AnimationEvents").Build = firePoint;
        // The drill bullet's explosion (BoomEffect, hidden until it goes off) plays a clip whose end (AnimationEvents.OnEnd) hands
        // the bullet back to its pool (BulletDrill.Finished).
        prefabs.Add("Bullet_Drill", "OceanTreasure.BulletDrill", "UnityEngine.Rigidbody2D").Build = bullet =>
        {
            Body(40f)(bullet);
            var drill = bullet.GetComponent(SceneTable.FindType("OceanTreasure.BulletDrill"));
            SceneParts.Set(drill, "BoomEffect", Explosion(bullet, "BoomEffect", drill, ("AnimationEnd", "Finished")).GetComponent<Animator>());
        };
        prefabs.Add("Gun_Electric", "OceanTreasure.GunManager", "UnityEngine.Animator", "AnimationEvents", "OceanTreasure.BulletElectricContainer").Build = gun =>
        {
            firePoint(gun);
            var bullet = Part(gun, "Bullet", "OceanTreasure.BulletElectric");
            Body(300f)(bullet);
            SceneParts.Set(gun.GetComponent(SceneTable.FindType("OceanTreasure.BulletElectricContainer")), "m_BulletElectric", bullet.GetComponent(SceneTable.FindType("OceanTreasure.BulletElectric")));
            // its shot (IsFire) plays the fire clip, whose end (AnimationEvents.OnEnd) ends the skill (SkillElectric.ShootEnd)
            SceneParts.PlaysOn(gun.GetComponent<Animator>(), "IsFire", "Fire", "OnEnd");
        };
        // The jackpot panel's winner rows, and the board of one's own jackpot win (JackpotWinner: the award counted up, its
        // Get button, and its animator, whose finish (IsFinished) plays the clip that pays the win out).
        prefabs.Add("JackpotListBox", "UnityEngine.RectTransform", "OceanTreasure.JackpotListBox");
        prefabs.Add("JACKPOT", "OceanTreasure.JackpotWinner", "UnityEngine.Animator").Build = board =>
        {
            var winner = board.GetComponent(SceneTable.FindType("OceanTreasure.JackpotWinner"));
            var get = Part(board, "Get", "UnityEngine.UI.Image", "UnityEngine.UI.Button", "OceanTreasure.ButtonTool");
            Part(get, "Text", "UnityEngine.UI.Text");
            var button = get.GetComponent<UnityEngine.UI.Button>();
            button.targetGraphic = get.GetComponent<UnityEngine.UI.Image>();
            UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick,
                (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), winner, "OnGetClick"));
            SceneParts.Set(winner, "m_GetButtonTool", get.GetComponent(SceneTable.FindType("OceanTreasure.ButtonTool")));
            SceneParts.PlaysOn(board.GetComponent<Animator>(), "IsFinished", "Finished", "OnDragonBoardFinished");
        };
        // A row of the daily rank's list.
        prefabs.Add("DailyRankRow", "UnityEngine.RectTransform", "OceanTreasure.DailyRankObj");
        // The awards a catch shows (ShowAwardsUI spawns them): the money at the fish, the win counted up where the fish was
        // pulled back, the small board (its word and the two and three hits), the mega board counting the win, the hits board.
        prefabs.Add("AwardMoneyText", "UnityEngine.RectTransform", "UnityEngine.UI.Text", "UnityEngine.Animator", "OceanTreasure.AwardMoneyText");
        prefabs.Add("JumpMoney", "UnityEngine.RectTransform", "OceanTreasure.JumpMoney");
        // The "+amount" that rises where coins come in (a declared board's counted fish).
        prefabs.Add("AddMoneyText", "UnityEngine.RectTransform", "UnityEngine.UI.Text", "OceanTreasure.AddMoneyText");
        prefabs.Add("ShowAwardSmall", "UnityEngine.RectTransform", "OceanTreasure.ShowAwardSmall").Build = small =>
            SceneParts.Set(small.GetComponent(SceneTable.FindType("OceanTreasure.ShowAwardSmall")), "m_HitObjs", new[] { SceneParts.Child(small, "Hits2"), SceneParts.Child(small, "Hits3") });
        prefabs.Add("ShowAwardMega", "UnityEngine.RectTransform", "OceanTreasure.ScrollingNumber", "OceanTreasure.ShowAwardMega");
        prefabs.Add("ShowAwardHits", "UnityEngine.RectTransform", "OceanTreasure.ShowAwardHits");
        // A gun's view in the weapon window (WeaponSelect: its time left, lock, equip mark, and the frame whose tap moves the row
        // to it), and the guns' names.
        prefabs.Add("WeaponView", "UnityEngine.RectTransform", "OceanTreasure.WeaponSelect").Build = view =>
        {
            var select = view.GetComponent(SceneTable.FindType("OceanTreasure.WeaponSelect"));
            SceneParts.Set(select, "m_Time", Part(view, "m_Time", "UnityEngine.UI.Text"));
            SceneParts.Set(select, "m_Equip", Part(view, "m_Equip", "UnityEngine.UI.Image"));
            var frame = Part(view, "m_Frame", "UnityEngine.UI.Image", "UnityEngine.UI.Button");
            UnityEditor.Events.UnityEventTools.AddPersistentListener(frame.GetComponent<UnityEngine.UI.Button>().onClick,
                (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), select, "ClickMove"));
            SceneParts.Set(select, "m_Frame", frame);
        };
        prefabs.Add("GunName", "OceanTreasure.SpritesBundle");
        // The skills' effects that are measured by their sprite.
        prefabs.Add("IceFlowerEffect", "UnityEngine.SpriteRenderer").Build = go => go.GetComponent<SpriteRenderer>().sprite = Blank();
        // The flash's ball on each fish it strikes, and its lightning (ThunderLine) from the flash fish to that fish.
        prefabs.Add("Skill_FlashBall", "UnityEngine.SpriteRenderer").Build = go => go.GetComponent<SpriteRenderer>().sprite = Blank();
        prefabs.Add("Skill_FlashLine", "UnityEngine.SpriteRenderer").Build = go =>
        {
            go.GetComponent<SpriteRenderer>().sprite = Blank();
            AddComponent(go, "OceanTreasure.ThunderLine");
        };
        foreach (var bullet in s_Bullets)
            prefabs.Add(bullet, "OceanTreasure.BulletNormal", "UnityEngine.Rigidbody2D").Build = Body(12f);
    }

    public static void Add(SceneTable table)
    {
        table.Add("FishHunter_Init", "GameLogic_Lobby", "OceanTreasure.SceneLoading").Setup = s =>
        {
            try
            {
                // The loading page sits under the fish game's flow, which is kept across scene loads.
                Root(s, "SceneLoading").transform.SetParent(Root(s, "GameLogic_Lobby").transform, false);
            }
            catch (Exception e) { Debug.LogError("[FishScenes] FishHunter_Init: " + e.Message); }
        };

        // The scene the fish game passes through on its way out (SourceManager lets its caches go there and returns to the lobby).
        table.Add("Transition", new string[0]);

        table.Add("FishHunter",
            "OceanTreasure.MainGameHandler", "UnitySteer2D.Behaviors.FishMaintainer", "OceanTreasure.InputController",
            "OceanTreasure.PlayerUIManager", "OceanTreasure.WeaponManager", "OceanTreasure.BulletHandler",
            "OceanTreasure.ShowAwardsManager", "OceanTreasure.EnviromentManager", "OceanTreasure.LanguageManager",
            "OceanTreasure.SystemMsgManager", "OceanTreasure.DropItemManager", "OceanTreasure.BulletEffectHandler",
            "OceanTreasure.PopWindow_Global", "OceanTreasure.ShowAwardsUI", "OceanTreasure.ChangeWeaponWindowHandler", "UnityEngine.Camera",
            "OceanTreasure.EffectPreloadHandler").Setup = s =>
        {
            try { Build(s); }
            catch (Exception e) { Debug.LogError("[FishScenes] FishHunter: " + e.Message); }
        };
    }

    static void Build(Scene scene)
    {
        // The main camera under its rig (the game system turns the rig for the seats at the top).
        var camera = Root(scene, "Camera");
        camera.gameObject.tag = "MainCamera";
        var cam = (Camera)camera;
        cam.orthographic = true;
        cam.orthographicSize = 540f;    // the ocean is 1920 x 1080 about the world's origin
        cam.transform.position = new Vector3(0f, 0f, -100f);
        var rig = new GameObject("CameraRig");
        camera.transform.SetParent(rig.transform, false);

        // The effects loaded as the table starts (EffectPreloadHandler): the declared boards, which a skill fills as soon as it
        // asks for one (SkillWind gives its board the win at once), and the flash's ball and line, set on a struck fish at once.
        var preload = new System.Collections.Generic.List<string>(Array.ConvertAll(s_DeclaredBoards, b => "SpecialDeclare_" + b));
        preload.AddRange(new[] { "Skill_FlashBall", "Skill_FlashLine" });
        SceneParts.Set(Root(scene, "EffectPreloadHandler"), "m_PreloadEffect", preload);

        // The UI canvas's camera and root (dialogue bubbles, stage titles and summoned fish's cards go there).
        var canvasCamera = new GameObject("CanvasCamera");
        canvasCamera.tag = "CanvasCamera";
        canvasCamera.AddComponent<Camera>().orthographic = true;
        new GameObject("SceneCanvasRoot").tag = "SceneCavasRoot";

        // The country flags the seat panels show (LanguageManager's sprite bundle): a blank sprite per flag of the flag list.
        var language = Root(scene, "LanguageManager");
        var bundle = AddComponent(language.gameObject, "OceanTreasure.SpritesBundle");
        var flags = Resources.Load<TextAsset>("LocalFile/flag");
        if (bundle != null && flags != null)
        {
            var sprites = new System.Collections.Generic.List<Sprite>();
            foreach (var country in System.Text.Json.Nodes.JsonNode.Parse(flags.text).AsObject())
            {
                var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                sprite.name = (string)country.Value["filename"];
                sprites.Add(sprite);
            }
            bundle.GetType().GetField("m_Sprites", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(bundle, sprites.ToArray());
        }

        // The jackpot panel (JackpotManager finds its parts by name): the pool (on and off), the winners' list that its button
        // opens (the first row and the grid of the others), its messages and the board that tells another player's win.
        var jackpot = new GameObject("Jackpot", typeof(RectTransform));
        Part(jackpot, "Disable");
        Part(Part(jackpot, "Enable"), "Text", "UnityEngine.UI.Text");
        var open = Part(jackpot, "Open", "UnityEngine.RectTransform", "UnityEngine.UI.GridLayoutGroup");
        ListBox(Part(open, "First", "UnityEngine.RectTransform"));
        var messages = Part(jackpot, "Msg");
        foreach (var msg in new[] { "warning", "normal" })
            Part(Part(messages, msg), "Text", "UnityEngine.UI.Text");
        ListBox(Part(jackpot, "WinnerBoard", "UnityEngine.RectTransform"));
        var jackpotManager = AddComponent(jackpot, "OceanTreasure.JackpotManager");
        SceneParts.Set(jackpotManager, "m_JackpotBoxPrefabs", ((GameObject)Resources.Load("JackpotListBox", typeof(GameObject))).GetComponent(SceneTable.FindType("OceanTreasure.JackpotListBox")));
        SceneParts.Set(jackpotManager, "m_ClickUICollider", Part(jackpot, "ClickToHide"));
        Part(jackpot, "JackpotButton", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => jackpotManager.SendMessage("OnJackpotClick"));
        SceneParts.Set(Root(scene, "PlayerUIManager"), "m_JackPotPanel", jackpot);

        // The profile card that the rank and jackpot lists open.
        var card = Part(new GameObject("Cards"), "PlayerInfo", "UnityEngine.RectTransform", "OceanTreasure.PlayerProfileUI");
        Parts(card.GetComponent(SceneTable.FindType("OceanTreasure.PlayerProfileUI")));
        card.SetActive(false);
        SceneParts.Set(Root(scene, "PlayerUIManager"), "m_PlayerInfo", card.GetComponent(SceneTable.FindType("OceanTreasure.PlayerProfileUI")));

        // The daily rank (DailyRankManager, closed until its button opens it): the now and last tabs, the top three, one's own
        // place, the list of the others, the time left, the prize board of a settled day, and its close button.
        var rank = new GameObject("DailyRank", typeof(RectTransform));
        rank.SetActive(false);
        var rankManager = AddComponent(rank, "OceanTreasure.DailyRankManager");
        SceneParts.Set(rankManager, "m_showAwardsUI", Root(scene, "ShowAwardsUI"));
        Parts(rankManager);
        foreach (var tab in new[] { "m_NowButton", "m_NowImage", "m_LastButton", "m_LastImage" })
        {
            var part = SceneParts.Get(rankManager, tab);
            Part(part is Component c ? c.gameObject : (GameObject)part, "Image", "UnityEngine.UI.Image");
        }
        var rows = SceneTable.FindType("OceanTreasure.DailyRankObj");
        var top = Array.CreateInstance(rows, 3);
        for (int i = 0; i < 3; i++)
        {
            var row = Part(rank, "Top" + i, "UnityEngine.RectTransform", "OceanTreasure.DailyRankObj").GetComponent(rows);
            // a tap on a row's picture opens its player's profile card
            var photo = Part(row.gameObject, "m_PhotoImg", "UnityEngine.RectTransform", "UnityEngine.UI.Image");
            photo.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => row.SendMessage("OpenProfile"));
            SceneParts.Set(row, "m_PhotoImg", photo.GetComponent<UnityEngine.UI.Image>());
            Parts(row);
            top.SetValue(row, i);
        }
        SceneParts.Set(rankManager, "m_LeaderTopThree", top);
        Parts((Component)SceneParts.Get(rankManager, "m_MyRankObj"));
        var list = (Component)SceneParts.Get(rankManager, "m_ScrollViewContrl");
        list.gameObject.AddComponent<UnityEngine.UI.ScrollRect>();
        SceneParts.Set(list, "m_Obj", Resources.Load("DailyRankRow", typeof(GameObject)));
        SceneParts.Set(list, "m_ContentObj", Part(list.gameObject, "Content", "UnityEngine.RectTransform"));
        var prize = (Component)SceneParts.Get(rankManager, "m_DailyRankWinAward");
        Parts(prize);
        foreach (var field in new[] { "m_RankFlag", "m_RankPic", "m_RankName" })
        {
            var type = SceneParts.Member(prize.GetType(), field) is System.Reflection.FieldInfo f ? f.FieldType.GetElementType() : null;
            var slots = Array.CreateInstance(type, 3);
            for (int i = 0; i < 3; i++) slots.SetValue(Part(prize.gameObject, field + i, type.FullName).GetComponent(type), i);
            SceneParts.Set(prize, field, slots);
        }
        SceneParts.Set(prize, "TitleLang", new[] { Blank(), Blank() });
        Part(new GameObject("RankBar"), "RankButton", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => rankManager.SendMessage("Open"));
        Part(rank, "CloseButton", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => rankManager.SendMessage("Close"));

        // The skill bar: an icon a backpack skill, whose button uses it (SkillUIManager.OnClickItem).
        var bar = new GameObject("SkillBar");
        var skills = AddComponent(bar, "OceanTreasure.SkillUIManager");
        foreach (var skill in new[] { "Lock", "Summon", "Freeze", "Laser" })
        {
            var item = SceneParts.Child(bar, "Skill" + skill);
            var icon = AddComponent(item, "OceanTreasure.SkillIcon");
            SceneParts.Set(icon, "IconID", Enum.Parse(SceneTable.FindType("OceanTreasure.ESkillType"), skill));
            var diamond = new GameObject("Diamond", typeof(RectTransform));
            diamond.transform.SetParent(item.transform, false);
            SceneParts.Set(icon, "m_DimondObject", diamond);
            SceneParts.Set(icon, "m_DimondLabel", Part(diamond, "Price", "UnityEngine.UI.Text").GetComponent<UnityEngine.UI.Text>());
            SceneParts.Set(icon, "m_CountLabel", Part(item, "Count", "UnityEngine.UI.Text").GetComponent<UnityEngine.UI.Text>());
            SceneParts.Set(icon, "m_CDMask", Part(item, "CDMask", "UnityEngine.UI.Image").GetComponent<UnityEngine.UI.Image>());
            item.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => skills.SendMessage("OnClickItem", icon));
        }

        // The weapon window (closed until the player's cannon opens it): its arrows, OK and the row its gun views go in. Each seat's
        // cannon (WeaponUIManager) takes a tap.
        var weapons = Root(scene, "ChangeWeaponWindowHandler");
        foreach (var (button, call, arg) in new[] { ("m_LeftBtn", "OnLeftBtn", false), ("m_RightBtn", "OnRigthBtn", false), ("m_OKBtn", "OnPressWeapon", true) })
            ((GameObject)SceneParts.Get(weapons, button)).AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => weapons.SendMessage(call, arg));
        weapons.gameObject.SetActive(false);
        var cannons = Root(scene, "MainGameHandler").GetComponentsInChildren(SceneTable.FindType("OceanTreasure.WeaponUIManager"), true);
        // Each seat (its cannon, player and effects) sits at its side of the ocean's edge, a quarter in and its cannon's pivot a
        // little above the edge (a shot turned sideways crosses the sea, not along its wall): seats 0 and 1 at the bottom, 2 and 3
        // at the top as their flip through the centre (the table is turned half round for them).
        var seats = (Array)SceneParts.Get(Root(scene, "MainGameHandler"), "m_UserInfoHandlers");
        for (int i = 0; i < seats.Length; i++)
            ((Component)seats.GetValue(i)).transform.position = new Vector3(i % 2 == 0 ? -480f : 480f, -480f, 0f) * (i < 2 ? 1 : -1);
        foreach (var cannon in cannons)
            SceneParts.Child(cannon.gameObject, "CannonButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => cannon.SendMessage("OnClickCannon"));

        // Each seat panel's bet buttons, bet upgrade button (its seat's cannon upgrades), shoot button for a skill's weapon, and its
        // blockers over the bet, item and upgrade buttons (BlockingPanel), one for each side of the table.
        int seatIndex = 0;
        foreach (var seat in Root(scene, "PlayerUIManager").GetComponentsInChildren(SceneTable.FindType("OceanTreasure.PlayerUICtrl"), true))
        {
            var seatCannon = cannons[seatIndex++];
            SceneParts.Child(seat.gameObject, "BetUpgrade").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => seatCannon.SendMessage("OnClickBetUpgrade"));
            // the shoot button of a skill's own weapon (the drill, the electric gun)
            var shoot = SceneParts.Child(seat.gameObject, "SpecialWeaponShoot");
            var ctrl = seat;
            shoot.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ctrl.SendMessage("SpecialShoot"));
            shoot.SetActive(false);
            SceneParts.Set(seat, "m_BtnSpecialWeaponShoot", shoot);
            // a tap on the seat's picture opens its player's profile card
            seat.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ctrl.SendMessage("ShowPlayerInfo"));
            Parts((Component)SceneParts.Get(seat, "m_ProfileBoard"));
            // the bet's up and down buttons
            var add = SceneParts.Child(seat.gameObject, "AddBet");
            add.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ctrl.SendMessage("OnBtnClickAddBet"));
            var minus = SceneParts.Child(seat.gameObject, "MinusBet");
            minus.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ctrl.SendMessage("OnBtnClickMinusBet", false));
            SceneParts.Set(seat, "m_BetBtnAdd", add);
            SceneParts.Set(seat, "m_BetBtnMinus", minus);
            var blocking = SceneParts.Get(seat, "m_BlockingPanel");
            foreach (var field in new[] { "m_PopItem", "m_ChangeBet" })
                SceneParts.Set(blocking, field, new[] { SceneParts.Child(seat.gameObject, field + "Left"), SceneParts.Child(seat.gameObject, field + "Right") });
            var upgradeBlock = SceneParts.Child(seat.gameObject, "m_BetUpgrade");
            upgradeBlock.SetActive(false);
            SceneParts.Set(blocking, "m_BetUpgrade", upgradeBlock);
        }

        // The message window (PopWindow_Global.MSGPanel) on the canvas's pop-up layer, beside the backdrop it clones, with the
        // parts it finds by name; the fields and messages the editor's OnValidate gave it are saved with the scene.
        var pop = Root(scene, "PopWindow_Global");
        var layer = Part(pop.gameObject, "PopWindow", "UnityEngine.RectTransform");
        Part(layer, "BGImage", "UnityEngine.RectTransform");
        var window = Part(layer, "MSGPanel", "UnityEngine.RectTransform");
        Part(window, "Text", "UnityEngine.UI.Text");
        Part(Part(window, "ConfirmButton", "UnityEngine.UI.Button"), "Text", "UnityEngine.UI.Text");
        Part(window, "Image", "UnityEngine.UI.Image");
        Part(window, "CloseButton", "UnityEngine.UI.Button");
        var message = AddComponent(window, "OceanTreasure.Msg_behavior_advance");
        message.SendMessage("OnValidate");
        SceneParts.Set(message, "WindowActionCurve", new System.Collections.Generic.List<AnimationCurve> { AnimationCurve.EaseInOut(0f, 0f, 0.3f, 1f) });   // its opening
        SceneParts.Set(message, "MaxTime", 0.3f);
        window.SetActive(false);
        SceneParts.Set(pop, "MSGPanel", message);

        // The exit: the fish game leaves through its transition scene.
        Part(new GameObject("ToolBar"), "ExitButton", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            ((Component)SceneTable.FindType("OceanTreasure.SourceManager").GetProperty("Instance").GetValue(null)).SendMessage("ChangeScene", "Transition"));

        // FishMaintainer is found by its path (/Managers/FishMaintainer) until it starts.
        var maintainer = Root(scene, "FishMaintainer");
        var managers = new GameObject("Managers");
        maintainer.gameObject.name = "FishMaintainer";
        maintainer.transform.SetParent(managers.transform, false);
    }

    static void EnterGameUI(GameObject panel)
    {
        var ctrl = panel.GetComponent(SceneTable.FindType("FishHunterEnterGameCtrl"));
        SceneParts.Set(ctrl, "m_JackpotPoolCount", Part(panel, "JackpotPool", "UILabel"));
        var winners = Part(panel, "WinnerList", "UIScrollView", "UIProgressBar", "UIGrid");
        SceneParts.Set(ctrl, "m_WinnerListObj", winners);
        SceneParts.Set(ctrl, "m_ButtonListObj", Part(panel, "ButtonList", "UIGrid"));
        SceneParts.Set(ctrl, "m_WinnerBoxPrefab", Resources.Load("FishHunter/JPWinnerBox", typeof(GameObject)));
        SceneParts.Set(ctrl, "m_ButtonBoxPrefab", Resources.Load("FishHunter/BetBtnBox", typeof(GameObject)));
    }

    /// <summary>What a panel's scene file holds under it: a child of its own for each of its parts (objects, texts, images,
    /// buttons, sub-panels) not set yet.</summary>
    static void Parts(Component panel)
    {
        const System.Reflection.BindingFlags Fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        for (var t = panel.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            foreach (var field in t.GetFields(Fields | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (field.IsNotSerialized || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.GetValue(panel) as UnityEngine.Object != null) continue;
                if (field.FieldType == typeof(GameObject)) field.SetValue(panel, Part(panel.gameObject, field.Name, "UnityEngine.RectTransform"));
                else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType != typeof(MonoBehaviour))
                    field.SetValue(panel, Part(panel.gameObject, field.Name, "UnityEngine.RectTransform", field.FieldType.FullName).GetComponent(field.FieldType));
            }
    }

    /// <summary>A winner's row: name, award, picture, flag and VIP badge.</summary>
    static void ListBox(GameObject row)
    {
        var box = AddComponent(row, "OceanTreasure.JackpotListBox");
        foreach (var text in new[] { "m_NameText", "m_AwardText" })
            SceneParts.Set(box, text, Part(row, text, "UnityEngine.UI.Text").GetComponent<UnityEngine.UI.Text>());
        foreach (var image in new[] { "m_HeadImage", "m_Flag", "m_Vip" })
            SceneParts.Set(box, image, Part(row, image, "UnityEngine.UI.Image").GetComponent<UnityEngine.UI.Image>());
    }

    /// <summary>A declared board: its animator (with the animation events its clips send) whose IsEnd plays the closing clip
    /// that ends in the board's hide (AnimationEvents.OnEnd), and how long the board stays after its win's count, by the win's
    /// sound tier (odds up to 60, 150, 250 and above): the board's own 1.5 s, half a second more for each tier up; and where a
    /// counted fish's "+amount" rises from.</summary>
    static void DeclaredBoard(GameObject board)
    {
        var animated = Part(board, "Board", "UnityEngine.Animator");
        Host.Fill(AddComponent(animated, "AnimationEvents"));
        Part(animated, "Foreground");
        SceneParts.PlaysOn(animated.GetComponent<Animator>(), "IsEnd", "End", "OnEnd");
        var component = board.GetComponent(SceneTable.FindType("OceanTreasure.PlayerDeclaredBoard"));
        SceneParts.Set(component, "m_Animator", animated.GetComponent<Animator>());
        SceneParts.Set(component, "m_MoneyText", Part(animated, "Money", "UnityEngine.UI.Text").GetComponent<UnityEngine.UI.Text>());
        SceneParts.Set(component, "m_WaitCloseTimeList", new System.Collections.Generic.List<float> { 1.5f, 2f, 2.5f, 3f });
        SceneParts.Set(component, "m_AddMoneyPos", Part(board, "AddMoneyPos", "UnityEngine.RectTransform").transform);
    }

    /// <summary>A skill's beams and lines (ThunderLine) stretch a sprite of their own. Its explosion (the bomb's and the flash's
    /// m_Explosion, hidden until the skill sets it off) plays a clip whose start and end (AnimationEvents.OnStart, OnEnd) call
    /// the skill's OnExplosionStart (the bomb's kills) and OnExplosionEnd (the skill goes on), as its prefab keeps them.</summary>
    static void Skill(GameObject skill)
    {
        var component = skill.GetComponents<Component>()[1];
        foreach (var field in component.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            if (field.FieldType.Name != "ThunderLine") continue;
            var line = Part(skill, field.Name, "UnityEngine.SpriteRenderer");
            line.GetComponent<SpriteRenderer>().sprite = Blank();
            field.SetValue(component, AddComponent(line, "OceanTreasure.ThunderLine"));
        }
        // The summon's clip (on the skill's own object, whose script takes its events) brings its fish once the magic circle has
        // moved to its spot (half a second), then ends the skill.
        if (component.GetType().GetMethod("OnSummonFish") != null)
            SceneParts.PlaysWhenShown(skill.AddComponent<Animator>(), "Summon", "OnSummonFish", "OnAnimationEnd", 0.75f);
        if (component.GetType().GetField("m_Explosion", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) == null) return;
        SceneParts.Set(component, "m_Explosion", Explosion(skill, "m_Explosion", component, ("AnimationStart", "OnExplosionStart"), ("AnimationEnd", "OnExplosionEnd")));
    }

    /// <summary>An explosion under the parent, hidden until it goes off: shown, it plays a one-second clip whose start and end
    /// (AnimationEvents) call the target's methods named.</summary>
    static GameObject Explosion(GameObject parent, string name, Component target, params (string unityEvent, string call)[] calls)
    {
        var explosion = Part(parent, name, "UnityEngine.Animator");
        explosion.SetActive(false);
        var events = AddComponent(explosion, "AnimationEvents");
        Host.Fill(events);
        foreach (var (unityEvent, call) in calls)
            if (target.GetType().GetMethod(call) != null)
                UnityEditor.Events.UnityEventTools.AddPersistentListener((UnityEngine.Events.UnityEvent)events.GetType().GetField(unityEvent).GetValue(events),
                    (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), target, call));
        SceneParts.PlaysWhenShown(explosion.GetComponent<Animator>(), "Explosion", "OnStart", "OnEnd");
        return explosion;
    }

    static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

    /// <summary>A fish's round body (the collider the bullets and skills hit) and its model with the sprites' layers.</summary>
    static void Model(GameObject fish)
    {
        AddComponent(fish, "FishColliderHandler");
        Body(60f)(fish);
        var model = new GameObject("Model");
        model.transform.SetParent(fish.transform, false);
        AddComponent(model, "SpriteLayerHandler");
        AddComponent(model, "OceanTreasure.FishMaskStatusHandler");
    }

    /// <summary>A stage's backgrounds, one child each, named by the code the sea's changes use (2001-2004).</summary>
    static void Backgrounds(GameObject stage)
    {
        for (int code = 2001; code <= 2004; code++)
        {
            var bg = new GameObject(code.ToString());
            bg.transform.SetParent(stage.transform, false);
            bg.AddComponent<SpriteRenderer>();
        }
    }

    static Component AddComponent(GameObject go, string className)
    {
        var type = SceneTable.FindType(className);
        return type != null ? go.AddComponent(type) : null;
    }

    /// <summary>A prefab's round collider, radius r.</summary>
    static Action<GameObject> Body(float r)
    {
        return go =>
        {
            var c = go.AddComponent<CircleCollider2D>();
            c.radius = r;
            c.isTrigger = true;
        };
    }
}

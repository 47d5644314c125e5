// The scene table: what Unity's build settings and scene files would hold. Each scene that the code loads by name,
// with the game's own root components it holds (by class name; a class not in the build is reported when the scene loads).
// The first row is the boot scene. Loading a scene gives the components' unset inspector references blank placeholders.
using UnityEngine.Hosting;

public static class Scenes
{
    public static void Register(SceneTable table)
    {
        BootScenes.Add(table);
        BootScenes.AddPrefabs(Host.Prefabs);

        // The lobbies (normal and VIP): LobbyHost with its machine picker and menu; LobbyScenes builds what each holds.
        LobbyScenes.AddPrefabs(Host.Prefabs);
        LobbyScenes.Add(table, "Lobby");
        LobbyScenes.Add(table, "VIP_LOBBY");
        LobbyScenes.AddFeatureScenes(table);
        // The PK battle lobby's rooms, history and windows; BattleScenes builds them.
        BattleScenes.AddPrefabs(Host.Prefabs);
        BattleScenes.Add(table);
        // The lobbies' sound and settings button, and the settings panel; PlatformScenes builds them.
        PlatformScenes.AddPrefabs(Host.Prefabs);
        PlatformScenes.Add(table, "Lobby");
        PlatformScenes.Add(table, "VIP_LOBBY");
        // The lobbies' gem-party entrance, the ticket center, the ticket games and the table-game lobby; TicketScenes builds them.
        TicketScenes.AddPrefabs(Host.Prefabs);
        TicketScenes.AddLobby(table, "Lobby");
        TicketScenes.AddLobby(table, "VIP_LOBBY");
        TicketScenes.Add(table);
        // The lobbies' store, banners, jackpot panel and social windows; SocialScenes builds them.
        SocialScenes.AddPrefabs(Host.Prefabs);
        SocialScenes.Add(table, "Lobby");
        SocialScenes.Add(table, "VIP_LOBBY");

        // The fish game: its entry scene, its table scene and the prefabs of its bundles; FishScenes builds them.
        FishScenes.AddPrefabs(Host.Prefabs);
        FishScenes.Add(table);

        // The machines' main games (GameConfig's scene names): MainGameAgent, its host and reels, the control bar,
        // the machine's DataSet and the title's own main-game components; SlotScenes builds what each holds.
        SlotScenes.AddPrefabs(Host.Prefabs);
        SlotScenes.Add(table, "Game01_MagicBrush_MG", 0, SlotScenes.Stack.Default, "G01_DataSet");
        SlotScenes.Add(table, "Game02_TheOcean_MG", 1, SlotScenes.Stack.Default, "G02_DataSet");
        // G03's main game is not in the build: it comes as content that the patch server serves (ResourceManager downloads it).
        SlotScenes.Add(table, "Game03_Fastfoodrestaurant_MG", 2, SlotScenes.Stack.Default, "G03_DataSet").InBundle = true;
        SlotScenes.Add(table, "Game04_AnimalMafia_MG", 3, SlotScenes.Stack.Default, "G04_DataSet");
        SlotScenes.Add(table, "Game05_HAPPYHOURS_MG", 4, SlotScenes.Stack.Default, "G05_DataSet", "G05_FeatureRemote");
        SlotScenes.Add(table, "Game06_MonsterFamily_MG", 5, SlotScenes.Stack.Default, "G06_DataSet");
        SlotScenes.Add(table, "Game07_WildWildWest_MG", 6, SlotScenes.Stack.Default, null);
        SlotScenes.Add(table, "Game08_LostEgypt_MG", 7, SlotScenes.Stack.Default, "G08_DataSet", "G08_FeatureRemote");
        SlotScenes.Add(table, "Game09_Pirate_MG", 8, SlotScenes.Stack.Default, "G09_DataSet", "G09_FeatureRemote").Setup += FeatureScenes.G09;
        SlotScenes.Add(table, "Game10_ALICE_MG", 9, SlotScenes.Stack.Default, "G10_DataSet", "G10_FeverGameNew").Setup += FeverScenes.G10;
        SlotScenes.Add(table, "Game11_TheTravelsofMarcoPolo_MG", 10, SlotScenes.Stack.Default, "G11_DataSet", "G11_FeatureRemote").Setup += FeatureScenes.G11;
        SlotScenes.Add(table, "Game12_GodOfWild_MG", 11, SlotScenes.Stack.Default, "G12_DataSet", "GodOfWild_FeverGame").Setup += FeverScenes.G12;
        SlotScenes.Add(table, "Game13_DragonTreasure_MG", 12, SlotScenes.Stack.Default, "G13_DataSet");
        SlotScenes.Add(table, "Game14_AfricanWildlife_MG", 13, SlotScenes.Stack.Default, "G14_DataSet");
        SlotScenes.Add(table, "Game15_SpinFighter_MG", 14, SlotScenes.Stack.Default, "G15_DataSet");
        SlotScenes.Add(table, "Game16_HomeRunBaseball_MG", 15, SlotScenes.Stack.Default, "G16_DataSet");
        SlotScenes.Add(table, "Game17_SalonBoss_MG", 16, SlotScenes.Stack.Default, "G17_DataSet");
        SlotScenes.Add(table, "Game18_WeAreHeroines_MG", 17, SlotScenes.Stack.Default, "G18_DataSet", "Heroines_MG_FeverGame").Setup += FeverScenes.G18;
        SlotScenes.Add(table, "Game19_CandyShop_MG", 18, SlotScenes.Stack.Default, "G19_DataSet", "CandyShopFeverGame").Setup += FeverScenes.G19;
        SlotScenes.Add(table, "Game_WildWedding_MG", 19, SlotScenes.Stack.Default, "Wedding_DataSet", "Wedding_FeatureRemote", "Wedding_FreeGame").Setup += FeatureScenes.G20;
        SlotScenes.Add(table, "Game21_AladdinGod_MG", 20, SlotScenes.Stack.Default, "G21_DataSet", "AladdinFeatureCore", "AladdinFeverCore").Setup += s => { FeatureScenes.G21(s); FeverScenes.G21(s); };
        SlotScenes.Add(table, "Game22_RobinHood_MG", 21, SlotScenes.Stack.Default, "Robin_DataSet", "RobinHoodFeverGame").Setup += FeverScenes.G22;
        SlotScenes.Add(table, "Game23_LrishLuck_MG", 22, SlotScenes.Stack.Default, "G23_DataSet", "RainbowLuckFeatureRemote").Setup += FeatureScenes.G23;
        SlotScenes.Add(table, "Game_Xmas_MG", 23, SlotScenes.Stack.Default, "Xmas_DataSet", "XmasFeverGame").Setup += FeverScenes.G24;
        SlotScenes.Add(table, "Game_HalloWin_MG", 24, SlotScenes.Stack.Default, "Halloween_DataSet");
        SlotScenes.Add(table, "Game26_ChineseNewYear_MG", 25, SlotScenes.Stack.Default, "G26_DataSet", "NewYearFeverCore").Setup += FeverScenes.G26;
        SlotScenes.Add(table, "Game27_Gladiator_MG", 26, SlotScenes.Stack.Default, "Gladitor_DataSet", "GladitorFeverMain").Setup += FeverScenes.G27;
        SlotScenes.Add(table, "Game_Easter_MG", 27, SlotScenes.Stack.Default, "G28_DataSet", "Easter_FeverGame", "Easter_FreeGame").Setup += s => { FeatureScenes.G28(s); FeverScenes.G28(s); };
        SlotScenes.Add(table, "Game_FIFA_MG", 28, SlotScenes.Stack.Default, "G29_DataSet");
        SlotScenes.Add(table, "Game30_ThreePigs_MG", 29, SlotScenes.Stack.Default, "G30_DataSet", "ThreePigsMgFeverMainControl").Setup += FeverScenes.G30;
        SlotScenes.Add(table, "Game31_IntoTheMine_MG", 30, SlotScenes.Stack.Ver2, "G31_DataSet", "G31_FeatureGameHost", "StartGameOptionalSetUp", "G31_FeverTransitCtrl", "G31_FeverGameHost").Setup += s => { FeatureScenes.G31(s); FeverScenes.G31(s); };
        SlotScenes.Add(table, "Game32_MonsterBuster_MG", 31, SlotScenes.Stack.Ver2, "G32_DataSet", "G32_FeverGame").Setup += FeverScenes.G32;
        SlotScenes.Add(table, "Game33_FortunePanda_MG", 32, SlotScenes.Stack.Ver2, "G33_DataSet", "FortunePandaFeatureRemote", "FortunePandaFeverCore").Setup += s => { FeatureScenes.G33(s); FeverScenes.G33(s); };
        SlotScenes.Add(table, "Game34_MaxBoxZombies_MG", 33, SlotScenes.Stack.Default, "G34_DataSet", "G34_FeatureRemote", "G34_FeverGame").Setup += s => { FeatureScenes.G34(s); FeverScenes.G34(s); };
        SlotScenes.Add(table, "Game35_ThreeKingdoms_MG", 34, SlotScenes.Stack.Grid, "G35_DataSet", "G35_FeverGame").Setup += FeverScenes.G35;
        SlotScenes.Add(table, "Game36_Mermaid_MG", 35, SlotScenes.Stack.Default, "G36_DataSet", "G36_BubbleEffecter").Setup += SlotScenes.AddBubbles;
        SlotScenes.Add(table, "Game37_ZombieNewYear_MG", 36, SlotScenes.Stack.Grid, "G37_DataSet");
        SlotScenes.Add(table, "Game38_Volcano_MG", 37, SlotScenes.Stack.Ver2, "G38_DataSet", "G38_Volcano_FeverGame").Setup += FeverScenes.G38;
        SlotScenes.Add(table, "Game39_DolphinNight_MG", 38, SlotScenes.Stack.Default, null);
        SlotScenes.Add(table, "Game40_GoldenTiger_MG", 39, SlotScenes.Stack.Default, null);
        SlotScenes.Add(table, "Game42_SexyEvil_MG", 41, SlotScenes.Stack.Ver2, "G42_DataSet", "G42_FreeGame").Setup += FeatureScenes.G42;
        SlotScenes.Add(table, "Game45_MoneyMage_MG", 44, SlotScenes.Stack.Default, null);
        SlotScenes.Add(table, "Game46_FaFaFa_MG", 45, SlotScenes.Stack.Default, null);
        SlotScenes.Add(table, "Game47_GoldenHen_MG", 46, SlotScenes.Stack.Ver2, "G47_DataSet", "G47_SpecialBetLineCtrl", "G47_FeverGame", "G47_InGameJpHandler").Setup += FeatureScenes.G47;
        SlotScenes.Add(table, "Game48_HelloDoggy_MG", 47, SlotScenes.Stack.Default, null);

        // The machines' bonus games (GameConfig's _BG scene names) with their cores; BonusScenes names the core's object.
        BonusScenes.Add(table, "Game01_MagicBrush_BG", "BonusGame", "Main").Setup += BonusCoreScenes.G01;
        BonusScenes.Add(table, "Game03_Fastfoodrestaurant_BG", "BonusGame", "FoodMain").Setup += BonusCoreScenes.G03;
        BonusScenes.Add(table, "Game02_TheOcean_BG", "BonusGame", "OceanMain", "AudioManager").Setup += BonusScenes.Ocean;
        BonusScenes.Add(table, "Game04_AnimalMafia_BG", "BonusGame", "BankMain", "AudioManager").Setup += BonusScenes.Bank;
        BonusScenes.Add(table, "Game05_HappyHours_BG", "BonusGame", "HaGameCore", "AudioManager").Setup += BonusScenes.MarcoPolo("HaGameCore");
        BonusScenes.Add(table, "Game06_MonsterFamily_BG", "BonusGame", "MoGameCore", "AudioManager").Setup += BonusScenes.Monster;
        BonusScenes.Add(table, "Game08_LostEgypt_BG", "BonusGame", "LostMain", "AudioManager").Setup += BonusScenes.Lost;
        BonusScenes.Add(table, "Game09_Pirate_BG", "BonusGame", "PirateMain").Setup += BonusCoreScenes.G09;
        BonusScenes.Add(table, "Game11_TheTravelsofMarcoPolo_BG", "BonusGame", "MarcoPolo_GameCore", "AudioManager").Setup += BonusScenes.MarcoPolo("MarcoPolo_GameCore");
        BonusScenes.Add(table, "Game13_DragonTreasure_BG", "BonusGame", "DragonMain", "DragonGameSet").Setup += BonusCoreScenes.G13;
        BonusScenes.Add(table, "Game15_SpinFighter_BG", "BonusGame", "AirFighter_BonusGameCore", "AirFighter_Dashboard").Setup += BonusCoreScenes.G15;
        BonusScenes.Add(table, "Game16_HomeRunBaseball_BG", "BonusGame", "BaseballBonusGame").Setup += BonusCoreScenes.G16;
        BonusScenes.Add(table, "Game18_WeAreHeroines_BG", "BonusGame", "Heroines_BG_GameManager").Setup += BonusCoreScenes.G18;
        BonusScenes.Add(table, "Game19_CandyShop_BG", "BonusGame", "CandyShopGameMain").Setup += BonusCoreScenes.G19;
        BonusScenes.Add(table, "Game21_AladdinGod_BG", "BonusGame", "AladdinBonusCore", "AladdinChestManager").Setup += BonusCoreScenes.G21;
        BonusScenes.Add(table, "Game_HalloWin_BG", "BonusGame", "HalloWin_BG_BonusGameCore", "BgmManager", "AudioManager").Setup += BonusScenes.HalloWin;
        BonusScenes.Add(table, "Game27_Gladiator_BG", "MainControl", "GladiatorBgMainControl", "AudioManager").Setup += BonusScenes.Gladiator;
        BonusScenes.Add(table, "Game30_ThreePigs_BG", "BonusGame", "ThreePigsBgMainControl", "AudioManager").Setup += BonusScenes.ThreePigs;
        BonusScenes.Add(table, "Game37_ZombieNewYear_BG", "BonusGame", "ZombieNewYearBgManager", "ZombieManager", "BonusWheelMain", "FreeSpinListManager").Setup += BonusCoreScenes.G37;

        // The tutorial's panels, and their places in the lobbies and main games above; TutorialScenes builds them.
        TutorialScenes.Add(table, Host.Prefabs);
        // The treasure game the top bar's chest opens; TreasureScenes builds it.
        TreasureScenes.AddPrefabs(Host.Prefabs);
    }
}

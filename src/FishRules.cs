/*
 * Static lookup rules that sort fish kinds and subtypes into categories: winnings, ocean king,
 * boss, special, feature, treasure, combine, flock, double and dragon. Each predicate is a switch
 * or comparison over Fish2D enums, so the methods share no state and can be called in any order.
 * Several sets overlap: every ocean king is also a winnings fish, the dragon turtle is both a
 * winnings fish and a boss, and most bosses are also double fish. OddsMax is the only member that
 * reads data outside this class, looking the kind up in Fish2D.FishKind.
 */
using UnitySteer2D.Behaviors;

public static class FishRules
{
	/// <summary>
	/// Event codes for fish arriving and leaving. Boss and king entries come in pairs where the
	/// leave code is the enter code plus one, e.g. HUMPBACK_WHALE_ENTER 0x1F5 and
	/// HUMPBACK_WHALE_LEAVE 0x1F6. The lower group uses only odd codes, and FISH_LEAVE is the only
	/// leave code in that group.
	/// </summary>
	public enum EFishEventType
	{
		FISH_WAVE_ENTER = 1,
		TWISTER_ENTER = 3,
		THUNDER_ENTER = 5,
		DRILL_CRAB_ENTER = 7,
		BOMB_CRAB_ENTER = 9,
		MULTIBOMB_CRAB_ENTER = 0xB,
		WHEEL_CRAB_ENTER = 0xD,
		WUKON_ENTER = 0xF,
		FISH_LEAVE = 0x11,
		HUMPBACK_WHALE_ENTER = 0x1F5,
		HUMPBACK_WHALE_LEAVE = 0x1F6,
		KING_LOBSTER_ENTER = 0x1F7,
		KING_LOBSTER_LEAVE = 0x1F8,
		JELLY_FISH_ENTER = 0x1F9,
		JELLY_FISH_LEAVE = 0x1FA,
		INK_FISH_ENTER = 0x1FB,
		INK_FISH_LEAVE = 0x1FC,
		DRAGON_TURTLE_ENTER = 0x1FD,
		DRAGON_TURTLE_LEAVE = 0x1FE,
		KING_SPIDERCRAB_ENTER = 0x3E9,
		KING_SPIDERCRAB_LEAVE = 0x3EA,
		KING_TACO_ENTER = 0x3EB,
		KING_TACO_LEAVE = 0x3EC,
		KING_LACOSTE_ENTER = 0x3ED,
		KING_LACOSTE_LEAVE = 0x3EE,
		KING_ANGLER_ENTER = 0x3EF,
		KING_ANGLER_LEAVE = 0x3F0
	}

	/// <summary>
	/// True for the ten king kinds that IsOceanKing accepts, plus the dragon turtle and the ten
	/// kinds Combine01 to Combine10. Any other kind, including enum values not listed here, falls
	/// to false.
	/// </summary>
	public static bool IsWinningsFish(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumFishKingTaco:
		case Fish2D.enumFishKind.enumFishKingAnglerFish:
		case Fish2D.enumFishKind.enumFishDragonTurtle:
		case Fish2D.enumFishKind.enumFishCombine01:
		case Fish2D.enumFishKind.enumFishCombine02:
		case Fish2D.enumFishKind.enumFishCombine03:
		case Fish2D.enumFishKind.enumFishCombine04:
		case Fish2D.enumFishKind.enumFishCombine05:
		case Fish2D.enumFishKind.enumFishCombine06:
		case Fish2D.enumFishKind.enumFishCombine07:
		case Fish2D.enumFishKind.enumFishCombine08:
		case Fish2D.enumFishKind.enumFishCombine09:
		case Fish2D.enumFishKind.enumFishCombine10:
		case Fish2D.enumFishKind.enumFishKingTaco01:
		case Fish2D.enumFishKind.enumFishKingTaco02:
		case Fish2D.enumFishKind.enumFishKingTaco03:
		case Fish2D.enumFishKind.enumFishKingTaco04:
		case Fish2D.enumFishKind.enumFishKingTaco05:
		case Fish2D.enumFishKind.enumFishKingTaco06:
		case Fish2D.enumFishKind.enumFishKingLacoste:
		case Fish2D.enumFishKind.enumFishKingSpiderCrab:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// A strict subset of IsWinningsFish: the same king kinds, without the dragon turtle and the
	/// combine fish.
	/// </summary>
	public static bool IsOceanKing(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumFishKingTaco:
		case Fish2D.enumFishKind.enumFishKingAnglerFish:
		case Fish2D.enumFishKind.enumFishKingTaco01:
		case Fish2D.enumFishKind.enumFishKingTaco02:
		case Fish2D.enumFishKind.enumFishKingTaco03:
		case Fish2D.enumFishKind.enumFishKingTaco04:
		case Fish2D.enumFishKind.enumFishKingTaco05:
		case Fish2D.enumFishKind.enumFishKingTaco06:
		case Fish2D.enumFishKind.enumFishKingLacoste:
		case Fish2D.enumFishKind.enumFishKingSpiderCrab:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Bosses are a separate set from the ocean kings. Of these seven kinds, only the dragon turtle
	/// is also a winnings fish, and five of them are also double fish.
	/// </summary>
	public static bool IsBossFish(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumFishLobsterKing:
		case Fish2D.enumFishKind.enumFishJellyFish:
		case Fish2D.enumFishKind.enumFishDragonTurtle:
		case Fish2D.enumFishKind.enumFishInkFish:
		case Fish2D.enumFishKind.enumFishHumpbackWhale:
		case Fish2D.enumFishKind.enumFishDragon:
		case Fish2D.enumFishKind.enumFishSturgeon:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Wider than the kind-only overload: the five listed kinds match, and any other fish also
	/// counts when its SubType is anything but SpecialFish_None. Fish is dereferenced without a
	/// check, so passing null throws NullReferenceException.
	/// </summary>
	public static bool IsSpecialFish(Fish2D Fish)
	{
		switch (Fish.kind)
		{
		case Fish2D.enumFishKind.enumFishBombCrab:
		case Fish2D.enumFishKind.enumFishLaserCrab:
		case Fish2D.enumFishKind.enumFishDrillCrab:
		case Fish2D.enumFishKind.enumFishTreasureTurtle:
		case Fish2D.enumFishKind.enumFishFlashShark:
			return true;
		default:
			return Fish.SubType != Fish2D.enumFishSubType.SpecialFish_None;
		}
	}

	/// <summary>
	/// Kind-only test that cannot see a subtype. A fish that is special only through its SubType
	/// returns false here but true from the Fish2D overload.
	/// </summary>
	public static bool IsSpecialFish(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumFishBombCrab:
		case Fish2D.enumFishKind.enumFishLaserCrab:
		case Fish2D.enumFishKind.enumFishDrillCrab:
		case Fish2D.enumFishKind.enumFishTreasureTurtle:
		case Fish2D.enumFishKind.enumFishFlashShark:
			return true;
		default:
			return false;
		}
	}

	public static bool IsFeatureFish(Fish2D.enumFishSubType SubType)
	{
		return SubType != Fish2D.enumFishSubType.SpecialFish_None;
	}

	/// <summary>
	/// Feature subtypes without treasure: None gives false, SpecialFish_Treature gives false, and
	/// every other subtype gives true.
	/// </summary>
	public static bool IsFeatureFishNotContainTreasure(Fish2D.enumFishSubType SubType)
	{
		if (SubType != Fish2D.enumFishSubType.SpecialFish_None)
		{
			return SubType != Fish2D.enumFishSubType.SpecialFish_Treature;
		}
		return false;
	}

	public static bool IsTreasureFish(Fish2D.enumFishSubType SubType)
	{
		return SubType == Fish2D.enumFishSubType.SpecialFish_Treature;
	}

	public static bool IsTreasureFish(int SubType)
	{
		return SubType == 6;
	}

	public static bool IsCombineFish(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumFishCombine01:
		case Fish2D.enumFishKind.enumFishCombine02:
		case Fish2D.enumFishKind.enumFishCombine03:
		case Fish2D.enumFishKind.enumFishCombine04:
		case Fish2D.enumFishKind.enumFishCombine05:
		case Fish2D.enumFishKind.enumFishCombine06:
		case Fish2D.enumFishKind.enumFishCombine07:
		case Fish2D.enumFishKind.enumFishCombine08:
		case Fish2D.enumFishKind.enumFishCombine09:
		case Fish2D.enumFishKind.enumFishCombine10:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Same combine test on the enumFishType axis, for callers that hold a type rather than a kind.
	/// </summary>
	public static bool IsCombineFish(Fish2D.enumFishType type)
	{
		switch (type)
		{
		case Fish2D.enumFishType.enumType_Combine01:
		case Fish2D.enumFishType.enumType_Combine02:
		case Fish2D.enumFishType.enumType_Combine03:
		case Fish2D.enumFishType.enumType_Combine04:
		case Fish2D.enumFishType.enumType_Combine05:
		case Fish2D.enumFishType.enumType_Combine06:
		case Fish2D.enumFishType.enumType_Combine07:
		case Fish2D.enumFishType.enumType_Combine08:
		case Fish2D.enumFishType.enumType_Combine09:
		case Fish2D.enumFishType.enumType_Combine10:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Only the gurnard and nemo kinds count as flock fish.
	/// </summary>
	public static bool IsFlockFish(Fish2D.enumFishKind Kind)
	{
		if (Kind == Fish2D.enumFishKind.enumFishGurnard)
		{
			return true;
		}
		if (Kind == Fish2D.enumFishKind.enumFishNemo)
		{
			return true;
		}
		return false;
	}

	public static bool IsDoubleFish(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumGiantNemo:
		case Fish2D.enumFishKind.enumGiantButterfly:
		case Fish2D.enumFishKind.enumGiantPufferFish:
		case Fish2D.enumFishKind.enumFishShark:
		case Fish2D.enumFishKind.enumFishKillerWhale:
		case Fish2D.enumFishKind.enumFishHumpbackWhale:
		case Fish2D.enumFishKind.enumFishMerMaid:
		case Fish2D.enumFishKind.enumGoldenGiantNemo:
		case Fish2D.enumFishKind.enumFishGoldenShark:
		case Fish2D.enumFishKind.enumFishLobsterKing:
		case Fish2D.enumFishKind.enumFishJellyFish:
		case Fish2D.enumFishKind.enumFishInkFish:
		case Fish2D.enumFishKind.enumFishGoldenKillerWhale:
		case Fish2D.enumFishKind.enumGoldenGiantPufferFish:
		case Fish2D.enumFishKind.enumFishSturgeon:
		case Fish2D.enumFishKind.enumGoldenGiantButterfly:
			return true;
		default:
			return false;
		}
	}

	public static bool IsDragonFish(Fish2D.enumFishKind Kind)
	{
		switch (Kind)
		{
		case Fish2D.enumFishKind.enumFishDragon:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Only the wind subtype has a key. Every other subtype, including None, yields string.Empty.
	/// </summary>
	public static string GetSubTypeKey(Fish2D.enumFishSubType SubType)
	{
		switch (SubType)
		{
		case Fish2D.enumFishSubType.SpecialFish_Wind:
			return "Twister";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Reads the maximum odds from the Fish2D.FishKind table, using the enum's integer value as the
	/// index. This means the table's entries must be in enum order.
	/// </summary>
	public static int OddsMax(Fish2D.enumFishKind Kind)
	{
		Fish2D._fishKind fish2D_fishKind = Fish2D.FishKind[(int)Kind];
		return fish2D_fishKind.MaxOdds;
	}
}

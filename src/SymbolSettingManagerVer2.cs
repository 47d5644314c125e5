/*
 * Variant of the symbol setting manager that walks WheelNew containers instead of Wheel ones. The
 * override does not call the base method, so the inherited WheelsToUpdate array is ignored here,
 * while CoversToUpdate is still processed after the wheels. Each container's child sprites get
 * this object's atlas, sprite name, depth and sprite list. Each child Symbol gets the source
 * symbol's type, its position and its animation settings.
 */
using UnityEngine;

[RequireComponent(typeof(NGUISpriteChange) )]
[RequireComponent(typeof(Symbol))]
[AddComponentMenu("Game/Helper/Symbol Setting ManagerVer2")]
public class SymbolSettingManagerVer2 : SymbolSettingManager {
	
	/// <summary>
	/// Walked first by UpdateSettingToSymbols; a null array skips the wheel step entirely.
	/// </summary>
	public WheelNew[] WheelNewToUpdate;
	
	
    public override void UpdateSettingToSymbols() {
		if (WheelNewToUpdate != null) {
			UISprite selfSprite = GetComponent<UISprite>();
			NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
			Symbol sourceSymbol = GetComponent<Symbol>();
			foreach (WheelNew wheel in WheelNewToUpdate) 
			{				
				// Children are found with GetComponentsInChildren, which includes the wheel itself
				// and skips inactive objects.
				NGUISpriteChange[] subSpriteChanges = wheel.GetComponentsInChildren<NGUISpriteChange>();
				for( int i = 0; i < subSpriteChanges.Length; ++i)
				{					
					UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
					sprite.atlas = selfSprite.atlas;
					sprite.spriteName = selfSprite.spriteName;
					sprite.depth = selfSprite.depth;
					// Each child gets its own new list built from this object's sprite names.
					subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
				}
                // Stored in the inherited symbols field, so after the loop it holds the children
                // of the last WheelNew processed.
                symbols = wheel.GetComponentsInChildren<Symbol>();
                // An existing Symbols array that is at least as long is kept; a null or shorter
                // one, such as 3 stored against 5 found, is replaced.
                if (wheel.Symbols == null || wheel.Symbols.Length < symbols.Length)
                {
                    wheel.Symbols = symbols;
                }
                for ( int i = 0; i < symbols.Length; ++i ) {
					symbols[i].ReSize();
					// The value passed with the type is the child's position in the found list,
					// starting at 0.
					symbols[i].Info = new Symbol.Infomation(sourceSymbol.Info.Type, i);
					symbols[i].WildAnimNamePrefix = sourceSymbol.WildAnimNamePrefix;
					symbols[i].WildFrameCount = sourceSymbol.WildFrameCount;
					symbols[i].ScatterAnimNamePrefix = sourceSymbol.ScatterAnimNamePrefix;
					symbols[i].ScatterFrameCount = sourceSymbol.ScatterFrameCount;
					symbols[i].BonusAnimNamePrefix = sourceSymbol.BonusAnimNamePrefix;
					symbols[i].BonusFrameCount = sourceSymbol.BonusFrameCount;
					symbols[i].PlayAnimTime = sourceSymbol.PlayAnimTime;
					symbols[i].AnimStyle = sourceSymbol.AnimStyle;
					symbols[i].m_SpecialAnimNamePrefix = sourceSymbol.m_SpecialAnimNamePrefix;
					symbols[i].m_SpecialFrameCount = sourceSymbol.m_SpecialFrameCount;
					symbols[i].m_SpecialSymbolID = sourceSymbol.m_SpecialSymbolID;
					symbols[i].m_SpAnimStyle = sourceSymbol.m_SpAnimStyle;
				}
			}
		}


		// Runs even when WheelNewToUpdate is null, since the two blocks are independent of each
		// other.
		if (CoversToUpdate != null) {
			UISprite selfSprite = GetComponent<UISprite>();
			NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
			Symbol sourceSymbol = GetComponent<Symbol>();
            // Cover handling matches the base class step for step and writes coverSymbols the same
            // way.
            foreach (SymbolAnimCover cover in CoversToUpdate) 
			{				
                NGUISpriteChange[] subSpriteChanges = cover.GetComponentsInChildren<NGUISpriteChange>();
				for( int i = 0; i < subSpriteChanges.Length; ++i)
				{					
					UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
					sprite.atlas = selfSprite.atlas;
					sprite.spriteName = selfSprite.spriteName;
					sprite.depth = selfSprite.depth;
					subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
				}
                coverSymbols = cover.GetComponentsInChildren<Symbol>();
                if (cover.Symbols == null || cover.Symbols.Length < coverSymbols.Length)
                {
                    cover.Symbols = coverSymbols;
                }
                for ( int i = 0; i < coverSymbols.Length; ++i ) {
					coverSymbols[i].ReSize();
					coverSymbols[i].Info = new Symbol.Infomation(sourceSymbol.Info.Type, i);
					coverSymbols[i].WildAnimNamePrefix = sourceSymbol.WildAnimNamePrefix;
					coverSymbols[i].WildFrameCount = sourceSymbol.WildFrameCount;
					coverSymbols[i].ScatterAnimNamePrefix = sourceSymbol.ScatterAnimNamePrefix;
					coverSymbols[i].ScatterFrameCount = sourceSymbol.ScatterFrameCount;
					coverSymbols[i].BonusAnimNamePrefix = sourceSymbol.BonusAnimNamePrefix;
					coverSymbols[i].BonusFrameCount = sourceSymbol.BonusFrameCount;
					coverSymbols[i].PlayAnimTime = sourceSymbol.PlayAnimTime;
					coverSymbols[i].AnimStyle = sourceSymbol.AnimStyle;
					coverSymbols[i].m_SpecialAnimNamePrefix = sourceSymbol.m_SpecialAnimNamePrefix;
					coverSymbols[i].m_SpecialFrameCount = sourceSymbol.m_SpecialFrameCount;
					coverSymbols[i].m_SpecialSymbolID = sourceSymbol.m_SpecialSymbolID;
					coverSymbols[i].m_SpAnimStyle = sourceSymbol.m_SpAnimStyle;
				}
			}
		}
	}
}

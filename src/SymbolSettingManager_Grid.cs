/*
 * Grid variant of the symbol setting manager that handles three kinds of container in one call, in
 * this order: plain Wheel objects, Wheel_Grid objects and SymbolAnimCover objects. For each
 * container the child sprites copy this object's atlas, sprite name, depth and sprite list. Every
 * child Symbol is then resized, passed its position and given the source symbol's type and
 * animation settings. Both wheel steps write the same symbols field, so after a call it holds the
 * children of the last grid wheel when any grid wheels are set, otherwise those of the last plain
 * wheel.
 */
using UnityEngine;

[RequireComponent(typeof(NGUISpriteChange) )]
[RequireComponent(typeof(Symbol))]
[AddComponentMenu("Game/Helper/Symbol Setting Manager")]
public class SymbolSettingManager_Grid : SymbolSettingManager {
	
    /// <summary>
    /// Processed after the plain WheelsToUpdate array inherited from the base class; leaving either
    /// array null skips only that step.
    /// </summary>
    public Wheel_Grid[] WheelsToUpdate_Grid;
	
	/// <summary>
	/// Replaces the base method without calling it, repeating its wheel and cover steps and adding
	/// the grid step between them.
	/// </summary>
	public override void UpdateSettingToSymbols(){
		if (WheelsToUpdate != null) {
			UISprite selfSprite = GetComponent<UISprite>();
			NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
			Symbol sourceSymbol = GetComponent<Symbol>();
			foreach (Wheel wheel in WheelsToUpdate) 
			{				
				// Found with GetComponentsInChildren, which includes the wheel's own object and
				// leaves out inactive children.
				NGUISpriteChange[] subSpriteChanges = wheel.GetComponentsInChildren<NGUISpriteChange>();
				for( int i = 0; i < subSpriteChanges.Length; ++i)
				{					
					UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
					sprite.atlas = selfSprite.atlas;
					sprite.spriteName = selfSprite.spriteName;
					sprite.depth = selfSprite.depth;
					// A new list is built for each child from this object's sprite names.
					subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
				}
                symbols = wheel.GetComponentsInChildren<Symbol>();
                // Keeps the wheel's existing array when it already has at least as many entries as
                // were found; for example, 6 stored and 4 found leaves the 6.
                if (wheel.Symbols == null || wheel.Symbols.Length < symbols.Length)
                {
                    wheel.Symbols = symbols;
                }
                for ( int i = 0; i < symbols.Length; ++i ) {
					symbols[i].ReSize();
					// Positions restart at 0 for each wheel, so two wheels with 3 symbols each
					// both use 0, 1 and 2.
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
		}//grid
		if (WheelsToUpdate_Grid != null) {
			UISprite selfSprite = GetComponent<UISprite>();
			NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
			Symbol sourceSymbol = GetComponent<Symbol>();
			foreach (Wheel_Grid wheel in WheelsToUpdate_Grid) 
			{				
				// Grid wheels get the same sprite copy as plain wheels.
				NGUISpriteChange[] subSpriteChanges = wheel.GetComponentsInChildren<NGUISpriteChange>();
				for( int i = 0; i < subSpriteChanges.Length; ++i)
				{					
					UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
					sprite.atlas = selfSprite.atlas;
					sprite.spriteName = selfSprite.spriteName;
					sprite.depth = selfSprite.depth;
					subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
				}
                // Overwrites the symbols value left by the plain wheel step above.
                symbols = wheel.GetComponentsInChildren<Symbol>();
                // Same rule as for plain wheels: a null or shorter stored array is replaced by the
                // children found.
                if (wheel.Symbols == null || wheel.Symbols.Length < symbols.Length)
                {
                    wheel.Symbols = symbols;
                }
                for ( int i = 0; i < symbols.Length; ++i ) {
					symbols[i].ReSize();
					// Each child takes the source type and its position in the found list.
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

        // Covers are handled last and write coverSymbols, never symbols.
        if (CoversToUpdate != null) {
            UISprite selfSprite = GetComponent<UISprite>();
            NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
            Symbol sourceSymbol = GetComponent<Symbol>();
            foreach (SymbolAnimCover cover in CoversToUpdate) 
            {				
                NGUISpriteChange[] subSpriteChanges = cover.GetComponentsInChildren<NGUISpriteChange>();
                for (int i = 0; i < subSpriteChanges.Length; ++i)
                {					
                    UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
                    sprite.atlas = selfSprite.atlas;
                    sprite.spriteName = selfSprite.spriteName;
                    sprite.depth = selfSprite.depth;
                    subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
                }
                // After the loop, coverSymbols holds the children of the last cover.
                coverSymbols = cover.GetComponentsInChildren<Symbol>();
                if (cover.Symbols == null || cover.Symbols.Length < coverSymbols.Length)
                {
                    cover.Symbols = coverSymbols;
                }
                // Every cover symbol gets the same settings as the wheel symbols, with positions
                // starting at 0 within its own cover.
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

/*
 * Pushes the look and animation setup of the symbol on this object to every symbol under a set of
 * wheels and cover objects. For each wheel or cover, the child sprites first take this object's
 * atlas, sprite name, depth and sprite list. Then every child Symbol is resized, passed its
 * position and given the same type and animation settings. The public symbols and coverSymbols
 * fields are overwritten on each pass, so after a call they hold the children of the last wheel
 * and the last cover processed.
 */
using UnityEngine;

[RequireComponent(typeof(NGUISpriteChange) )]
[RequireComponent(typeof(Symbol))]
[AddComponentMenu("Game/Helper/Symbol Setting Manager")]
public class SymbolSettingManager : MonoBehaviour {
	
    public Wheel[] WheelsToUpdate;
    public SymbolAnimCover[] CoversToUpdate;
	public Symbol[] symbols;
	public Symbol[] coverSymbols;
	
	void Start () {
		// Turning the component off only stops Unity from calling Update; UpdateSettingToSymbols
		// is a plain public method and still works when called.
		enabled = false;
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Wheels are handled before covers, and either part is skipped when its array is null. The
	/// method is virtual so the grid and Ver2 subclasses can change which containers are walked.
	/// </summary>
	public virtual void UpdateSettingToSymbols(){
		if (WheelsToUpdate != null) {
			UISprite selfSprite = GetComponent<UISprite>();
			NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
			Symbol sourceSymbol = GetComponent<Symbol>();
			foreach (Wheel wheel in WheelsToUpdate) 
			{				
				// GetComponentsInChildren also returns the wheel's own component and skips
				// inactive children, so hidden symbols are not updated.
				NGUISpriteChange[] subSpriteChanges = wheel.GetComponentsInChildren<NGUISpriteChange>();
				for( int i = 0; i < subSpriteChanges.Length; ++i)
				{					
					UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
					sprite.atlas = selfSprite.atlas;
					sprite.spriteName = selfSprite.spriteName;
					sprite.depth = selfSprite.depth;
					// A new list is built from this object's sprite names for each child, so later
					// changes to one child's list do not touch the others.
					subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
				}
                symbols = wheel.GetComponentsInChildren<Symbol>();
                // The wheel's Symbols array is replaced only when it is missing or shorter than
                // what was found. With 5 stored and 3 found it keeps the 5; with 7 found it takes
                // the new 7.
                if (wheel.Symbols == null || wheel.Symbols.Length < symbols.Length)
                {
                    wheel.Symbols = symbols;
                }
                for ( int i = 0; i < symbols.Length; ++i ) {
					symbols[i].ReSize();
					// The type comes from the source symbol, and the second value is the child's
					// position in hierarchy order, so the first child found gets 0.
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


        if (CoversToUpdate != null) {
            UISprite selfSprite = GetComponent<UISprite>();
            NGUISpriteChange selfSpriteChange = GetComponent<NGUISpriteChange>();
            Symbol sourceSymbol = GetComponent<Symbol>();
            foreach (SymbolAnimCover cover in CoversToUpdate) 
            {				
                // Covers go through the same two steps as wheels: first the sprite settings are
                // copied, then the symbol settings.
                NGUISpriteChange[] subSpriteChanges = cover.GetComponentsInChildren<NGUISpriteChange>();
                for (int i = 0; i < subSpriteChanges.Length; ++i)
                {					
                    UISprite sprite = subSpriteChanges[i].GetComponent<UISprite>();
                    sprite.atlas = selfSprite.atlas;
                    sprite.spriteName = selfSprite.spriteName;
                    sprite.depth = selfSprite.depth;
                    subSpriteChanges[i].m_sprites = new System.Collections.Generic.List<string>(selfSpriteChange.m_sprites);
                }
                coverSymbols = cover.GetComponentsInChildren<Symbol>();
                // Same rule as for wheels: the cover keeps an existing Symbols array that is at
                // least as long as what was found.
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

/*
 * Swaps a reel symbol's sprite atlas and animation style to match the symbol's type. When the
 * object is enabled it picks the Wild, Scatter, Bonus or Special atlas and style once. After that,
 * LateUpdate re-applies only the style every frame, so the chosen style wins over changes made
 * during Update. Special symbols use an index taken from the Symbol component to pick an entry in
 * the parallel special lists, and Awake checks that those lists have matching lengths.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolAnimPlus : MonoBehaviour {	
	/// <summary>
	/// 素材
	/// </summary>
	public UIAtlas WildAnimAtlas
		,ScatterAnimAtlas
		,BonusAnimAtlas;
	/// <summary>
	/// Indexed in step with the Symbol component's m_SpecialAnimNamePrefix, m_SpecialFrameCount and
	/// m_SpecialSymbolID arrays; Awake logs an error when the counts differ.
	/// </summary>
	public List<UIAtlas> SpecialSymbolAnimAtlas = new List<UIAtlas>();
	
	/// <summary>
	/// 素材動畫變化設置
	/// </summary>
	public bool UseWildAnimationStyle;
	public UITweener.Style WildAnimationStyle;
	
	public bool UseBonusAnimationStyle;
	public UITweener.Style BonusAnimationStyle;
	public bool UseScatterAnimationStyle;
	public UITweener.Style ScatterAnimationStyle;
	
	/// <summary>
	/// Paired by index with SpecialAnimationStyle: entry i is used only when both arrays are longer
	/// than i and this flag is true.
	/// </summary>
	public bool[] UseSpecialAnimationStyle;
	public UITweener.Style[] SpecialAnimationStyle;
	
	
	/// <summary>
	/// Symbol sprite
	/// </summary>
	private UISprite _spirte;
	
	/// <summary>
	/// Symbol Info Type
	/// </summary>
	private Symbol _symbol;
	
	/// <summary>
	/// Symbol Animation
	/// </summary>
	private UISpriteAnimationPlus _animationPlus;
	
	void Awake () {
		_spirte = GetComponent< UISprite >();
		_symbol = GetComponent< Symbol >();
		_animationPlus = GetComponent<UISpriteAnimationPlus>();
		
		// The else-if chain reports only the first length mismatch in this order, and the
		// component keeps running after logging it.
		if (SpecialSymbolAnimAtlas.Count != _symbol.m_SpecialAnimNamePrefix.Length){
			Debug.LogError("Is not aligned symbol element of SpecialAnimNamePrefix parameters");
		}
		else if (SpecialSymbolAnimAtlas.Count != _symbol.m_SpecialFrameCount.Length){
			Debug.LogError("Is not aligned symbol element of SpecialFrameCount parameters");
		}
		else if (SpecialSymbolAnimAtlas.Count != _symbol.m_SpecialSymbolID.Length){
			Debug.LogError("Is not aligned symbol element of SpecialSymbolID parameters");
		}
		
		if (UseSpecialAnimationStyle.Length != SpecialAnimationStyle.Length){
			Debug.LogError("Is not aligned symbol element of UseSpecialAnimationStyle && SpecialAnimationStyle");
		}
	}
	
	void OnEnable () {	
		SwitchSymbolAnimAtlas();
	}
	
	void Update () {
	}
	
	void LateUpdate () {
		SettingAnimStyle();
	}
	
	void SwitchSymbolAnimAtlas () {
		// Queried again in case the animation component was not present when Awake ran; every
		// style assignment below still checks for null.
		if (_animationPlus == null) _animationPlus = GetComponent<UISpriteAnimationPlus>();
		switch (_symbol.Info.Type){
			case Symbol.Types.Normal:
				break;
			case Symbol.Types.Wild:
				// Leaves the sprite alone only when there is neither an atlas nor a style
				// override. If the style flag is on but the atlas is null, the sprite's atlas is
				// kept and only the style is applied.
				if (WildAnimAtlas == null && !UseWildAnimationStyle) return;
					if (WildAnimAtlas != null) _spirte.atlas = WildAnimAtlas;
				if (UseWildAnimationStyle && _animationPlus != null) {
					_animationPlus.style = WildAnimationStyle;
				}
				break;
			case Symbol.Types.Scatter:
				if (ScatterAnimAtlas == null && !UseScatterAnimationStyle) return;
					if (ScatterAnimAtlas != null) _spirte.atlas = ScatterAnimAtlas;
				if (UseScatterAnimationStyle && _animationPlus != null) {
					_animationPlus.style = ScatterAnimationStyle;
				}
				break;
			case Symbol.Types.Bonus:
				if (BonusAnimAtlas == null && !UseBonusAnimationStyle) return;
					if (BonusAnimAtlas != null) _spirte.atlas = BonusAnimAtlas;
				if (UseBonusAnimationStyle && _animationPlus != null) {
					_animationPlus.style = BonusAnimationStyle;
				}
				break;
			case Symbol.Types.Special:
				// The sprite index is converted through GameData and then mapped by Symbol to a
				// position in the special lists. For example, with three special atlases an index
				// of 1 applies SpecialSymbolAnimAtlas[1], while an index of 3 leaves the current
				// atlas unchanged.
				int index = _symbol.GetSPSymbolIndex( GameData.Instance.convertToResultIndex(_symbol.Info.SpriteIndex) );
				if (SpecialSymbolAnimAtlas.Count > index && SpecialSymbolAnimAtlas[index] != null) {
					_spirte.atlas = SpecialSymbolAnimAtlas[index];
				}
				// The style is checked separately from the atlas, so a special symbol can get a
				// style without an atlas, or the other way round.
				if (_animationPlus != null && UseSpecialAnimationStyle.Length > index && SpecialAnimationStyle.Length > index && UseSpecialAnimationStyle[index]) {
					_animationPlus.style = SpecialAnimationStyle[index];
				}
				break;
		}
	}
	
	/// <summary>
	/// Re-applies only the style, never the atlas, using the same type rules as
	/// SwitchSymbolAnimAtlas; Normal symbols are left untouched.
	/// </summary>
	void SettingAnimStyle () {
		if (_animationPlus == null) _animationPlus = GetComponent<UISpriteAnimationPlus>();
		switch (_symbol.Info.Type){
			case Symbol.Types.Normal:
				break;
			case Symbol.Types.Wild:
				if (UseWildAnimationStyle && _animationPlus != null) {
					_animationPlus.style = WildAnimationStyle;
				}
				break;
			case Symbol.Types.Scatter:
				if (UseScatterAnimationStyle && _animationPlus != null) {
					_animationPlus.style = ScatterAnimationStyle;
				}
				break;
			case Symbol.Types.Bonus:
				if (UseBonusAnimationStyle && _animationPlus != null) {
					_animationPlus.style = BonusAnimationStyle;
				}
				break;
			case Symbol.Types.Special:
				int index = _symbol.GetSPSymbolIndex( GameData.Instance.convertToResultIndex(_symbol.Info.SpriteIndex) );
				if (_animationPlus != null && UseSpecialAnimationStyle.Length > index && SpecialAnimationStyle.Length > index && UseSpecialAnimationStyle[index]) {
					_animationPlus.style = SpecialAnimationStyle[index];
				}
				break;
		}
	}
}

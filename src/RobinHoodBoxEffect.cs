/*
 * Box variant of the symbol effect. Crossing the end plays one light animation, and 1.2 seconds
 * later the state becomes FIRST_ACTION_END and the light-end effect plays. The horn effect chains
 * into the wild effect, whose end hides it and tells RobinHoodFeverGame. The strings passed to
 * PlayEffectFromAnimation match the names of the handlers that follow, and Update runs the base
 * state check.
 */
using UnityEngine;
using System.Collections;

public class RobinHoodBoxEffect : RobinHoodSymbolEffect {
	public UISpriteAnimationPlus m_lightEffect = null;
	public UISpriteAnimationPlus m_wildEffect = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	protected override void PlayCrossEnd(){
		PlayEffectFromAnimation(m_lightEffect,"PlayLightEnd");
		StartCoroutine(playSymbolLightFadeOut());
	}
	
	private IEnumerator playSymbolLightFadeOut() {
		yield return new WaitForSeconds(1.2f);
		m_specialState = EffectSpecialState.FIRST_ACTION_END;
		PlayEffectFromAnimation(m_lightEndEffect,null);
	}
	
	
	protected override void PlayLightEnd(){
		m_lightEffect.gameObject.SetActive(false);
	}

	public override void PlayHornEffect() {
		PlayEffectFromAnimation(m_hornEffect,"PlayHornEffectEnd");
	}
	protected override void PlayHornEffectEnd(){
		PlayEffectFromAnimation(m_wildEffect,"WildEffectEnd");
	}
	
	protected override void WildEffectEnd(){
		m_wildEffect.gameObject.SetActive(false);
		RobinHoodFeverGame.Instance.WhildEffectEnd();
	}
	
	
	/// <summary>
	/// Hides m_wildEffect as well, which OffOtherEffectElseWild deliberately leaves untouched.
	/// </summary>
	public override void OffAllEffect () {
		OffOtherEffectElseWild();
		m_wildEffect.gameObject.SetActive(false);
	}

	public virtual void OffOtherEffectElseWild() {
		m_wildSymbol.SetActive(false);
		m_actionEffect.gameObject.SetActive(false);
		m_lightEffect.gameObject.SetActive(false);
		m_hornEffect.gameObject.SetActive(false);
		m_lightEndEffect.gameObject.SetActive(false);
	}

	
	
	// Update is called once per frame
	void Update () {
		UpdateCheckState();
	}
}

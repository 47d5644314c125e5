/*
 * Four-direction variant of the symbol effect. PlayCrossEnd starts the down, up, left and right
 * lights together and counts their end callbacks, hiding all four on the fourth. Separately, 1.2
 * seconds after the start, the state becomes FIRST_ACTION_END and the light-end effect plays
 * whatever the count is. The horn then chains to the wild effect, whose end notifies
 * RobinHoodFeverGame.
 */
using UnityEngine;
using System.Collections;

public class RobinHoodCrossEffect : RobinHoodSymbolEffect {
	public UISpriteAnimationPlus m_lightDownEffect = null;
	public UISpriteAnimationPlus m_lightUpEffect = null;
	public UISpriteAnimationPlus m_lightLeftEffect = null;
	public UISpriteAnimationPlus m_lightRightEffect = null;
	public UISpriteAnimationPlus m_wildEffect = null;
	
	/// <summary>
	/// Counts PlayLightEnd calls for the current run; each call adds one.
	/// </summary>
	private int m_lightCount;
	// Use this for initialization
	void Start () {
		
	}
	
	protected override void PlayCrossEnd(){
		// Resetting here stops a count left from an earlier run from passing 4, which would mean
		// the lights never get hidden.
		m_lightCount = 0;
		PlayEffectFromAnimation(m_lightDownEffect,"PlayLightEnd");
		PlayEffectFromAnimation(m_lightUpEffect,"PlayLightEnd");
		PlayEffectFromAnimation(m_lightLeftEffect,"PlayLightEnd");
		PlayEffectFromAnimation(m_lightRightEffect,"PlayLightEnd");
		StartCoroutine(playSymbolLightFadeOut());
	}
	
	private IEnumerator playSymbolLightFadeOut() {
		yield return new WaitForSeconds(1.2f);
		m_specialState = EffectSpecialState.FIRST_ACTION_END;
		PlayEffectFromAnimation(m_lightEndEffect,null);
	}
	

	protected override void PlayLightEnd(){
		m_lightCount++;
		// Equality means calls one to three leave the lights visible, the fourth hides all four,
		// and a fifth does nothing.
		if(m_lightCount == 4){
			m_lightDownEffect.gameObject.SetActive(false);
			m_lightUpEffect.gameObject.SetActive(false);
			m_lightLeftEffect.gameObject.SetActive(false);
			m_lightRightEffect.gameObject.SetActive(false);
		}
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


	public override void OffAllEffect () {
		OffOtherEffectElseWild();
		m_wildEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides every part except m_wildEffect, so a wild animation that is already playing continues.
	/// </summary>
	public virtual void OffOtherEffectElseWild() {
		m_wildSymbol.SetActive(false);
		m_actionEffect.gameObject.SetActive(false);
		m_lightDownEffect.gameObject.SetActive(false);
		m_lightUpEffect.gameObject.SetActive(false);
		m_lightLeftEffect.gameObject.SetActive(false);
		m_lightRightEffect.gameObject.SetActive(false);
		m_lightEndEffect.gameObject.SetActive(false);
		m_hornEffect.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCheckState();
	}
}

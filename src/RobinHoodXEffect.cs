/*
 * A cross-shaped symbol effect. After the base action animation, four light beams play together.
 * About 1.2 s later, the action effect is flagged for hiding and the end light plays. The horn
 * effect chains into the wild effect, whose end hides it and notifies RobinHoodFeverGame.
 */
using UnityEngine;
using System.Collections;

public class RobinHoodXEffect : RobinHoodSymbolEffect {

	public UISpriteAnimationPlus m_lightDownEffect = null;
	public UISpriteAnimationPlus m_lightUpEffect = null;
	public UISpriteAnimationPlus m_lightLeftEffect = null;
	public UISpriteAnimationPlus m_lightRightEffect = null;
	private int m_lightCount = 0;
	public UISpriteAnimationPlus m_wildEffect = null;

	void Start () {
		
	}

	protected override void PlayCrossEnd() {
		// The counter is reset for each play. Each beam calls PlayLightEnd when it finishes, and
		// the fourth call hides all four.
		m_lightCount = 0;
		PlayEffectFromAnimation(m_lightDownEffect, "PlayLightEnd");
		PlayEffectFromAnimation(m_lightUpEffect, "PlayLightEnd");
		PlayEffectFromAnimation(m_lightLeftEffect, "PlayLightEnd");
		PlayEffectFromAnimation(m_lightRightEffect, "PlayLightEnd");
		StartCoroutine(playSymbolLightFadeOut());
	}

	private IEnumerator playSymbolLightFadeOut () {
		yield return new WaitForSeconds(1.2f);
		// Update reads this flag on the next frame through UpdateCheckState, which hides the
		// action effect.
		m_specialState = EffectSpecialState.FIRST_ACTION_END;
		PlayEffectFromAnimation(m_lightEndEffect, null);
	}

	protected override void PlayLightEnd() {
		m_lightCount++;
		if (m_lightCount == 4) {
			m_lightDownEffect.gameObject.SetActive(false);
			m_lightUpEffect.gameObject.SetActive(false);
			m_lightLeftEffect.gameObject.SetActive(false);
			m_lightRightEffect.gameObject.SetActive(false);
		}
	}

	public override void PlayHornEffect() {
		PlayEffectFromAnimation(m_hornEffect, "PlayHornEffectEnd");
	}

	protected override void PlayHornEffectEnd() {
		PlayEffectFromAnimation(m_wildEffect, "WildEffectEnd");
	}

	protected override void WildEffectEnd() {
		m_wildEffect.gameObject.SetActive(false);
		RobinHoodFeverGame.Instance.WhildEffectEnd();
	}

	/// <summary>
	/// Hides every effect, including the wild effect that OffOtherEffectElseWild leaves on.
	/// </summary>
	public override void OffAllEffect() {
		OffOtherEffectElseWild();
		m_wildEffect.gameObject.SetActive(false);
	}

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

	void Update () {
		UpdateCheckState();
	}
}

/*
 * Base for symbol effects. PlayEffect shows the wild symbol, plays the action animation and arms
 * the horn effect in a disabled state. Finished animations call methods back by name on this
 * object, and subclasses override those empty hooks. m_specialState is a one-shot request that
 * UpdateCheckState handles.
 */
using UnityEngine;

public class RobinHoodSymbolEffect : MonoBehaviour {

	public GameObject m_wildSymbol = null;
	public UISpriteAnimationPlus m_actionEffect = null;
	public UISpriteAnimationPlus m_lightEndEffect = null;
	public UISpriteAnimationPlus m_hornEffect = null;

	//special state
	public enum EffectSpecialState {
		NONE = -1,
		FIRST_ACTION_END = 0
	}

	protected EffectSpecialState m_specialState = EffectSpecialState.NONE;
	
	public void PlayEffect() {
		m_wildSymbol.SetActive(true);
		
		PlayEffectFromAnimation(m_actionEffect, "PlayCrossEnd");
		
		m_hornEffect.gameObject.SetActive(true);
		m_hornEffect.Reset();
		m_hornEffect.enabled = false;
	}

	protected virtual void PlayCrossEnd() {
	}

	protected virtual void PlayLightEnd() {
	}

	public virtual void PlayHornEffect() {
	}

	protected virtual void PlayHornEffectEnd() {
	}

	protected virtual void WildEffectEnd() {
	}

	public virtual void OffOtherEffectElseWild() {

	}

	public virtual void OffAllEffect() {

	}
	/// <summary>
	/// Reset runs before play, so the animation starts from its first frame. With a null callback,
	/// the receiver and callback already set on that animation stay unchanged.
	/// </summary>
	protected void PlayEffectFromAnimation(UISpriteAnimationPlus animationPlus, string sCallBack = null) {
		animationPlus.gameObject.SetActive(true);
		animationPlus.enabled = true;
		animationPlus.Reset();
		if (sCallBack != null) {
			animationPlus.eventReceiver = gameObject;
			animationPlus.callWhenFinished = sCallBack;
		}
		animationPlus.PlaySpriteAnim();
	}

	protected void UpdateCheckState() {
		if (m_specialState == EffectSpecialState.NONE) {
			return;
		}
		
		switch (m_specialState) {
		case EffectSpecialState.FIRST_ACTION_END:
			m_actionEffect.gameObject.SetActive(false);
			break;
		}
		
		// The state is cleared after it is handled, so each request runs only once.
		m_specialState = EffectSpecialState.NONE;
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}

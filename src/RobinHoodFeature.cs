/*
 * Owns one cross, box and X effect, and Awake hides all of them along with their parts. PlayEffect
 * activates the chosen one and records its type. HideEffectElseWild and PlayHornEffect route to
 * that recorded type. While the type is NONE, before any PlayEffect call, both of those do
 * nothing.
 */
using UnityEngine;

public class RobinHoodFeature : MonoBehaviour {

	/// <summary>
	/// Numbered -1 to 2, separate from RobinHoodEffectType.EffectType; nothing here converts
	/// between the two.
	/// </summary>
	public enum EffectType {
		NONE 							= -1,
		CROSS_EFFECT 					= 0,
		BOX_EFFECT 						= 1,
		X_EFFECT 						= 2,
	}
	public RobinHoodCrossEffect m_crossEffect = null;
	public RobinHoodBoxEffect m_boxEffect = null;
	public RobinHoodXEffect m_xEffect = null;

	public int m_index;
	EffectType	m_currentEffectType = EffectType.NONE;

	void Awake () {
		// Each effect's parts are turned off before its object is deactivated, so the next
		// activation starts with them hidden.
		m_crossEffect.OffAllEffect();
		m_boxEffect.OffAllEffect();
		m_xEffect.OffAllEffect();
		m_crossEffect.gameObject.SetActive(false);
		m_boxEffect.gameObject.SetActive(false);
		m_xEffect.gameObject.SetActive(false);
	}
	
	public void PlayEffect(EffectType type) {
		// An effect played earlier stays active; only the recorded type changes, so later calls
		// reach only the new one.
		m_currentEffectType = type;
		switch (m_currentEffectType) {
		case EffectType.CROSS_EFFECT:
			m_crossEffect.gameObject.SetActive(true);
			m_crossEffect.PlayEffect();
			break;
		case EffectType.BOX_EFFECT:
			m_boxEffect.gameObject.SetActive(true);
			m_boxEffect.PlayEffect();
			break;
		case EffectType.X_EFFECT:
			m_xEffect.gameObject.SetActive(true);
			m_xEffect.PlayEffect();
			break;
		}
	}

	public void HideEffectElseWild() {
		switch (m_currentEffectType) {
		case EffectType.CROSS_EFFECT:
			 m_crossEffect.OffOtherEffectElseWild();
			break;
		case EffectType.BOX_EFFECT:
			 m_boxEffect.OffOtherEffectElseWild();
			break;
		case EffectType.X_EFFECT:
		 	 m_xEffect.OffOtherEffectElseWild();
			break;
		}
	}

	public void PlayHornEffect() {
		switch (m_currentEffectType) {
		case EffectType.CROSS_EFFECT:
			 m_crossEffect.PlayHornEffect();
			break;
		case EffectType.BOX_EFFECT:
			 m_boxEffect.PlayHornEffect();
			break;
		case EffectType.X_EFFECT:
		 	 m_xEffect.PlayHornEffect();
			break;
		}
	}

	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}

/*
 * Forwards PlayAttackSound to the assigned remote's attack-symbol sound playback.
 */
using UnityEngine;

public class FortunePandaAttackSymbolSound : MonoBehaviour {

	public FortunePandaFeatureRemote m_Remote;

	public void PlayAttackSound(){
		m_Remote.PlayAttckSymbolSound();
	}
}

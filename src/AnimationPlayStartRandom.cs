/*
 * On enable, jumps the named animator state on layer 0 to its end (normalized time 1), then
 * restarts it from the beginning after m_StartTime seconds and again every m_DelayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimationPlayStartRandom : MonoBehaviour
{
	public string m_strAnimatorName;

	public float m_DelayTime;
	public float m_StartTime;
	private Animator m_Anima;

	private void OnEnable()
	{
		m_Anima = gameObject.GetComponent<Animator>();
		m_Anima.Play( m_strAnimatorName, 0, 1 );
		StartCoroutine( StartAndPlay(m_StartTime) );
	}

	IEnumerator StartAndPlay( float _delayTime )
	{
		yield return new WaitForSeconds( _delayTime );	
		// The coroutine starts a fresh copy of itself, so playback repeats for as long as the
		// object stays active.
		m_Anima.Play( m_strAnimatorName, 0, 0 );
		StartCoroutine( StartAndPlay(m_DelayTime) );
	}
}

/*
 * Plays one randomly chosen bubble particle system at start, then again after each random
 * interval. The interval is between 0.5 and 1.5 times _DelayTime, so 2 gives 1 to 3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class G36_BubbleEffecter : MonoBehaviour {
	
	public float _DelayTime;
	
	public List<ParticleSystem> _Bubbles = new List<ParticleSystem>();
	
	private float m_fDelay;
	private float m_fLastTime;
	
	void Start () 
	{
		PlayBubbleParticle();
		Delay();
	}
	
	void Update () 
	{
		// If _DelayTime is 0 or negative, the delay is never positive, so only the first bubble
		// from Start plays.
		if( m_fDelay > 0.0f && Time.time - m_fLastTime > m_fDelay)
		{
			PlayBubbleParticle();
			Delay();
		}
	}
	
	private void Destory()
	{
		m_fDelay = -1.0f;
	}
	
	private void PlayBubbleParticle()
	{
		// The list needs at least one entry, because an empty list makes this index 0 and the
		// lookup throws.
		int nIndex = Random.Range( 0, _Bubbles.Count );
		
		_Bubbles[nIndex].Play();
	}
	
	private void Delay()
	{
		m_fDelay = Random.Range( _DelayTime * 0.5f, _DelayTime * 1.5f );
		
		m_fLastTime = Time.time;
	}
}

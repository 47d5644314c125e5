/*
 * Blinks a particle effect: the target stays active for m_ShowTime seconds, then inactive for
 * m_PauseTime, and restarts each time. Without m_IsLoop, the whole object switches off once the
 * first show period ends.
 */
using UnityEngine;

public class LightParticleShowCtrl : MonoBehaviour 
{
	public float m_ShowTime;
	public float m_PauseTime;
	public ParticleSystem m_target;
	public bool m_IsLoop;

	private bool m_Show;

	private Timer m_Timer = new Timer();
	// Use this for initialization
	void Start () 
	{
		if(BaseFunc.IsPadScale) 
		{
			m_target.startSize = 0.7f;
		}
		m_Show = true;
		m_Timer.Reset ();

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_IsLoop && !m_Show) 
		{
			gameObject.SetActive (false);
			m_target.gameObject.SetActive (false);
		}

		if (m_Show && m_Timer.IsAbove (m_ShowTime)) 
		{
			m_Show = false;
			m_target.gameObject.SetActive (false);
			m_Timer.Reset ();
		} 
		else if (!m_Show && m_Timer.IsAbove (m_PauseTime)) 
		{
			m_Show = true;
			// Stopping and clearing before reactivation restarts the effect from its first frame.
			m_target.Stop ();
			m_target.Clear ();
			m_target.time = 0;
			m_target.gameObject.SetActive (true);
			m_Timer.Reset ();
		}

	}
}

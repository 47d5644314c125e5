/*
 * Plays a pre-win effect each time its object is enabled. It rewinds the animation, restarts both
 * particle systems, triggers the panda peek through FortunePandaPandaCtrl and restarts sound 6
 * with music volume at 1.0. Disabling the object stops the sound.
 */
using UnityEngine;

// 小熊貓動畫
public class FortunePandaPreWin : MonoBehaviour
{
		public 	Animation 			m_PreWinAnim = null;
		public 	ParticleSystem 		m_PreWinParticleLeft = null;
		public 	ParticleSystem 		m_PreWinParticleRight = null;

		public 	AudioManager 		m_FortunePandaPreWinAudioManager;
		public 	FortunePandaPandaCtrl 			m_FortunePandaPandaCtrl;

		// Use this for initialization
		void Awake ()
		{
		
		}

		void Start()
		{
				this.gameObject.SetActive(false);
		}
		
		void OnEnable( )
		{
				if( m_PreWinAnim != null )
				{
						m_PreWinAnim.Rewind();
				}

				if( m_PreWinParticleLeft != null )
				{
						m_PreWinParticleLeft.GetComponent<ParticleSystem>().Stop();
						// Stop, Clear and then Play restart the emission with no particles left
						// over from a previous showing.
						m_PreWinParticleLeft.GetComponent<ParticleSystem>().Clear();
						m_PreWinParticleLeft.GetComponent<ParticleSystem>().Play();
				}

				if( m_PreWinParticleRight != null )
				{
						m_PreWinParticleRight.GetComponent<ParticleSystem>().Stop();
						m_PreWinParticleRight.GetComponent<ParticleSystem>().Clear();
						m_PreWinParticleRight.GetComponent<ParticleSystem>().Play();
				}

				// Panda 探頭動畫
				if( m_FortunePandaPandaCtrl != null )
				{
						m_FortunePandaPandaCtrl.PandaWindowAnimPlay();
				}

				// Stopping before playing makes sound 6 start again from the beginning.
				m_FortunePandaPreWinAudioManager.StopSound(6);
				m_FortunePandaPreWinAudioManager.PlaySound(6);
				m_FortunePandaPreWinAudioManager.SetMusicVolum( 1.0f );
		}

		void OnDisable( )
		{
				m_FortunePandaPreWinAudioManager.StopSound(6);
		}
		// Update is called once per frame
		void Update ()
		{
		
		}
}

/*
 * Rewinds the frame animation each time the object is enabled and sets music volume to 0.5; Start
 * hides the object until something activates it.
 */
using UnityEngine;

public class FortunePandaPreWinFrame : MonoBehaviour
{
		public	Animation 			m_PreWinFrameAnim = null;

		public 	AudioManager 		m_FortunePandaPreWinFrameAudioManager;
		// Use this for initialization
		void Awake ()
		{
		
		}

		void Start()
		{
				this.gameObject.SetActive(false);
		}
		
		void OnEnable()
		{
				if( m_PreWinFrameAnim != null )
				{
						m_PreWinFrameAnim.Rewind();
				}

				m_FortunePandaPreWinFrameAudioManager.SetMusicVolum( 0.5f );
		}

		void OnDisable()
		{

		}

		// Update is called once per frame
		void Update ()
		{
		
		}
}

/*
 * Pre-win effect that restarts itself each time its object is enabled: the animation is rewound,
 * both particle systems are stopped, cleared and replayed, and this object's AudioSource plays
 * when GameManager reports sound on.
 */
using UnityEngine;

public class G31_PreWin : MonoBehaviour {
	
	public Animation m_PreWinAnim ;
	public ParticleSystem m_PreWinParticleLeft ;
	public ParticleSystem m_PreWinParticleRight ;
	public AudioManager m_PrewinAudioManager;
	public AudioSource _SpecailReelsAudio ;
	// Use this for initialization

	void Awake()
	{
	}

	void Start () {

		_SpecailReelsAudio.enabled = true ;
		// Start hides the object, so the effect waits until it is activated again; Unity calls
		// OnEnable once before Start, so the effect has already run once by this point.
		gameObject.SetActive(false);
		
	}


	void OnEnable()
	{
		if(m_PreWinAnim != null)
		{
			m_PreWinAnim.Rewind();
		}
		
		if(m_PreWinParticleLeft != null)
		{
			m_PreWinParticleLeft.GetComponent<ParticleSystem>().Stop() ;
			m_PreWinParticleLeft.GetComponent<ParticleSystem>().Clear() ;
			
			m_PreWinParticleLeft.GetComponent<ParticleSystem>().Play() ;
		}
		
		if(m_PreWinParticleRight != null)
		{
			m_PreWinParticleRight.GetComponent<ParticleSystem>().Stop() ;
			m_PreWinParticleRight.GetComponent<ParticleSystem>().Clear() ;
			
			m_PreWinParticleRight.GetComponent<ParticleSystem>().Play() ;
		}

		if(GameManager.Instance.m_bIsSoundOn)
		{
			GetComponent<AudioSource>().Play();
		}

	}

	void OnDisable()
	{
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}

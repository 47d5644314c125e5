/*
 * Pre-win frame that starts hidden and, each time it is enabled, rewinds its animation and sets
 * the audio manager's music volume to half.
 */
using UnityEngine;

public class G31_PreWinFrame : MonoBehaviour {

	public Animation m_PreWinFrameAnim ;
	public AudioManager m_PrewinAudioManager ;

	// Use this for initialization

	void Awake()
	{
	}

	void Start () {

		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		if(m_PreWinFrameAnim != null)
		{
			m_PreWinFrameAnim.Rewind() ;
		}
		
		if(m_PrewinAudioManager != null)
		{
			m_PrewinAudioManager.SetMusicVolum(0.5f);
		}
		
	}
	
	void OnDisable()
	{
		if(m_PrewinAudioManager != null)
		{
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}

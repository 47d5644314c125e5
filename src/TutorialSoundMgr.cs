/*
 * Plays tutorial sound effects from AudioSources on named children, but only while GameManager
 * reports sound on. Instance is set in Start, so it stays null until this component's Start has
 * run.
 */
using UnityEngine;

public class TutorialSoundMgr : MonoBehaviour
{
	private static TutorialSoundMgr _instance = null;
	public static TutorialSoundMgr Instance{
		get{
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		_instance = gameObject.GetComponent<TutorialSoundMgr>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayTutorial_Button_Click(){
		if( GameManager.Instance.m_bIsSoundOn ){
			transform.FindChild("ButtonSound").GetComponent<AudioSource>().Play();
		}
	}

	public void PlayTutorial_Window_In(){
		if( GameManager.Instance.m_bIsSoundOn ){
			transform.FindChild("WindowInSound").GetComponent<AudioSource>().Play();
		}
	}
}

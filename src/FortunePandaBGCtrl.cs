/*
 * Controls the fever background's alpha tween. Awake hides the background object and disables its
 * TweenAlpha. The two public methods then restart that one tween, fading in over one second or out
 * over half a second.
 */
using UnityEngine;

public class FortunePandaBGCtrl : MonoBehaviour {
	
	public GameObject m_FeverBGObj;
	private TweenAlpha m_TweenAlpha;
	private TweenAlpha m_TweenAlphaBackground;

	// Use this for initialization
	void Awake(){
		if (m_FeverBGObj!=null){
			// The two tween methods need this object assigned; otherwise m_TweenAlphaBackground
			// stays null.
			m_TweenAlphaBackground=m_FeverBGObj.GetComponent<TweenAlpha>();
			m_TweenAlphaBackground.enabled=false;
			m_FeverBGObj.SetActive(false);
		}else{
			Debug.LogError("    !!!!!! FortunePandaBGCtrl ERROR   !!!!!!");
		}
		
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TweenAlphaBackgroundReset(){
		// Reset comes before the new endpoints, so a call made mid-fade starts again from the new
		// from value.
		m_TweenAlphaBackground.Reset();
		m_TweenAlphaBackground.from = 0.01f;
		m_TweenAlphaBackground.to = 1f;
		m_TweenAlphaBackground.duration =1f;
		m_TweenAlphaBackground.enabled=true;
	}
	
	public void TweenAlphaBackgroundDisappear(){
		m_TweenAlphaBackground.Reset();
		m_TweenAlphaBackground.from = 1f;
		m_TweenAlphaBackground.to = 0.01f;
		m_TweenAlphaBackground.duration = 0.5f;
		m_TweenAlphaBackground.enabled=true;
	}

}

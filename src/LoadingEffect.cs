/*
 * Waits 2.3 seconds after Start, then turns on the loop effect objects and starts the logo's loop
 * clip; the flag keeps this from happening again.
 */
using UnityEngine;

public class LoadingEffect : MonoBehaviour
{
	public GameObject[] m_LoopEffectObjects;
	public Animation m_LogoAnimation;
	public string m_LogoLoopAniName;
	private bool m_bIsLoopEffectPlaying;

	private Timer m_Timer = new Timer();
	
	// Use this for initialization
	void Start ()
	{
		m_bIsLoopEffectPlaying = false;
		SetLoopEffectObjectActive(false);
		m_Timer.Reset();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(m_Timer.IsAbove(2.3f) && !m_bIsLoopEffectPlaying)
		{
			m_bIsLoopEffectPlaying = true;
			SetLoopEffectObjectActive(true);
			PlayLogoLoopAnimation();
		}
	}

	private void SetLoopEffectObjectActive(bool bActive)
	{
		foreach(GameObject go in m_LoopEffectObjects)
		{
			go.SetActive(bActive);
		}
	}

	private void PlayLogoLoopAnimation()
	{
		m_LogoAnimation.Stop();
		// Rewinding makes the loop clip start from its beginning.
		m_LogoAnimation.Rewind(m_LogoLoopAniName);
		m_LogoAnimation.Play(m_LogoLoopAniName);
	}
}

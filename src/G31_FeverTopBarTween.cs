/*
 * Switches between the fever and main-game top bars with NGUI alpha tweens and flashes two jackpot
 * light objects for one second each. Awake caches each bar's TweenAlpha, disables it, and hides
 * both bars and both lights, so each bar stays hidden until a fade-in method runs. Fade-ins
 * activate the bar and then tween alpha from 0.01 to 1 over one second. Fade-outs tween back to
 * 0.01 over half a second and name the matching close method as the finish callback, so the bar
 * ends deactivated.
 */
using UnityEngine;
using System.Collections;

public class G31_FeverTopBarTween : MonoBehaviour {

	public GameObject m_FeverTopBarObj;
	public GameObject m_MainGameTopBarObj;

	public GameObject m_JPWinLightObj;
	public GameObject m_AddJPTotalLightObj;

	private TweenAlpha m_TweenAlphaFever ;
	private TweenAlpha m_TweenAlphaMainGame ;

	private TweenAlpha m_TweenAlphaJPLight;
	
	void Awake()
	{
		if (m_FeverTopBarObj != null) 
		{
			m_TweenAlphaFever = m_FeverTopBarObj.GetComponent<TweenAlpha>() ;
			
			if(m_TweenAlphaFever != null)
			{
				m_TweenAlphaFever.enabled = false ;
			}
			
			m_FeverTopBarObj.SetActive(false) ;
			
		}
		
		if (m_MainGameTopBarObj != null) 
		{
			m_TweenAlphaMainGame = m_MainGameTopBarObj.GetComponent<TweenAlpha>() ;
			
			if(m_TweenAlphaMainGame != null)
			{
				m_TweenAlphaMainGame.enabled = false ;
			}
			
			m_MainGameTopBarObj.SetActive(false) ;
		}
		
		// Only logs an error; Awake carries on and still hides the light objects below.
		if(m_FeverTopBarObj == null || m_MainGameTopBarObj == null) 
		{
			Debug.LogError("    !!!!!!!!   Tween Component is Null     !!!!!!!!   ");
		}

		if(m_JPWinLightObj != null)
		{
			m_JPWinLightObj.SetActive(false) ;
		}
		
		if(m_AddJPTotalLightObj != null)
		{
			m_AddJPTotalLightObj.SetActive(false) ;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each call starts its own one-second timer, so a second call within that second does not
	/// extend it: the first timer still turns the light off at its own deadline.
	/// </summary>
	public void OpenJPWinLightObj()
	{
		m_JPWinLightObj.SetActive(true);
		StartCoroutine(WaitTiCloseJPLightObj());
	}

	public IEnumerator WaitTiCloseJPLightObj()
	{
		yield return new WaitForSeconds(1.0f);
		CloseJPWinLightObj();
	}

	public void CloseJPWinLightObj()
	{
		m_JPWinLightObj.SetActive(false);
	}

	public void OpenAddJPTotalLightObj()
	{
		m_AddJPTotalLightObj.SetActive(true);

		StartCoroutine(WaitTiCloseAddJPTotalLightObj());
	}

	public void CloseAddJPTotalLightObj()
	{
		m_AddJPTotalLightObj.SetActive(false);
	}

	public IEnumerator WaitTiCloseAddJPTotalLightObj()
	{
		yield return new WaitForSeconds(1);
		CloseAddJPTotalLightObj();
	}

	public void OpenFeverTopObj()
	{
		m_FeverTopBarObj.SetActive(true);
	}
	
	public void OpenMainGameTopObj()
	{
		m_MainGameTopBarObj.SetActive(true);
	}
	
	public void CloseFeverTopObj()
	{
		m_FeverTopBarObj.SetActive(false);
	}
	
	public void CloseMainGameTopObj()
	{
		m_MainGameTopBarObj.SetActive(false);
	}
	
	public void TweenAlphaFeverReset()
	{
		OpenFeverTopObj();
		
		// Reset rewinds the tween before the new range is set, so a fade-in that interrupts a
		// fade-out starts again from its own start value.
		m_TweenAlphaFever.Reset();
		m_TweenAlphaFever.from = 0.01f ;
		m_TweenAlphaFever.to = 1.0f ;
		m_TweenAlphaFever.duration = 1.0f ;
		m_TweenAlphaFever.eventReceiver = this.gameObject ;
		m_TweenAlphaFever.callWhenFinished = " " ;
		m_TweenAlphaFever.enabled = true;
	}
	
	public void TweenAlphaFeverDisappear()
	{
		m_TweenAlphaFever.Reset();
		m_TweenAlphaFever.from = 1.0f ;
		m_TweenAlphaFever.to = 0.01f ;
		m_TweenAlphaFever.duration = 0.5f ;
		m_TweenAlphaFever.eventReceiver = this.gameObject ;
		// With eventReceiver set to this object, the tween calls CloseFeverTopObj here when it
		// finishes, which deactivates the bar once it reaches 0.01 alpha.
		m_TweenAlphaFever.callWhenFinished = "CloseFeverTopObj" ;
		m_TweenAlphaFever.enabled = true;
	}
	
	public void TweenAlphaMainGameReset()
	{
		OpenMainGameTopObj();
		
		m_TweenAlphaMainGame.Reset();
		m_TweenAlphaMainGame.from = 0.01f ;
		m_TweenAlphaMainGame.to = 1.0f ;
		m_TweenAlphaMainGame.duration = 1.0f ;
		m_TweenAlphaMainGame.eventReceiver = this.gameObject ;
		m_TweenAlphaMainGame.callWhenFinished = " " ;
		m_TweenAlphaMainGame.enabled = true;
	}
	
	public void TweenAlphaMainGameDisappear()
	{
		m_TweenAlphaMainGame.Reset();
		m_TweenAlphaMainGame.from = 1.0f ;
		m_TweenAlphaMainGame.to = 0.01f ;
		m_TweenAlphaMainGame.duration = 0.5f ;
		m_TweenAlphaMainGame.eventReceiver = this.gameObject ;
		// Same finish-callback scheme as the fever bar: the main-game bar is deactivated once the
		// half-second fade reaches 0.01.
		m_TweenAlphaMainGame.callWhenFinished = "CloseMainGameTopObj" ;
		m_TweenAlphaMainGame.enabled = true;
	}
}

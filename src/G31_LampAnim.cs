/*
 * Plays the lamp's crossfade animations in response to the main game's stop-wheel event and to
 * direct calls. Start subscribes to that event on MainGameHostVer2. Each event decrements the
 * host's event counter, reads per-wheel pre-win flags and, after a delay that shrinks with each
 * flagged wheel, makes the lamp glow; an is_fever of 0 schedules a return to the normal main-game
 * clip. Every crossfade first waits m_fIdleTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G31_LampAnim : MonoBehaviour {

	public MainGameHostVer2 m_MainGameHostVer2;

	private int[] m_iPreWinWheelAry ;
	public float m_fWaitTime;
	public float m_fStopWheelTime ;
	public float m_fIdleTime;

	public float m_fMGNormalTime;
	public float m_fPrewinTime;
	public float m_fFeverTime;
	public float m_fFeverNormalTime;

	public float m_fWaitToChangeMGState;

	private int m_iFeverNum;
 	
	public List<AnimationClip> m_AnimationList = new List<AnimationClip>();
	// Use this for initialization
	void Start () {
	 
		m_MainGameHostVer2.OnShowStopWheelEffectEvent += new MainGameHostVer2.ShowStopWheelEffectDelegate(ReceiveShowStopWheelEffectEvent);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	private void ReceiveShowStopWheelEffectEvent(System.Collections.IDictionary dataDic)
	{
		m_MainGameHostVer2.EventCounterMinus();
		
		// game_state is read only when pre_win_wheel_ary is present; without that key the event
		// does nothing beyond the counter decrement.
		if(dataDic.Contains("pre_win_wheel_ary"))
		{
			System.Collections.IList iList = (System.Collections.IList)dataDic["pre_win_wheel_ary"] ;
			m_iPreWinWheelAry = new int[iList.Count] ;
			
			for(int i = 0 ; i< iList.Count ; i++)
			{
				// Convert.ToInt16 throws OverflowException for values outside the short range and
				// FormatException for non-numeric strings.
				m_iPreWinWheelAry[i] = System.Convert.ToInt16(iList[i]) ;
			}
			
			StartCoroutine(ChangeLampState(m_iPreWinWheelAry));
			
			if(dataDic.Contains("game_state"))
			{
				System.Collections.IDictionary iDC = (System.Collections.IDictionary)dataDic["game_state"];
				
				if (iDC != null && iDC.Contains("is_fever"))
				{
					m_iFeverNum = System.Convert.ToInt16(iDC["is_fever"]);
					
					Debug.LogWarning("!!!! is_fever !!!!");

					if(m_iFeverNum == 0)
					{
						StartCoroutine(WaitToChangeMGLampState());
					}
				}
			}
		}
	}

	IEnumerator WaitToChangeMGLampState()
	{
		yield return new WaitForSeconds(m_fWaitToChangeMGState) ;
		
		ChangeLampAnimToIdleAndNext("MainGameNormal");
	}

	IEnumerator ChangeLampState(int[] Ary)
	{
		float waitTime = m_fWaitTime ;
		
		int prewinCount = 0 ;
		
		for(int i = 0 ; i< Ary.Length ; i++)
		{
			if(Ary[i] == 1)
			{
				prewinCount++;
			}
		}

		// Each flagged wheel shortens the wait: with m_fWaitTime 3, m_fStopWheelTime 0.5 and flags
		// {0,1,1,0,0}, the glow starts after 3 - 2*0.5 = 2 seconds. With no flags the full wait
		// passes and nothing plays.
		waitTime -= (prewinCount*m_fStopWheelTime);

		yield return new WaitForSeconds(waitTime);

		if(prewinCount != 0)
		{
			ChangeLampAnimToIdleAndNext("PrewinGlow");
		}
	}

	/// <summary>
	/// Each call runs its own coroutine and earlier ones are not stopped, so two close calls both
	/// crossfade and the one that finishes later sets the final clip.
	/// </summary>
	public void ChangeLampAnimToIdleAndNext(string nextAnim)
	{
		StartCoroutine(CrossfadeToNextAnim(nextAnim));
	}

	/// <summary>
	/// "fever", "normal", "MainGameNormal" and "PrewinGlow" trigger a crossfade. Any other name
	/// just waits m_fIdleTime and does nothing.
	/// </summary>
	IEnumerator CrossfadeToNextAnim(string nextAnim)
	{
		yield return new WaitForSeconds(m_fIdleTime);

		if(nextAnim == "fever")
			ChangeLampAnimToFeverTransit();
		
		if(nextAnim == "normal")
			ChangeLampAnimToFeverProcess();

		if(nextAnim == "MainGameNormal")
			ChangeLampAnimToMGOrigin();

		if(nextAnim == "PrewinGlow")
			ChangeLampAnimToMGPrein();
	}

	void ChangeLampAnimToMGOrigin()
	{
		gameObject.GetComponent<Animation>().CrossFade("MainGameNormal", m_fMGNormalTime);
	}
	
	void ChangeLampAnimToMGPrein()
	{
		gameObject.GetComponent<Animation>().CrossFade("PrewinGlow", m_fPrewinTime);
	}
	
	void ChangeLampAnimToFeverTransit()
	{
		gameObject.GetComponent<Animation>().CrossFade("fever", m_fFeverTime);
	}
	
	void ChangeLampAnimToFeverProcess()
	{
		gameObject.GetComponent<Animation>().CrossFade("normal", m_fFeverNormalTime);
	}
	
	void ChangeLampAnimToIdle()
	{
		gameObject.GetComponent<Animation>().CrossFade("IdleLamp", m_fIdleTime);
	}
}

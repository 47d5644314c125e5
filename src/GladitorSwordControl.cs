/*
 * Drives the sword and wheel effects for five wheels in two stages. ShowSword opens each flagged
 * wheel by rewinding its tween, playing its sword clip and starting the one-shot animation in slot
 * 0, and after a delay GoLoop shows the looping animation in slot 1. MoveOut plays the opened
 * swords again and polls OffSword until all five swords stop, then CloseAllSword hides and rewinds
 * every wheel. m_isWheelEffectOn and m_isAllReset carry state between these calls, so MoveOut does
 * nothing before ShowSword.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GladitorSwordControl : MonoBehaviour 
{
	public GameObject[] m_ObjSwordMain = new GameObject[5];

	/// <summary>
	/// For every wheel, element 0 is the one-shot opening effect and element 1 the looping effect
	/// shown after it; the sprite and animation arrays below follow the same split.
	/// </summary>
	public GameObject[] m_ObjWheel0 = new GameObject[2];
	public GameObject[] m_ObjWheel1 = new GameObject[2];
	public GameObject[] m_ObjWheel2 = new GameObject[2];
	public GameObject[] m_ObjWheel3 = new GameObject[2];
	public GameObject[] m_ObjWheel4 = new GameObject[2];
	public UISprite[] m_Wheel0 = new UISprite[2];
	public UISprite[] m_Wheel1 = new UISprite[2];
	public UISprite[] m_Wheel2 = new UISprite[2];
	public UISprite[] m_Wheel3 = new UISprite[2];
	public UISprite[] m_Wheel4 = new UISprite[2];
	public UISpriteAnimationPlus[] m_Wheel0Ani = new UISpriteAnimationPlus[2];
	public UISpriteAnimationPlus[] m_Wheel1Ani = new UISpriteAnimationPlus[2];
	public UISpriteAnimationPlus[] m_Wheel2Ani = new UISpriteAnimationPlus[2];
	public UISpriteAnimationPlus[] m_Wheel3Ani = new UISpriteAnimationPlus[2];
	public UISpriteAnimationPlus[] m_Wheel4Ani = new UISpriteAnimationPlus[2];

	public TweenPosition[] m_TP  = new TweenPosition[5];	
	float m_fDelayToLoop;
	/// <summary>
	/// Holds the flag array passed to ShowSword itself, not a copy, so MoveOut clearing entries
	/// also clears them in the caller's array.
	/// </summary>
	bool[] m_isWheelEffectOn = new bool[5];
	/// <summary>
	/// Starts true, so MoveOut before any ShowSword starts no poll; while true, MoveOut does not
	/// start another OffSword poll.
	/// </summary>
	bool m_isAllReset = true;

	// Use this for initialization
	void Start () 
	{
		// Time for 17 frames of wheel 0's opening animation, e.g. 17 / 34 fps = 0.5 s; the float
		// cast avoids integer division, and a rate of zero gives an infinite wait.
		m_fDelayToLoop = (float)17 / m_Wheel0Ani[0].framesPerSecond;
	}
	
	public void ShowSword( bool[] _isWheelChange)
	{
		// Reads the first five flags, so the array must hold at least five entries.
		for(int i = 0; i < 5 ; i++)
		{
			if(_isWheelChange[i])
			{
				OpenSword(i);
			}
		}
		m_isWheelEffectOn = _isWheelChange;
		m_isAllReset = false;
	}

	/// <summary>
	/// Wheel 0 keeps its position, wheels 1 to 4 go to fixed x offsets at height 25; other values
	/// do nothing.
	/// </summary>
	void OpenSword(int _wheel)
	{
		switch (_wheel)
		{

		case 0 :
			m_TP[0].Reset();
			m_ObjSwordMain[0].GetComponent<Animation>().Play("SwordBack0");
			m_Wheel0Ani[0].Reset();
			m_Wheel0Ani[0].style = UITweener.Style.Once;
			m_Wheel0Ani[0].enabled = true;
			m_ObjWheel0[0].SetActive(true);
			StartCoroutine("GoLoop",_wheel);
			break;

		case 1 :
			m_TP[1].Reset();
			m_ObjSwordMain[1].GetComponent<Animation>().Play("SwordBack1");
			m_ObjSwordMain[1].transform.localPosition = new Vector3(-177.69f,25,0);
			m_Wheel1Ani[0].Reset();
			m_Wheel1Ani[0].style = UITweener.Style.Once;
			m_Wheel1Ani[0].enabled = true;
			m_ObjWheel1[0].SetActive(true);
			StartCoroutine("GoLoop",_wheel);
			break;

		case 2 :
			m_TP[2].Reset();
			m_ObjSwordMain[2].GetComponent<Animation>().Play("SwordBack2");
			m_ObjSwordMain[2].transform.localPosition = new Vector3(0,25,0);
			m_Wheel2Ani[0].Reset();
			m_Wheel2Ani[0].style = UITweener.Style.Once;
			m_Wheel2Ani[0].enabled = true;
			m_ObjWheel2[0].SetActive(true);
			StartCoroutine("GoLoop",_wheel);
			break;

		case 3 :
			m_TP[3].Reset();
			m_ObjSwordMain[3].GetComponent<Animation>().Play("SwordBack3");
			m_ObjSwordMain[3].transform.localPosition = new Vector3(177.69f,25,0);
			m_Wheel3Ani[0].Reset();
			m_Wheel3Ani[0].style = UITweener.Style.Once;
			m_Wheel3Ani[0].enabled = true;
			m_ObjWheel3[0].SetActive(true);
			StartCoroutine("GoLoop",_wheel);
			break;

		case 4 :
			m_TP[4].Reset();
			m_ObjSwordMain[4].GetComponent<Animation>().Play("SwordBack4");
			m_ObjSwordMain[4].transform.localPosition = new Vector3(348.31f,25,0);
			m_Wheel4Ani[0].Reset();
			m_Wheel4Ani[0].style = UITweener.Style.Once;
			m_Wheel4Ani[0].enabled = true;
			m_ObjWheel4[0].SetActive(true);
			StartCoroutine("GoLoop",_wheel);
			break;
		}
	}
    
	public void MoveOut()
	{
		for(int i = 0 ; i < 5; i++)
		{
			if(m_isWheelEffectOn[i])
			{
				MoveOut(i);
				m_isWheelEffectOn[i] = false;
			}
		}
	
	}

	void MoveOut(int _wheel)
	{
		Debug.Log ("--------------------MOVE OUT  MOVE OUT  MOVE OUT  MOVE OUT  MOVE OUT  MOVE OUT  ");
		// Play with no name plays the object's default clip, which can differ from the SwordBack
		// clip played on open.
		m_ObjSwordMain[_wheel].GetComponent<Animation>().Play();


		Debug.Log ("---------------m_isAllReset  == " + m_isAllReset );

		// Only the first wheel in a MoveOut pass gets past here; it sets the flag so the rest skip
		// starting another poll.
		if (m_isAllReset == true)
		{	
			return ;
			
		}
		Debug.Log ("InvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeatingInvokeRepeating" );

		// Checks every 0.1 s, starting 0.5 s from now, whether all sword animations have ended.
		InvokeRepeating("OffSword",0.5f,0.1f);
		m_isAllReset = true;
	}

	void OffSword()
	{
		Debug.Log ("OffSword   OffSword   OffSword   OffSword   OffSword   ");
		// Waits on all five swords, including unopened ones, so any still playing delays the
		// close.
		if(!m_ObjSwordMain[0].GetComponent<Animation>().isPlaying &&
		   !m_ObjSwordMain[1].GetComponent<Animation>().isPlaying &&
		   !m_ObjSwordMain[2].GetComponent<Animation>().isPlaying &&
		   !m_ObjSwordMain[3].GetComponent<Animation>().isPlaying &&
		   !m_ObjSwordMain[4].GetComponent<Animation>().isPlaying)
		{
			CloseAllSword();
			CancelInvoke("OffSword");
			m_isAllReset = false;
		}
			
	}

	/// <summary>
	/// Also called from GladitorSwordWheel.AllReset; it hides both stages and rewinds both
	/// animations of every wheel but leaves sword clips and tweens untouched.
	/// </summary>
	public void CloseAllSword()
	{
		m_ObjWheel0[0].SetActive(false);
		m_ObjWheel0[1].SetActive(false);
		m_ObjWheel1[0].SetActive(false);
		m_ObjWheel1[1].SetActive(false);
		m_ObjWheel2[0].SetActive(false);
		m_ObjWheel2[1].SetActive(false);
		m_ObjWheel3[0].SetActive(false);
		m_ObjWheel3[1].SetActive(false);
		m_ObjWheel4[0].SetActive(false);
		m_ObjWheel4[1].SetActive(false);
		
		m_Wheel0Ani[0].Reset();
		m_Wheel0Ani[1].Reset();
		m_Wheel1Ani[0].Reset();
		m_Wheel1Ani[1].Reset();
		m_Wheel2Ani[0].Reset();
		m_Wheel2Ani[1].Reset();
		m_Wheel3Ani[0].Reset();
		m_Wheel3Ani[1].Reset();
		m_Wheel4Ani[0].Reset();
		m_Wheel4Ani[1].Reset();
	}

	public void ResetWheel(int _Wheel)
	{
		
	}

	public void RecorevySword()
	{
	}

	IEnumerator GoLoop( int _wheel)
	{
		yield return new WaitForSeconds(m_fDelayToLoop);
		switch (_wheel)
		{
		case 0 :      
			m_Wheel0Ani[1].Reset();
			m_Wheel0Ani[1].style = UITweener.Style.Loop;
			m_Wheel0Ani[1].enabled = true;
			m_ObjWheel0[1].SetActive(true);
			break;
		case 1 :       
			m_Wheel1Ani[1].Reset();   
			m_Wheel1Ani[1].style = UITweener.Style.Loop;
			m_Wheel1Ani[1].enabled = true;
			m_ObjWheel1[1].SetActive(true);      
			break;
		case 2 :
			m_Wheel2Ani[1].Reset();
			m_Wheel2Ani[1].style = UITweener.Style.Loop;
			m_Wheel2Ani[1].enabled = true;
			m_ObjWheel2[1].SetActive(true);
			break;
		case 3 :
			m_Wheel3Ani[1].Reset();
			m_Wheel3Ani[1].style = UITweener.Style.Loop;
			m_Wheel3Ani[1].enabled = true;
			m_ObjWheel3[1].SetActive(true);
			break;
		case 4 :
			m_Wheel4Ani[1].Reset();
			m_Wheel4Ani[1].style = UITweener.Style.Loop;
			m_Wheel4Ani[1].enabled = true;
			m_ObjWheel4[1].SetActive(true);
			break;
		}
	}
}//end class

/*
 * Switches every listed soldier between its run and idle animations by polling the host's game
 * state each frame. A flag makes each switch fire once: run on the first SpinRequest frame, then
 * idle on the first StopWheelEnd frame after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class G35_MG_BgSoldierMgr : MonoBehaviour {
	public MainGameHostPlus_Grid _MainHost;
	
	public List<G35_MG_Soldier> _Soldiers = new List<G35_MG_Soldier>();

	private enum AnimState 
	{	
		NONE = -1,
		WAIT = 0,
		RUN,
		DELAY,
	}
	
	private AnimState m_state;
	private AnimState m_nextState;
	
	
	private float m_fDelay;
	private float m_LastTime;
	
	private bool m_bChangeAnim;
	
	private void Awake()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
			// Without the flag, the soldiers' animations would restart every frame while the state
			// holds.
			if( _MainHost.MainGameState == MainGameHostPlus_Grid.State.SpinRequest && m_bChangeAnim == false)
			{
				PlaySoldierRun();
				m_bChangeAnim = true;
			}
			else  if( m_bChangeAnim == true && _MainHost.MainGameState == MainGameHostPlus_Grid.State.StopWheelEnd)
			{
				PlaySoldierNormal();
				m_bChangeAnim = false;
			}
	}

	private void PlaySoldierRun()
	{
		foreach( G35_MG_Soldier _Soldier in _Soldiers )
		{
			_Soldier.PlayRunAnim();
		}
	}

	private void PlaySoldierNormal()
	{
		foreach( G35_MG_Soldier _Soldier in _Soldiers )
		{
			_Soldier.PlayNormalAnim();
		}
	}
}

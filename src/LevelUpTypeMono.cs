/*
 * During Awake, activates the with-max-bet-up or without-max-bet-up object to match the pending
 * level-up type in LevelUpCtrl; any other type hides both.
 */
using UnityEngine;

public class LevelUpTypeMono : MonoBehaviour 
{
	public GameObject m_LvUpWithMaxBetUpObj;
	public GameObject m_LvUpWithoutMaxBetUpObj;

	void Awake()
	{
		// With either object unassigned, both are left untouched.
		if( m_LvUpWithMaxBetUpObj == null || m_LvUpWithoutMaxBetUpObj == null )
		{
			Debug.LogError( "m_LvUpWithMaxBetUpObj: " + m_LvUpWithMaxBetUpObj + ", m_LvUpWithoutMaxBetUpObj" + m_LvUpWithoutMaxBetUpObj );
			return ;
		}

		if( LevelUpCtrl.Instance.LvUpData != null )
		{
			m_LvUpWithMaxBetUpObj.gameObject.SetActive( LevelUpCtrl.Instance.LvUpData.m_LevelUpType == LevelUpType.WithMaxBetUp );
			m_LvUpWithoutMaxBetUpObj.gameObject.SetActive( LevelUpCtrl.Instance.LvUpData.m_LevelUpType == LevelUpType.WithoutMaxBetUp );
		}else{
			Debug.LogError( "no Level Up Data" );
		}
    }
}

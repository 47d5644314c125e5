/*
 * Boolean condition that passes when m_value equals m_condition (default true); a match latches
 * success and a later mismatch does not clear it.
 */
using UnityEngine;

[System.Serializable]
public class Condition_Bool : Condition
{
	public bool m_condition = true;
	public bool m_value = false;

	public Condition_Bool()
	{
		m_conditionMode = eConditionMode.BOOL;
	}

	public void SetValue(bool _set){
		m_value = _set;
	}

	public void SetCondition(bool _condition){
		m_condition = _condition;
	}

	public override bool CheckCondition(){
		if( m_value == m_condition ){
			SetConditionIsSuccess(true);
		}
		return GetConditionSuccess();
	}
}

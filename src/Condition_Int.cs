/*
 * Integer condition comparing m_value against m_condition with the operator in m_type (default
 * EQUAL); a passing comparison latches success in the base flag and a failing one leaves the flag
 * as it was.
 */
using UnityEngine;

[System.Serializable]
public class Condition_Int : Condition
{
	public Condition.eConditionType m_type = eConditionType.EQUAL;
	public int m_condition = 0;
	public int m_value = 0;

	public Condition_Int()
	{
		m_conditionMode = eConditionMode.INT;
	}

	public void SetValue(int _set){
		m_value = _set;
	}

	public void SetCondition(eConditionType _type ,int _condition){
		m_type = _type;
		m_condition = _condition;
	}

	public override bool CheckCondition(){

		// Operands are value then threshold: with GREATER, m_value 5 and m_condition 3 give 5 > 3
		// and succeed, while LESS with the same numbers fails.
		switch( m_type ){
			case eConditionType.EQUAL:
				if( m_value == m_condition ){
					SetConditionIsSuccess(true);
				}
				break;
			case eConditionType.GREATER:
				if( m_value > m_condition ){
					SetConditionIsSuccess(true);
				}
				break;
			case eConditionType.GREATEREQUAL:
				if( m_value >= m_condition ){
					SetConditionIsSuccess(true);
				}
				break;
			case eConditionType.LESS:
				if( m_value < m_condition ){
					SetConditionIsSuccess(true);
				}
				break;
			case eConditionType.LESSEQUAL:
				if( m_value <= m_condition ){
					SetConditionIsSuccess(true);
				}
				break;
		}

		return GetConditionSuccess();
	}
}

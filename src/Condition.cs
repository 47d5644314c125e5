/*
 * Base for flow conditions: holds a success flag that subclasses set when their test passes, and
 * CheckCondition here only returns it, so success stays until SetConditionIsSuccess(false) is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class Condition : ScriptableObject
{
	public enum eConditionMode{
		BASE = 0,
		BOOL,
		INT,
	}
	public eConditionMode m_conditionMode;

	public enum eConditionType{
		GREATER = 0,
		GREATEREQUAL,
		EQUAL,
		LESS,
		LESSEQUAL,
	}

	//state
	private bool m_isConditionSuccess = false;

	public void SetConditionIsSuccess( bool _set ){m_isConditionSuccess = _set;}
	public bool GetConditionSuccess(){return m_isConditionSuccess;}
	public virtual bool CheckCondition(){
		return m_isConditionSuccess;}

}

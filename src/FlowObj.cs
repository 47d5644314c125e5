/*
 * One step of a flow line. It maps condition names to Condition objects and, under the same names,
 * to the step to enter when that condition passes. FlowLine reads both maps, the two durations and
 * m_isTransformHide. It calls the three When hooks on entering the step, after the in animation
 * and after the out animation.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FlowConditionMapData 
{
	public string key = string.Empty;
	public Condition value;
	public Condition.eConditionMode mode = Condition.eConditionMode.BOOL;
	public string target;
}

public class FlowObj : MonoBehaviour
{
	//FlowLine will check below 2 syb
	public float m_InAnimDuration = 0f;
	public float m_outAnimDuration = 0f;

	public bool m_isTransformHide = true;

	//data
	[SerializeField]
	public List<FlowConditionMapData> m_conditionList = new List<FlowConditionMapData>();
	public Dictionary<string, Condition> m_conditionMap = new Dictionary<string, Condition>();
	public Dictionary<string, string> m_nextTargetMap = new Dictionary<string, string>();

	// Use this for initialization
	void Awake () {
		//初始化conditionlist
		foreach( FlowConditionMapData data in m_conditionList ){
			// Repeated keys overwrite earlier entries in both maps.
			m_conditionMap[data.key] = data.value;
			m_nextTargetMap[data.key] = data.target;
		}
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetCondition_BOOL( string _name , bool _set ){
		// Does nothing if the name is missing or the condition is not BOOL mode, so the cast below
		// cannot fail.
		if( m_conditionMap.ContainsKey(_name) && m_conditionMap[_name].m_conditionMode == Condition.eConditionMode.BOOL ){
			Condition_Bool temp = (Condition_Bool)m_conditionMap[_name];
			temp.m_value = _set;
		}
	}

	public void SetCondition_INT( int _set ){
		// Every INT condition on this step receives the same value.
		foreach( KeyValuePair<string, Condition> pair in m_conditionMap ){
			if( pair.Value.m_conditionMode == Condition.eConditionMode.INT ){
				Condition_Int temp = (Condition_Int)pair.Value;
				temp.m_value = _set;
			}
		}
	}

	public void RemoveCondition( string _name ){
		m_conditionMap.Remove(_name);
		m_nextTargetMap.Remove(_name);
	}

	public Condition AddCondition( Condition.eConditionMode _mode, string _name , string _targetObjName ){
		Condition temp = null;

		// Any other mode, such as BASE, adds nothing and returns null; an existing name is
		// replaced by a fresh condition whose success flag is false.
		switch( _mode ){
			case Condition.eConditionMode.BOOL:
				temp = ScriptableObject.CreateInstance<Condition_Bool>();
				m_conditionMap[_name] = temp;
				m_nextTargetMap[_name] = _targetObjName;
				break;
			case Condition.eConditionMode.INT:
				temp = ScriptableObject.CreateInstance<Condition_Int>();
				m_conditionMap[_name] = temp;
				m_nextTargetMap[_name] = _targetObjName;
				break;
		}

		return temp;
	}

	public virtual void WhenSetingFlow(){
		Debug.Log("WhenSetingFlow - "+gameObject.name, Debug.PrintLevel.all);
	}
	public virtual void WhenInAnimDone(){
		Debug.Log("WhenInAnimDone - "+gameObject.name, Debug.PrintLevel.all);
	}
	public virtual void WhenOutAnimDone(){
		Debug.Log("WhenOutAnimDone - "+gameObject.name, Debug.PrintLevel.all);
	}
}

/*
 * Runs one sequence of FlowObj steps keyed by name. Each frame, unless an animation is running, it
 * checks the current step's conditions. The first that passes stores its target name and starts
 * the out animation. That coroutine then hides the old step, looks up the target and plays its in
 * animation. m_isAnimationPlaying blocks condition checks for the full duration of either
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FlowObjMapData 
{
	public string key = string.Empty;
	public FlowObj value;
}

public class FlowLine : MonoBehaviour
{
	//state
	public FlowObj m_currentFlow = null;
	public bool m_isAnimationPlaying = false;

	//data
	[SerializeField]
	public List<FlowObjMapData> m_FlowObjList = new List<FlowObjMapData>();
	public Dictionary<string, FlowObj> m_FlowObjMap = new Dictionary<string, FlowObj>();

	//tmp
	public string m_nextFlowName = string.Empty;

	//self component
	public static FlowLine Instance = null;

	// Use this for initialization
	void Awake () {
		//初始化flowlist
		foreach( FlowObjMapData data in m_FlowObjList ){
			// A repeated key later in the list overwrites the earlier entry.
			m_FlowObjMap[data.key] = data.value;
		}
	}
	void Start () {
		// The static Instance is whichever FlowLine ran Start last.
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if( m_currentFlow != null ){
			GoNextFlow();
		}
	}
	
	public void RemoveFlowObj( string _name ){
		m_FlowObjMap.Remove(_name);
	}

	/// <summary>
	/// The name must be in the map and no transition may be pending, otherwise m_currentFlow can
	/// stay null and PlayInAnim throws.
	/// </summary>
	public void SetStartState( string _flowName ){
		Debug.Log(_flowName, Debug.PrintLevel.all);
		SetCurrentFlow(_flowName);
		PlayInAnim();
	}

	public void LoadFlowFromResource( string _ResourceName ,GameObject _anchor , Vector3 _Pos ){

		GameObject loadPrefab = Resources.Load(_ResourceName) as GameObject;
		GameObject temp = Instantiate( loadPrefab,Vector3.zero, Quaternion.identity) as GameObject;
		temp.transform.parent = _anchor.transform;
		temp.transform.localScale = Vector3.one;
		temp.transform.localPosition = _Pos;

		m_FlowObjMap[_ResourceName] = temp.GetComponent<FlowObj>();
	}
	public void SetCurrentFlow( string _flowName ){

		//如果正在folw中先呼叫目前flow淡出
		if( m_nextFlowName != string.Empty ){
			PlayOutAnim();
		}
		else if( m_FlowObjMap.ContainsKey(_flowName) == false ){
			Debug.Log("m_FlowObjMap not contain key "+_flowName, Debug.PrintLevel.all);
		}
		else{
			m_currentFlow = m_FlowObjMap[_flowName];
			m_currentFlow.WhenSetingFlow();
		}
	}

	public void PlayInAnim(){
		m_currentFlow.gameObject.SetActive(true);
		StartCoroutine( FlowInAnim(m_currentFlow.m_InAnimDuration) );
	}
	IEnumerator FlowInAnim( float _duration ){
		m_isAnimationPlaying = true;
		yield return new WaitForSeconds(_duration);

		m_isAnimationPlaying = false;
		m_currentFlow.WhenInAnimDone();
	}

	public void PlayOutAnim(){
		StartCoroutine( FlowOutAnim(m_currentFlow.m_outAnimDuration) );
	}
	IEnumerator FlowOutAnim( float _duration ){
		m_isAnimationPlaying = true;
		yield return new WaitForSeconds(_duration);

		m_isAnimationPlaying = false;
		FlowObj tempFlow = m_currentFlow;
		if( tempFlow.m_isTransformHide )tempFlow.gameObject.SetActive(false);
		tempFlow.WhenOutAnimDone();

		//load next setting
		string nextFlow = string.Empty;
		if( m_nextFlowName != string.Empty ){
			nextFlow = m_nextFlowName;
			m_nextFlowName = string.Empty;
		}
		if( nextFlow != string.Empty ){
			m_currentFlow = null;
			SetCurrentFlow(nextFlow);
			// If the target was not in the map, the previous step is kept and played in again.
			if( m_currentFlow == null ) m_currentFlow = tempFlow;
			PlayInAnim();
		}
	}

	public void GoNextFlow(){
		if( m_isAnimationPlaying ){}
		else{
			foreach( KeyValuePair<string, Condition> pair in m_currentFlow.m_conditionMap ){
				if( pair.Value.CheckCondition() ){
					// Storing the pending name first makes the SetCurrentFlow call below start the
					// out animation instead of switching at once.
					m_nextFlowName = m_currentFlow.m_nextTargetMap[pair.Key];
					SetCurrentFlow(m_currentFlow.m_nextTargetMap[pair.Key]);
					break;
				}
			}
		}
	}
}

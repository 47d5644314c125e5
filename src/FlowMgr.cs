/*
 * Registry of flow-line objects by name, kept in two maps: the raw objects and their FlowLine
 * components. Each registered object must be a GameObject carrying a FlowLine, otherwise the
 * as-cast yields null and GetComponent throws.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FlowMapData 
{
	public string key = string.Empty;
	public Object value;
}

public class FlowMgr : MonoBehaviour
{
	//data
	[SerializeField]
	public List<FlowMapData> m_FlowLineList = new List<FlowMapData>();
	public Dictionary<string, Object> m_FlowLineMap = new Dictionary<string, Object>();
	public Dictionary<string, FlowLine> m_FlowLineComponentMap = new Dictionary<string, FlowLine>();

	//self component
	public static FlowMgr Instance = null;

	// Use this for initialization
	void Awake () {
		//初始化flowlist
		foreach( FlowMapData data in m_FlowLineList ){
			m_FlowLineMap[data.key] = data.value;
			GameObject temp = m_FlowLineMap[data.key] as GameObject;
			m_FlowLineComponentMap[data.key] = temp.GetComponent<FlowLine>();
		}
		
		Instance = this;
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public Object CreateFlowLine( string _name ){
		// The clone is named FlowLine_ plus the given name but registered under the bare name.
		Object temp = Instantiate(Resources.Load("DEF_FlowLine"));
		temp.name = "FlowLine_"+_name;

		AddFlowLine(_name, temp);
		return temp;
	}
	public void RemoveFlowLine( string _name ){
		// The object is destroyed before its entries go; an unknown name throws
		// KeyNotFoundException here.
		Destroy(m_FlowLineMap[_name]);
		m_FlowLineMap.Remove(_name);
		m_FlowLineComponentMap.Remove(_name);
	}
	public FlowLine GetFlowLine( string _name ){
		return m_FlowLineComponentMap[_name];
	}
	public void AddFlowLine( string _name , Object _flowLine){
		// Unlike the indexer in Awake, Add throws ArgumentException when the name is already
		// registered.
		m_FlowLineMap.Add(_name, _flowLine);
		GameObject temp = m_FlowLineMap[_name] as GameObject;
		m_FlowLineComponentMap.Add(_name, temp.GetComponent<FlowLine>());
	}
}

/*
 * Lights the line markers that match award lines. At Start it gathers every LineLight under
 * LightsRoot and subscribes to the award control's show and stop events. It keeps a list of all
 * lights and a second list of those lit by line shows. Event indices are zero-based, while lights
 * are matched by LightID. The subscriptions are removed in OnDestroy.
 */
using UnityEngine;

public class LineLightController : MonoBehaviour
{
	public AwardDisplayControl m_AwardControl;
	public GameObject LightsRoot;
	
	private DynamicList<LineLight> m_LightList;
	private DynamicList<LineLight> m_LightingList;

	// Use this for initialization
	void Start ()
	{
		m_LightList = new DynamicList<LineLight>();
		m_LightingList = new DynamicList<LineLight>();
		
		if(LightsRoot == null)
		{
			Debug.LogError(this.GetType().Name + " is Error : LineRoot is null!");
			// Returning here skips the event subscriptions, so none of the award events are
			// handled.
			return;
		}
		
		LineLight[] lightArray = LightsRoot.transform.GetComponentsInChildren<LineLight>();

		for(int i = 0, iMax = lightArray.Length; i < iMax; i++)
		{
			m_LightList.Add(lightArray[i]);
		}
		
		m_AwardControl.Event_ShowAllLines += ShowAllLight;
		m_AwardControl.Event_ShowSingleLine += ShowLineLight;
		m_AwardControl.Event_StopShowSingleLine += UnShowLineLight;
		m_AwardControl.Event_ShowBingoFinished += UnShowAllLineLight;
		m_AwardControl.Event_StopShowAllLines += UnShowAllLineLight;
		m_AwardControl.Event_StopAwardShowLines += UnShowAllLineLight;
	}
	
	void OnDestroy()
	{
		if(m_AwardControl != null)
		{
			m_AwardControl.Event_ShowAllLines -= ShowAllLight;
			m_AwardControl.Event_ShowSingleLine -= ShowLineLight;
			m_AwardControl.Event_StopShowSingleLine -= UnShowLineLight;
			m_AwardControl.Event_ShowBingoFinished -= UnShowAllLineLight;
			m_AwardControl.Event_StopShowAllLines -= UnShowAllLineLight;
			m_AwardControl.Event_StopAwardShowLines -= UnShowAllLineLight;
		}
		
	}
	
	public void ShowLineLight(int Index)
	{
		Index++;
		LineLight[] lightAry = System.Array.FindAll(m_LightList.ToArray(), (LineLight v)=>{return v.LightID == Index;});
		
		for(int i = 0, iMax = lightAry.Length; i < iMax; i++)
		{
			lightAry[i].ShowLight();
			
			// Add To Lighting List
			m_LightingList.Add(lightAry[i]);
		}
	}
	
	public void ShowAllLight(int[] Ary)
	{
		// Clear all currently lighting
		m_LightingList.Clear();
		
		for(int i = 0, iMax = Ary.Length; i < iMax; i++)
		{
			int pos = Ary[i];
			ShowLineLight(pos);
		}
	}
	
	public void UnShowLineLight(int Index)
	{
		if(m_LightingList.Count == 0)
			return;
		
		Index++;
		// Only lights recorded in the lit list are searched. A light turned on by ShineAllLight is
		// not recorded there, so it is not hidden here.
		LineLight[] lightAry = System.Array.FindAll(m_LightingList.ToArray(), (LineLight v)=>{return v.LightID == Index;});
		
		for(int i = 0, iMax = lightAry.Length; i < iMax; i++)
		{
			lightAry[i].HideLight();
			
			// Remove From lighting list
			m_LightingList.Remove(lightAry[i]);
		}	
	}
	
	public void UnShowAllLineLight()
	{
		for(int i = 0, iMax = m_LightList.Count; i < iMax; i++)
		{
			m_LightList[i].HideLight();
		}
		
		m_LightingList.Clear();
	}
	
	public void ShineAllLight()
	{
		// Shining is tracked by each light itself; the lit list is emptied so later line hides do
		// not touch these lights.
		m_LightingList.Clear();
		
		for(int i = 0, iMax = m_LightList.Count; i < iMax; i++)
		{
			m_LightList[i].ShineLight();
		}
	}
	
	public void UnShineAllLight()
	{
		for(int i = 0, iMax = m_LightList.Count; i < iMax; i++)
		{
			m_LightList[i].UnShineLight();
		}

		m_LightingList.Clear();
	}
}

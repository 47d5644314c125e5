/*
 * Step that hides both Mona and both InfoWindows siblings and adds a BOOL condition toward
 * step4_2. After its in animation it reactivates itself and sets the condition true, so FlowLine
 * advances on its next update.
 */
using UnityEngine;

public class Tutorial_Step1_4_1 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){

		transform.parent.FindChild("Mona1").gameObject.SetActive(false);
		transform.parent.FindChild("Mona2").gameObject.SetActive(false);
		transform.parent.FindChild("InfoWindows1").gameObject.SetActive(false);
		transform.parent.FindChild("InfoWindows2").gameObject.SetActive(false);

		gameObject.SetActive(true);
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step4_2");
	}
	public override void WhenInAnimDone(){

		gameObject.SetActive(true);

		GameObject flowLine = GameObject.Find("Panel Tutorial Step1");
		flowLine.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition",true);
	}
	public override void WhenOutAnimDone(){
	}
}

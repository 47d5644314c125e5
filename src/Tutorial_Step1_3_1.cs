/*
 * Step that hides Mona1 and InfoWindows1, adds a BOOL condition toward step3_2 and sets it true
 * after its in animation, so the line moves on without input; after its out animation it
 * reactivates itself.
 */
using UnityEngine;

public class Tutorial_Step1_3_1 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){

		transform.parent.FindChild("Mona1").gameObject.SetActive(false);
		transform.parent.FindChild("InfoWindows1").gameObject.SetActive(false);

		gameObject.SetActive(true);
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step3_2");
	}
	public override void WhenInAnimDone(){

		GameObject flowLine = GameObject.Find("Panel Tutorial Step1");
		flowLine.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition",true);
	}
	public override void WhenOutAnimDone(){
		gameObject.SetActive(true);
	}
}

/*
 * First step of the Step2 line, matching Step1_1 but with the mask under Group/Screen Blocker:
 * window sound, hole-free mask, a BOOL condition toward step2_1, set true on the Step2 panel's
 * current flow after the in animation.
 */
using UnityEngine;

public class Tutorial_Step2_1_1 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){

		transform.FindChild("TutorialSound").GetComponent<TutorialSoundMgr>().PlayTutorial_Window_In();

		transform.FindChild("Group/Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask",
																								   MaskTool.setMask(10, 10, new Vector2(0,0), new Vector2(0,0) ) );

		gameObject.SetActive(true);
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step2_1");
	}
	public override void WhenInAnimDone(){
		GameObject flowLine = GameObject.Find("Panel Tutorial Step2");
		flowLine.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition",true);
	}

	public override void WhenOutAnimDone(){
	}
}

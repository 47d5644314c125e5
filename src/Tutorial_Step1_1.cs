/*
 * First step of the Step1 line. On entry it plays the window sound, sets a mask with no hole and
 * adds a BOOL condition toward step2_1, then sets that condition true once its in animation ends.
 */
using UnityEngine;

public class Tutorial_Step1_1 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){
		transform.FindChild("TutorialSound").GetComponent<TutorialSoundMgr>().PlayTutorial_Window_In();

		transform.FindChild("Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask",
				 MaskTool.setMask(10, 10, new Vector2(0,0), new Vector2(0,0) ) );

		gameObject.SetActive(true);
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step2_1");
	}
	public override void WhenInAnimDone(){
		GameObject flowLine = GameObject.Find("Panel Tutorial Step1");
		flowLine.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition",true);
	}
	public override void WhenOutAnimDone(){
		// Undoes the hide that FlowOutAnim applies just before this call when m_isTransformHide is
		// set.
		gameObject.SetActive(true);
	}
}

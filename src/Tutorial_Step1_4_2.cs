/*
 * Step that plays the window sound through the static TutorialSoundMgr and adds a BOOL condition
 * toward step5_1, set true after its in animation. A TutorialSoundMgr whose Start has run must
 * exist.
 */
using UnityEngine;

public class Tutorial_Step1_4_2 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){
		TutorialSoundMgr.Instance.PlayTutorial_Window_In();

		gameObject.SetActive(true);

		AddCondition(Condition.eConditionMode.BOOL, "condition", "step5_1");
	}
	public override void WhenInAnimDone(){
		GameObject flowLine = GameObject.Find("Panel Tutorial Step1");
		flowLine.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition",true);
	}

	public override void WhenOutAnimDone(){
	}

	public void ClickButton(){
	}
}

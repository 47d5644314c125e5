/*
 * Step that waits for a button: on entry it points the Btn child's UIButtonMessage at ClickButton
 * and adds a BOOL condition toward step4_1.
 */
using UnityEngine;

public class Tutorial_Step1_3_2 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){
		TutorialSoundMgr.Instance.PlayTutorial_Window_In();

		gameObject.SetActive(true);

		transform.FindChild("Btn").GetComponent<UIButtonMessage>().target = gameObject; 
		transform.FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "ClickButton";

		AddCondition(Condition.eConditionMode.BOOL, "condition", "step4_1");
	}
	public override void WhenInAnimDone(){

		gameObject.SetActive(true);
	}
	public override void WhenOutAnimDone(){

	}

	/// <summary>
	/// The condition latches, so a click during an animation takes effect once FlowLine resumes
	/// checking.
	/// </summary>
	public void ClickButton(){
		TutorialSoundMgr.Instance.PlayTutorial_Button_Click();

		GameObject flowLine = GameObject.Find("Panel Tutorial Step1");
		flowLine.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition",true);
	}
}

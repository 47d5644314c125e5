/*
 * Tutorial step that, when set in the flow, plays the window sound and puts a generated mask
 * texture on the sibling "Mask" UITexture. It then shows arrow7, adds a bool condition tied to
 * "step8_2" and hides itself. When its in-animation finishes, it sets the "condition" bool on the
 * current flow of "Panel Tutorial Step3" and hides again.
 */
using UnityEngine;

public class Tutorial_Step3_8_1 : FlowObj {
	// Use this for initialization
	private void Start () 
	{

	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}

	public override void WhenSetingFlow()
	{
		TutorialSoundMgr.Instance.PlayTutorial_Window_In();

		// create mask
		Texture2D maskTexture = MaskTool.setMask(156, 80, 
			new Vector2(128.0f, 72.0f), new Vector2(136.0f, 80.0f));
		transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", maskTexture);

		// arrow
		transform.parent.parent.FindChild("Tutorial panel/arrow7").gameObject.SetActive(true);

		// add flow condition
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step8_2");

		// self disable
		gameObject.SetActive(false);
	}

	public override void WhenInAnimDone()
	{
		GameObject flowRoot = GameObject.Find("Panel Tutorial Step3");
		flowRoot.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);

		gameObject.SetActive(false);
	}

	public override void WhenOutAnimDone()
	{
		gameObject.SetActive(false);
	}
}

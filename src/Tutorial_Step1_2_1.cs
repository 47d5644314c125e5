/*
 * Step that cuts a 25 by 12 hole (x 110–134, y 0–11) in a 156 by 80 mask and shows arrow1 on
 * entry, with a condition toward step3_1. After its out animation it restores the hole-free mask
 * and hides the arrow.
 */
using UnityEngine;

public class Tutorial_Step1_2_1 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){
		transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask",
				 MaskTool.setMask(156, 80, new Vector2(110,0), new Vector2(135,12) ) );

		transform.parent.parent.FindChild("Tutorial panel/arrow1").gameObject.SetActive(true);

		gameObject.SetActive(false);
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step3_1");
	}

	public override void WhenInAnimDone(){
		// PlayInAnim reactivated this object after WhenSetingFlow hid it, so it is hidden again
		// here.
		gameObject.SetActive(false);
	}

	public override void WhenOutAnimDone(){
		transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask",
				 MaskTool.setMask(10, 10, new Vector2(0,0), new Vector2(0,0) ) );

		transform.parent.parent.FindChild("Tutorial panel/arrow1").gameObject.SetActive(false);

		gameObject.SetActive(true);
	}
}

/*
 * Step that opens a 22 by 12 hole (x 114–135, y 0–11) in a 156 by 80 mask, shows arrow1 and adds a
 * BOOL condition toward step3_1. After its out animation it restores the hole-free mask, hides the
 * arrow and reactivates itself.
 */
using UnityEngine;

public class Tutorial_Step2_2_1 : FlowObj{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void WhenSetingFlow(){
		transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask",
																						 MaskTool.setMask(156, 80, new Vector2(114,0), new Vector2(136,12) ) );
		
		transform.parent.parent.FindChild("Tutorial panel/arrow1").gameObject.SetActive(true);
		
		AddCondition(Condition.eConditionMode.BOOL, "condition", "step3_1");
		gameObject.SetActive(false);
	}
	
	public override void WhenInAnimDone(){
		// Hides the object again after PlayInAnim activated it.
		gameObject.SetActive(false);
	}
	
	public override void WhenOutAnimDone(){
		transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask",
																						 MaskTool.setMask(10, 10, new Vector2(0,0), new Vector2(0,0) ) );
		
		transform.parent.parent.FindChild("Tutorial panel/arrow1").gameObject.SetActive(false);
		
		gameObject.SetActive(true);
	}
}

/*
 * Runs one tutorial step. Setup plays the window sound, sets a mask texture, shows arrow8 and adds
 * the "condition"/"step7_2" BOOL condition. When the in-animation ends, it sets that condition
 * true on the flow of "Panel Tutorial Step3".
 */
using UnityEngine;

public class Tutorial_Step3_7_1 : FlowObj 
{
    void Start() 
    {
	
	}
	
	void Update() 
    {
	}

    public override void WhenSetingFlow()
    {
        TutorialSoundMgr.Instance.PlayTutorial_Window_In();

        transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(118, 72), new Vector2(125, 80)));

        transform.parent.parent.FindChild("Tutorial panel/arrow8").gameObject.SetActive(true);
        AddCondition(Condition.eConditionMode.BOOL, "condition", "step7_2");

        // The object hides itself right after setup, while arrow8 stays visible.
        gameObject.SetActive(false);
       
    }

    public override void WhenInAnimDone()
    {     
        GameObject obj = GameObject.Find("Panel Tutorial Step3");
        FlowLine myFlowLine = obj.GetComponent<FlowLine>();
        myFlowLine.m_currentFlow.SetCondition_BOOL("condition", true);
        gameObject.SetActive(false);
    }

    public override void WhenOutAnimDone()
    {
         gameObject.SetActive(false);
    }
}

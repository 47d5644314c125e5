/*
 * Runs one tutorial step. Setup adds a BOOL condition "condition" with "step4_1", hides the
 * sibling Group and shows BlockerAll. When the in-animation ends, it sets that condition true on
 * the current flow of the FlowLine on "Panel Tutorial Step2". After the out-animation it reverses
 * the two toggles and stops the host's effect.
 */
using UnityEngine;

public class Tutorial_Step2_3_1 : FlowObj
{
  
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public override void WhenSetingFlow()
    {
        AddCondition(Condition.eConditionMode.BOOL, "condition", "step4_1");

        GameObject Group = transform.parent.FindChild("Group").gameObject;
        Group.SetActive(false);
        GameObject BlockerAll = transform.parent.FindChild("BlockerAll").gameObject;
        BlockerAll.SetActive(true);

       

    }    

    public override void WhenInAnimDone()
    {
            GameObject obj = GameObject.Find("Panel Tutorial Step2");
            FlowLine myFlowLine = obj.GetComponent<FlowLine>();
            myFlowLine.m_currentFlow.SetCondition_BOOL("condition", true);
    }

    public override void WhenOutAnimDone()
    {
        GameObject Group = transform.parent.FindChild("Group").gameObject;
        Group.SetActive(true);

        GameObject BlockerAll = transform.parent.FindChild("BlockerAll").gameObject;
        BlockerAll.SetActive(false);

        // MainGameHost is found under the ancestor five parents up, so this breaks if the
        // hierarchy depth changes.
        GameObject Tutorial = transform.parent.parent.parent.parent.parent.FindChild("MainGameHost").gameObject;
        Tutorial.GetComponent<MainGameHost>().EffectController.StopPlayingEffect();
    }

    
   
}

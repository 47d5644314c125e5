/*
 * Shows this step and registers a BOOL condition paired with step4_3; when the in-animation ends
 * it looks up "Panel Tutorial Step2" by name and sets "condition" true on its FlowLine's current
 * flow, with no button involved.
 */
using UnityEngine;

public class Tutorial_Step2_4_2 : FlowObj
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void WhenSetingFlow()
    {
        gameObject.SetActive(true);
        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step4_3");
    }

    public override void WhenInAnimDone()
    {
        GameObject Tutorial_Step2 = GameObject.Find("Panel Tutorial Step2");
        Tutorial_Step2.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }

    public override void WhenOutAnimDone()
    {}

}

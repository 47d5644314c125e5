/*
 * Registers a BOOL condition paired with step7_1 and swaps Group for BlockerAll while the step
 * plays; the end of the in-animation sets "condition" true on the Step2 panel's current flow, and
 * the out-animation hook swaps the two back and stops the effects of MainGameHost's
 * EffectController.
 */
using UnityEngine;

public class Tutorial_Step2_6_1 : FlowObj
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
        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step7_1");

        this.transform.parent.FindChild("Group").gameObject.SetActive(false);
        this.transform.parent.FindChild("BlockerAll").gameObject.SetActive(true);
    }

    public override void WhenInAnimDone()
    {
        GameObject Tutorial_Step2 = GameObject.Find("Panel Tutorial Step2");
        Tutorial_Step2.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }

    public override void WhenOutAnimDone()
    {
        this.transform.parent.FindChild("Group").gameObject.SetActive(true);
        this.transform.parent.FindChild("BlockerAll").gameObject.SetActive(false);

        // Walks five parents up to reach MainGameHost; if this object is reparented, FindChild
        // returns null and this line throws.
        this.transform.parent.parent.parent.parent.parent.FindChild("MainGameHost").GetComponent<MainGameHost>().EffectController.StopPlayingEffect();
    }
}

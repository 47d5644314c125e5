/*
 * Highlights a region: setting the flow writes a _Mask texture from MaskTool.setMask onto the
 * sibling Mask, shows arrow2, registers a BOOL condition paired with step5_1 and keeps this object
 * hidden; the out-animation hook puts back the mask built from setMask(10, 10, zero, zero), hides
 * arrow2 and reactivates the object.
 */
using UnityEngine;

public class Tutorial_Step2_4_3 : FlowObj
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
        this.transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(43, 0), new Vector2(50, 12)));
        this.transform.parent.parent.FindChild("Tutorial panel/arrow2").gameObject.SetActive(true);

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step5_1");

        // Also hidden in WhenInAnimDone, so only WhenOutAnimDone turns this object back on.
        gameObject.SetActive(false);
    }

    public override void WhenInAnimDone()
    {
        gameObject.SetActive(false);
    }

    public override void WhenOutAnimDone()
    {
        this.transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(10, 10, new Vector2(0, 0), new Vector2(0, 0)));
        this.transform.parent.parent.FindChild("Tutorial panel/arrow2").gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}

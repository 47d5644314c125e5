/*
 * Setting the flow writes a _Mask texture onto Group/Screen Blocker/Mask, shows arrow1 and this
 * step, registers a BOOL condition paired with step6_1 and switches Blocker4 off; the
 * out-animation hook undoes the mask, arrow and blocker changes, restoring the setMask(10, 10,
 * zero, zero) texture, hiding arrow1 and turning Blocker4 back on.
 */
using UnityEngine;

public class Tutorial_Step2_5_1 : FlowObj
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
        this.transform.parent.FindChild("Group/Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(114, 0), new Vector2(136, 12)));
        this.transform.parent.FindChild("Group/Tutorial panel/arrow1").gameObject.SetActive(true);

        gameObject.SetActive(true);
        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step6_1");

        // Paired with the reactivation in WhenOutAnimDone; anything else hidden here needs a
        // matching undo there.
        this.transform.parent.FindChild("Group/Screen Blocker/Blocker4").gameObject.SetActive(false);
    }

    public override void WhenInAnimDone()
    {
        
    }

    public override void WhenOutAnimDone()
    {
        this.transform.parent.FindChild("Group/Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(10, 10, new Vector2(0, 0), new Vector2(0, 0)));
        this.transform.parent.FindChild("Group/Tutorial panel/arrow1").gameObject.SetActive(false);

        this.transform.parent.FindChild("Group/Screen Blocker/Blocker4").gameObject.SetActive(true);
    }
}

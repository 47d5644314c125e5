/*
 * Setting the flow resets the screen-blocker mask, plays the window sound, hides Mona1 and
 * InfoWindows1, shows this step and registers a BOOL condition paired with step4_2; when the
 * in-animation ends, that condition is set true on the current flow of the FlowLine on "Panel
 * Tutorial Step2".
 */
using UnityEngine;

public class Tutorial_Step2_4_1 : FlowObj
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
        // Three parents up must hold Group and TutorialSound, or FindChild returns null and this
        // line throws.
        transform.parent.parent.parent.FindChild("Group/Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(10, 10, new Vector2(0, 0), new Vector2(0, 0)));
        transform.parent.parent.parent.FindChild("TutorialSound").GetComponent<TutorialSoundMgr>().PlayTutorial_Window_In();
        transform.parent.FindChild("Mona1").gameObject.SetActive(false);
        transform.parent.FindChild("InfoWindows1").gameObject.SetActive(false);
        gameObject.SetActive(true);

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step4_2");
    }

    public override void WhenInAnimDone()
    {
        GameObject Tutorial_Step2 = GameObject.Find("Panel Tutorial Step2");
        Tutorial_Step2.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }

    public override void WhenOutAnimDone()
    {
    }

}

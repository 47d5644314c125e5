/*
 * An automatic highlight step: setting the flow plays the window sound, writes a _Mask texture
 * onto the sibling Mask, shows arrow1 under Tutorial panel, registers a BOOL condition paired with
 * step2_2 and hides this object.
 */
using UnityEngine;

public class Tutorial_Step3_2_1 : FlowObj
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
        TutorialSoundMgr.Instance.PlayTutorial_Window_In();
        this.transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(20, 0), new Vector2(35, 12)));
        this.transform.parent.parent.FindChild("Tutorial panel/arrow1").gameObject.SetActive(true);

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step2_2");
        gameObject.SetActive(false);
    }

    public override void WhenInAnimDone()
    {
        // No click is awaited: as soon as the in-animation ends, the key is set true on the Step3
        // panel's current flow.
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        Tutorial_Step3.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
        gameObject.SetActive(false);
    }

    public override void WhenOutAnimDone()
    {
        gameObject.SetActive(false);
    }
}

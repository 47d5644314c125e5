/*
 * Third automatic highlight: plays the window sound, writes a _Mask texture from setMask with its
 * own offsets onto the sibling Mask, shows arrow3 under Tutorial panel, registers a BOOL condition
 * paired with step4_2 and hides this object.
 */
using UnityEngine;

public class Tutorial_Step3_4_1 : FlowObj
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
        this.transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(48, 0), new Vector2(66, 7)));
        this.transform.parent.parent.FindChild("Tutorial panel/arrow3").gameObject.SetActive(true);

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step4_2");
        gameObject.SetActive(false);
    }

    public override void WhenInAnimDone()
    {
        // No click is needed; the key flips to true the moment the in-animation finishes.
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        Tutorial_Step3.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
        gameObject.SetActive(false);
    }

    public override void WhenOutAnimDone()
    {
        gameObject.SetActive(false);
    }
}

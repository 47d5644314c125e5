/*
 * The button window for the first highlight: setting the flow shows this step and LabelPlus1,
 * wires Btn1 and Btn2 to the handlers below and registers a BOOL condition paired with step3_1;
 * the out-animation hook hides LabelPlus1 again. ClickButton1 runs the same exit sequence as
 * Tutorial_Step3_1_1, while ClickButton2 hides arrow1, enables Blocker1_step2_1 and sets
 * "condition" true on the Step3 panel's current flow.
 */
using UnityEngine;

public class Tutorial_Step3_2_2 : FlowObj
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
        this.transform.FindChild("LabelPlus1").gameObject.SetActive(true);
        // Btn1 and Btn2 are children of this object here, unlike the later Step3 windows that look
        // them up under the parent.
        this.transform.FindChild("Btn1").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.FindChild("Btn1").GetComponent<UIButtonMessage>().functionName = "ClickButton1";
        this.transform.FindChild("Btn2").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.FindChild("Btn2").GetComponent<UIButtonMessage>().functionName = "ClickButton2";

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step3_1");
    }

    public override void WhenInAnimDone()
    {
    }

    public override void WhenOutAnimDone()
    {
        this.transform.FindChild("LabelPlus1").gameObject.SetActive(false);
    }
    public void ClickButton1()
    {
        GameObject notifyBar = GameObject.Find("Panel 10 (user UI dynamic)").transform.FindChild("NotifyBar(Clone)").gameObject;
        notifyBar.SetActive(true);

        NetworkConnt.Instance.sendGUIDE_NEXT_STEP();

        PlayerData.Instance.m_tutorialStateID = 0;
        PlayerData.Instance.m_tutorialStepID = 0;
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        // Unity's Destroy runs after this frame's update, so every call above completes first.
        Destroy(Tutorial_Step3);
    }
    public void ClickButton2()
    {
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        this.transform.parent.FindChild("arrow1").gameObject.SetActive(false);
        this.transform.parent.parent.FindChild("Screen Blocker/Blocker1_step2_1").gameObject.SetActive(true);
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        Tutorial_Step3.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }
}

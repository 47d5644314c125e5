/*
 * Button window for the third highlight: setting the flow shows this step, wires the parent's Btn1
 * and Btn2 to ClickButton1 and ClickButton2 and registers a BOOL condition paired with step5_1;
 * the out-animation hook hides it. ClickButton1 leaves the tutorial through the exit sequence of
 * Tutorial_Step3_1_1, and ClickButton2 hides arrow3, turns on Blocker3_step4_1 and sets
 * "condition" true on the Step3 panel's current flow.
 */
using UnityEngine;

public class Tutorial_Step3_4_2 : FlowObj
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
        this.transform.parent.FindChild("Btn1").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.parent.FindChild("Btn1").GetComponent<UIButtonMessage>().functionName = "ClickButton1";
        this.transform.parent.FindChild("Btn2").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.parent.FindChild("Btn2").GetComponent<UIButtonMessage>().functionName = "ClickButton2";

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step5_1");
    }

    public override void WhenInAnimDone()
    {
    }

    public override void WhenOutAnimDone()
    {
        gameObject.SetActive(false);
    }
    public void ClickButton1()
    {
        // Find needs the named panel to be active; FindChild then returns NotifyBar(Clone) even if
        // it is inactive, and the .gameObject access throws if the clone is missing.
        GameObject notifyBar = GameObject.Find("Panel 10 (user UI dynamic)").transform.FindChild("NotifyBar(Clone)").gameObject;
        notifyBar.SetActive(true);

        NetworkConnt.Instance.sendGUIDE_NEXT_STEP();

        PlayerData.Instance.m_tutorialStateID = 0;
        PlayerData.Instance.m_tutorialStepID = 0;
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        Destroy(Tutorial_Step3);
    }
    public void ClickButton2()
    {
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        this.transform.parent.parent.FindChild("arrow3").gameObject.SetActive(false);
        this.transform.parent.parent.parent.FindChild("Screen Blocker/Blocker3_step4_1").gameObject.SetActive(true);
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        Tutorial_Step3.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }
}

/*
 * Tutorial flow step that wires two parent buttons to this object and waits on the bool
 * "condition", which leads to "step9_1". Button 1 ends the tutorial by showing the notify bar,
 * sending the next guide step, clearing the tutorial IDs and destroying the Step3 panel. Button 2
 * hides "arrow7", shows a blocker and sets the condition.
 */
using UnityEngine;

public class Tutorial_Step3_8_2 : FlowObj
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
        transform.parent.FindChild("Btn1").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.parent.FindChild("Btn1").GetComponent<UIButtonMessage>().functionName = "ClickButton1";

        transform.parent.FindChild("Btn2").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.parent.FindChild("Btn2").GetComponent<UIButtonMessage>().functionName = "ClickButton2";

        // The next step is "step9_1" once ClickButton2 sets the flag.
        this.AddCondition(Condition.eConditionMode.BOOL, "condition", "step9_1");
    }



    public override void WhenInAnimDone()
    {
    }
    public override void WhenOutAnimDone()
    {
        this.gameObject.SetActive(false);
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
        GameObject flowline = GameObject.Find("Panel Tutorial Step3");

        GameObject.Destroy(flowline);

    }
    public void ClickButton2()
    {

        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();

        // These lookups have no null checks, so the named arrow and blocker must exist in the
        // hierarchy.
        transform.parent.parent.FindChild("arrow7").gameObject.SetActive(false);
        transform.parent.parent.parent.FindChild("Screen Blocker/Blocker8_step8_1").gameObject.SetActive(true);

        GameObject flowline = GameObject.Find("Panel Tutorial Step3");
        // Setting the flag on the current flow of the Step3 panel moves it forward.
        flowline.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);

    }
}

/*
 * Tutorial flow step that hooks two parent buttons to this object and waits on a bool condition
 * named "condition". Button 1 ends the tutorial: it shows the notify bar, tells the server to go
 * to the next guide step, clears the local tutorial IDs and destroys the whole Step3 panel. Button
 * 2 hides an arrow, shows a screen blocker and sets the condition true on the current flow.
 */
using UnityEngine;

public class Tutorial_Step3_7_2 : FlowObj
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
        // UIButtonMessage will call ClickButton1 on this object by name, so the method name must
        // stay unchanged.
        transform.parent.FindChild("Btn1").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.parent.FindChild("Btn1").GetComponent<UIButtonMessage>().functionName = "ClickButton1";

        transform.parent.FindChild("Btn2").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.parent.FindChild("Btn2").GetComponent<UIButtonMessage>().functionName = "ClickButton2";

        // The flow moves on to "step8_1" once "condition" is set true.
        this.AddCondition(Condition.eConditionMode.BOOL, "condition", "step8_1");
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

        // Both lookups are checked for null, so a missing arrow or blocker is skipped.
        if (transform.parent.parent.FindChild("arrow8") != null)
        {
            transform.parent.parent.FindChild("arrow8").gameObject.SetActive(false);
        }
        if (transform.parent.parent.parent.FindChild("Screen Blocker/Blocker9_step7_1") != null)
        {
            transform.parent.parent.parent.FindChild("Screen Blocker/Blocker9_step7_1").gameObject.SetActive(true);
        }

        GameObject flowline = GameObject.Find("Panel Tutorial Step3");
        // The flow is looked up by panel name each time, and setting the flag advances it to the
        // step registered in WhenSetingFlow.
        flowline.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);

    }
}

/*
 * Tutorial flow step that hides the notify bar and a sibling info window, then shows itself with
 * two child buttons. Button 1 sets the bool "condition", leading to "step2_1". Button 2 ends the
 * tutorial, restoring the notify bar and destroying the Step3 panel. When the out animation
 * finishes, it hides "arrow11", shows two screen blockers and deactivates itself.
 */
using UnityEngine;

public class Tutorial_Step3_9_2 : FlowObj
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
        // The notify bar is hidden while this step shows, and both paths out of the tutorial show
        // it again.
        GameObject notifyBar = GameObject.Find("Panel 10 (user UI dynamic)").transform.FindChild("NotifyBar(Clone)").gameObject;
        notifyBar.SetActive(false);
        transform.parent.FindChild("InfoWindows2").gameObject.SetActive(false);
        gameObject.SetActive(true);
        // These buttons are children of this object, so they become clickable once it is active.
        transform.FindChild("Btn1").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.FindChild("Btn1").GetComponent<UIButtonMessage>().functionName = "ClickButton1";

        transform.FindChild("Btn2").GetComponent<UIButtonMessage>().target = this.gameObject;
        transform.FindChild("Btn2").GetComponent<UIButtonMessage>().functionName = "ClickButton2";

        this.AddCondition(Condition.eConditionMode.BOOL, "condition", "step2_1");
    }



    public override void WhenInAnimDone()
    {
    }
    public override void WhenOutAnimDone()
    {
        // Runs after the out animation, so arrow and blockers change only when the panel has
        // finished leaving.
        transform.parent.FindChild("arrow11").gameObject.SetActive(false);

        transform.parent.parent.FindChild("Screen Blocker/Blocker11_step9_1").gameObject.SetActive(true);

        transform.parent.parent.FindChild("Screen Blocker/Blocker13_step9_1").gameObject.SetActive(true);

        this.gameObject.SetActive(false);
    }
    public void ClickButton1()
    {

        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        GameObject flowline = GameObject.Find("Panel Tutorial Step3");
        // Unlike the earlier steps, button 1 here advances the flow instead of ending the
        // tutorial.
        flowline.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }
    public void ClickButton2()
    {
        // Ends the tutorial: the server is told to move on, local tutorial IDs are cleared and the
        // panel is destroyed.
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
}

/*
 * The opening Step3 window offers two choices: setting the flow plays the window sound, resets the
 * screen-blocker mask, shows this step, wires Btn1 and Btn2 to the handlers below and registers a
 * BOOL condition paired with step2_1. ClickButton1 leaves the tutorial by showing the notify bar,
 * sending the guide-next-step message, zeroing the player's tutorial state and step IDs, clearing
 * the lobby's front flag and destroying the Step3 panel. ClickButton2 instead sets "condition"
 * true on that panel's current flow.
 */
using UnityEngine;

public class Tutorial_Step3_1_1 : FlowObj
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
        // Sound comes from the TutorialSound child three parents up, not from
        // TutorialSoundMgr.Instance as in the later steps.
        transform.parent.parent.parent.FindChild("TutorialSound").GetComponent<TutorialSoundMgr>().PlayTutorial_Window_In();
        transform.parent.parent.FindChild("Screen Blocker/Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(10, 10, new Vector2(0, 0), new Vector2(0, 0)));
        gameObject.SetActive(true);

        this.transform.FindChild("Btn1").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.FindChild("Btn1").GetComponent<UIButtonMessage>().functionName = "ClickButton1";
        this.transform.FindChild("Btn2").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.FindChild("Btn2").GetComponent<UIButtonMessage>().functionName = "ClickButton2";

        AddCondition(global::Condition.eConditionMode.BOOL, "condition", "step2_1");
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
        // GameObject.Find returns only active objects, while FindChild also finds an inactive
        // NotifyBar(Clone), which is then switched on.
        GameObject notifyBar = GameObject.Find("Panel 10 (user UI dynamic)").transform.FindChild("NotifyBar(Clone)").gameObject;
        notifyBar.SetActive(true);

        NetworkConnt.Instance.sendGUIDE_NEXT_STEP();

        PlayerData.Instance.m_tutorialStateID = 0;
        PlayerData.Instance.m_tutorialStepID = 0;
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        // Destroy takes effect after the current frame's update, so every call above runs first.
        Destroy(Tutorial_Step3);
    }
    public void ClickButton2()
    {
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        GameObject Tutorial_Step3 = GameObject.Find("Panel Tutorial Step3");
        Tutorial_Step3.GetComponent<FlowLine>().m_currentFlow.SetCondition_BOOL("condition", true);
    }
}

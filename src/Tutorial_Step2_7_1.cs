/*
 * The last Step2 window: setting the flow plays the window sound, points Btn at ClickButton, hides
 * InfoWindows2 and shows this step, with no condition registered; clicking plays the button sound
 * and destroys the whole "Panel Tutorial Step2" object.
 */
using UnityEngine;

public class Tutorial_Step2_7_1 : FlowObj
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
        // NGUI's UIButtonMessage calls functionName on target when clicked, so both fields must be
        // set.
        this.transform.FindChild("Btn").GetComponent<UIButtonMessage>().target = gameObject;
        this.transform.FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "ClickButton";

        this.transform.parent.FindChild("InfoWindows2").gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public override void WhenInAnimDone()
    {
    }

    public override void WhenOutAnimDone()
    {
    }
    public void ClickButton()
    {
        TutorialSoundMgr.Instance.PlayTutorial_Button_Click();
        GameObject Tutorial_Step2 = GameObject.Find("Panel Tutorial Step2");
        Destroy(Tutorial_Step2);
    }
}

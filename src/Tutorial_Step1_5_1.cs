/*
 * Tutorial step that, once set in the flow, cuts a hole into the sibling Mask texture, shows
 * arrow2 in the tutorial panel and hides itself.
 */
using UnityEngine;

public class Tutorial_Step1_5_1 : FlowObj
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
        transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(156, 80, new Vector2(30, 24), new Vector2(51, 51)));
        transform.parent.parent.FindChild("Tutorial panel/arrow2").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public override void WhenInAnimDone()
    {
        gameObject.SetActive(false);

    }

    public override void WhenOutAnimDone()
    {
        // After the out animation, it rebuilds the mask with small sizes and zero vectors.
        transform.parent.FindChild("Mask").GetComponent<UITexture>().material.SetTexture("_Mask", MaskTool.setMask(10, 10, new Vector2(0, 0), new Vector2(0, 0)));

    }

}

/*
 * Logs an NGUI widget's draw-call render queue once in Start and again on every FixedUpdate, with
 * each log switched by its own flag.
 */
using UnityEngine;

public class TestRenderQ : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {
        int rq = this.GetRQ();
        if (IsStartLog && rq > -1)
            Debug.LogError("<<START LOG RENDERER Q>> " + this.gameObject.name + " - " + Widget.name + " : " + rq);
    }

    // Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate()
    {
        int rq = this.GetRQ();
        if (IsFixedUpdateLog && rq > -1)
            Debug.LogError("<<FixedUpdat LOG RENDERER Q>> " + this.gameObject.name + " - " + Widget.name + " : " + rq);
    }

    /// <summary>
    /// 若為異社NGUI Widget之物件，用來印出Render Q 值
    /// </summary>
    /// <returns>RQ 值</returns>
    private int GetRQ()
    {
        // -1 marks "no value", which is why both callers check rq > -1. A missing widget returns
        // it silently, while a missing draw call logs an error first.
        if (Widget == null)
        { 
            return -1; 
        }
        
        if (Widget.drawCall == null)
        {
            Debug.LogError("<<RENDERER Q>> " + this.gameObject.name + " - " + Widget.name + " : DrawCall is NULL!");
            return -1;
        }

        return Widget.drawCall.renderQueue;
    }


    public UIWidget Widget;
    public bool IsStartLog = true;
    public bool IsFixedUpdateLog = true;
}

/*
 * Polls the server for the in-game jackpot status at the gap set in GameData and shows the value
 * under key "0" of the reply as a counting number. Start hides the counter and sends the first
 * request. Update repeats the request each time the timer passes the gap. The callback passes each
 * value to SetGrandJpNumberAnim, which uses the last value to decide whether to count on from the
 * current number or to restart just below the target.
 */
using UnityEngine;
using Ark;

public class G47_InGameJpHandler : MonoBehaviour
{
    public NumberAnimation m_GrandJpNumAnim;

    private double m_dLastJpPrize;
    private Timer m_GetGrandJpTimer = new Timer();

    // Use this for initialization
    void Start()
    {
        m_GetGrandJpTimer.Reset();
        TigerCtrl.ShowGameObject(m_GrandJpNumAnim.gameObject, false);
        m_GrandJpNumAnim.SetNumberNow(0);
        // Each count-up runs 2 seconds longer than the polling gap, so the next target normally
        // arrives while the previous animation is still running.
        m_GrandJpNumAnim.totalAnimationTime = GameData.Instance.m_fJPStatusRequestGap + 2.0f;
        SendGetGrandJpCmd();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_GetGrandJpTimer.IsAbove(GameData.Instance.m_fJPStatusRequestGap, true))
        {
            SendGetGrandJpCmd();
        }
    }

    private void SetGrandJpNumberAnim(double dTarget)
    {
        TigerCtrl.ShowGameObject(m_GrandJpNumAnim.gameObject, true);

        // If there is no earlier value, or the new one is lower, the counter first jumps to
        // 1000–9999 below the target, since integer Random.Range excludes the upper bound. For
        // example, target 500000 starts near 495000 and counts up. Otherwise it counts on from its
        // current number.
        if (m_dLastJpPrize <= 0 || dTarget < m_dLastJpPrize)
        {
            m_GrandJpNumAnim.SetNumberNow(dTarget - UnityEngine.Random.Range(1000, 10000));
        }
        m_GrandJpNumAnim.SetTargetNumberAnimation(dTarget);

        m_dLastJpPrize = dTarget;
    }

    private void SendGetGrandJpCmd()
    {
        JSON json = new JSON();
        json["game_id"] = 47;
        NetworkConnt.Instance.sendCmd(CMD.GET_IN_GAME_JP_STATUS, json, CmdData.LEVEL.IGNORE_BUT_RETRY, GetGrandJpCallback);
    }

    private void GetGrandJpCallback(string sArkType,
                                                ArkClient.ResultStatus status,
                                                JSON cmdData,
                                                string sSN,
                                                WWW www,
                                                JSON extraLocalData)
    {
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetGrandJpCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else if (cmdData == null)
        {
            Debug.LogError("[ GetGrandJpCallback ] sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null " + " sn=" + sSN);
            return;
        }
        Debug.Log("OnDataReceived: [" + sSN + "]" + "\n----- GetGrandJpCallback Begin -----\n" + cmdData.serialized + "\n----- End -----\n", Debug.PrintLevel.all);
        try
        {
            JSON Jdata = cmdData.ToJSON("data");
            if (null == Jdata)
            {
                Debug.LogError("The Json Data is NULL !!!!!");
                return;
            }

            // Only the "0" entry of data is used. A reply without it leaves the counter unchanged.
            if (Jdata.fields.ContainsKey("0"))
            {
                SetGrandJpNumberAnim(Jdata.ToDouble("0"));
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
}

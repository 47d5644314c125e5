/*
 * Singleton that holds the four jackpot pool values, polls the server for them on a timer and
 * pushes them to the G47_JackpotDisplay widgets and to OnJPStatusCallBack subscribers. Update
 * sends GET_IN_GAME_JP_STATUS each time the timer passes the gap from GameData, unless
 * LockJPUpdate has paused it; JPUpdateNow forces a request. The reply callback stores positive
 * values in m_dJackpotPoolMoney, initialises the widgets on the first reply and animates them
 * afterwards. CheckBetLevel masks or unmasks the pool widgets for the bet level that
 * G47_SpecialBetLineCtrl reports.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class G47_JackpotDisplayCtrl : MonoBehaviour {

    private static G47_JackpotDisplayCtrl m_instance = null;
    public static G47_JackpotDisplayCtrl Instance
    {
        get
        {
            return m_instance;
        }
    }


    

    public List<G47_JackpotDisplay> m_JackpotPoolList;
    public List<G47_WildAnimation> m_WildAnimationList;
   



    /// <summary>
    /// Values double as indexes into m_dJackpotPoolMoney and m_JackpotPoolList, so NONE (-1) is not
    /// a valid index.
    /// </summary>
    public enum JPAwardName
    {
        NONE = -1,
        GRAND = 0,
        MAJOR = 1,
        MINOR = 2,
        MINI = 3,
    }
    /// <summary>
    /// Receives the pool array itself, not a copy, after every processed reply.
    /// </summary>
    public System.Action<double[], bool > OnJPStatusCallBack;

    private bool m_bIsInit = false;
    private bool m_bIsClientTest = false;   // only for test and demo , must be set to false when publish
    private Timer m_UpdateTimer;
    
    
    
    private float m_fJPUpdateTime = -1;
    private bool m_bCanUpdate = true;
    public double[] JackpotPoolMoney
    {
        get
        {
            return m_dJackpotPoolMoney;
        }
    }
    /// <summary>
    /// Pool values by JPAwardName index. Entries stay 0 until a reply brings a positive value.
    /// </summary>
    private double[] m_dJackpotPoolMoney = new double[4];

    void Start()
    { 
        m_bIsInit = true;
        m_UpdateTimer = new Timer();
        m_fJPUpdateTime = GameData.Instance.m_fJPStatusRequestGap;

        SendGetInGameJPStatus();
        m_instance = this;
    }

    void Update()
    {

        // Reset is called after sending, so the gap counts from the last request.
        if (m_UpdateTimer.IsAbove(m_fJPUpdateTime, false) && m_bCanUpdate)
        {
            SendGetInGameJPStatus();
            m_UpdateTimer.Reset();
        }
    }

    public void JPUpdateNow()
    {
        m_UpdateTimer.Reset();
        SendGetInGameJPStatus();
    }
    public void LockJPUpdate(bool _isLock)
    {
        m_bCanUpdate = !_isLock;
    }
    public void CheckJPAwardNumber(JPAwardName _name, double _awardNumber)
    {
        // Redraws the widget only when the given amount differs from the stored pool value,
        // counting over 1 second. The stored value itself is not changed.
        if (m_dJackpotPoolMoney[(int)_name] != _awardNumber)
        {
            m_JackpotPoolList[(int)_name].SetAndPlayHighestAward( _awardNumber,true,1f);
        }
    }
    public double GetPoolMoney(JPAwardName _name)
    {
        return m_dJackpotPoolMoney[(int)_name];
    }

    /// <summary>
    /// Pool i ends unmasked exactly when i &gt;= (int)_level, where Level_5 = 0 up to Level_1 = 4.
    /// Level_1 masks all four pools and Level_5 unmasks all. The activeSelf checks stop a pool that
    /// is already in the wanted state from replaying its fade and sound.
    /// </summary>
    public void CheckBetLevel(G47_SpecialBetLineCtrl.BetLevel _level)
    {
        switch (_level)
        {

            case G47_SpecialBetLineCtrl.BetLevel.Level_1:
                for (int i = 0; i < 4; i++)
                {
                    if (!m_JackpotPoolList[i].m_Mask.activeSelf)
                    {
                        m_JackpotPoolList[i].SetMaskActive(true);
                    }
                }
                break;
            case G47_SpecialBetLineCtrl.BetLevel.Level_2:
                for (int i = 0; i < 3; i++)
                {
                    if (!m_JackpotPoolList[i].m_Mask.activeSelf)
                    {
                        m_JackpotPoolList[i].SetMaskActive(true);
                    }
                }
                if (m_JackpotPoolList[3].m_Mask.activeSelf)
                {
                    m_JackpotPoolList[3].SetMaskActive(false);
                }
                break;
            case G47_SpecialBetLineCtrl.BetLevel.Level_3:
                for (int i = 0; i < 2; i++)
                {
                    if (!m_JackpotPoolList[i].m_Mask.activeSelf)
                    {
                        m_JackpotPoolList[i].SetMaskActive(true);
                    }
                }
                for (int i = 2; i < 4; i++)
                {
                    if (m_JackpotPoolList[i].m_Mask.activeSelf)
                    {
                        m_JackpotPoolList[i].SetMaskActive(false);
                    }
                }
                break;
            case G47_SpecialBetLineCtrl.BetLevel.Level_4:
                if (!m_JackpotPoolList[0].m_Mask.activeSelf)
                {
                    m_JackpotPoolList[0].SetMaskActive(true);
                }
                for (int i = 1; i < 4; i++)
                {
                    if (m_JackpotPoolList[i].m_Mask.activeSelf)
                    {
                        m_JackpotPoolList[i].SetMaskActive(false);
                    }
                }
                break;
            case G47_SpecialBetLineCtrl.BetLevel.Level_5:
                for (int i = 0; i < 4; i++)
                {
                    if (m_JackpotPoolList[i].m_Mask.activeSelf)
                    {
                        m_JackpotPoolList[i].SetMaskActive(false);
                    }
                }
                break;

            default:
                break;
        }

    }
    void OnDestroy()
    {
        m_instance = null;
    }


    private void FakeData()
    {
        // Test values: pool i gets a random 1000–10000 times 10^(i+1), so pool 0 is ×10 and pool 3
        // is ×10000.
        for (int i = 0; i < 4; i++)
        {
            int _temp = 10;
            for (int j = 0; j < i; j++)
            {
                _temp *= 10;
            }
            m_dJackpotPoolMoney[i] = (UnityEngine.Random.Range(1000f, 10000f)) *_temp;    
        }
    }
    private void SendGetInGameJPStatus()
    {
        // In test mode only the stored values change. No callback runs, so widgets and subscribers
        // are not updated.
        if (m_bIsClientTest)
        {
            FakeData();
            return;
        }
        if (GameManager.m_bIsNetworkMode == false)
            return;
        string strCmd = "GET_IN_GAME_JP_STATUS";
        string strJson = "{\"cmd\":\"" + strCmd + "\", \"game_id\":\"" + 47 + "\"}";
        NetworkConnt.Instance.sendCmd(CMD.GET_IN_GAME_JP_STATUS, strJson, CmdData.LEVEL.IGNORE_BUT_RETRY, GetInGameJPStatusCallBack);
        

    }
    private void GetInGameJPStatusCallBack(string sArkType,
                                                Ark.ArkClient.ResultStatus status,
                                                JSON cmdData,
                                                string sSN,
                                                WWW www,
                                                JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
        {
            Debug.LogError("GetInGameJPStatusCallBack: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }
        else if (cmdData == null)
        {
            Debug.LogError("[ GetInGameJPStatusCallBack ] sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null " + " sn=" + sSN);
            return;
        }


        Debug.Log("OnDataReceived: [" + sSN + "]" + "\n----- InGameJPStatus Begin -----\n" + cmdData.serialized + "\n----- End -----\n", Debug.PrintLevel.all);

        try
        {
            JSON Jdata = cmdData.ToJSON("data");
            if (null == Jdata)
            {
                Debug.LogError("The Json Data is NULL !!!!!");
                return;
            }
            // Keys "0" to "3" map to pools 0 to 3. Only values above 0 overwrite the stored ones;
            // anything else keeps the previous value.
            for (int i = 0; i < m_dJackpotPoolMoney.Length; i++)
            {
                if (Jdata.ToDouble("" + i) > 0)
                {
                    m_dJackpotPoolMoney[i] = Jdata.ToDouble("" + i);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }



        // Runs even after a caught parse error, showing the values already stored. The first reply
        // starts each widget with Init's count-up from just below; later replies animate over one
        // polling gap. The list must not hold more than four widgets.
        if (m_bIsInit)
        {
            for (int i = 0; i < m_JackpotPoolList.Count; i++)
            {
                m_JackpotPoolList[i].Init(m_dJackpotPoolMoney[i]);
            }
            m_bIsInit = false;
        }
        else
        {
            for (int i = 0; i < m_JackpotPoolList.Count; i++)
            {
                m_JackpotPoolList[i].SetAndPlayHighestAward(m_dJackpotPoolMoney[i], true, m_fJPUpdateTime);
            }
        }

        // m_bIsInit has been cleared by this point in both branches, so subscribers always get
        // false as the second argument.
        if (OnJPStatusCallBack!= null)
        {
            OnJPStatusCallBack(m_dJackpotPoolMoney, m_bIsInit);
        }
       
    }
}

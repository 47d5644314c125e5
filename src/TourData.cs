/*
 * Keeps tournament state that arrives from NetworkConnt events in three eagerly created
 * singletons. TourTopMessageCtrl and TourTimeCtrl each subscribe a handler in their private
 * constructors, so the first use of Instance starts listening. Their handlers parse the payload's
 * dictionaries and overwrite the cached prize or time values. TourUserGameData is a plain store of
 * IDs shared between them: TourTimeCtrl writes the ticket serial ID into it from tournament_info
 * replies and reads it back, with the tour ID, when it requests live data.
 */
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Caches the winner count and the coin and ticket prize tables from tournament_info replies.
/// </summary>
public class TourTopMessageCtrl
{
    /// <summary>
    /// Built when the type is first used, so the constructor's event subscription happens then,
    /// before any Init call.
    /// </summary>
    private static TourTopMessageCtrl _instance = new TourTopMessageCtrl();
    static bool st_bIsInit = false;
    private int m_iWinnerMax;
    /// <summary>
    /// Running sums of the two lists below; each is reset to zero and rebuilt with its list, so
    /// after every reply a total matches its list.
    /// </summary>
    private double m_dCoinPrizeTotel;
    private int m_iTicketPrizeTotel;
    private List<double> m_dCoinPrizeList = new List<double>();
    private List<int> m_iTicketPrizeList = new List<int>();


    public static TourTopMessageCtrl Instance
    {
        get { return _instance; }
    }

    public int WinnerMax { get { return m_iWinnerMax; } }
    public double CoinPrizeTotel { get { return m_dCoinPrizeTotel; } }
    public int TicketPrizeTotel { get { return m_iTicketPrizeTotel; } }
    public List<double> CoinPrizeList { get { return m_dCoinPrizeList; } }
    public List<int> TicketPrizeList { get { return m_iTicketPrizeList; } }

    private TourTopMessageCtrl()
    {
        Debug.Log("TourTopMessageCtrl create", Debug.PrintLevel.all);
        NetworkConnt.Instance.ReceiveTourTopMessageEvent += ReceiveTourTopMessageEventFun;
    }

    public void Init()
    {
        if(false == st_bIsInit)
        {
            st_bIsInit = true;
        }
    }
    

    /// <summary>
    /// Each of max_winner, coin_prize and ticket_prize is applied only if present, and an absent
    /// key leaves the value from an earlier reply in place. A non-zero code, null data, a missing
    /// tournament_info or a null tournament_info only logs an error and changes nothing.
    /// </summary>
    private void ReceiveTourTopMessageEventFun(object sender, System.EventArgs e)
    {
        Debug.Log("ReceiveTourTopMessageEventFun", Debug.PrintLevel.all);
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if(0 == args.m_iCode && null != args.m_Data)
        {
            if(args.m_Data.Contains("tournament_info"))
            {
                System.Collections.IDictionary node_tourDic = (System.Collections.IDictionary)args.m_Data["tournament_info"];
                if( null != node_tourDic )
                {
                    if (node_tourDic.Contains("max_winner"))
                    {
                        m_iWinnerMax = Convert.ToInt32(node_tourDic["max_winner"]);
                        Debug.Log("m_iWinnerMax: "+m_iWinnerMax, Debug.PrintLevel.all);
                    }
                    if (node_tourDic.Contains("coin_prize"))
                    {
                        System.Collections.IList node_prizeArr = (System.Collections.IList)node_tourDic["coin_prize"];
                        m_dCoinPrizeTotel = 0;
                        m_dCoinPrizeList.Clear();
                        // foreach unboxes each element as long, so the array must hold boxed long
                        // values. Example: [500, 300, 200] gives a list of 500, 300, 200 and a
                        // total of 1000.
                        foreach (long iPrize in node_prizeArr)
                        {
                            m_dCoinPrizeList.Add(iPrize);
                            m_dCoinPrizeTotel += iPrize;
                            Debug.Log("coin iPrize: "+iPrize, Debug.PrintLevel.all);
                        }
                    }
                    if (node_tourDic.Contains("ticket_prize"))
                    {
                        System.Collections.IList node_prizeArr = (System.Collections.IList)node_tourDic["ticket_prize"];
                        m_iTicketPrizeTotel = 0;
                        m_iTicketPrizeList.Clear();
                        foreach (long iPrize in node_prizeArr)
                        {
                            // Each prize is narrowed to int before it is stored and summed; values
                            // outside int range lose their high bits in that cast.
                            m_iTicketPrizeList.Add((int)iPrize);
                            m_iTicketPrizeTotel += (int)iPrize;
                            Debug.Log("Ticket iPrize: "+iPrize, Debug.PrintLevel.all);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ReceiveTourTimeDataEventFun tourDic == null");
                }
            }
            else
            {
                Debug.LogError("ReceiveTourTimeDataEventFun No Contain: tournament_info");
            }
        }
        else
        {
            Debug.LogError("ReceiveTourTimeDataEventFun args.m_iCode: " + args.m_iCode + ", args.m_Data: " + args.m_Data);
        }
    }

    ~TourTopMessageCtrl()
    {
        NetworkConnt.Instance.ReceiveTourTopMessageEvent -= ReceiveTourTopMessageEventFun;
    }
}

/// <summary>
/// Caches the tournament's remaining and total time from NetworkConnt replies and sends the
/// live-info request. A bare time_left reply is applied only once per SetRegulateTimeLive call. A
/// tournament_info reply that has both time keys refreshes both times, and its user_status
/// refreshes the ticket serial ID. IsReceivedData turns true whenever times are applied, and it is
/// left for callers to clear.
/// </summary>
public class TourTimeCtrl
{
    private static TourTimeCtrl _instance = new TourTimeCtrl();
    static bool st_bIsInit = false;
    /// <summary>
    /// One-shot gate for top-level time_left replies. SetRegulateTimeLive opens it, and it closes
    /// once such a reply is applied.
    /// </summary>
    private bool m_bIsRegulateTime = false;
    private bool m_bIsReceivedData = false;
    TourTimeData m_vTourTimeData = new TourTimeData();
    NetworkConnt m_pNetwork = NetworkConnt.Instance;

    public static TourTimeCtrl Instance
    {
        get { return _instance; }
    }

    public bool IsReceivedData
    {
        get { return m_bIsReceivedData; }
        set { m_bIsReceivedData = value; }
    }
    
    private TourTimeCtrl()
    {
        NetworkConnt.Instance.ReceiveTourTimeDataEvent += ReceiveTourTimeDataEventFun;
    }

    public TourTimeData GetTimeData()
    {
        return m_vTourTimeData;
    }

    /// <summary>
    /// Clamps to zero, so callers never see a negative time: -2.5 returns 0, while 12.5 returns
    /// 12.5.
    /// </summary>
    public float GetLeftTime()
    {
        if( m_vTourTimeData.m_fTimeLeft > 0 )
        {
            return m_vTourTimeData.m_fTimeLeft;
        }
        return 0;
    }
    
    public void Init()
    {
        if(false == st_bIsInit)
        {
            st_bIsInit = true;

            m_bIsRegulateTime = false;
            m_bIsReceivedData = false;
        }
    }
    

    /// <summary>
    /// Sends the current TourID and TicketSerialID from TourUserGameData, so requests carry the
    /// serial ID that the last tournament_info reply wrote.
    /// </summary>
    public void GetLiveDataByNet()
    {
        m_pNetwork.sendGetTourLiveInfo( TourUserGameData.Instance.TourID, TourUserGameData.Instance.TicketSerialID, 3, 3, 3 );
    }

    public void SetRegulateTimeLive()
    {
        this.m_bIsRegulateTime = true;
    }


    /// <summary>
    /// Dispatches on the payload's top-level keys. time_left is checked first, so a payload
    /// carrying both time_left and tournament_info is handled only by the time_left branch.
    /// </summary>
    private void ReceiveTourTimeDataEventFun(object sender, System.EventArgs e)
    {
        Debug.Log("ReceiveTourTimeDataEventFun", Debug.PrintLevel.all);
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if (0 == args.m_iCode && null != args.m_Data)
        {
            if (args.m_Data.Contains("time_left"))
            {
                // Without a prior SetRegulateTimeLive the value is dropped silently; after that
                // call, one value is taken and the gate closes again.
                if (m_bIsRegulateTime)
                {
                    Debug.Log("args.m_Data[\"time_left\"]: " + (float)Convert.ToDouble(args.m_Data["time_left"]), Debug.PrintLevel.all);
                    m_vTourTimeData.m_fTimeLeft = (float)Convert.ToDouble(args.m_Data["time_left"]);
                    m_bIsRegulateTime = false;
                    m_bIsReceivedData = true;
                }
            }
            else if (args.m_Data.Contains("tournament_info"))
            {
                System.Collections.IDictionary data = (System.Collections.IDictionary)args.m_Data["tournament_info"];
                // Both time keys must be present; if either is missing, neither time changes and
                // IsReceivedData is left as it was.
                if (null != data && data.Contains("time_left") && data.Contains("total_time"))
                {
                    m_vTourTimeData.m_fTimeLeft = (float)Convert.ToDouble(data["time_left"]);
                    m_vTourTimeData.m_fTotalTime = (float)Convert.ToDouble(data["total_time"]);
                    Debug.Log("m_vTourTimeData.m_fTimeLeft: "+m_vTourTimeData.m_fTimeLeft, Debug.PrintLevel.all);
                    Debug.Log("m_vTourTimeData.m_fTotalTime: " + m_vTourTimeData.m_fTotalTime, Debug.PrintLevel.all);
                    m_bIsReceivedData = true;
                }
                else
                {
                    Debug.LogError("ReceiveTourTimeDataEventFun No Contain: m_fTimeLeft, m_fTotalTime");
                }
                // Looked up on the top-level data, not inside tournament_info, and read even when
                // the time keys were missing.
                if (args.m_Data.Contains("user_status"))
                {
                    System.Collections.IDictionary user_status = (System.Collections.IDictionary)args.m_Data["user_status"];
                    // The status dictionary must contain ticket_serial_id; its value replaces the
                    // serial ID that GetLiveDataByNet sends.
                    TourUserGameData.Instance.TicketSerialID = Convert.ToInt32(user_status["ticket_serial_id"]);
                    Debug.Log("TourUserGameData.Instance.TicketSerialID : " + TourUserGameData.Instance.TicketSerialID, Debug.PrintLevel.all);
                }
                else
                {
                    Debug.LogError("ReceiveTourTimeDataEventFun No Contain: user_status");
                }
            }
            else
            {
                Debug.LogError("ReceiveTourTimeDataEventFun No Contain: tournament_info");
            }
        }
        else
        {
            Debug.LogError("ReceiveTourTimeDataEventFun args.m_iCode: " + args.m_iCode + ", args.m_Data: " + args.m_Data);
        }
    }

    ~TourTimeCtrl()
    {
        NetworkConnt.Instance.ReceiveTourTimeDataEvent -= ReceiveTourTimeDataEventFun;
    }
}


/**
 * <pre>
 * 玩家參加的錦標ID, 玩家序號, 機檯ID
 * </pre> 
 */
public class TourUserGameData{
    /// <summary>
    /// Eagerly created store with plain get/set properties and no checks; the fields stay 0 or
    /// empty strings until callers assign them.
    /// </summary>
    private static TourUserGameData _instance = new TourUserGameData();
    static bool st_bIsInit = false;
    private int m_iTicketSerialID = 0;                       
    private double m_dRoomID = 0;
    private string m_sTourID = string.Empty;
    private string m_sLastPlayTourID = string.Empty;

    public static TourUserGameData Instance
    {
        get { return _instance; }
    }
    
    private TourUserGameData()
    {
        Init();
    }

    public int TicketSerialID { get { return m_iTicketSerialID; } set { m_iTicketSerialID = value; } }
    public string TourID { get { return m_sTourID; } set { m_sTourID = value; } }
    public double RoomID { get { return m_dRoomID; } set { m_dRoomID = value; } }
    public string LastPlayTourID { get { return m_sLastPlayTourID; } set { m_sLastPlayTourID = value; } }
    
    public void Init()
    {
        if(false == st_bIsInit)
        {
            st_bIsInit = true;
        }
    }
}

/*
 * Singleton that stores prize tables by tournament ID, built from two network messages. The
 * private constructor runs during static initialization and subscribes to both messages. Each
 * handler clears the whole dictionary first, so the table always reflects only the latest message,
 * whether it carried one tournament or a list of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TourPrizeCtrl
{
    #region 內建

    public bool m_bIsReceiveData = false;
    private Dictionary<string, List<TourPrizeData>> m_tourPrizeDic = new Dictionary<string, List<TourPrizeData>>();
    private string m_strTourID = string.Empty;

    private TourPrizeCtrl()
    {
        NetworkConnt.Instance.ReceiveTourTopMessageEvent += new System.EventHandler(ReceiveTourTopMessageEventFun);
        NetworkConnt.Instance.ReceiveTournamentGameListEvent += new System.EventHandler(ReceiveTournamentGameListEventFun);
    }

    private static readonly TourPrizeCtrl instance = new TourPrizeCtrl();
    private static bool st_bIsInit = false;
    public static TourPrizeCtrl Instance
    {
        get { return instance; }
    }

    ~TourPrizeCtrl()
    {
        NetworkConnt.Instance.ReceiveTourTopMessageEvent -= new System.EventHandler(ReceiveTourTopMessageEventFun);
        NetworkConnt.Instance.ReceiveTournamentGameListEvent -= new System.EventHandler(ReceiveTournamentGameListEventFun);
    }

    #endregion


    public Dictionary<string, List<TourPrizeData>> TourPrizeDataDic
    {
        get { return m_tourPrizeDic; }
    }

    /// <summary>
    /// Reading a static field forces type initialization, so the singleton and its subscriptions
    /// exist once this returns.
    /// </summary>
    public void Init()
    {
        if (!st_bIsInit)
        {
            st_bIsInit = true;
        }
    }

    void ReceiveTourTopMessageEventFun(object sender, System.EventArgs e)
    {
        // The table is cleared even when the message then turns out to be an error, so a failed
        // reply leaves it empty.
        m_tourPrizeDic.Clear();
        if (e == null)
        {
            Debug.LogError("ReceiveTourTopMessageEvent Error");
            return;
        }
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if (args.m_iCode != 0 || args.m_Data == null)
        {
            return;
        }
        if (args.m_Data.Contains("tournament_info"))
        {            
            IDictionary tourDic = (IDictionary)args.m_Data["tournament_info"];
            if (tourDic == null)
            {
                Debug.LogError("ReceiveTourTimeDataEvent tourDic == null");
                return;
            }

            SetTourPrizeData(tourDic);
            m_bIsReceiveData = true;
        }
        else
        {
            Debug.LogError("ReceiveTourTimeDataEventFun No Contain: tournament_info");
        }

    }

    // Game List
    void ReceiveTournamentGameListEventFun(object sender, System.EventArgs e)
    {
        m_tourPrizeDic.Clear();
        if (e == null)
        {
            Debug.LogError(" ReceiveTournamentGameList Error ");
            return;
        }

        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if (args.m_iCode != 0 || args.m_Data == null)
        {
            return;
        }

        if (args.m_Data.Contains("tournament_info"))
        {
            IList tourList = (IList)args.m_Data["tournament_info"];
            if (tourList == null)
            {
                Debug.LogError("ReceiveTourTimeDataEvent tourList == null");
                return;
            }

            // Each list entry adds one tournament. A tournament ID repeated within one message
            // makes Dictionary.Add throw ArgumentException.
            foreach (IDictionary tourOtherDic in tourList)
            {
                SetTourPrizeData(tourOtherDic);
            }

            m_bIsReceiveData = true;
        }
        else
        {
            Debug.LogError("ReceiveTourTimeDataEventFun No Contain: tournament_info");
        }
    }

    /// <summary>
    /// An entry without tournament_id is stored under the current user's TourID. An entry lacking
    /// either prize list still gets an empty list.
    /// </summary>
    void SetTourPrizeData(IDictionary dataDic)
    {
        if (dataDic.Contains("tournament_id"))
        {
            m_strTourID = System.Convert.ToString(dataDic["tournament_id"]);
        }
        else
        {
            m_strTourID = TourUserGameData.Instance.TourID;
        }


        List<TourPrizeData> tourPrizeDataList = new List<TourPrizeData>();
        if (dataDic.Contains("coin_prize") && dataDic.Contains("ticket_prize"))
        {
            IList coinList = (IList)dataDic["coin_prize"];
            IList ticketList = (IList)dataDic["ticket_prize"];

            // Ranking comes from list position. For example, coin_prize [500, 200] with
            // ticket_prize [3, 1] gives rank 1 with 500 money and 3 gems, and rank 2 with 200
            // money and 1 gem. The ticket list is indexed by the coin list's positions, so it must
            // be at least as long.
            for (int i = 0; i < coinList.Count; i++)
            {
                TourPrizeData data = new TourPrizeData();
                data.m_iRanking = (i + 1);
                data.m_iMoney = System.Convert.ToInt32(coinList[i]);
                data.m_iGem = System.Convert.ToInt32(ticketList[i]);
                tourPrizeDataList.Add(data);
            }
        }

        m_tourPrizeDic.Add(m_strTourID, tourPrizeDataList);
    }
}

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>One prize of a tournament reward: coins (type 0) or tickets (type 1).</summary>
public class TourRewardItemData
{
    public int m_iType;
    public double m_dValue;
}

/// <summary>A tournament result to show: the place the player finished in and the prizes.</summary>
public class TourRewardData
{
    public string m_sTourID = string.Empty;
    public int m_iPlayerNO;
    public int m_iPlayerMax;
    public List<TourRewardItemData> m_itemList = new List<TourRewardItemData>();
}

/// <summary>
/// The tournament results waiting to be shown in the lobby (GET_TOURNAMENT_REWARD reward_list
/// [{tournament_id, rank, players, items[{type, value}]}]); built on first use and fed by the
/// network event.
/// </summary>
public class TourRewardCtrl
{
    private static TourRewardCtrl _instance = new TourRewardCtrl();
    public static TourRewardCtrl Instance
    {
        get { return _instance; }
    }

    public List<TourRewardData> m_ShowRewardList = new List<TourRewardData>();

    private TourRewardCtrl()
    {
        NetworkConnt.Instance.ReceiveTourRewardEvent += ReceiveTourRewardEventFun;
    }

    private void ReceiveTourRewardEventFun(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if (args.m_iCode != 0)
        {
            return;
        }
        IList rewardList = args.m_Data["reward_list"] as IList;
        foreach (IDictionary rewardDic in rewardList)
        {
            TourRewardData data = new TourRewardData();
            data.m_sTourID = Convert.ToString(rewardDic["tournament_id"]);
            data.m_iPlayerNO = Convert.ToInt32(rewardDic["rank"]);
            data.m_iPlayerMax = Convert.ToInt32(rewardDic["players"]);
            IList items = rewardDic["items"] as IList;
            if (items != null)
            {
                foreach (IDictionary itemDic in items)
                {
                    TourRewardItemData item = new TourRewardItemData();
                    item.m_iType = Convert.ToInt32(itemDic["type"]);
                    item.m_dValue = Convert.ToDouble(itemDic["value"]);
                    data.m_itemList.Add(item);
                }
            }
            m_ShowRewardList.Add(data);
        }
    }
}

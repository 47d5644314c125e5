/*
 * Tracks each player's progress toward a fixed set of milestones and reports a reached milestone
 * by passing its event code and PlayerData.Instance.m_sAutoID to
 * AndroidStub.Instance.sendKnockEvent. Each task method reads the player's saved record with
 * GetPlayerData, then updates a one-time flag, a counter, a running total or a day streak. It
 * sends the event when the threshold is met and writes the record back with SavePlayerData.
 * Records are JSON objects stored through LoginData local flags, one flag per task, with each
 * player's entry keyed by ID so records for several IDs coexist. One-time tasks that already have
 * a record may resend their event at random through IsShouldResend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class KnockSys
{
    /// <summary>
    /// The ToString text of each name is also the TaskItem name and the LoginData flag key that
    /// holds that task's records, so renaming a member leaves its earlier saved records unread.
    /// </summary>
    public enum TaskName
    {
        FirstLogin = 0, //首登游戏
        GetSpecialBonus_InARow7Days,//连续登入
        FirstBuy,//第一次購買
        BuyGem_Acc100USD,//累计购买100美元
        BuyCoin_Acc100USD,//累计购买100美元
        BinWin_100Times,//中大奖累计

        LevelUpTo10_And_Coin10000,//打到10级，10000个金币

        GetTourFirst3In10_100Times,//比赛
        GetTourFirst10In50_50Times,
        GetTourFirst10In100_20Times,


        Share_50Times_And_GetShare_10Times,//社交累计
        Have30Friends_And_SendCoin_10Times,
    }

    /// <summary>The shares a share event adds (the collect of a shared reward adds none, only a received share).</summary>
    public static class TYPE
    {
        public const int SHARE_LUCKLY = 0;
    }


    /// <summary>
    /// Holds one TaskItem per TaskName; every task method indexes it directly, so a TaskName left
    /// out here throws KeyNotFoundException when that task tries to send its event.
    /// </summary>
    Dictionary<TaskName, TaskItem> m_TaskDic = new Dictionary<TaskName, TaskItem>();
    /// <summary>
    /// Registers each TaskName once, since Dictionary.Add throws on a repeated key. Of each
    /// TaskItem, this class reads only m_sCode, which is the code passed to sendKnockEvent.
    /// </summary>
    public KnockSys()
    {
        m_TaskDic.Add(TaskName.FirstLogin,new TaskItem(TaskName.FirstLogin.ToString(), "YOUR_FIRST_LOGIN_EVENT_CODE", 1));
        m_TaskDic.Add(TaskName.GetSpecialBonus_InARow7Days, new TaskItem(TaskName.GetSpecialBonus_InARow7Days.ToString(), "YOUR_LOGIN_STREAK_EVENT_CODE", 5));
        m_TaskDic.Add(TaskName.FirstBuy, new TaskItem(TaskName.FirstBuy.ToString(), "YOUR_FIRST_BUY_EVENT_CODE", 5));
        m_TaskDic.Add(TaskName.BuyGem_Acc100USD, new TaskItem(TaskName.BuyGem_Acc100USD.ToString(), "YOUR_BUY_GEM_EVENT_CODE", 15));
        m_TaskDic.Add(TaskName.BuyCoin_Acc100USD, new TaskItem(TaskName.BuyCoin_Acc100USD.ToString(), "YOUR_BUY_COIN_EVENT_CODE", 15));
        m_TaskDic.Add(TaskName.BinWin_100Times, new TaskItem(TaskName.BinWin_100Times.ToString(), "YOUR_BIG_WIN_EVENT_CODE", 15));

        m_TaskDic.Add(TaskName.LevelUpTo10_And_Coin10000, new TaskItem(TaskName.LevelUpTo10_And_Coin10000.ToString(), "YOUR_LEVEL_UP_EVENT_CODE", 10));

        m_TaskDic.Add(TaskName.GetTourFirst3In10_100Times, new TaskItem(TaskName.GetTourFirst3In10_100Times.ToString(), "YOUR_TOUR_10_EVENT_CODE", 18));
        m_TaskDic.Add(TaskName.GetTourFirst10In50_50Times, new TaskItem(TaskName.GetTourFirst10In50_50Times.ToString(), "YOUR_TOUR_50_EVENT_CODE", 20));
        m_TaskDic.Add(TaskName.GetTourFirst10In100_20Times, new TaskItem(TaskName.GetTourFirst10In100_20Times.ToString(), "YOUR_TOUR_100_EVENT_CODE", 25));

        m_TaskDic.Add(TaskName.Share_50Times_And_GetShare_10Times, new TaskItem(TaskName.Share_50Times_And_GetShare_10Times.ToString(), "YOUR_SHARE_EVENT_CODE", 12));
        m_TaskDic.Add(TaskName.Have30Friends_And_SendCoin_10Times, new TaskItem(TaskName.Have30Friends_And_SendCoin_10Times.ToString(), "YOUR_SEND_COIN_EVENT_CODE", 15));
    }

    /// <summary>
    /// Created by the static initializer, so the task table is filled before Instance first returns
    /// it.
    /// </summary>
    private static KnockSys _instance = new KnockSys();
    public static KnockSys Instance
    {
        get{ return _instance; }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound and yields 0 to 4; only 0 and 1
    /// pass, so about two calls in five (40%) return true.
    /// </summary>
    private bool IsShouldResend()
    {
        int iRandom = UnityEngine.Random.Range(0, 5);
        if (iRandom <= 1)
            return true;

        return false;
    }



    /// <summary>
    /// One-time pattern: the first call for the current player sends the event and stores
    /// {FirstLogin:1}, so later calls find a record and send only when IsShouldResend allows.
    /// </summary>
    public void FirstLogin()
    {
        TaskName task = TaskName.FirstLogin;
        // Null means this player has no entry under the task's flag, or that reading or parsing
        // the flag threw.
        if (GetPlayerData(task, PlayerData.Instance.m_sAutoID) == null)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);

            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField(task.ToString(), 1);
            SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
        }
        else
        {
            Debug.Log("FirstLogin Already Send Knock");

            if (IsShouldResend())
            {
                TaskItem titemData = m_TaskDic[task];
                AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
            }
        }
    }

    /// <summary>
    /// Counts consecutive days. The count grows when the saved day is yesterday, stays the same
    /// when it is today, and restarts at 1 otherwise. For example, a saved count of 6 with LastDay
    /// yesterday becomes 7 and sends the event, while a gap of two days resets it to 1.
    /// </summary>
    public void GetSpecialBonus_InARow7Days()
    {
        TaskName task = TaskName.GetSpecialBonus_InARow7Days;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        // With no record this stays DateTime.MinValue, which is neither yesterday nor today, so
        // the first call starts the count at 1.
        System.DateTime DateLast = new System.DateTime();
        System.DateTime TodayDate = DateTime.Today;

        int iCount = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            iCount = Convert.ToInt32(recode.GetField(task.ToString()).ToString());
            // Double quotes are stripped from the stored value before it is parsed as a date.
            DateLast = Convert.ToDateTime(recode.GetField("LastDay").ToString().Replace("\"",String.Empty));
        }

        if (DateLast.AddDays(1) == TodayDate)
        {
            iCount++;
        }else if (DateLast == TodayDate)
        {



        }else
        {
            iCount = 1;
        }
        // Checked on every call, so once the streak is 7 or more, each further call sends the
        // event again, including a repeat call on the same day.
        if (iCount >= 7)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }


        // The date is saved as DateTime text and parsed back by Convert.ToDateTime on the next
        // call, so both steps use the same text format.
        json.AddField("LastDay", TodayDate.ToString());
        json.AddField(task.ToString(), iCount);
        Debug.Log("GetSpecialBonus_InARow7Days: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }

    /// <summary>
    /// Same one-time pattern as FirstLogin, with its own record and event code; the repeat case is
    /// logged as an error instead of info.
    /// </summary>
    public void FirstBuy()
    {
        TaskName task = TaskName.FirstBuy;
        if (GetPlayerData(task, PlayerData.Instance.m_sAutoID) == null)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);

            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField(task.ToString(), 1);
            SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
        } else
        {
            Debug.LogError("FirstBuy Already Send Knock");

            if (IsShouldResend())
            {
                TaskItem titemData = m_TaskDic[task];
                AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
            }
        }
    }

    /// <summary>
    /// Keeps a running float total of the prices passed in and sends the event on every call once
    /// the total is 100 or more. For example, a saved 80.5 plus 25 gives 105.5, which sends the
    /// event and is saved.
    /// </summary>
    public void BuyGem_Acc100USD(double dGemPrice)
    {
        Debug.Log("BuyGem_Acc100USD: " + dGemPrice);
        TaskName task = TaskName.BuyGem_Acc100USD;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        float fAccPrice = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            // The stored number is read through the JSON value's text form, converted to double,
            // then narrowed to float.
            fAccPrice = (float)Convert.ToDouble((recode.GetField(task.ToString())).ToString());
            Debug.Log("Record fAccPrice: " + fAccPrice);
        }

        fAccPrice += (float)dGemPrice;


        if (fAccPrice >= 100)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("fAccPrice: " + fAccPrice);
        json.AddField(task.ToString(), fAccPrice);
        Debug.Log("BuyGem_Acc100USD: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }

    /// <summary>
    /// Mirrors BuyGem_Acc100USD with its own record and event code; the two totals are never
    /// combined.
    /// </summary>
    public void BuyCoin_Acc100USD(double dCoinPrice)
    {
        Debug.Log("BuyCoin_Acc100USD: " + dCoinPrice);
        TaskName task = TaskName.BuyCoin_Acc100USD;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        float fAccPrice = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            fAccPrice = (float)Convert.ToDouble((recode.GetField(task.ToString())).ToString());
            Debug.Log("Record fAccPrice: " + fAccPrice);
        }

        fAccPrice += (float)dCoinPrice;

        if (fAccPrice >= 100)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("fAccPrice: " + fAccPrice);
        json.AddField(task.ToString(), fAccPrice);
        Debug.Log("BuyCoin_Acc100USD: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }


    /// <summary>
    /// Counts calls: the event fires on the 100th call and on every call after it.
    /// </summary>
    public void BinWin_100Times()
    {
        Debug.Log("BuyCoin_Acc100USD");
        TaskName task = TaskName.BinWin_100Times;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        int iBigWinTimes = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            iBigWinTimes = Convert.ToInt32((recode.GetField(task.ToString())).ToString());
            Debug.Log("Record iBigWinTimes: " + iBigWinTimes);
        }

        iBigWinTimes ++;

        if (iBigWinTimes >= 100)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("iBigWinTimes: " + iBigWinTimes);
        json.AddField(task.ToString(), iBigWinTimes);
        Debug.Log("BinWin_100Times: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }



    /// <summary>
    /// Gate for LevelUpTo10_And_Coin10000. Level and coin balance are both read from PlayerData at
    /// call time, so it can be called after any change to either.
    /// </summary>
    public void RecordLevelUp()
    {
        Debug.Log("RecordLevelUp");
        if (PlayerData.Instance.m_iLvNum >= 10 && PlayerData.Instance.m_dMoneyNum >= 10000)
        {
            LevelUpTo10_And_Coin10000();
        }
    }

    /// <summary>
    /// One-time pattern like FirstLogin. It does not check level or coins itself, so calling it
    /// directly bypasses the gate in RecordLevelUp.
    /// </summary>
    public void LevelUpTo10_And_Coin10000()
    {
        Debug.Log("LevelUpTo10_And_Coin10000");
        TaskName task = TaskName.LevelUpTo10_And_Coin10000;
        if (GetPlayerData(task, PlayerData.Instance.m_sAutoID) == null)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);

            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField(task.ToString(), 1);
            SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
        }
        else
        {
            Debug.Log("FirstLogin Already Send Knock");

            if (IsShouldResend())
            {
                TaskItem titemData = m_TaskDic[task];
                AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
            }
        }
    }




    /// <summary>
    /// Walks the reward list currently held by TourRewardCtrl. Each entry matches at most one
    /// branch, by rank and field size, so a list with several entries can add to several counters
    /// in one call. Entries from fields of any other size are skipped.
    /// </summary>
    public void RecordTourWinStatus()
    {
        Debug.Log("RecordTourWinStatus");
        TourRewardCtrl tourctrl = TourRewardCtrl.Instance;
        if (tourctrl != null && tourctrl.m_ShowRewardList != null && tourctrl.m_ShowRewardList.Count > 0)
        {
            foreach (TourRewardData rankdata in tourctrl.m_ShowRewardList)
            {
                // Field size must match exactly: rank 2 of 10 counts here, while rank 2 of 20
                // matches no branch.
                if (rankdata.m_iPlayerNO <= 3 && rankdata.m_iPlayerMax == 10)
                {
                    GetTourFirst3In10_100Times();
                }
                else if (rankdata.m_iPlayerNO <= 10 && rankdata.m_iPlayerMax == 50)
                {
                    GetTourFirst10In50_50Times();
                }
                else if (rankdata.m_iPlayerNO <= 10 && rankdata.m_iPlayerMax == 100)
                {
                    GetTourFirst10In100_20Times();
                }
            }
        } 
    }


    /// <summary>
    /// Counts top-3 finishes in 10-player fields; the event is sent on the 100th finish and on
    /// every later one.
    /// </summary>
    public void GetTourFirst3In10_100Times()
    {
        Debug.Log("GetTourFirst3In10_100Times");
        TaskName task = TaskName.GetTourFirst3In10_100Times;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        int iTimes = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            iTimes = Convert.ToInt32((recode.GetField(task.ToString())).ToString());
            Debug.Log("Record iTimes: " + iTimes);
        }

        iTimes++;

        if (iTimes >= 100)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("iTimes: " + iTimes);
        json.AddField(task.ToString(), iTimes);
        Debug.Log("GetTourFirst3In10_100Times: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }


    /// <summary>
    /// Counts top-10 finishes in 50-player fields; the event is sent from the 50th finish on.
    /// </summary>
    public void GetTourFirst10In50_50Times()
    {
        Debug.Log("GetTourFirst10In50_50Times");
        TaskName task = TaskName.GetTourFirst10In50_50Times;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        int iTimes = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            iTimes = Convert.ToInt32((recode.GetField(task.ToString())).ToString());
            Debug.Log("Record iTimes: " + iTimes);
        }

        iTimes++;

        if (iTimes >= 50)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("iTimes: " + iTimes);
        json.AddField(task.ToString(), iTimes);
        Debug.Log("GetTourFirst10In50_50Times: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }

    /// <summary>
    /// Counts top-10 finishes in 100-player fields; the event is sent from the 20th finish on.
    /// </summary>
    public void GetTourFirst10In100_20Times()
    {
        Debug.Log("GetTourFirst10In100_20Times");
        TaskName task = TaskName.GetTourFirst10In100_20Times;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        int iTimes = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            iTimes = Convert.ToInt32((recode.GetField(task.ToString())).ToString());
            Debug.Log("Record iTimes: " + iTimes);
        }

        iTimes++;

        if (iTimes >= 20)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("iTimes: " + iTimes);
        json.AddField(task.ToString(), iTimes);
        Debug.Log("GetTourFirst10In50_50Times: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }


    /// <summary>
    /// Adds both deltas to two counters saved under their own keys instead of the task name. The
    /// event needs 50 or more shares and 10 or more received shares at the same time. For example,
    /// a saved 49 and 10 with arguments (1, 0) become 50 and 10, which sends the event.
    /// </summary>
    public void Share_50Times_And_GetShare_10Times(int iAddShare,int iAddGetShare)
    {
        Debug.Log("Share_50Times_And_GetShare_10Times");
        TaskName task = TaskName.Share_50Times_And_GetShare_10Times;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        int iShareTimes = 0, iGetShareTimes =0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            // These keys must match the ones written below, because a missing field gives null and
            // the following ToString call throws.
            iShareTimes = Convert.ToInt32((recode.GetField("Share_50Times")).ToString());
            iGetShareTimes = Convert.ToInt32((recode.GetField("GetShare10Times")).ToString());
            Debug.Log("Record iShareTimes: " + iShareTimes);
            Debug.Log("Record iGetShareTimes: " + iGetShareTimes);
        }

        iShareTimes += iAddShare;
        iGetShareTimes += iAddGetShare;

        if (iShareTimes >= 50 && iGetShareTimes >= 10)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("iShareTimes: " + iShareTimes);
        Debug.Log("iGetShareTimes: " + iGetShareTimes);
        json.AddField("Share_50Times", iShareTimes);
        json.AddField("GetShare10Times", iGetShareTimes);
        Debug.Log("Share_50Times_And_GetShare_10Times: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }


    /// <summary>
    /// Saves only the coin-send count, while the friend count is read live from
    /// PlayerData.getAlreadyFriendNum. A player who reaches 30 friends later therefore triggers the
    /// event on the next coin send once the count is already 10 or more.
    /// </summary>
    public void Have30Friends_And_SendCoin_10Times()
    {
        Debug.Log("Have30Friends_And_SendCoin_10Times");
        TaskName task = TaskName.Have30Friends_And_SendCoin_10Times;
        JSONObject recode = GetPlayerData(task, PlayerData.Instance.m_sAutoID);

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        int iSendCoinTimes = 0;
        if (recode != null)
        {
            Debug.Log("Recode: " + recode.ToString());
            iSendCoinTimes = Convert.ToInt32((recode.GetField("SendCoin_10Times")).ToString());
            Debug.Log("Record iSendCoinTimes: " + iSendCoinTimes);
        }

        iSendCoinTimes+=1;

        if (iSendCoinTimes >= 10 && PlayerData.Instance.getAlreadyFriendNum()>=30)
        {
            TaskItem titemData = m_TaskDic[task];
            AndroidStub.Instance.sendKnockEvent(titemData.m_sCode, PlayerData.Instance.m_sAutoID);
        }

        Debug.Log("iSendCoinTimes: " + iSendCoinTimes);
        json.AddField("SendCoin_10Times", iSendCoinTimes);
        Debug.Log("Have30Friends_And_SendCoin_10Times: " + json.ToString());
        SavePlayerData(task, PlayerData.Instance.m_sAutoID, json);
    }




    public void init()
    {
        
    }


    /// <summary>
    /// Read-modify-write of the task's whole local flag: it parses the JSON that holds every
    /// player's entry, replaces only this player's entry, and saves the full object back.
    /// Exceptions are logged and not rethrown, so the caller is not told when a save fails.
    /// </summary>
    public void SavePlayerData(TaskName task, string sAutoID, JSONObject dataJson)
    {
        Debug.Log("SavePlayerData: " + sAutoID+", " + task.ToString() + ",\n" +dataJson.ToString());
        try
        {
            string str = LoginData.Instance.GetLocalFlag( task.ToString());
            JSONObject obj = new JSONObject(str);

            if (obj == null) obj = new JSONObject(JSONObject.Type.OBJECT);


            if (obj != null)
            {
                // SetField replaces any earlier entry for this ID, so each task method must write
                // every field it will read back on its next call.
                obj.SetField(sAutoID, dataJson);

                Debug.Log("SavePlayerData obj:  " + obj.ToString()); 
                LoginData.Instance.SaveLocalFlag(task.ToString(), obj.ToString());
            }


        }
        catch (Exception err)
        {
            Debug.LogError("err.track: " + err.StackTrace);
            Debug.LogError("err.Message: " + err.Message);
        }
    }

    /// <summary>
    /// Returns this player's entry from the task's flag, or null when the entry is absent or the
    /// read throws; callers treat null as a first occurrence and start their counters from zero.
    /// </summary>
    private JSONObject GetPlayerData(TaskName task, string sAutoID)
    {
        Debug.Log("GetPlayerData: " + sAutoID + ", " + task.ToString());
        try
        {
            string str = LoginData.Instance.GetLocalFlag( task.ToString());
            JSONObject obj = new JSONObject(str);
            Debug.Log("GetPlayerData obj: " + obj.ToString());

            if (obj != null)
            {
                if (obj.HasField(sAutoID))
                {
                    return obj.GetField(sAutoID);
                }
                else
                {
                    Debug.LogError(" Has No Field:  "+sAutoID);
                    return null;
                }
            }


        }
        catch (Exception err)
        {
            Debug.LogError("err.track: " + err.StackTrace);
            Debug.LogError("err.Message: " + err.Message);
        }
        return null;
    }
}

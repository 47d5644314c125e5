using UnityEngine;
using Ark;
using System;

/// <summary>
/// 收到賽季數
/// </summary>
public class ContestRankPage : EventArgs
{
    /// <summary>
    /// 過去，現在，未來
    /// </summary>
    public int[] page;
    /// <summary>
    /// 當此地區沒有現在賽季時，default_page = -1 ， 反之0
    /// </summary>
    public int default_page;
}

/// <summary>
/// 收到排行榜資料時會用到
/// </summary>
public class ContestData : EventArgs
{
    /// <summary>
    /// 排行榜資料
    /// </summary>
    public ContestPlayerData[] rank_list;
    /// <summary>
    /// 玩家自己的資料
    /// </summary>
    public ContestPlayerData me;
    /// <summary>
    /// 此日挑戰結束要多久時間
    /// </summary>
    public int time_left;
    /// <summary>
    /// 此日挑戰總時間
    /// </summary>
    public int total_time;
    /// <summary>
    /// 可進入的Vip等級限制
    /// </summary>
    public int vip_limit;
    /// <summary>
    /// 此日可遊玩幾次
    /// </summary>
    public int game_left;
    /// <summary>
    /// 此週挑戰聯賽結束到下一賽季到底有多久時間
    /// </summary>
    public int week_time_left;
    /// <summary>
    /// 此挑戰聯賽總時間(秒)。
    /// </summary>
    public int week_total_time;
}

/// <summary>
/// 收到排行榜玩家資料時會用到
/// </summary>
public class ContestPlayerData
{
    /// <summary>
    /// ID
    /// </summary>
    public string user_id;
    /// <summary>
    /// 暱稱
    /// </summary>
    public string nickname;
    /// <summary>
    /// 圖的種類
    /// </summary>
    public string ThirdPartytype;
    /// <summary>
    ///  ID
    /// </summary>
    public string ThirdPartyid;
    /// <summary>
    /// 這邊美術圖的LV
    /// </summary>
    public int level;
    /// <summary>
    /// 玩家的Vip
    /// </summary>
    public int vip_level;
    /// <summary>
    /// 國家ISO
    /// </summary>
    public string country;
    /// <summary>
    /// 每天領取福利次數
    /// </summary>
    public int today_deco_amount;
    /// <summary>
    /// 參與次數
    /// </summary>
    public int join_games;
    /// <summary>
    /// 分數
    /// </summary>
    public double score;
    /// <summary>
    /// 名次
    /// </summary>
    public int rank;
    /// <summary>
    /// 往上升或是降
    /// </summary>
    public int rank_variation;
    /// <summary>
    /// 贏的Coin
    /// </summary>
    public int coin;
    /// <summary>
    /// 贏的入場卷
    /// </summary>
    public int ticket;

    /// <summary>
    /// 解析資料
    /// </summary>
    /// <param name="Data"></param>
    public ContestPlayerData(JSON Data)
    {
        // The constructor reads third_party_info and reward as nested objects and reads their
        // fields straight away, without checking that they exist.
        user_id = Data.ToString("user_id");
        nickname = Data.ToString("nickname");
        JSON PartyData = Data.ToJSON("third_party_info");
        ThirdPartytype = PartyData.ToString("type");
        ThirdPartyid = PartyData.ToString("id");
        level = Data.ToInt("level");
        vip_level = Data.ToInt("vip_level");
        country = Data.ToString("country");
        today_deco_amount = Data.ToInt("today_deco_amount");
        join_games = Data.ToInt("join_games");
        score = Data.ToDouble("score");
        rank = Data.ToInt("rank");
        rank_variation = Data.ToInt("rank_variation");

        JSON RewardData = Data.ToJSON("reward");
        coin = RewardData.ToInt("coin");
        ticket = RewardData.ToInt("ticket");
    }

    public ContestPlayerData()
    { }
}

/// <summary>
/// 收到說明內容會用到
/// </summary>
public class ContestDescription : EventArgs
{
    /// <summary>
    /// 是否有每日排行
    /// </summary>
    public bool has_daily_rank;
    /// <summary>
    /// 是否有每週排行
    /// </summary>
    public bool has_weekly_rank;
    /// <summary>
    /// 排行榜維持的天數(日排行)
    /// </summary>
    public int contest_length;
    /// <summary>
    /// 團有效錄取排行前幾名(全排行)
    /// </summary>
    public int top_player_num;
}

/// <summary>
/// 收到挑戰聯賽詳細資料時會用到
/// </summary>
public class ContestInfo : EventArgs
{
    /// <summary>
    /// 此區域有歷史總聯賽數量
    /// </summary>
    public int total_Days;
    /// <summary>
    /// 本地時區輪到第幾日
    /// </summary>
    public int today;
    /// <summary>
    /// 實際上有多少聯賽數量
    /// </summary>
    public int Have_Days;
    /// <summary>
    /// 可能是一日好幾次
    /// </summary>
    public ContestInfoDays[] contest_info;
}

/// <summary>
/// 此有幾次聯賽
/// </summary>
public class ContestInfoDays
{
    /// <summary>
    /// 此次聯賽細節
    /// </summary>
    public ContestInfoData[] contest_info_Date;
}

/// <summary>
///此次聯賽細節
/// </summary>
public class ContestInfoData
{
    /// <summary>
    /// 此次聯賽ID
    /// </summary>
    public string contest_sn;
    /// <summary>
    /// 此次聯賽名稱
    /// </summary>
    public string contest_name;
    /// <summary>
    /// 此聯賽總獎金
    /// </summary>
    public double total_prize;
    /// <summary>
    /// 此聯賽已被領取
    /// </summary>
    public double total_win;
    /// <summary>
    /// 此聯賽最高分玩家
    /// </summary>
    public ContestPlayerData top_player;

    /// <summary>
    /// 解析資料
    /// </summary>
    /// <param name="Data"></param>
    public ContestInfoData(JSON Data)
    {
        contest_sn = Data.ToString("contest_sn");
        contest_name = Data.ToString("contest_name");

        total_prize = Data.ToDouble("total_prize");
        total_win = Data.ToDouble("total_win");

        // Only the identity fields of top_player are filled; score, rank and reward keep their
        // default values.
        top_player = new ContestPlayerData();
        JSON PlayerData = Data.ToJSON("top_player");
        top_player.user_id = PlayerData.ToString("user_id");
        top_player.nickname = PlayerData.ToString("nickname");
        top_player.country = PlayerData.ToString("country");
        top_player.vip_level = PlayerData.ToInt("vip_level");
        JSON PartyData = PlayerData.ToJSON("third_party_info");
        top_player.ThirdPartytype = PartyData.ToString("type");
        top_player.ThirdPartyid = PartyData.ToString("id");
    }
}

/// <summary>
/// 收到玩家詳細資料時會用到
/// </summary>
public class ContestPlayerInfo : EventArgs
{
   
    /// <summary>
    /// ID
    /// </summary>
    public string user_id;
    /// <summary>
    /// 暱稱
    /// </summary>
    public string nickname;
    /// <summary>
    /// 圖的種類
    /// </summary>
    public string ThirdPartytype;
    /// <summary>
    /// ID
    /// </summary>
    public string ThirdPartyid;
    /// <summary>
    /// 玩家的Vip
    /// </summary>
    public int vip_level;
    /// <summary>
    /// Coin
    /// </summary>
    public double coin;
    /// <summary>
    /// 國家 Iso
    /// </summary>
    public string country;
    /// <summary>
    /// 每天平均參與次數
    /// </summary>
    public float avg_join_times;
    /// <summary>
    /// 每天平均分數
    /// </summary>
    public float avg_score;
    /// <summary>
    /// 玩家挑戰聯賽內容
    /// </summary>
    public ContestPlayerContestsInfo[] contests_info;
}

/// <summary>
/// 玩家挑戰聯賽內容
/// </summary>
public class ContestPlayerContestsInfo
{
    /// <summary>
    /// 挑戰聯賽編號
    /// </summary>
    public string contest_sn;
    /// <summary>
    /// 挑戰聯賽日期
    /// </summary>
    public string contest_name;
    /// <summary>
    /// 挑戰聯賽名次
    /// </summary>
    public int rank;
    /// <summary>
    /// 挑戰聯賽分數
    /// </summary>
    public int score;

    /// <summary>
    /// score is read as an int here, while ContestPlayerData reads score as a double.
    /// </summary>
    public ContestPlayerContestsInfo(JSON Data)
    {
        contest_sn = Data.ToString("contest_sn");
        contest_name = Data.ToString("contest_name");
        rank = Data.ToInt("rank");
        score = Data.ToInt("score");
    }
}

/// <summary>
/// 收到聯賽詳細資料時會用到
/// </summary>
public class ContestDetail : EventArgs
{
    /// <summary>
    /// 排行內容
    /// </summary>
    public ContestTopInfo[] top_list;
}

/// <summary>
/// 排行內容
/// </summary>
public class ContestTopInfo
{
    /// <summary>
    /// ID
    /// </summary>
    public string user_id;
    /// <summary>
    /// 暱稱 
    /// </summary>
    public string nickname;
    /// <summary>
    /// 圖的種類
    /// </summary>
    public string ThirdPartytype;
    /// <summary>
    /// ID
    /// </summary>
    public string ThirdPartyid;
    /// <summary>
    /// 名次
    /// </summary>
    public int rank;
    /// <summary>
    /// 玩家的Vip
    /// </summary>
    public int vip_level;
    /// <summary>
    /// 國家 Iso
    /// </summary>
    public string country;
    /// <summary>
    /// 分數
    /// </summary>
    public int score;
    /// <summary>
    /// 贏了多少Coin
    /// </summary>
    public double total_win;

    /// <summary>
    /// 解析資料
    /// </summary>
    /// <param name="Data"></param>
    public ContestTopInfo(JSON Data)
    {
        user_id = Data.ToString("user_id");
        rank = Data.ToInt("rank");
        country = Data.ToString("country");
        nickname = Data.ToString("nickname");
        vip_level = Data.ToInt("vip_level");
        total_win = Data.ToDouble("total_win");
        score = Data.ToInt("score");
        JSON PartyData = Data.ToJSON("third_party_info");
        ThirdPartytype = PartyData.ToString("type");
        ThirdPartyid = PartyData.ToString("id");
    }
}
/// <summary>
/// Client for the contest rank commands. Every Send method does nothing outside network mode, and
/// each callback raises its Receive action only after CheckCallbackError passes; on failure no
/// action runs at all.
/// </summary>
public class ContestNet
{
    /// <summary>
    /// 收到賽季相關內容時的位置
    /// </summary>
    public System.Action<EventArgs> ReceiveContestRankPage;
    /// <summary>
    /// 收到每日每週排行榜資料時的位置
    /// </summary>
    public System.Action<EventArgs> ReceiveContestRankData;
    /// <summary>
    /// 收到挑戰聯賽說明內容時的位置
    /// </summary>
    public System.Action<EventArgs> ReceiveContestRankDescription;
    /// <summary>
    /// 收到挑戰聯賽詳細資料時的位置
    /// </summary>
    public System.Action<EventArgs> ReceiveContestRankInfo;
    /// <summary>
    /// 收到玩家詳細資料時的位置
    /// </summary>
    public System.Action<EventArgs> ReceiveContestRankPlayerInfo;
    /// <summary>
    /// 收到每月排行榜資料時的位置
    /// </summary>
    public System.Action<EventArgs> ReceiveContestRankDetail;

    #region 收到賽季數
    /// <summary>
    /// 送出要求賽季排列相關內容
    /// </summary>
    public void SendGetContestRankPage()
    {
        if (!GameManager.m_bIsNetworkMode) return;

        JSON cmdData = new JSON();
        cmdData["cmd"] = "GET_CONTEST_RANK_PAGE";

        NetworkConnt.Instance.sendCmd(CMD.GET_CONTEST_RANK_PAGE, cmdData, CmdData.LEVEL.NORMAL, GetContestRankPageCallback, 0f, null);
    }
    /// <summary>
    /// 收到賽季數
    /// </summary>
    /// <param name="sArkType">The s ark type.</param>
    /// <param name="status">The status.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="sSN">The s sn.</param>
    /// <param name="www">The www.</param>
    /// <param name="extraLocalData">The extra local data.</param>
    void GetContestRankPageCallback(String sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN, WWW www, JSON extraLocalData)
    {
        bool returns = CheckCallbackError("GET_CONTEST_RANK_PAGE", sArkType, status, cmdData, sSN);
        if (!returns)
            return;

        JSON data = cmdData.ToJSON("data");

        ContestRankPage ContestRankPageData = new ContestRankPage();

        // page holds past, present and future season counts; default_page is -1 when this region
        // has no current season, otherwise 0.
        ContestRankPageData.page = data.ToArray<int>("page");
        ContestRankPageData.default_page = data.ToInt("default_page");

        if (ReceiveContestRankPage != null)
        {
            ReceiveContestRankPage(ContestRankPageData);
        }
    }

    #endregion

  

    #region 收到排行榜資料
    /// <summary>
    /// 送出要求每日每週排行榜資料
    /// </summary>
    /// <param name="RankType">玩家想看排行榜種類(今日0 or 賽季1)</param>
    public void SendGetContestRank(ContestRankType RankType)
    {
        if (!GameManager.m_bIsNetworkMode) return;

        JSON cmdData = new JSON();
        cmdData["cmd"] = "GET_GLOBAL_RANK";
        // range is the ContestRankType cast to int, so the enum values must match the server's
        // range codes.
        cmdData["range"] = (int)RankType;
        // sort_by is sent as the fixed value 5 here and in the player info request.
        cmdData["sort_by"] = 5;
        
        NetworkConnt.Instance.sendCmd(CMD.GET_GLOBAL_RANK, cmdData, CmdData.LEVEL.NORMAL, GetContestRankCallback, 0f, null);
    }
    /// <summary>
    /// 收到每日每週排行榜資料時解碼
    /// </summary>
    /// <param name="sArkType">The s ark type.</param>
    /// <param name="status">The status.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="sSN">The s sn.</param>
    /// <param name="www">The www.</param>
    /// <param name="extraLocalData">The extra local data.</param>
    void GetContestRankCallback(String sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN, WWW www, JSON extraLocalData)
    {
        bool returns = CheckCallbackError("GET_GLOBAL_RANK", sArkType, status, cmdData, sSN);
        if (!returns)
            return;

        JSON data = cmdData.ToJSON("data");

        ContestData ContestRankData = new ContestData();

        // Each entry becomes a ContestPlayerData; an empty list gives a zero-length array, not
        // null.
        JSON[] rank_list = data.ToArray<JSON>("rank_list");
        ContestRankData.rank_list = new ContestPlayerData[rank_list.Length];
        for (int i = 0; i < ContestRankData.rank_list.Length; i++)
        {
            ContestRankData.rank_list[i] = new ContestPlayerData(rank_list[i]);
        }

        JSON me = data.ToJSON("me");
        // "me" is parsed with the same constructor, so the player's own row expects the same
        // fields, including third_party_info and reward.
        ContestRankData.me = new ContestPlayerData(me);

        ContestRankData.time_left = data.ToInt("time_left");
        ContestRankData.total_time = data.ToInt("total_time");
        ContestRankData.vip_limit = data.ToInt("vip_limit");
        ContestRankData.game_left = data.ToInt("game_left");
        ContestRankData.week_time_left = data.ToInt("week_time_left");
        ContestRankData.week_total_time = data.ToInt("week_total_time");


        if (ReceiveContestRankData != null)
        {
            ReceiveContestRankData(ContestRankData);
        }
    }



    #endregion

    #region 收到挑戰聯賽說明內容資料
    /// <summary>
    /// 送出收到挑戰聯賽說明內容
    /// </summary>
    public void SendGetContestRankDescription(string Language)
    {
        if (!GameManager.m_bIsNetworkMode) return;

        JSON cmdData = new JSON();
        cmdData["cmd"] = "GET_CONTEST_RANK_DESCRIPTION";
        cmdData["lang"] = Language;
        NetworkConnt.Instance.sendCmd(CMD.GET_CONTEST_RANK_DESCRIPTION, cmdData, CmdData.LEVEL.NORMAL, GetContestRankDescriptionCallback, 0f, null);
    }
    /// <summary>
    /// 收到挑戰聯賽說明內容。
    /// </summary>
    /// <param name="sArkType">Type of the s ark.</param>
    /// <param name="status">The status.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="sSN">The s sn.</param>
    /// <param name="www">The www.</param>
    /// <param name="extraLocalData">The extra local data.</param>
    void GetContestRankDescriptionCallback(String sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN, WWW www, JSON extraLocalData)
    {
        // This callback logs under the GET_GLOBAL_RANK name, so its warnings read as if they came
        // from the rank request.
        bool returns = CheckCallbackError("GET_GLOBAL_RANK", sArkType, status, cmdData, sSN);
        if (!returns)
            return;

        JSON data = cmdData.ToJSON("data");

        ContestDescription ContestDescriptionData = new ContestDescription();

        ContestDescriptionData.has_daily_rank = data.ToBoolean("has_daily_rank");
        ContestDescriptionData.has_weekly_rank = data.ToBoolean("has_weekly_rank");
        ContestDescriptionData.contest_length = data.ToInt("contest_length");
        ContestDescriptionData.top_player_num = data.ToInt("top_player_num");



        if (ReceiveContestRankDescription != null)
        {
            ReceiveContestRankDescription(ContestDescriptionData);
        }
    }

    #endregion

    #region 收到聯賽詳細資料
    /// <summary>
    /// 送出要求收到所有聯賽的詳細資料
    /// </summary>
    public void SendGetContestRankInfo()
    {
        if (!GameManager.m_bIsNetworkMode) return;

        JSON cmdData = new JSON();
        cmdData["cmd"] = "GET_CONTEST_RANK_INFO";

        NetworkConnt.Instance.sendCmd(CMD.GET_CONTEST_RANK_INFO, cmdData, CmdData.LEVEL.NORMAL, GetContestRankInfoCallback, 0f, null);
    }
    /// <summary>
    /// 收到所有聯賽的詳細資料
    /// </summary>
    /// <param name="sArkType">Type of the s ark.</param>
    /// <param name="status">The status.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="sSN">The s sn.</param>
    /// <param name="www">The www.</param>
    /// <param name="extraLocalData">The extra local data.</param>
    void GetContestRankInfoCallback(String sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN, WWW www, JSON extraLocalData)
    {
        bool returns = CheckCallbackError("GET_CONTEST_RANK_INFO", sArkType, status, cmdData, sSN);
        if (!returns)
            return;

        JSON data = cmdData.ToJSON("data");



        ContestInfo ContestInfoData = new ContestInfo();

        ContestInfoData.total_Days = data.ToInt("total_days");
        ContestInfoData.today = data.ToInt("today");
        JSON[] contest_info = data.ToArray<JSON>("contest_info");
        // Have_Days is the count of day entries actually returned, which can differ from
        // total_days reported by the server.
        ContestInfoData.Have_Days = contest_info.Length;
        ContestInfoData.contest_info = new ContestInfoDays[contest_info.Length];
        for (int i = 0; i < contest_info.Length; i++)
        {
            ContestInfoData.contest_info[i] = new ContestInfoDays();
            // Each day holds its own contest_data array, giving a jagged array of contests per
            // day.
            JSON[] contest_info1 = contest_info[i].ToArray<JSON>("contest_data");
            ContestInfoData.contest_info[i].contest_info_Date = new ContestInfoData[contest_info1.Length];
            for (int j = 0; j < contest_info1.Length; j++)
            {
                ContestInfoData.contest_info[i].contest_info_Date[j] = new ContestInfoData(contest_info1[j]);
            }
        }

        if (ReceiveContestRankInfo != null)
        {
            ReceiveContestRankInfo(ContestInfoData);
        }
    }

    #endregion
    #region 收到玩家詳細資料
    /// <summary>
    ///送出要求玩家詳細資料
    /// </summary>
    /// <param name="RankType"></param>
    /// <param name="UserId"></param>
    public void SendGetContestRankPlayerInfo(ContestRankType RankType, string UserId)
    {
        if (!GameManager.m_bIsNetworkMode) return;

        JSON cmdData = new JSON();
        cmdData["cmd"] = "GET_CONTEST_RANK_PLAYER_INFO";
        cmdData["range"] = (int)RankType;
        cmdData["sort_by"] = 5;

        cmdData["user_id"] = UserId;
       

        NetworkConnt.Instance.sendCmd(CMD.GET_CONTEST_RANK_PLAYER_INFO, cmdData, CmdData.LEVEL.NORMAL, GetContestRankPlayerInfoCallback, 0f, null);

    }
    /// <summary>
    /// 收到玩家詳細資料
    /// </summary>
    /// <param name="sArkType"></param>
    /// <param name="status"></param>
    /// <param name="cmdData"></param>
    /// <param name="sSN"></param>
    /// <param name="www"></param>
    /// <param name="extraLocalData"></param>
    void GetContestRankPlayerInfoCallback(String sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN, WWW www, JSON extraLocalData)
    {
        bool returns = CheckCallbackError("GET_CONTEST_RANK_PLAYER_INFO", sArkType, status, cmdData, sSN);
        if (!returns)
            return;

        JSON data = cmdData.ToJSON("data");
      
        ContestPlayerInfo ContestPlayerData = new ContestPlayerInfo();
        ContestPlayerData.user_id = data.ToString("user_id");
        ContestPlayerData.nickname = data.ToString("nickname");
        ContestPlayerData.country = data.ToString("country");
        ContestPlayerData.vip_level = data.ToInt("vip_level");
        ContestPlayerData.coin = data.ToDouble("coin");
        JSON PartyData = data.ToJSON("third_party_info");
        ContestPlayerData.ThirdPartytype = PartyData.ToString("type");
        ContestPlayerData.ThirdPartyid = PartyData.ToString("id");
        ContestPlayerData.avg_join_times = data.ToFloat("avg_join_times");
        ContestPlayerData.avg_score = data.ToFloat("avg_score");

        JSON[] contest_info = data.ToArray<JSON>("contest_info");
        ContestPlayerData.contests_info = new ContestPlayerContestsInfo[contest_info.Length];
        for (int i = 0; i < ContestPlayerData.contests_info.Length; i++)
        {
            ContestPlayerData.contests_info[i] = new ContestPlayerContestsInfo(contest_info[i]);
        }

        if (ReceiveContestRankPlayerInfo != null)
        {
            ReceiveContestRankPlayerInfo(ContestPlayerData);
        }
    }

    #endregion

    #region 收到每月排行
    /// <summary>
    /// 送出要求收到聯賽詳細資料
    /// </summary>
    /// <param name="ContestSn">聯賽ID(格式:yymmdd)</param>
    public void SendGetContestRankDetail(string ContestSn)
    {
        if (!GameManager.m_bIsNetworkMode) return;

        JSON cmdData = new JSON();
        cmdData["cmd"] = "GET_CONTEST_RANK_DETAIL";
        // ContestSn is sent unchanged; the parameter doc gives its format as yymmdd.
        cmdData["contest_sn"] = ContestSn;

        NetworkConnt.Instance.sendCmd(CMD.GET_CONTEST_RANK_DETAIL, cmdData, CmdData.LEVEL.NORMAL, GetContestRankDetailCallback, 0f, null);
    }
    /// <summary>
    /// 收到每月排行榜資料時候解碼
    /// </summary>
    /// <param name="sArkType"></param>
    /// <param name="status"></param>
    /// <param name="cmdData"></param>
    /// <param name="sSN"></param>
    /// <param name="www"></param>
    /// <param name="extraLocalData"></param>
    void GetContestRankDetailCallback(String sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN, WWW www, JSON extraLocalData)
    {
        bool returns = CheckCallbackError("GET_CONTEST_RANK_DETAIL", sArkType, status, cmdData, sSN);
        if (!returns)
            return;

        JSON data = cmdData.ToJSON("data");

        JSON[] contest_info = data.ToArray<JSON>("top_list");
        ContestDetail ContestDetailData = new ContestDetail();
        ContestDetailData.top_list = new ContestTopInfo[contest_info.Length];
        for (int i = 0; i < ContestDetailData.top_list.Length; i++)
        {
            ContestDetailData.top_list[i] = new ContestTopInfo(contest_info[i]);
        }

        if (ReceiveContestRankDetail != null)
        {
            ReceiveContestRankDetail(ContestDetailData);
        }
    }


    #endregion

    #region 通用內容解碼

    /// <summary>
    /// 檢查回傳值是否有任何error
    /// </summary>
    /// <param name="MethodName">呼叫方式</param>
    /// <param name="sArkType">The s ark type.</param>
    /// <param name="status">The status.</param>
    /// <param name="cmdData">The command data.</param>
    /// <param name="sSN">The s sn.</param>
    /// <returns></returns>
    bool CheckCallbackError(string MethodName, string sArkType, ArkClient.ResultStatus status, JSON cmdData, String sSN)
    {

        // Transport failures and a null payload are only logged; any non-positive status id counts
        // as success.
        if (status != ArkClient.ResultStatus.Ok)
        {
            Debug.LogWarning("[" + MethodName + "] sendCmd callback: sArkType=" + sArkType + " arkStatus=" + status.ToString());
            return false;
        }

        if (cmdData == null)
        {
            Debug.LogWarning("[" + MethodName + "] sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null" + "  sn=" + sSN);
            return false;
        }

        // Logs the whole response body at the "all" print level.
        Debug.Log("OnDataReceived: [" + sSN + "]" + "\n----- Treasure Begin -----" + "\n" + cmdData.serialized + "\n----- End -----\n", Debug.PrintLevel.all);


        JSON status_Data = cmdData.ToJSON("status");
        int id = status_Data.ToInt("id");

        // A positive server status id triggers a disconnect with error code 1550000 plus that id,
        // e.g. id 12 gives 1550012.
        if (id > 0)
        {
            int intError = 1550000 + id;
            NetworkConnt.Instance.SetDisconnect(ErrorType.GameSeverReturnErr, intError, string.Empty, string.Empty, string.Empty, true);
            return false;
        }
        
        return true;
    }
    #endregion

    
}

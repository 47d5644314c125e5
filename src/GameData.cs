/*
 * Holds one shared, process-wide set of slot-game session state and the rules that read it:
 * win-size classification, bet amounts taken from `sceneData`, random reel stops, payline
 * evaluation, lobby game-list lookups and bonus data parsed from server dictionaries. A spin
 * result either comes from the server through `setDataBuffer` or is drawn locally by
 * `getStopReelSymbol` from the reel strips in `sceneData`. Both land in `m_iDataBuffer`. The line
 * evaluators then read that buffer with `sceneData`'s line table, pay table and Wild, Scatter and
 * Bonus IDs. After the round's win is stored in `ThisWinNum`, `SetWinType` divides it by the total
 * bet to rank the win. Most members read `sceneData` on every access, so a replaced scene object
 * takes effect at once, except the reel-strip table, which is cached on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BaseData;

/// <summary>
/// Reached only through `Instance`, because the constructor is private. Every caller therefore
/// reads and writes the same fields, and changes made by one screen persist into the next until
/// something resets them.
/// </summary>
public class GameData
{
    #region Enum

    public enum APP_MODE
    {
        APPLE_VIEW,
        RELEASE,
    }
    /// <summary>
    /// One pay-table row. `iID` is a symbol ID and `iOdds[k]` is the line multiplier for k+1
    /// matching symbols, as `GetTargetOdds` reads it. For example, `iOdds` {0,0,5,20,100} pays 5
    /// times the per-line bet for three in a row.
    /// </summary>
    public struct PAY_TALBE
    {
        public int iID;
        public int[] iOdds;
    }
    /// <summary>
    /// 定義一般贏分的類型
    /// </summary>
    public enum WIN_TYPE
    {
        /// <summary>
        /// The members are ordered from smallest to largest win, and `IsWinTypeAbove` compares them
        /// by that order. A new level must be placed at its rank, or the comparisons shift.
        /// </summary>
        NoWin = 0,
        NormalWin,
        LightWin,
        SmallWin,
        BigWin,
        MegaWin,
        SuperWin
    }
    /// <summary>
    /// Values of moduleType (set by each game's DataSet): which main-game host the scene uses.
    /// </summary>
    public static class MainGameAgentType
    {
        public const int Default = 0;
        public const int Ver2 = 1;
        public const int MultiLine = 2;
    }

    #endregion

    #region Varible

    /// <summary>
    /// Starts as `NormalWin` rather than `NoWin`, so `IsWinTypeAbove` sees a normal win until the
    /// first `SetWinType` call.
    /// </summary>
    public WIN_TYPE m_WinType = WIN_TYPE.NormalWin;
    public EffectManager.EffectID m_shareEffectId = EffectManager.EffectID.EffectMAX;
    public APP_MODE m_APP_MODE = APP_MODE.RELEASE;
    public bool IsTournament;
    public bool IsPKTournament;
    public int m_iCurrMenuDisplayPage;
    #endregion

    /// <summary>
    /// Uses a strict enum comparison. `IsWinTypeAbove(BigWin)` is true only for `MegaWin` and
    /// `SuperWin`, and is false when the current type is `BigWin` itself.
    /// </summary>
    public bool IsWinTypeAbove(WIN_TYPE type)
    {
        return m_WinType > type ? true : false;
    }

    //判斷當前局得分為一般贏分類型，為以下幾點：
    //Normal Win ：0-0.9等倍
    //Light Win：1-4.9等倍
    //Small Win：5-9.9等倍
    //Big Win：10-24.9等倍
    //Mega Win：25-49.9等倍
    //Super Win：50等倍或以上
    public void SetWinType(WIN_TYPE type = WIN_TYPE.NoWin)
    {
        // Any explicit type other than `NoWin` is stored as given, and no calculation is done.
        // Calling with no argument derives the type from the round's win multiple.
        if (type != WIN_TYPE.NoWin)
        {
            m_WinType = type;
            return;
        }
        // Resets first so that a zero multiple leaves `NoWin`. For example, `ThisWinNum` 30 with
        // `TotalBet` 2 gives 15, which falls in the 10-to-25 band and yields `BigWin`. Reading
        // `WinTimes` also runs `WinTimesCheck` once.
        m_WinType = WIN_TYPE.NoWin;
        float winTimes = WinTimes;
        Debug.Log("[stand_test] gameData.thisWinNum = " + ThisWinNum + " WinTimes = " + winTimes);
        if (winTimes >= 50)
        {
            m_WinType = WIN_TYPE.SuperWin;
        }
        else if (winTimes >= 25 && winTimes < 50)
        {
            m_WinType = WIN_TYPE.MegaWin;
        }
        else if (winTimes >= 10 && winTimes < 25)
        {
            m_WinType = WIN_TYPE.BigWin;
        }
        else if (winTimes >= 1 && winTimes < 5)
        {
            m_WinType = WIN_TYPE.LightWin;
        }
        else if (winTimes >= 5 && winTimes < 10)
        {
            m_WinType = WIN_TYPE.SmallWin;
        }
        else if (winTimes > 0)
        {
            // Catches multiples above 0 and below 1, such as 0.4, and ranks them `NormalWin`. A
            // multiple of exactly 0 matches no branch and stays `NoWin`. The `LightWin` and
            // `SmallWin` branches above test disjoint ranges, so their order does not matter.
            m_WinType = WIN_TYPE.NormalWin;
        }
    }



    #region Objects

    //是否還有剩餘結果未執行
    public bool m_bIsResultExist;
    #endregion
    /// <summary>
    /// Created eagerly when the type is first used, so `Instance` never returns null and there is
    /// no lazy-creation race.
    /// </summary>
    static GameData _instance = new GameData();
    /// <summary>
    /// Starts both game lists empty, so the lookup methods can loop over them before the server
    /// fills them. The ranking clear time is set seven days after construction.
    /// </summary>
    GameData()
    {
        m_bIsResultExist = false;
        m_GamesInfoList = new List<GameInfo>();
        m_VIPGameInfoList = new List<GameInfo>();
        m_RankingDataClearTime = System.DateTime.Now;
        m_RankingDataClearTime = m_RankingDataClearTime.AddDays(7);
    }

    /// <summary>
    /// 輪子的垂直Symbol數量
    /// </summary>
    public int WheelAmount = 5;
    /// <summary>
    /// 輪子一格的Symbol數量
    /// </summary>
    public int SymbolAmount = 5;
    /// <summary>
    /// 首連線的起始顯示列
    /// </summary>
    public int BingoLineStart = 1;
    /// <summary>
    /// 首連線的結束顯示列
    /// </summary>
    public int BingoLineEnd = 4;
    /// <summary>
    /// 事件處理Reel的緩衝區數量
    /// </summary>
    public int OutScreenBuffer = 1;
    /// <summary>
    /// 目前遊戲結果資料
    /// </summary>
    public int[,] m_cOneReel = new int[5, 5];
    /// <summary>
    /// The only way to reach the shared object. Every property below resolves through this one
    /// instance.
    /// </summary>
    public static GameData Instance
    {
        get { return _instance; }
    }

    #region AllJackpot
    /// <summary>
    /// ==========  幸運一擊 共用 ===========
    /// 使用記號
    /// </summary>
    public bool m_bCanUseMailBox = false;
    public string m_strJPTicket;
    public double m_JpLastPool = 0;
    /// <summary>
    /// 底彩開出的bet值
    /// </summary>
    public int m_iJPMinBet;
    public JackpotMegaData m_JpData;
    #endregion

    #region 分層

	/// <summary>
    /// 不能玩bonus機台
    /// </summary>
	public int[] m_iUnWorkBonusAry = new int[]{ 9, 19 }; // 這兩台 上架時改為空陣列
    /// <summary>
    /// 不能進去玩的機台(Lobby顯示不允許)
    /// </summary>
	public int[] m_iUnWorkGamesAry = new int[0];
    /// <summary>
    /// 網路問題不能進去玩的機台
    /// </summary>
	public int[] m_iUnWorkGamesNetworkAry = new int[0];

    /// <summary>
    /// Game IDs that `IsNotHaveRankingData` reports as having no ranking. `GetNowPlayGameID` uses
    /// that result to return -1 for them.
    /// </summary>
    int[] m_bIsNoRankingGameIDAry = { 14, 15, 16, 17, 18, 19, 20 };

    //會有前置Scatter跑完才播遊戲bgm的特殊機台ID列表
    public int[] m_PreWinScatterMachineNo = new int[] { 9, 10, 17, 18, 23, 28 };

    #endregion

    #region Friend Group UI Pos


    public LobbyFriendUIMgr.FriendTapGroup FriendUIFirstPage = LobbyFriendUIMgr.FriendTapGroup.ActivityUI;

    #endregion

    #region Hint

    private int m_iHintShowCount = 5;
    private bool m_bNeedHintMsgFlag = true;

    #endregion

    #region MachineName
    public int m_nGameMachineNo = -1;

    /// <summary>
    /// Indexed from zero by `getMachineName`, so the valid indexes are 0 to 11.
    /// </summary>
    private string[] m_sMachineName = {   "Magic Brush",
                                            "The Ocean",
                                            "Fast Food",
                                            "Animal Mafia",
                                            "Happy Hour",
                                            "Monster Family",
                                            "Wild Wild West",
                                            "Lost Egypt",
                                            "Pirate Bay",
                                            "Meet Alice",
                                            "Dragon's Treasure",
                                            "The Travels of Marco Polo"
                                      };

    /// <summary>
    /// Returns null for a negative index or one past the last name, instead of throwing. Callers
    /// must handle null.
    /// </summary>
    public string getMachineName(int iMachineNO)
    {
        if (iMachineNO >= m_sMachineName.Length || iMachineNO < 0)
        {
            return null;
        }

        return m_sMachineName[iMachineNO];
    }

    #endregion

    #region FishGame OceanKing
    /// <summary>
    /// Creates `m_OceanKingData` on first use, so the chosen bet is never lost when no data object
    /// exists yet. Otherwise only `iChooseBet` is changed on the existing object.
    /// </summary>
    public void SetFishHunterChooseBet(int bet)
    {
        if (m_OceanKingData != null)
        {
            m_OceanKingData.iChooseBet = bet;
        }
        else
        {
            m_OceanKingData = new OceanKingData();
            m_OceanKingData.iChooseBet = bet;
        }
    }
    #endregion





    #region FreeSpin

    /// <summary>
    /// 總轉數
    /// </summary>
    public int FreeSpinTimes;
    /// <summary>
    /// 累計轉數
    /// </summary>
    public int FreeTotalTimes;
    /// <summary>
    /// 剩餘轉數
    /// </summary>
    public int FreeRemainTimes;
    /// <summary>
    /// FS累計贏分
    /// </summary>
    public double FreeTotalWin;
    public bool IsLinesPushLong = false;
    public bool IsBetPushLong = false;
    #endregion

    #region Decision

    //是否已進入Bonus狀態
    public bool m_bIsEnteredBonus;
    //是否已達Bonus的結束條件
    public bool m_bIsBonusNowEnd;
    //是否Bonus遊戲結束?
    public bool m_bIsBonusEnd;
    //是否免費遊戲結束?
    public bool m_bIsFeverEnd;
    //顯示贏分條目於最上方
    public bool m_bIsShowWinAtTopBar;

    //FreeSpin GO累計贏分
    public bool m_bIsFreeSpinEnd;
    //檢查是否為Big Win
    public bool m_bCheckBigWin;
    //檢查是否為Giga Win
    public bool m_bSuperWin;
    public bool m_bMegaWin;
    public bool m_bBigWin;
    public bool m_bLightWin;
    public bool m_bSmallWin;
    public bool m_bSuperBonus;
    public bool m_bFreezeLine;
    //Free game 每局獲得分數
    public double m_dFreeSpinOnePlayTotalWin = 0;
    public bool m_bIsShouldShowRateComment;
    public bool m_bIsShareCoupon;
    public bool m_bIsShowFlashSale;

    public int[] m_iNotLineBonusSet = new int[]{ 3, 5, 6, 9, 11, 12, 13, 14, 15, 16, 17, 20, 21, 22, 24, 25, 26, 27, 28, 29, 30, 32, 33, 34, 36 };
    /// <summary>
    /// Read by `IsNeedOnlineScatter`. As initialised here it is empty, so that method returns false
    /// for every machine until the array is replaced.
    /// </summary>
    public int[] m_iOnLineScatterSet = new int[] {  };

    #endregion

    #region Credit && Amount

    /// <summary>
    /// 玩一局贏得金額
    /// </summary>
    public double BonusWinNum = 0.0;
    /// <summary>
    /// 玩一局贏得金額
    /// </summary>
    public double WinNum = 0.0;
    public double WinNumTemp = 0.0;

    /// <summary>
    /// 玩一局贏得金額累加數字
    /// </summary>
    public double WinNumAdd = 0.0;

    /// <summary>
    /// 打開coupon關卡贏得的優惠金額
    /// </summary>
    public double CouponWinNum = 0;
    /// <summary>
    /// 把輸掉的錢還給玩家
    /// </summary>
    public double RecoverWinNum = 0;
    /// <summary>
    /// 紅色領獎關卡結果裡得到的數字
    /// </summary>
    public int CouponKeyNum = 0;
    /// <summary>
    /// 累計bet開幾次才能拿coupon
    /// </summary>
    public int CouponTotalbetGate = 0;
    /// <summary>
    /// 累積幾次拿Coupon後，開啟2DBonus
    /// </summary>
    public int CouponReachLimit = 0;
    /// <summary>
    /// 目前剩餘開啟Coupon所需鑰匙數
    /// </summary>
    public int CouponCurrentKeys;
    public int CouponMaxKeys;
    /// <summary>
    /// 本次遊戲的贏分
    /// </summary>
    public double ThisWinNum = 0;
    /// <summary>
    /// 過關是否保存bet值
    /// </summary>
    public bool IsBetSaved = false;
    /// <summary>
    /// 上次玩的betid(for過關)
    /// </summary>
    public int LastBetId;

    /// <summary>
    /// Per-line bet at `BetIndexMax` in `sceneData.BetList`. It throws if that index lies outside
    /// the list.
    /// </summary>
    public double BetMax
    {
        get { return sceneData.BetList[sceneData.BetIndexMax]; }
    }

    public double BetPerLine
    {
        get { return sceneData.BetList[sceneData.BetIndex]; }
    }

    /// <summary>
    /// Per-line bet times active lines. For example, `BetList` {1,2,5,10} with `BetIndex` 2 and 20
    /// `Lines` gives 100. `WinTimesCheck` divides by this value when `MaxWays` is -1.
    /// </summary>
    public double TotalBet
    {
        get { return sceneData.BetList[sceneData.BetIndex] * sceneData.Lines; }
    }

    /// <summary>
    /// Same per-line bet multiplied by `MaxWays` instead of `Lines`. `WinTimesCheck` uses it
    /// whenever `sceneData.MaxWays` is not -1.
    /// </summary>
    public double MaxWaysTotalBet
    {
        get { return sceneData.BetList[sceneData.BetIndex] * sceneData.MaxWays; }
    }

    #endregion

    #region Rank


    public RankTimeRange RankingUIFirstPage = RankTimeRange.DailyRank;

    #endregion

    #region Result

    public bool IsBonus = false;
    public bool IsFreeSpin = false;
    public bool IsLvup = false;
    /// <summary>
    /// Copied from `sceneData.AllReelDataTable` on the first call of any reel-drawing method and
    /// reused afterwards. A table assigned to `sceneData` later is not seen while this field is
    /// non-null.
    /// </summary>
    private byte[,] AllReelData;
    private byte[,] FakeReelData;
    private System.DateTime m_RankingDataClearTime;

    public int[] m_iScatterWinData;
    // 珍珠機調整用
    // 1 珍珠2:Scatter   
    public int[] m_dSpGameSymbolAry;
    public double m_iSpBonusGameBase;

    /// <summary>
    ///  珍珠機 填充結果 userd
    /// </summary>
    public int[] m_dSpGameStopSymbolAry;
    private int iFriendCnt = 0;
    private int iTotalWinCount = 0;
    private int iExtraWinByFriend = 0;
    private int iLikeAmount = 0;
    #endregion

    #region spaceship type SuperBonus
    public float[] m_fFramePosY;
    #endregion

    #region Tournament - Wars
    public List<TournamentRoomData> m_RoomDataList;
    #endregion

    #region
    public int iThemeMode;

    private UnityEngine.Color m_MachineBorderColor;
    private int m_iLastHintLevel;

    #endregion

    #region Auto Play
    public int m_iAutoPlayTImes = 0; // 當前剩餘次數
    public int m_iAutoPlayTimesTemp = 0; // 當前選擇值，因為可以自行修改，不會馬上寫入AutoPlayTimes以免加減時造成次數變化
    public bool m_bUpdateAutoPlay = false; // AutoPlay點了Ok才會檢查是否要關閉，否則沒有OK會同時update外，按x或在其他地方點，會被關閉
    public int[] m_iAutoPlayTimesData;

    /// <summary>
    /// 是否可以使用AutoPlay，只要有任意機台到過普雷，本機才能使用AutoPlay
    /// </summary>
    public bool m_bCanUseAutoPlay = false;


    #endregion

    #region FakeReel

    /// <summary>
    /// 假的Reel
    /// </summary>
    public short[][] m_FakeReelData;
    /// <summary>
    /// 每輪轉幾個假圖
    /// </summary>
    public int m_iFakeSymNum;
    #endregion


    #region WantedGame
    /// <summary>
    /// 是否可以直接離開Spin遊戲，例如通緝令遊戲
    /// </summary>
    public bool m_bIsTourGameCanGiveUp = false;
    #endregion

    #region TraseureGame
    public TreasureGame.TopData m_TreasureGameData;
    #endregion

    #region OceanKing
    public OceanKingData m_OceanKingData;
    #endregion
    #region 好友火箭

    /// <summary>
    /// 通知玩家點讚強化ui(左邊那張表)
    /// </summary>
    public int m_iFriendListMaxSpace;
    #endregion
    #region 點數升級剩餘url為2小時時需更新5小時啟動加倍卡時間

    public double m_dBoostedLeftTime = 0;
    #endregion

    #region unload wait for dispose resource
    public UnityEngine.Object[] m_WaitForUnloadAssetAry = null;
    #endregion

	#region Lucky_Spin
	// ======= LUCKY_SPIN =======
	public float m_fAnnounceRequestGap = -1;
	public float m_fJPStatusRequestGap = -1;

	public Vector3 m_vecLobbyGameIconPos = Vector3.zero;
	#endregion
    #region modulecontrol by server
    /// <summary>
    /// Backing value for `moduleType`. The values are listed in `MainGameAgentType`, and 0 means
    /// `Default`.
    /// </summary>
    int m_iModuleType = 0;
    bool m_bIsBilateralAwardCheck = false;
    #endregion
    /// <summary>
    /// timse control--- is select tc bet index
    /// </summary>
    int m_iTCBetIndex = -1;
    public int m_G47_BowlCoinCount = -1;

    public PropsInfo propsInfo = new PropsInfo();
    PropsInfo.PropsType m_iPropsIndex = PropsInfo.PropsType.Default;
    readonly public bool debugMode = true;
    public GameSceneData sceneData = new GameSceneData();
    public bool m_bIsFirstEnterLobby = true;

    int _wheelRows = 3;    //each wheel contains row symbol amount. Eg. Some games has 3 rows 5 columns and 5 rows 5 cols
    int _wheelColumns = 5; //how many wheels do this game has
    int _symbolAmount = 3;


    #region Getter Setter

    /// <summary>
    /// -1 marks that no index is selected. `ResetTCBetIndex` restores that state.
    /// </summary>
    public int TCBetIndex
    {
        get { return m_iTCBetIndex; }
        set { m_iTCBetIndex = value; }
    }

    public void ResetTCBetIndex()
    {
        m_iTCBetIndex = -1;
    }

    public int moduleType
    {
        get { return m_iModuleType; }
        set { m_iModuleType = value; }
    }
    public bool isBilateralAwardCheck
    {
        get { return m_bIsBilateralAwardCheck; }
        set { m_bIsBilateralAwardCheck = value; }
    }


    public int wheelRows
    {
        get { return _wheelRows; }
        set { _wheelRows = value; }
    }

    public int wheelColumns
    {
        get { return _wheelColumns; }
        set { _wheelColumns = value; }
    }
    public int symbolAmount
    {
        get { return _symbolAmount; }
        set { _symbolAmount = value; }
    }
    

  
    public PropsInfo.PropsType getPropsIndex()
    {
        return m_iPropsIndex;
    }
   
    /// <summary>
    /// Restores `MainGameAgentType.Default` through the property setter.
    /// </summary>
    public void ResetModuleType()
    {
        moduleType = 0;
    }

    #endregion

    #region Props Index

    /// <summary>
    /// Casts without validation, so an `iID` with no matching `PropsType` member is stored as a raw
    /// number and appears that way in the log line.
    /// </summary>
    public void setPropsIndex(int iID)
    {
        m_iPropsIndex = (PropsInfo.PropsType)iID;
        Debug.Log("setPropsIndex: " + m_iPropsIndex);
    }

    public void setPropsIndex(PropsInfo.PropsType iID)
    {
        m_iPropsIndex = iID;
        Debug.Log("setPropsIndex: " + m_iPropsIndex);
    }

    public void resetPropsIndex()
    {
        m_iPropsIndex = PropsInfo.PropsType.Default;
        Debug.Log("setPropsIndex: " + m_iPropsIndex);
    }

    #endregion

    //Result Data
    int[] m_iDataBuffer = null;


	/// <summary>
	/// Keeps a reference to the caller's array, not a copy, and flags that a result is pending. A
	/// later `getStopReelSymbol` writes into that same array, because it only allocates when the
	/// buffer is null.
	/// </summary>
	public void setDataBuffer(int[] iDataBuffer)
    {
        m_iDataBuffer = iDataBuffer;
        m_bIsResultExist = true;
    }
    public int[] getDataBuffer()
    {
        return m_iDataBuffer;
    }

    /// <summary>
    /// Lowers the per-line bet until the total bet fits the available credit. Tournament credit is
    /// used in tournaments, and the player's money otherwise. Lines are never changed, only
    /// `BetIndex`.
    /// </summary>
    public void SetBetAndLineSuit()
    {
        double dMaxCredit = IsTournament ? PlayerData.Instance.m_dTournamentCredit : PlayerData.Instance.m_dMoneyNum;
        // For example, `BetList` {1,2,5,10}, 20 `Lines`, `BetIndex` 3 and credit 50: 200 and then
        // 100 still compare as 1, so the index steps to 1, where 40 ends the loop. Both minimum
        // indexes are taken as 0 here. The loop also stops at `sceneData.BetIndexMin`.
        while (BaseFunc.CompareDouble(TotalBet, dMaxCredit, 3) == 1
            && sceneData.BetIndex > sceneData.BetIndexMin)
        {
            // With frozen lines or a single line, the index stops at the player's minimum bet
            // index even if the bet still exceeds the credit.
            if ((m_bFreezeLine || sceneData.Lines == 1) && sceneData.BetIndex == PlayerData.Instance.m_iMinBetIndex)
            {
                break;
            }

            if (sceneData.BetIndex > PlayerData.Instance.m_iMinBetIndex)
            {
                sceneData.BetIndex--;
            }
        }
    }

	/// <summary>
	/// Draws a random visible window from every reel strip and writes it reel by reel. Reel r
	/// occupies buffer entries r*`SymbolAmount` to r*`SymbolAmount`+`SymbolAmount`-1, which is the
	/// layout `GetBingoLineData` expects.
	/// </summary>
	public int[] getStopReelSymbol()
    {
        // The buffer is allocated only when none exists. A buffer set through `setDataBuffer` or a
        // previous call is overwritten in place.
        if(m_iDataBuffer == null)
        {
            m_iDataBuffer = new int[WheelAmount * SymbolAmount];
        }
        
        if(AllReelData == null)
        {
            AllReelData = sceneData.AllReelDataTable;
        }

        int iMaxReelNumber = sceneData.ReelDataMax;
        int iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber);

        for (int iReelIndex = 0; iReelIndex < WheelAmount; iReelIndex++)
        {
            // Unity's integer `Random.Range` excludes the maximum, so each reel's start is 0 to
            // `ReelDataMax`-1. Every reel gets its own start.
            iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber);
            for (int i = 0; i < SymbolAmount; i++)
            {

				// Wraps past the strip end. With `ReelDataMax` 30, start 28 and 5 symbols, the
				// window reads strip positions 28, 29, 0, 1 and 2.
				if (iTmpStartIndex + i >= iMaxReelNumber)
                {
					m_iDataBuffer[iReelIndex * SymbolAmount + i] = AllReelData[iReelIndex, iTmpStartIndex + i - iMaxReelNumber];
                }
                else
                {
					m_iDataBuffer[iReelIndex * SymbolAmount + i] = AllReelData[iReelIndex, iTmpStartIndex + i];
                }
            }
        }

        // `AsignData` overrides the first entries of the random result, and is then cleared. It
        // applies to one draw only.
        if (sceneData.AsignData != null && sceneData.AsignData.Length > 0)
        {
          
            for (int i = 0; i < sceneData.AsignData.Length; i++)
            {
                m_iDataBuffer[i] = sceneData.AsignData[i];
            }
            sceneData.AsignData = null;
        }

      
        return m_iDataBuffer;
    }
    /// <summary>
    /// Same draw as `getStopReelSymbol`, but it treats every grid cell (`WheelRow`×`WheelColumn`)
    /// as its own strip of `SymbolAmount` symbols. It always allocates a new buffer, replacing any
    /// result stored by `setDataBuffer`. `AllReelData` needs one row per cell.
    /// </summary>
    public int[] getStopReelSymbol_Grid(int WheelRow, int WheelColumn, int SymbolAmount)
    {
        m_iDataBuffer = new int[WheelRow * WheelColumn * SymbolAmount];

        if (AllReelData == null)
        {
            AllReelData = sceneData.AllReelDataTable;
        }
        int iMaxReelNumber = sceneData.ReelDataMax;
        int iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber);
        for (int iReelIndex = 0; iReelIndex < WheelRow * WheelColumn; iReelIndex++)
        {
            iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber);
            for (int i = 0; i < SymbolAmount; i++)
            {
                if (iTmpStartIndex + i >= iMaxReelNumber)
                {
                    m_iDataBuffer[iReelIndex * SymbolAmount + i] = AllReelData[iReelIndex, iTmpStartIndex + i - iMaxReelNumber];
                }
                else
                {
                    m_iDataBuffer[iReelIndex * SymbolAmount + i] = AllReelData[iReelIndex, iTmpStartIndex + i];
                }
            }
        }

        if (sceneData.AsignData != null && sceneData.AsignData.Length > 0)
        {
       
            for (int i = 0; i < sceneData.AsignData.Length; i++)
            {
                m_iDataBuffer[i] = sceneData.AsignData[i];
            }
            sceneData.AsignData = null;
        }
        
        return m_iDataBuffer;
    }
    //start----------------------------為了增設特殊模式增加的方法
    /// <summary>
    /// step1:用設定的symbol_code轉換為對應的symbolIndex
    /// </summary>
    /// <param name="iCode"></param>
    /// <returns></returns>
    public int convertToSymbolIndex(int iCode)
    {
        // Returns the first position in `SymbolIndexTable` that holds `iCode`. An unknown code
        // also returns 0, which cannot be told apart from a match at position 0.
        int i;
        int iScInedx = 0;
        for (i = 0; i < sceneData.SymbolIndexTable.Length; i++)
        {
            if (sceneData.SymbolIndexTable[i] == iCode)
            {
                return i;
            }
        }
        return iScInedx;
    }
    /// <summary>
    /// Inverse lookup of `convertToSymbolIndex`. An index outside the table returns 0 instead of
    /// throwing.
    /// </summary>
    public int convertToResultIndex(int iSymIndex)
    {
        int iiD;
        int iScInedx = 0;
        if (iSymIndex < 0 || iSymIndex >= sceneData.SymbolIndexTable.Length)
        {
            return iScInedx;
        }
        iiD = sceneData.SymbolIndexTable[iSymIndex];

        return iiD;
    }    
    //--------------------------------------------------------
    //start------------------------------fakereel
    public void getFakeReel(ref short[][] data)
    {
        // Fills the caller's jagged array with random, non-wrapping strip windows for the spin
        // animation. The reel count and window height come from `sceneData`, and each `data[r]`
        // must hold at least `DefaultIconsPerReel` entries.
        if (AllReelData == null)
        {
            AllReelData = sceneData.AllReelDataTable;
        }

        int iMaxReelNumber = sceneData.ReelDataMax;
        int iReelAmount = sceneData.WheelAmout;
        int iSymbolAmount = sceneData.DefaultIconsPerReel;
        int iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber - iSymbolAmount);

        for (int iReelIndex = 0; iReelIndex < iReelAmount; iReelIndex++)
        {
            // The start is limited to below `ReelDataMax` minus the window height, so start plus
            // offset stays inside the strip and no wrap-around is needed. With 30 symbols and a
            // window of 5, starts run 0 to 24.
            iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber - iSymbolAmount);
            for (int i = 0; i < iSymbolAmount; i++)
            {
                data[iReelIndex][i] = AllReelData[iReelIndex, iTmpStartIndex + i];
            }
        }
    }

	/// <summary>
	/// Same as the other overload, but the caller chooses how many reels to fill, so a strip table
	/// with fewer or more rows than `WheelAmout` can be used.
	/// </summary>
	public void getFakeReel(ref short[][] data,int singleReelAmount)
	{
		if (AllReelData == null)
		{
			AllReelData = sceneData.AllReelDataTable;
		}

		int iMaxReelNumber = sceneData.ReelDataMax;
		int iReelAmount = sceneData.WheelAmout;

		int iSymbolAmount = sceneData.DefaultIconsPerReel;
		int iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber - iSymbolAmount);

		for (int iReelIndex = 0; iReelIndex < singleReelAmount; iReelIndex++)
		{
			iTmpStartIndex = UnityEngine.Random.Range(0, iMaxReelNumber - iSymbolAmount);
			for (int i = 0; i < iSymbolAmount; i++)
			{
				data[iReelIndex][i] = AllReelData[iReelIndex, iTmpStartIndex + i];
			}
		}
	}
	//--------------------------

    #region Game_Handler

    public bool IsCanEnterBonus()
    {
        // Returns false only when the current `MachineNO` is listed in `m_iUnWorkBonusAry`. The
        // two methods below use the same membership test on their own lists.
        for (int i = 0; i < m_iUnWorkBonusAry.Length; ++i)
        {
            if (m_iUnWorkBonusAry[i] == sceneData.MachineNO)
                return false;
        }

        return true;
    }
    public bool IsCanEnterGame()
    {
        for (int i = 0; i < m_iUnWorkGamesAry.Length; ++i)
        {
            if (m_iUnWorkGamesAry[i] == sceneData.MachineNO)
                return false;
        }

        return true;
    }

    public bool IsCanNetworkInGame()
    {
        for (int i = 0; i < m_iUnWorkGamesNetworkAry.Length; ++i)
        {
            if (m_iUnWorkGamesNetworkAry[i] == sceneData.MachineNO)
                return false;
        }

        return true;
    }

    #endregion
    #region 清除RankingClearTime
    /// <summary>
    /// Fixed in the constructor to seven days after the singleton was created. Nothing here changes
    /// it.
    /// </summary>
    public System.DateTime RankingDataClearTime
    {
        get { return m_RankingDataClearTime; }
    }
	#endregion
    #region 珍珠機
    /// <summary>
    /// Each element is unboxed as a `long` before conversion. An element of another boxed type
    /// throws `InvalidCastException`, which is caught and logged. The array then keeps the values
    /// before the failure and zeros after it, and `m_iSpBonusGameBase` is already set.
    /// </summary>
    public void SetSpBonusDataFromNetwork(IList dataList , double dSpBase)
    {
        int i = 0;
        try
        {
            m_iSpBonusGameBase = dSpBase;
            m_dSpGameSymbolAry = new int[dataList.Count];
            for (i = 0; i < dataList.Count; i++)
            {
                // `Convert.ToInt32` throws `OverflowException` for values outside the int range.
                // The same catch block handles it.
                m_dSpGameSymbolAry[i] = System.Convert.ToInt32((long)dataList[i]);
                Debug.Log("==== Sp Bonus Game Symbol ====" + m_dSpGameSymbolAry[i] + "====");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("SpBonusData Set Error ex:[" + ex.ToString() + "]");
        }
    }
    /// <summary>
    /// Same parsing rules as `SetSpBonusDataFromNetwork`: long-boxed elements, with a failure
    /// logged and the array left partly filled. This one fills `m_dSpGameStopSymbolAry`.
    /// </summary>
    public void SetSpBonusStopDataFromNetwork(IList winTableList)
    {
        int i = 0;
        try
        {
            m_dSpGameStopSymbolAry = new int[winTableList.Count];
            for (i = 0; i < winTableList.Count; i++)
            {
                m_dSpGameStopSymbolAry[i] = System.Convert.ToInt32((long)winTableList[i]);
                Debug.Log("==== Sp Bonus Game Symbol ====" + m_dSpGameStopSymbolAry[i] + "====");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("SetSpBonusStopDataFromNetwork Set Error ex:[" + ex.ToString() + "]");
        }
    }
    public void SetSpBonusFinalShowFromNetwork(IDictionary dataList)
    {
        // All four totals are cleared first, so a null dictionary or a missing key reports 0
        // through the getters, not a previous round's value.
        iFriendCnt = 0;
        iTotalWinCount = 0;
        iExtraWinByFriend = 0;
        iLikeAmount = 0;
        if (dataList != null)
        {
            if(dataList["count"] != null)
                iFriendCnt = System.Convert.ToInt32(dataList["count"]);

            if (dataList["extra_by_friends"] != null)
                iExtraWinByFriend = System.Convert.ToInt32(dataList["extra_by_friends"]);

            if (dataList["win_amount"] != null)
            {
                iTotalWinCount = System.Convert.ToInt32(dataList["win_amount"]);
                // The win amount is also pushed into `PlayerData`, after conversion to an int, so
                // any fractional part is lost on both sides.
                PlayerData.Instance.m_dSuperBonusAmount = iTotalWinCount;
            }

            if (dataList["extra_by_fb_like"] != null)
                iLikeAmount = System.Convert.ToInt32(dataList["extra_by_fb_like"]);

            if (dataList["coupon"] != null)
                SetSuperBonusCouponToGameData((IList)dataList["coupon"]);
                
        }
    }
    void SetSuperBonusCouponToGameData(IList pCouponDicList)
    {
        // A null or empty coupon list returns before `m_CouponListDic` is replaced, so coupons
        // from an earlier call stay in place.
        if (pCouponDicList == null || pCouponDicList.Count == 0)
            return;

		int iType = -1;
        // Any non-empty list replaces the dictionary, keyed by coupon type.
        m_CouponListDic = new Dictionary<int, CouponInfo>();

        foreach (IDictionary subDic in pCouponDicList)
        {
            CouponInfo data = new CouponInfo();

            data.strCouponID = System.Convert.ToString(subDic["id"]);
            data.dCouponAmount = System.Convert.ToDouble(subDic["amount"]);
            data.iCouponLimited = System.Convert.ToInt32(subDic["limited_times"]);
            data.iType = System.Convert.ToInt32(subDic["type"]);

            Debug.Log("strCouponID: " + data.strCouponID);
            Debug.Log("dCouponAmount: " + data.dCouponAmount);
            Debug.Log("iCouponLimited: " + data.iCouponLimited);

            iType = System.Convert.ToInt32(subDic["type"]);
            Debug.Log("iType: " + iType);

            // Only the first coupon of each type is kept. Later duplicates are logged but dropped.
            if (m_CouponListDic.ContainsKey(iType) == false)
            {
                Debug.Log("m_CouponListDic Add: " + iType);
                m_CouponListDic.Add(iType, data);
            }

            CouponInfo.CouponType pType = (CouponInfo.CouponType)iType;
            switch (pType)
            {
				// A `SuperBonus` coupon sets `m_bSuperBonus`. Nothing in this method clears it
				// again.
				case CouponInfo.CouponType.SuperBonus:
                    m_bSuperBonus = true;
                    break;
            }


            Debug.Log(" Got Coupon :" + pType.ToString() + "（1. BigWin, 2.MegaWin, 3.JackpotWin,4.Bonus, 5. Free, 6.LevelUp, 7.SuperBonus）");


        }

        Debug.Log("SetSuperBonusCouponToGameData: - end");
    }

    #endregion
    #region Rank Functions

    /// <summary>
    /// Scans the games in list order for the first available game that needs a higher level than
    /// `iLevel`. Returns -1 when every available game is already unlocked.
    /// </summary>
    public int GetFirstLockGameID(int iLevel)
    {
        int i;
        int iGameID = -1;
        for (i = 0; i < m_GamesInfoList.Count; i++)
        {
            if (iLevel < m_GamesInfoList[i].m_iLimitedLevel && m_GamesInfoList[i].m_bIsAvailable)
            {
                iGameID = m_GamesInfoList[i].m_iGameID;
                break;
            }
        }
        return iGameID;
    }

    /// <summary>
    /// 新玩家第一次進入遊戲,取出所有可以玩的遊戲資料
    /// </summary>
    /// <param name="iLevel"></param>
    /// <returns></returns>
    public List<int> GetAllUnLockGameID(int iLevel)
    {
        List<int> pGameList = new List<int>();

        for (int i = 0; i < m_GamesInfoList.Count; i++)
        {
            if (iLevel >= m_GamesInfoList[i].m_iLimitedLevel && m_GamesInfoList[i].m_bIsAvailable)
                pGameList.Add(m_GamesInfoList[i].m_iGameID);
        }

        return pGameList;
    }

    /// <summary>
    /// Walks from the start of the list and stops at the first game that is locked or unavailable.
    /// For example, level 8 with required levels 1, 5, 10 returns the second game's ID. If the
    /// first entry fails, the result is -1, even when later entries would qualify.
    /// </summary>
    public int GetMaxCanPlayMachineIndex(int iLevel)
    {
        int i;
        int iGameID = -1;
        for (i = 0; i < m_GamesInfoList.Count; i++)
        {
            if (iLevel >= m_GamesInfoList[i].m_iLimitedLevel && m_GamesInfoList[i].m_bIsAvailable)
            {
                iGameID = m_GamesInfoList[i].m_iGameID;
            }
            else
            {
                break;
            }
        }
        return iGameID;
    }

    /// <summary>
    /// Matches only games that unlock at exactly `iLevel`+1. A game that needs two or more further
    /// levels is not returned.
    /// </summary>
    public int GetNextCanPlayGameID(int iLevel)
    {
        int i;
        int iGameID = -1;
        for (i = 0; i < m_GamesInfoList.Count; i++)
        {
            GameInfo pGameData = m_GamesInfoList[i];
            if (iLevel + 1 == pGameData.m_iLimitedLevel && pGameData.m_bIsAvailable)
            {
                iGameID = pGameData.m_iGameID;
                break;
            }
        }
        return iGameID;
    }

    public int GetNowPlayGameID(int iGameIndex)
    {
        int id = -1;
        // An index at or past `Count` returns -1. A negative index is not checked and throws from
        // the list indexer.
        if (iGameIndex < m_GamesInfoList.Count)
        {
            int iGameID = m_GamesInfoList[iGameIndex].m_iGameID;

            if (m_GamesInfoList[iGameIndex].m_bIsAvailable && !IsNotHaveRankingData(iGameID))
            {
                id = iGameID;
            }
            else
            {
                id = -1;
            }
        }
        return id;
    }

    /// <summary>
    /// 有沒有排行榜，沒有的話,要顯示整體
    /// </summary>
    /// <param name="iGameID"></param>
    /// <returns></returns>
    public bool IsNotHaveRankingData(int iGameID)
    {
        // Linear membership test on `m_bIsNoRankingGameIDAry`.
        bool bSearch = false;
        for (int i = 0; i < m_bIsNoRankingGameIDAry.Length; i++)
        {
            if (m_bIsNoRankingGameIDAry[i] == iGameID)
            {
                bSearch = true;
                break;
            }
        }
        return bSearch;
    }
    #endregion
    #region 推友好連結的處理 目前支援兩組好友加成推

    /// <summary>
    /// Created empty by the constructor. Its order matters to `GetMaxCanPlayMachineIndex`, which
    /// stops at the first game that fails the level check.
    /// </summary>
    public List<GameInfo> m_GamesInfoList;
    public List<GameInfo> m_VIPGameInfoList;

    public Dictionary<int, CouponInfo> m_CouponListDic;
    /// <summary>
    /// Create key:Local store coupon type value:key
    /// </summary>
    public Dictionary<string,IList> SpecailDic ;
    /// <summary>
    /// Setting the dictionary to null means readers must null-check it until
    /// `SetSuperBonusCouponToGameData` builds a new one.
    /// </summary>
    public void ShareLuckDataReset()
    {
        m_CouponListDic = null;
    }

    public int GetTotalFriends(){
        return iFriendCnt;
    }
    public int GetExtraWin()
    {
        return iExtraWinByFriend;
    }
    public int GetTotalWin()
    {
        return iTotalWinCount;
    }
    public int GetLikeAmount()
    {
        return iLikeAmount;
    }
    public UnityEngine.Color MachineBorderColor
    {

        set{ m_MachineBorderColor = value; }
        get { return m_MachineBorderColor; }
    }

    /// <summary>
    /// Scores every payline left to right from the reel buffer. Key 0 holds the count of paying
    /// lines, key 1 a [line, reel] grid of the winning row on each reel (-1 where none), and key 2
    /// the total win. Returns null when no line pays.
    /// </summary>
    public Dictionary<int, object> GetBingoLineData(int[] pDataBuffer, int iFeatureWildID,
                                        int iWheelAmount = 5,
                                        int iSymbolAmount = 5)
    {
        int i, j, k, m, n, l;
        int isNotWild = 0;                      // The amount of NOT WILD  
        int[,] iResult = new int[iSymbolAmount, iSymbolAmount];

        for (i = 0; i < iWheelAmount; ++i)
        {
            for (j = 0; j < iSymbolAmount; ++j)
            {
                // Flattens the reel buffer into a [row, reel] grid; the buffer is reel-major, so
                // reel i starts at i * iSymbolAmount (5 by 5 gives reel 2, row 3 at index 13).
                iResult[j, i] = pDataBuffer[i * iSymbolAmount + j];
            }
        }
      
        // The grid is always five reels wide, however many reels `iWheelAmount` uses. Every cell
        // starts at -1 so unmarked reels read as empty.
        int[,] iShowBingo = new int[sceneData.LinesMax, 5];

		for (l = 0; l < sceneData.LinesMax; ++l)
		{
			for (k = 0; k < 5; ++k)
			{
				iShowBingo[l, k] = -1;
			}
		}

        double iWin = 0;
        int iSymbolResult = -1;

        l = 0;
        for (i = 0; i < sceneData.LinesMax; ++i)
        {
			// `BingoLineTable[i, j]` gives the row that line i crosses on reel j. Lines whose
			// first symbol is a Bonus or Scatter are skipped and never pay.
			n = iResult[BingoLineTable[i, 0], 0];
			m = 1;
			isNotWild = 0;

            if (n == BonusID || n == ScatterID)
                continue;

            for (j = 1; j < iWheelAmount; ++j)
            {
                iSymbolResult = iResult[BingoLineTable[i, j], j];
                // A reel continues the run when it repeats the line's symbol, or when either side
                // is a Wild or the feature wild. A Bonus or Scatter ends the run even if it would
                // otherwise match.
                if (iSymbolResult == n || iSymbolResult == WildID || iSymbolResult == iFeatureWildID
                                                                  || n == WildID || n == iFeatureWildID)
                {
                    // Break for line has a bonus or scatter.
                    if (iSymbolResult == BonusID || iSymbolResult == ScatterID)
                        break;

                    // First symbol is Wild or FeatureWild
                    if (n == WildID || n == iFeatureWildID)
                    {
                        // A leading Wild takes on the first real symbol it meets. For W, W, A, A,
                        // K: reel 1 keeps W, reel 2 switches the line to A, reel 3 matches A and K
                        // stops it, so A pays for 4.
                        n = iResult[BingoLineTable[i, j], j];
                    }

                    if (n == iFeatureWildID || iSymbolResult == iFeatureWildID) {
                        ++isNotWild;
                    }

                    ++m;

                    if (m > 1)
                    {
                        iShowBingo[i, j] = BingoLineTable[i, j];
                    }
                }
                else
                {
                    break;
                }
            }

            if (m > 1)
            {
                // Only a positive pay-table entry counts the line and marks reel 0. For example,
                // BetPerLine 2 with odds 50 adds 100. A line with zero odds keeps its marks on
                // reels 1 onward but stays uncounted.
                int iTargetOdds = GetTargetOdds(n, m);
                if (iTargetOdds > 0)
                {
                    ++l;
                    iShowBingo[i, 0] = BingoLineTable[i, 0];
                    iWin += BetPerLine * iTargetOdds;
                }
            }
        }

        Dictionary<int, object> gameData = null;
        if (l > 0)
        {
            gameData = new Dictionary<int, object>();
            gameData.Add(0, l);
            gameData.Add(1, iShowBingo);
            gameData.Add(2, iWin);
            return gameData;
        }

        return gameData;
    }
    //for 3*5 machine
	/// <summary>
	/// Gets the bingo line data_ grid.
	/// 取得此局當前連線結果數據
	/// </summary>
	/// <returns>The bingo line data_ grid.</returns>
	/// <param name="pDataBuffer">真實數據</param>
	/// <param name="iFeatureWildID">iFeatureWildID:掃描雙向賠率時 F1 需= 7 </param>
	public Dictionary<int, object> GetBingoLineData_Grid(int[] pDataBuffer, int iFeatureWildID,
		int iWheelRow = 3,
		int iWheelColumn = 5,
		int iSymbolAmount = 3)
	{
		// Same scoring as `GetBingoLineData` on a rows-by-columns grid. When
		// `m_bIsBilateralAwardCheck` is set, each line is also scored right to left.
		int i, j, k, m, n, l;
		int isNotWild = 0;                      // The amount of NOT WILD  
		int[,] iResult = new int[iWheelRow, iWheelColumn]; //符號編號

		for (i = 0; i < iWheelColumn; ++i)
		{
			for (j = 0; j < iWheelRow; ++j)
			{
				// The buffer is column-major. Column i starts at i*`iWheelRow`, so with 3 rows the
				// symbol at row 2 of column 1 is entry 5.
				iResult[j, i] = pDataBuffer[i * iWheelRow + j];
			}
		}
		int[,] iShowBingo = new int[sceneData.LinesMax, iWheelColumn]; // 要顯佈的連線陣列
		for (l = 0; l < sceneData.LinesMax; ++l)
		{
			for (k = 0; k < iWheelColumn; ++k)
			{
				iShowBingo[l, k] = -1;
			}
		}

		double iWin = 0;
		int iSymbolResult = -1;

		l = 0;
		for (i = 0; i < sceneData.LinesMax; ++i) // 線列表  顯示贏的線
		{
			n = iResult[BingoLineTable[i, 0], 0];
			m = 1;
			isNotWild = 0;

			if (n == BonusID || n == ScatterID)
				continue;  // 第一個出現bonuy／scatter的不檢查線圖 直接跳下一條線

			for (j = 1; j < iWheelColumn; ++j) // wheelColumn 輪軸
			{
				iSymbolResult = iResult[BingoLineTable[i, j], j];// 查【這條線】【第j輪軸】 符號之編號
				if (iSymbolResult == n || iSymbolResult == WildID || iSymbolResult == iFeatureWildID
					|| n == WildID || n == iFeatureWildID)
				{
					// Break for line has a bonus or scatter.
					if (iSymbolResult == BonusID || iSymbolResult == ScatterID)
						break;

					// First symbol is Wild or FeatureWild
					if (n == WildID || n == iFeatureWildID) // 網格F2 F4 同時出現時會有不同類別
					{
						n = iResult[BingoLineTable[i, j], j]; // 第三個要比第二個字 而非第一個！
					}
					if (n == iFeatureWildID || iSymbolResult == iFeatureWildID) {
						++isNotWild;
					}


					++m;

					if (m > 1)
					{
						iShowBingo[i, j] = BingoLineTable[i, j];
					}
				}
				else
				{
					break;
				}
			}

			// The bingo amount great than one
			if (m > 1)
			{
				int iTargetOdds = GetTargetOdds(n, m); // 取此符號 m 個出現時之賠率
				if (iTargetOdds > 0)
				{
					++l;
					iShowBingo[i, 0] = BingoLineTable[i, 0];
					iWin += BetPerLine * iTargetOdds;
				}
			}

			// Reading is controlled by the flag set through `isBilateralAwardCheck`. The reverse
			// scan reuses the same matching rules, starting from the last column.
			if (m_bIsBilateralAwardCheck)    // 雙向賠率
			{
				// A Bonus or Scatter on the last column skips the reverse scan and moves to the
				// next line. That is safe because the forward result has already been added.
				n = iResult[BingoLineTable[i, iWheelColumn - 1], iWheelColumn - 1];
				m = 1;
				isNotWild = 0;

				if (n == BonusID || n == ScatterID)
					continue;  // 第一個出現bonuy／scatter的不檢查線圖 直接跳下一條線

				for (j = iWheelColumn - 2; j >= 0; j--) // wheelColumn 輪軸
				{
					iSymbolResult = iResult[BingoLineTable[i, j], j];// 查【這條線】【第j輪軸】 符號之編號
					if (iSymbolResult == n || iSymbolResult == WildID || iSymbolResult == iFeatureWildID
						|| n == WildID || n == iFeatureWildID)
					{
						// Break for line has a bonus or scatter.
						if (iSymbolResult == BonusID || iSymbolResult == ScatterID)
							break;

						// First symbol is Wild or FeatureWild
						if (n == WildID || n == iFeatureWildID) // 網格F2 F4 同時出現時會有不同類別
						{
							n = iResult[BingoLineTable[i, j], j]; // 第三個要比第二個字 而非第一個！
						}
						if (n == iFeatureWildID || iSymbolResult == iFeatureWildID) {
							++isNotWild;
						}


						++m;

						if (m > 1)
						{
							iShowBingo[i, j] = BingoLineTable[i, j];
						}
					}
					else
					{
						break;
					}
				}

				// The bingo amount great than one
				if (m > 1)
				{
					int iTargetOdds = GetTargetOdds(n, m); // 取此符號 m 個出現時之賠率
					// Runs of five are excluded from the reverse pay. With five columns such a run
					// was already paid by the forward scan, so skipping it avoids paying the same
					// line twice.
					if (iTargetOdds > 0 && m < 5)
					{
						// The line is counted only if the forward scan did not already count it.
						// Its win is still added, so a line paying both ways counts once in key 0
						// but adds both amounts to key 2.
						if (iShowBingo[i, 0] == -1)
							++l;
						iShowBingo[i, iWheelColumn - 1] = BingoLineTable[i, iWheelColumn - 1];
						iWin += BetPerLine * iTargetOdds;
					}
				}
			}
		}

		Dictionary<int, object> gameData = null;
		if (l > 0)
		{
			gameData = new Dictionary<int, object>();
			gameData.Add(0, l);
			gameData.Add(1, iShowBingo);
			gameData.Add(2, iWin);
			return gameData;
		}

		return gameData;
	}


    /// <summary>
    /// Takes the first pay-table row whose `iID` matches and returns `iOdds[iCount-1]`. A symbol
    /// with no row returns 0. A count larger than the row's odds array throws.
    /// </summary>
    private int GetTargetOdds(int iID, int iCount)
    {
        for (int i = 0; i < ClientPayTable.Length; i++)
        {
            if (ClientPayTable[i].iID == iID)
            {
                return ClientPayTable[i].iOdds[iCount - 1];
            }
        }
        return 0;
    }

    /// <summary>
    /// To Get the symbol index with symbol type
    /// </summary>
    /// <returns>specify symbol type</returns>
    /// <param name="index">specify index.</param>
    public Symbol.Types GetSymbolType(int index)
    {
        // The checks run in a fixed order: Wild, Scatter, Bonus, then special. If two of these IDs
        // are configured to the same value, the earlier type wins.
        Symbol.Types type = Symbol.Types.Normal;

        if (index == WildID)
        {        
            type = Symbol.Types.Wild;
        }
        else if (index == ScatterID)
        {
            type = Symbol.Types.Scatter;
        }
        else if (index == BonusID)
        {
            type = Symbol.Types.Bonus;
        }
        else if (Symbol.CheckIsSpecialSymbol(index))
        {
            type = Symbol.Types.Special;
        }

        return type; 
    }

	/// <summary>
	/// Gets the symbol I.
	/// 取得線上符號ID，並以减陣列回傳，數量為線數 Per Line
	/// </summary>
	/// <returns>The symbol ID with bingo line I.</returns>
	/// <param name="iLineIDAry"> ? </param>
	/// <param name="iResultAry"> 2至滿版(簽四/簽多輪)結果陣列</param>
	/// <param name="iShowBingoAry"> ? </param>
	/// <param name="iExceptCaseID"> ? </param>
	/// <param name="iSpeicalCaseID"> ? </param>
	public int[] GetSymbolIDWithBingoLineID(int[] iLineIDAry, int[,] iResultAry, int[,] iShowBingoAry, int[] iExceptCaseID = null, int[] iSpeicalCaseID = null, int wheelAmount = 5)
    {
		
		// Returns null when any of the three required arrays is missing. The result holds one
		// symbol ID per entry of `iLineIDAry`, in the same order.
		if (iResultAry == null || iLineIDAry == null || iShowBingoAry == null){
			return null;
		}

		int result = -1;
        int i, j;
        int tmp;

        

        // symbol is same but not this line that cur. So record it and looking for next round.
        int[] retValues = new int[wheelAmount];

        ArrayList value = new ArrayList();

        for (i = 0; i < iLineIDAry.Length; ++i) // 此局所有有中獎的 線ID陣列index
        {
            tmp = iLineIDAry[i]; // 此局第 i 個 線ID
			if (tmp > iShowBingoAry.Length) continue; // 1 超過線數第 i 條線顯示結果設定（數節
            for (j = 0; j < wheelAmount; ++j) // 依輪軸數掃瞄總結果 ReID
            {
                // Reads the symbol on each marked reel of the line. Unmarked reels become -1, so
                // they fail the positive-value test below and cannot be chosen.
                if (iShowBingoAry[tmp, j] > 0)
                {
                    retValues[j] = iResultAry[iShowBingoAry[tmp, j], j]; // 將中獎資訊取出放至回傳結果陣列
                }
                else
                {
                    retValues[j] = -1;
                }
            }
            

            // Without a special list, the last positive symbol that is neither Wild nor excepted
            // becomes the line's symbol. For example, W, A, A, -1, -1 yields A. While nothing is
            // chosen, an excepted symbol is kept as a placeholder, and later reels can replace it.
            for (j = 0; j < wheelAmount; ++j) // 依輪軸數掃描 ret 中結果陣列
            {
                // Not special symbol and Not reward msg.
                if (result != retValues[j] && retValues[j] > 0
						&& IsMatchExceptCase(retValues[j], iExceptCaseID) == false)
                {
                    // Something special symbol in newest jackpot wild other Else settings.
                    // With speical
                    if (iSpeicalCaseID != null)
                    {
                        // With a special list, only IDs from that list can be chosen in this
                        // branch. Once the result is above the list's last entry, no further
                        // special symbol replaces it.
                        for (int iSpecialCaseIndex = 0; iSpecialCaseIndex < iSpeicalCaseID.Length; ++iSpecialCaseIndex)
                        {
                            if (result > iSpeicalCaseID[iSpeicalCaseID.Length - 1])
                                break;

                            if (iSpeicalCaseID[iSpecialCaseIndex] != result && retValues[j] == iSpeicalCaseID[iSpecialCaseIndex])
                            {
                                result = retValues[j];
                                break;
                            }
                        }
                    }
                    // No special
                    else
                    {					
						
						if (retValues[j] != WildID) {
							result = retValues[j];
						}
                    }
                }
                // Haven't any numbers into result
                else if (result == -1)
                {
                    // Check except
                    if (iExceptCaseID != null)
                    {
                        for (int iExceptIndex = 0; iExceptIndex < iExceptCaseID.Length; ++iExceptIndex)
                        {
							if(result != iExceptCaseID[iExceptIndex] && retValues[j] == iExceptCaseID[iExceptIndex])
							{
								result = retValues[j];
								break;
							}
                        }
                    }
                    // Not special
                    else
                    {
                        result = retValues[j];
                    }
                }
            }
            
            // `result` is reset to -1 after each line, so one line's choice never carries into the
            // next.
            value.Add(result);
            result = -1;
        }
		
		int[] symbolIDs = new int[value.Count];
        for (i = 0; i < value.Count; ++i)
        {
            symbolIDs[i] = (int)value[i];
			
        }
        return symbolIDs;
    }
    //新的三行帶短軸算法
	public int[] GetSymbolIDWithBingoLineID_Grid(int[] iLineIDAry, int[,] iResultAry, int[,] iShowBingoAry, int[] iExceptCaseID = null, int[] iSpeicalCaseID = null)
    {
		
		// Works like `GetSymbolIDWithBingoLineID`, but always reads five reels. It also treats row
		// 0 as marked, because it tests above -1 rather than above 0.
		if (iResultAry == null || iLineIDAry == null || iShowBingoAry == null){
			return null;
		}

		
		int result = -1;
        int i, j;
        int tmp;

      

        // symbol is same but not this line that cur. So record it and looking for next round.
        int[] retValues = new int[5];

        ArrayList value = new ArrayList();

        for (i = 0; i < iLineIDAry.Length; ++i) // 此局所有有中獎的 線ID陣列index
        {

            tmp = iLineIDAry[i]; // 此局第 i 個 線ID
            if (tmp > iShowBingoAry.Length) continue; // 1 超過線數第 i 條線顯示結果設定（數節
            for (j = 0; j < 5; ++j) // 依輪軸數掃瞄總結果 ReID
            {
                if (iShowBingoAry[tmp, j] > -1)
                {
                    retValues[j] = iResultAry[iShowBingoAry[tmp, j], j]; // 將中獎資訊取出放至回傳結果陣列
                }
                else
                {
                    retValues[j] = -1;
                }
            }

            for (j = 0; j < 5; ++j) // 依輪軸數掃描 ret 中結果陣列
            {
                // Not special symbol and Not reward msg.
				if (result != retValues[j] && retValues[j] > 0
						&& IsMatchExceptCase(retValues[j], iExceptCaseID) == false)
                {
                    // Something special symbol in newest jackpot wild other Else settings.
                    // With speical
                    if (iSpeicalCaseID != null)
                    {
						for (int iSpecialCaseIndex = 0; iSpecialCaseIndex < iSpeicalCaseID.Length; ++iSpecialCaseIndex)
                        {
                            if (result > iSpeicalCaseID[iSpeicalCaseID.Length - 1])
                                break;

                            if (iSpeicalCaseID[iSpecialCaseIndex] != result && retValues[j] == iSpeicalCaseID[iSpecialCaseIndex])
                            {
                                result = retValues[j];
                                break;
                            }
                        }
                    }
                    // No special
	                else
	                {
						// In the plain path, symbol ID 4 is skipped as well as the Wild, so
						// neither can become the line's symbol.
						if(retValues[j] != WildID && retValues[j] != 4){
							result = retValues[j];
						}
	                }
                }
                // Haven't any numbers into result
                else if (result == -1)
                {
                    // Check except
                    if (iExceptCaseID != null)
                    {
						for (int iExceptIndex = 0; iExceptIndex < iExceptCaseID.Length; ++iExceptIndex)
                        {
							if(result != iExceptCaseID[iExceptIndex] && retValues[j] == iExceptCaseID[iExceptIndex])
							{
								result = retValues[j];
								break;
							}
                        }
                    }
                    // Not special
                    else
                    {
                        result = retValues[j];
                    }
                }
            }

            value.Add(result);
            result = -1;
        }

		int[] symbolIDs = new int[value.Count];
        for (i = 0; i < value.Count; ++i)
        {
            symbolIDs[i] = (int)value[i];
        }
        return symbolIDs;
    }
    /// <summary>
    /// A null except list matches nothing, so all values pass the except filter.
    /// </summary>
    private bool IsMatchExceptCase(int iValue, int[] ExceptCase)
    {
        if (ExceptCase == null)
        {
            return false;
        }

        foreach (int value in ExceptCase)
        {
            if (value == iValue)
            {
                return true;
            }
        }
        return false;
    }
    //判斷當前machineNo是否為設定有前置scatter的機台
    public bool IsScatterPrewinMachine()
    {
        // Linear membership test of the current `MachineNO` in `m_PreWinScatterMachineNo`.
        for (int i = 0; i < m_PreWinScatterMachineNo.Length; i++)
        {
            if (m_PreWinScatterMachineNo[i] == sceneData.MachineNO)
            {
                return true;
            }

        }
        return false;
    }

    //若為設定有前置scatter的機台則傳回對應的前置映射
    public int[] GetScatterPrewinSetting()
    {
        // Returns a new five-entry array of 1 or -1 for each call, one entry per reel. Machines
        // without their own branch, including 18 and 28 from the list above and any unlisted
        // machine, get the final default array.
        if (sceneData.MachineNO == 9)
        {
            return new int[] { -1, -1, -1, 1, -1 };
        }
        else if (sceneData.MachineNO == 10)
        {
            return new int[] { 1, -1, 1, -1, 1 };
        }
        else if (sceneData.MachineNO == 17)
        {
            return new int[] { -1, 1, 1, 1, -1 };
        }
        else if (sceneData.MachineNO == 23)
        {
            return new int[] { 1, -1, 1, -1, 1 };
        }
        return new int[] { 1, -1, -1, -1, -1 };
    }
    /// <summary>
    /// 如果出現優雪特錢的現象，重新打開檢查
    /// </summary>
    /// <returns>被match到的格子</returns>
    /// <param name="pDataBuffer">該輪軸上的結果資料集合.</param>
    /// <param name="SymbolID">Symbol ID.</param>
    public int[] GetNotLineAwardFrameID(int[] pDataBuffer, int SymbolID,
                                    int iSymbolAmount = 5,
                                    int iReelAmount = 5)
    {
        // Counts a symbol only on rows 1 to 3 of each reel and records its frame number. The
        // result is null unless more than two are found.
        int i, j;
        int SymbolCount = 0;    // Symbol Amount
        ArrayList result = new ArrayList();

        // Count the same symbol amount in the current symbol
        for (i = 0; i < iReelAmount; ++i)         // wheelAmount
        {
            for (j = 0; j < iSymbolAmount; ++j)     // symbolAmount - 1
            {
                // Reel i is read from entry i*`iReelAmount`. With the default 5 by 5 layout this
                // equals i*`iSymbolAmount`, so row j of reel i is entry i*5+j.
                if (j >= 1 && j <= 3 && pDataBuffer[i * iReelAmount + j] == SymbolID)
                {
                    ++SymbolCount;
                    // Frame numbers count three visible rows per reel. Reel 2, row 1 gives 2*3+0 =
                    // 6, and five reels give frames 0 to 14.
                    result.Add(i * 3 + j - 1);
                }
            }
        }

        int[] iSymbolIDs = null; 
        // Needs at least three matches. Two matches return null, not a two-element array.
        if (SymbolCount > 2)
        {
            iSymbolIDs = new int[result.Count];
            for (int i1 = 0; i1 < result.Count; i1++)
            {
                iSymbolIDs[i1] = (int)result[i1];
            }
        }
        return iSymbolIDs;
    }

    #region 顯示大量廣播請登入 (暫檔案放備份提醒換帳號必需登入功能)

    /// <summary>
    /// The prompt can appear only outside tournaments, for players with neither a Facebook ID nor a
    /// third-party login, and at most once per session, because `m_bNeedHintMsgFlag` is cleared
    /// when it fires.
    /// </summary>
    public bool IsHintMsgShow()
    {
        if (IsTournament)
            return false;
        //沒有登入過(不能用userID判斷，因現在一開始就有使用者給的userID)
        if (m_bNeedHintMsgFlag && string.IsNullOrEmpty(PlayerData.Instance.m_sFBID)
            && !PlayerData.Instance.IsThirdPartyLogin)
        {
            //取把上次提醒時的等級
            if (m_iLastHintLevel <= 0)
            {
                m_iLastHintLevel = LoginData.Instance.GetLastHintLevel();

                if (m_iLastHintLevel <= 0)
                {
                    LoginData.Instance.SaveLastHintLevel(PlayerData.Instance.m_iLvNum);
                    m_iLastHintLevel = PlayerData.Instance.m_iLvNum;
                }
            }
            // Fires once the level has risen by `m_iHintShowCount` since the saved hint level. For
            // example, saved 10 and level 15 returns true and saves 15. On first use a missing
            // saved level is seeded with the current level, so the count starts there.
            if (PlayerData.Instance.m_iLvNum - m_iLastHintLevel >= m_iHintShowCount)
            {
                LoginData.Instance.SaveLastHintLevel(PlayerData.Instance.m_iLvNum);
                m_bNeedHintMsgFlag = false;
                return true;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// True only outside tournaments, when the rate flag is set and `LoginData` reports that no
    /// review has been recorded.
    /// </summary>
    public bool IsRateCommentMsgShow()
    {
        Debug.Log("IsRateCommentMsgShow");
        if (IsTournament)
            return false;
        Debug.Log("m_bIsShouldShowRateComment: " + m_bIsShouldShowRateComment);
        Debug.Log("LoginData.Instance.GetHasReviewFlag(): " + LoginData.Instance.GetHasReviewFlag());
        if (m_bIsShouldShowRateComment && !LoginData.Instance.GetHasReviewFlag())
        {
            return true;
        }
        return false;
    }
    public bool IsNeedOnlineScatter(int iMachineNo)
    {
        if (m_iOnLineScatterSet.Equals(iMachineNo))
        {
            Debug.LogWarning("IsNeedOnlineScatter , index of iMachineNo is out of ranger");
            return false;
        }
        // Returns true when `iMachineNo` appears in `m_iOnLineScatterSet`.
        for (int i = 0; i < m_iOnLineScatterSet.Length; i++ )
        {
            if(m_iOnLineScatterSet[i] == iMachineNo)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否已經更新遊戲當前最新版本
    /// </summary>
    /// <param name="iGameID"></param>
    /// <returns></returns>
    public bool IsGameVersionMatch(int iGameID)
    {
        // An ID missing from `m_GamesInfoList` returns false, the same as a game whose version
        // does not match.
        int iProductSize = -1;
        bool bResult = false;
        for (iProductSize = 0; iProductSize < m_GamesInfoList.Count; iProductSize++)
        {
            if (iGameID == m_GamesInfoList[iProductSize].m_iGameID)
            {
                bResult = m_GamesInfoList[iProductSize].m_bIsVersionComplies;
                break;
            }
        }
        return bResult;
    }

    //if the server only return no_symbol and symbol(only one symbol made bingo),create server odds table 
    public PAY_TALBE[] GetServerOddsTable()
    {
        // Builds one pay row per `OddsDic` key. The row order follows the dictionary's enumeration
        // order. A null or empty dictionary returns null, not an empty array.
        if (sceneData.OddsDic == null || sceneData.OddsDic.Count == 0)
            return null;
        List<PAY_TALBE> odds = new List<PAY_TALBE>();
        foreach (int key in sceneData.OddsDic.Keys)
        {
            PAY_TALBE pay;
            pay = new PAY_TALBE();
            pay.iID = key;
            pay.iOdds = new int[5];
            pay.iOdds = sceneData.OddsDic[key].ToArray();
            odds.Add(pay);
        }

        return odds.ToArray();
    }

    /// <summary>
    /// Pass-through to `sceneData`. This property and the ID properties below read it on every
    /// access, so a newly assigned `sceneData` takes effect immediately.
    /// </summary>
    public PAY_TALBE[] ClientPayTable
    {
        get { return sceneData.PayTable; }
    }

    public int[,] BingoLineTable
    {
        get { return sceneData.BingoLineTable; }
    }

    public int WildID
    {
        get { return sceneData.SymbolWildID; }
    }

    public int ScatterID
    {
        get { return sceneData.SymbolScatterID; }
    }

    public int BonusID
    {
        get { return sceneData.SymbolBonusID; }
    }
    public int SPSymbolID
    {
        get { return sceneData.SpecailSymbolID; }
    }

    /// <summary>
    /// 贏分判斷
    /// </summary>
    private float WinTimesCheck()
    {
        // Returns 0 for no win. When `MaxWays` is not -1 it divides by `MaxWaysTotalBet`,
        // otherwise by `TotalBet`. A zero divisor with a positive win gives positive infinity from
        // double division, and `SetWinType` ranks that as `SuperWin`.
        if (ThisWinNum > 0)
        {
			
            if (Instance.sceneData.MaxWays != -1)
            {
				
                return (float)(ThisWinNum / MaxWaysTotalBet);
            }
            return (float)(ThisWinNum / TotalBet);
        }
        return 0;
    }
    /// <summary>
    /// 本局贏得金币除以押注
    /// </summary>
    public float WinTimes
    {
        // Recomputed on every read from `ThisWinNum` and the current bet, so changing `BetIndex`
        // after a round changes the reported multiple.
        get { return WinTimesCheck(); }
    }

    #endregion
}

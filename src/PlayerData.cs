/*
 * Holds the player's state in one eagerly created instance reached through Instance; its public
 * fields are written by other code as replies arrive. Each account kind's login flag feeds the
 * combined login-state properties, and each reset method clears one kind's flag and its
 * identifiers together. Helper methods search or update the props, friends, gifts and Facebook
 * friend lists in place. Static helpers build picture URLs from st_sPictureWebSite and local
 * picture paths under Application.persistentDataPath. setWebsite must run before the URL helpers,
 * or the URLs they return lack the site prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using dalverex.ark;

/// <summary>
/// The player's state as the server last reported it (balance, level, VIP, bonuses, friends,
/// gifts, rank) and the accounts the player is logged in with. One instance for the app.
/// </summary>
public class PlayerData
{
    /// <summary>
    /// Created when the class is first used; the private constructor keeps it the only instance.
    /// </summary>
    private static PlayerData _instance = new PlayerData();
    public static PlayerData Instance
    {
        get { return _instance; }
    }

    private PlayerData()
    {
    }

    //////////////////////
    // accounts          //
    //////////////////////
    public string m_sAutoID = string.Empty;
    public string m_sArkID = string.Empty;
    public string m_sArkToken = string.Empty;
    public SocialNetworks m_LoginFlag = SocialNetworks.NONE;
    public Ark.ArkLog.Channel m_Channel = Ark.ArkLog.Channel.GooglePlay;

    public bool m_bIsFBLogin;
    public bool m_bIsFBUpdate;
    public string m_sFBID = string.Empty;
    public string m_sFBAccessToken = string.Empty;
    public uint m_uiFBExpire;

    public bool m_bIsTwitterLogin;
    public string m_sTwitterID = string.Empty;
    public string m_sTwitterScreenName = string.Empty;
    public string m_sTwitterPicURL = string.Empty;
    public string m_sTwitterNormalPicURL = string.Empty;

    public bool m_bIsWeChatLogin;
    public string m_sWeChatOpenId = string.Empty;
    public string m_sWeChatToken = string.Empty;

    public bool m_bIsDALVEREXLogin;
    public string m_sIGSID = string.Empty;
    public string m_sIGSPW = string.Empty;
    public string m_sDALVEREXEmail = string.Empty;
    public string m_sDALVEREXToken = string.Empty;

    //////////////////////
    // profile           //
    //////////////////////
    public string m_sNickName = string.Empty;
    public string m_sFirstName = string.Empty;
    public string m_sLastName = string.Empty;
    public string m_sEMail = string.Empty;
    public int m_iGender;
    public DateTime m_DataBirthday;
    public string m_sCountry = string.Empty;
    public string m_sIPCountry = string.Empty;
    public string m_sIPCity = string.Empty;
    public MultLang.LangType m_selectLangType = MultLang.LangType.en;
    public bool m_bIsGetPic;

    //////////////////////
    // balance and level //
    //////////////////////
    public double m_dMoneyNum;
    public int m_iTicketBalance;
    public int m_iTicketSerialID;
    public int m_iPKTicket;
    public double m_dTournamentCredit;
    public double m_dTournamentScore;
    public int m_iLvNum;
    public int m_iCurrentLvNum;
    public double m_dExpNum;
    public double m_dPrevExpMax;
    public double m_dExpMax;
    public double m_dNextExpMax;
    public double m_dCurrentPrevExpMax;
    public double m_dCurrentExpMax;
    public double m_dCurrentNextExpMax;
    public int m_NextLvNum;
    public double m_NextReward;
    public double m_NextCoins;
    public float m_ExpEvt_Rate;
    public double m_ExpEvt_Time;
    public double m_dRookieReward;

    public int m_iVIPType;
    public int m_iVIPLv;
    public int m_iVIPPointNum;
    public int m_iVPNum;
    public VIPInfo m_VIPInfo;
    public List<VIPInfo> m_VIPInfoList = new List<VIPInfo>();

    public int m_iMinBetIndex;
    public int m_iMaxBetIndex;
    public List<BetInfoData> m_BetInfoList = new List<BetInfoData>();
    public List<BetInfoData> m_BetInfoFullList = new List<BetInfoData>();

    public int m_iSpinTimes;
    public double m_dMaxSingleWinAmount;
    public double m_dMaxBonusWinAmount;
    public double m_dTotalWinAmount;

    //////////////////////
    // bonuses           //
    //////////////////////
    public int m_iSpBonusState;
    public float m_fSpBonusTime;
    public DateTime m_SpBonusTimeDt;
    public double m_dSpBonusAmount;
    public double m_dSuperBonusAmount;
    public object _DailyBonusData;
    public List<PropsData> m_PropsList = new List<PropsData>();

    //////////////////////
    // settings          //
    //////////////////////
    public bool m_bIsNotificationOn = true;
    public bool m_bIsNeedNotify = true;
    public bool m_bIsChatMsgEnable = true;
    public bool m_bIsTickNotShowPopUp;
    public int m_tutorialStateID;
    public int m_tutorialStepID;
    public bool m_isTutorialOn;
    public bool m_isInviteTutorialOn;
    public bool m_isInviteCodeVisible;
    public bool m_isInviteCodeEnable;
    public bool m_isHasInviteMark;
    public int m_SlotsRaceStatus;
    public int m_SlotsRaceDefaultMode;
    public int m_SlotsRaceDefaultTab;

    //////////////////////
    // social            //
    //////////////////////
    public List<FriendData> m_FriendsList = new List<FriendData>();
    public int m_iFriendCurrentLoadNum;
    public int m_iFriendTotalNum;
    public bool m_bIsFriendFBPicUpdate;
    public List<GiftData> m_GiftList = new List<GiftData>();
    public int m_iGiftCurrentLoadNum;
    /// <summary>[row, column] limits of the gift amounts (gift_amount_up_bound).</summary>
    public int[,] iGiftLimitValue = new int[0, 0];
    public List<SocialData> m_FBList = new List<SocialData>();
    public bool m_bIsFBFriendListNew;
    public List<SocialData> m_InvFBFriendsList = new List<SocialData>();
    public int m_iDecorateAmount;
    public int m_iTotalSenddecorateAmount;
    public int m_iTotalGetDecorateAmount;

    //////////////////////
    // rank              //
    //////////////////////
    public RankData m_myRankData = new RankData();
    /// <summary>
    /// Private, but getRankListNow hands out this same list.
    /// </summary>
    private List<RankData> m_RankList = new List<RankData>();
    public int m_iRankCurrentLoadNum;
    public int m_RankVipLimit;
    public double m_dRankRefreshTimeLeft;
    public double m_dRankRefreshTimeTotal;
    public double m_dWeekRankRefreshTimeLeft;
    public double m_dWeekRankRefreshTimeTotal;

    //////////////////////
    // login state       //
    //////////////////////
    public bool IsThirdPartyLogin
    {
        // False only when all four login flags are false.
        get { return m_bIsFBLogin || m_bIsTwitterLogin || m_bIsWeChatLogin || m_bIsDALVEREXLogin; }
    }

    public bool IsSocialThirdPartyLogin
    {
        // Returns exactly what IsThirdPartyLogin returns.
        get { return IsThirdPartyLogin; }
    }

    public bool IsIGSorFBorTwitterLogin
    {
        // Like IsThirdPartyLogin but ignoring m_bIsWeChatLogin; the next two properties each leave
        // out one other kind instead, Twitter and then Facebook.
        get { return m_bIsDALVEREXLogin || m_bIsFBLogin || m_bIsTwitterLogin; }
    }

    public bool IsIGSorFBorWeChatLogin
    {
        get { return m_bIsDALVEREXLogin || m_bIsFBLogin || m_bIsWeChatLogin; }
    }

    public bool IsIGSorTwitterorWeChatLogin
    {
        get { return m_bIsDALVEREXLogin || m_bIsTwitterLogin || m_bIsWeChatLogin; }
    }

    public void setNotFBLogin()
    {
        // Clears the flag together with the ID, token and expiry, so no token remains paired with
        // a false flag.
        m_bIsFBLogin = false;
        m_sFBID = string.Empty;
        m_sFBAccessToken = string.Empty;
        m_uiFBExpire = 0;
    }

    public void ResetTwitterData()
    {
        m_bIsTwitterLogin = false;
        m_sTwitterID = string.Empty;
        m_sTwitterScreenName = string.Empty;
        m_sTwitterPicURL = string.Empty;
        m_sTwitterNormalPicURL = string.Empty;
    }

    public void ResetWECHATData()
    {
        m_bIsWeChatLogin = false;
        m_sWeChatOpenId = string.Empty;
        m_sWeChatToken = string.Empty;
    }

    public void ResetDALVEREXData()
    {
        m_bIsDALVEREXLogin = false;
        m_sIGSID = string.Empty;
        m_sIGSPW = string.Empty;
        m_sDALVEREXEmail = string.Empty;
        m_sDALVEREXToken = string.Empty;
    }

    /// <summary>Identifies the player to the web shop's auto-login (empty before login).</summary>
    public string GetPlayerDataHashString()
    {
        // Before an auto ID is set, the result is empty.
        if (string.IsNullOrEmpty(m_sAutoID))
        {
            return string.Empty;
        }
        // Base64url form of the UTF-8 bytes with the padding dropped: "ab" encodes to "YWI=" and
        // is returned as "YWI".
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(m_sAutoID)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    public void SetMaxMachineCnt(int iMachineCnt)
    {
    }

    //////////////////////
    // props             //
    //////////////////////
    public int getPropsAmount(PropsInfo.PropsType eType)
    {
        // Adds up every entry of the type, since several entries may share one; returns 0 when
        // none match.
        int iAmount = 0;
        foreach (PropsData props in m_PropsList)
        {
            if (props.iType == eType)
            {
                iAmount += props.iAmonut;
            }
        }
        return iAmount;
    }

    /// <summary>Takes one of the props the game is playing with (GameData's props index).</summary>
    public void setPropsMinus1()
    {
        // Decrements only the first entry of GameData's current type that still has some left,
        // then stops; if none has any, nothing changes, so no amount goes below zero through here.
        PropsInfo.PropsType eType = GameData.Instance.getPropsIndex();
        foreach (PropsData props in m_PropsList)
        {
            if (props.iType == eType && props.iAmonut > 0)
            {
                props.iAmonut--;
                return;
            }
        }
    }

    //////////////////////
    // friends and gifts //
    //////////////////////
    public FriendData getFriendData(string sFriendID)
    {
        foreach (FriendData friend in m_FriendsList)
        {
            // The first friend whose m_sID matches, or null when there is none.
            if (friend.m_sID == sFriendID)
            {
                return friend;
            }
        }
        return null;
    }

    public int getAlreadyFriendNum()
    {
        int iCount = 0;
        foreach (FriendData friend in m_FriendsList)
        {
            // Friends in any other status are in the list but not counted.
            if (friend.m_iStatus == FriendData.Status.AlreadyConfirm)
            {
                iCount++;
            }
        }
        return iCount;
    }

    public int getFriendIndexByFBID(string sFBID)
    {
        for (int i = 0; i < m_FriendsList.Count; i++)
        {
            // Index of the first friend with this Facebook ID, or -1 when there is none.
            if (m_FriendsList[i].m_sFBID == sFBID)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>Marks a gift collected: its sender's collect flag is cleared and the gift leaves the list.</summary>
    public void setCollectedGiftData(string sGiftUID)
    {
        // Requires the gift to be in m_GiftList and its sender to be in m_FriendsList; otherwise
        // Find or getFriendData returns null and the next line throws NullReferenceException
        // before anything is removed.
        GiftData gift = m_GiftList.Find(delegate(GiftData obj) { return obj.m_sGiftUID == sGiftUID; });
        getFriendData(gift.m_sFriendID).m_bCollectGiftStatus = false;
        m_GiftList.Remove(gift);
    }

    public void delGiftData(string sGiftUID)
    {
        // Removes every gift with this UID and does nothing when none match; unlike
        // setCollectedGiftData, it leaves the friends' flags untouched.
        m_GiftList.RemoveAll(delegate(GiftData obj) { return obj.m_sGiftUID == sGiftUID; });
    }

    public SocialData getSocialDataFromFBID(string sFBID)
    {
        // The first entry whose m_sSocialID matches, or null when there is none.
        return m_FBList.Find(delegate(SocialData obj) { return obj.m_sSocialID == sFBID; });
    }

    /// <summary>The Facebook friends who have the game.</summary>
    public List<string> getFBIDInstalledListFromFBList()
    {
        List<string> list = new List<string>();
        foreach (SocialData data in m_FBList)
        {
            if (data.m_bHasInstalled)
            {
                list.Add(data.m_sSocialID);
            }
        }
        return list;
    }

    /// <summary>Puts the Facebook friends who have the game first, keeping the order otherwise.</summary>
    public void sortFBListByInstallFore()
    {
        // FindAll keeps list order, so this is a stable partition: for A (not installed), B, C
        // (installed), D (not installed) the result is B, C, A, D. Both lists are built before
        // Clear empties m_FBList.
        List<SocialData> installed = m_FBList.FindAll(delegate(SocialData obj) { return obj.m_bHasInstalled; });
        List<SocialData> others = m_FBList.FindAll(delegate(SocialData obj) { return !obj.m_bHasInstalled; });
        m_FBList.Clear();
        m_FBList.AddRange(installed);
        m_FBList.AddRange(others);
    }

    public List<RankData> getRankListNow()
    {
        // Returns the list itself, not a copy, so changes a caller makes alter PlayerData's rank
        // list.
        return m_RankList;
    }

    //////////////////////
    // pictures          //
    //////////////////////
    /// <summary>Where players' pictures are fetched from; setWebsite fills it from the cloud site.</summary>
    public static string st_sPictureWebSite = string.Empty;

    public void setWebsite()
    {
        if (string.IsNullOrEmpty(st_sPictureWebSite))
        {
            // Filled only once, so a later change of m_sIPCountry has no effect. An IP country of
            // "CN" selects CloudType.TS, and any other country selects CloudType.S3.
            st_sPictureWebSite = NetworkConnt.GetCloudWebSiteByType(m_sIPCountry == "CN" ? CloudType.TS : CloudType.S3) + "/picture/";
        }
    }

    public static string ProfileFolder()
    {
        // Path.Combine joins with the platform's separator under Unity's persistent data folder,
        // and the folder is not created here.
        return Path.Combine(Application.persistentDataPath, "Profile");
    }

    public static string FBPicFolder()
    {
        return Path.Combine(Application.persistentDataPath, "FBPic");
    }

    public static string TWPicFolder()
    {
        return Path.Combine(Application.persistentDataPath, "TWPic");
    }

    public static string getFBPicWeb(string sFBID)
    {
        // For FBID "123" this gives st_sPictureWebSite followed by "facebook/123?type=square"; the
        // large version differs only in its type value.
        return st_sPictureWebSite + "facebook/" + sFBID + "?type=square";
    }

    public static string getFBLargePicWeb(string sFBID)
    {
        return st_sPictureWebSite + "facebook/" + sFBID + "?type=large";
    }

    public static string getFBPicPath(string sFBID)
    {
        // Friends' pictures are stored under FBPic as the ID plus .jpg, while the player's own
        // pictures go under Profile.
        return Path.Combine(FBPicFolder(), sFBID + ".jpg");
    }

    public static string getTWPicPath(string sScreenName)
    {
        return Path.Combine(TWPicFolder(), sScreenName + ".jpg");
    }

    public string getSelfFBPicFilename()
    {
        return m_sFBID + ".jpg";
    }

    public string getSelfFBPicPath()
    {
        return Path.Combine(ProfileFolder(), getSelfFBPicFilename());
    }

    public string getSelfTWPicFilename()
    {
        // Named by screen name, so after a screen name changes the path points to a different
        // file.
        return m_sTwitterScreenName + ".jpg";
    }

    public string getSelfTWPicPath()
    {
        return Path.Combine(ProfileFolder(), getSelfTWPicFilename());
    }
}

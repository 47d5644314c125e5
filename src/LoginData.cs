using System;
using UnityEngine;
using dalverex.ark;

/// <summary>
/// The login state kept on the device (PlayerPrefs): how the player last connected, the saved
/// account records and a few local flags. At start it raises the connect flag of the last
/// login (guest when there is none), which NetworkForLogin acts on once the server list is in.
/// </summary>
public class LoginData
{
    /// <summary>The saved records; RecordString holds their keys, in this order.</summary>
    public enum RecordID
    {
        LOGIN_LastConnectType,
        LOGIN_LastFacebookID,
        LOGIN_SelectLangType,
        LOGIN_Record_Notification,
        LOGIN_HasReview,
        SSO_Token,
        SSO_Account,
        SSO_ProviderId,
        LOGIN_LastHintLevel,
        Common_DEVICE_AUTO_ID,
        LOGIN_FirstEnterTime,
        SOUND_SwitchSetup,
        LOGIN_LastTwitterID,
        DALVEREX_Account,
        DALVEREX_Password,
        LOGIN_Reserved15,
        LOGIN_Reserved16,
        LOGIN_Reserved17,
        LOGIN_Reserved18,
        LOGIN_Reserved19,
        LOGIN_Reserved20,
        LOGIN_Reserved21,
        Common_LAST_IDFV,
        LOGIN_Reserved23,
        LOGIN_Reserved24,
        LOGIN_Reserved25,
        LOGIN_Reserved26,
        LOGIN_Reserved27,
        LOGIN_Reserved28,
        LOGIN_Reserved29,
        LOGIN_Reserved30,
        LOGIN_Reserved31,
        LOGIN_Reserved32,
        LOGIN_Reserved33,
        LOGIN_Reserved34,
        LOGIN_Reserved35,
        LOGIN_Reserved36,
        Common_ASSET_VERSION_FLAG,
    }

    /// <summary>Records named by purpose (GetRecordString).</summary>
    public enum SaveKey
    {
        SoundSwitchSetup = RecordID.SOUND_SwitchSetup,
    }

    public readonly string[] RecordString = Enum.GetNames(typeof(RecordID));

    public bool m_bIsGuestConnect;
    public bool m_bIsFacebookConnect;
    public bool m_bIsTwitterConnect;
    public bool m_bIsWeChatConnect;
    public bool m_bIsDALVEREXConnect;

    /// <summary>Set when the lobby should ask for the user data again.</summary>
    public bool bNeedReloadUserData;

    private static LoginData _instance = new LoginData();
    public static LoginData Instance
    {
        get { return _instance; }
    }

    private LoginData()
    {
        switch (GetLastConnectType())
        {
            case SocialNetworks.FACEBOOK:
                m_bIsFacebookConnect = true;
                break;
            case SocialNetworks.TWITTER:
                m_bIsTwitterConnect = true;
                break;
            case SocialNetworks.WECHAT:
                m_bIsWeChatConnect = true;
                break;
            case SocialNetworks.DALVEREX:
                m_bIsDALVEREXConnect = true;
                break;
            default:
                m_bIsGuestConnect = true;
                break;
        }
    }

    /// <summary>Drops the pending connect flags once a login has been started from them.</summary>
    public void ResetConnect()
    {
        m_bIsGuestConnect = false;
        m_bIsFacebookConnect = false;
        m_bIsTwitterConnect = false;
        m_bIsWeChatConnect = false;
        m_bIsDALVEREXConnect = false;
    }

    public string GetRecordString(SaveKey key)
    {
        return RecordString[(int)key];
    }

    public string GetLocalFlag(string sKey)
    {
        return PlayerPrefs.GetString(sKey, string.Empty);
    }

    public void SaveLocalFlag(string sKey, string sValue)
    {
        PlayerPrefs.SetString(sKey, sValue);
        PlayerPrefs.Save();
    }

    public void SaveLocalFloatFlag(string sKey, float fValue)
    {
        PlayerPrefs.SetFloat(sKey, fValue);
        PlayerPrefs.Save();
    }

    public void DeleteLocalFlag(string sKey)
    {
        PlayerPrefs.DeleteKey(sKey);
        PlayerPrefs.Save();
    }

    /// <summary>Saves the accounts of the current login: the Facebook and Twitter ids and the company account with its encoded password.</summary>
    public void SaveRecord()
    {
        PlayerData userData = PlayerData.Instance;
        if (!string.IsNullOrEmpty(userData.m_sFBID))
        {
            PlayerPrefs.SetString(RecordString[(int)RecordID.LOGIN_LastFacebookID], userData.m_sFBID);
        }
        if (!string.IsNullOrEmpty(userData.m_sTwitterID))
        {
            PlayerPrefs.SetString(RecordString[(int)RecordID.LOGIN_LastTwitterID], userData.m_sTwitterID);
        }
        if (!string.IsNullOrEmpty(userData.m_sDALVEREXEmail))
        {
            PlayerPrefs.SetString(RecordString[(int)RecordID.DALVEREX_Account], userData.m_sDALVEREXEmail);
            PlayerPrefs.SetString(RecordString[(int)RecordID.DALVEREX_Password], BaseFunc.encodeAES(userData.m_sIGSPW));
            SaveLastConnectType(SocialNetworks.DALVEREX);
        }
        PlayerPrefs.Save();
    }

    /// <summary>Forgets the saved login, so the next start logs in as a guest.</summary>
    public void DeleteUserDataRecord()
    {
        DeleteLocalFlag(RecordString[(int)RecordID.LOGIN_LastConnectType]);
        DeleteLocalFlag(RecordString[(int)RecordID.LOGIN_LastFacebookID]);
        DeleteLocalFlag(RecordString[(int)RecordID.LOGIN_LastTwitterID]);
        DeleteLocalFlag(RecordString[(int)RecordID.DALVEREX_Account]);
        DeleteLocalFlag(RecordString[(int)RecordID.DALVEREX_Password]);
    }

    /// <summary>Saves the network of the login in force (guest when none).</summary>
    public void SaveLastConnectType()
    {
        PlayerData userData = PlayerData.Instance;
        if (userData.m_bIsFBLogin)
            SaveLastConnectType(SocialNetworks.FACEBOOK);
        else if (userData.m_bIsTwitterLogin)
            SaveLastConnectType(SocialNetworks.TWITTER);
        else if (userData.m_bIsWeChatLogin)
            SaveLastConnectType(SocialNetworks.WECHAT);
        else if (userData.m_bIsDALVEREXLogin)
            SaveLastConnectType(SocialNetworks.DALVEREX);
        else
            SaveLastConnectType(SocialNetworks.NONE);
    }

    public void SaveLastConnectType(SocialNetworks eType)
    {
        SaveLocalFlag(RecordString[(int)RecordID.LOGIN_LastConnectType], eType.ToString());
    }

    public SocialNetworks GetLastConnectType()
    {
        string sType = GetLocalFlag(RecordString[(int)RecordID.LOGIN_LastConnectType]);
        foreach (SocialNetworks eType in Enum.GetValues(typeof(SocialNetworks)))
        {
            if (eType.ToString() == sType)
                return eType;
        }
        return SocialNetworks.NONE;
    }

    public string GetLastFacebookID()
    {
        return GetLocalFlag(RecordString[(int)RecordID.LOGIN_LastFacebookID]);
    }

    public bool HasRecordedDeviceID()
    {
        return !string.IsNullOrEmpty(GetLocalFlag(RecordString[(int)RecordID.Common_DEVICE_AUTO_ID]));
    }

    /// <summary>Saves the language the player picked (PlayerData.m_selectLangType).</summary>
    public void SaveSelectLangType()
    {
        SaveLocalFlag(RecordString[(int)RecordID.LOGIN_SelectLangType], ((int)PlayerData.Instance.m_selectLangType).ToString());
    }

    /// <summary>The language the player picked, none when never picked.</summary>
    public MultLang.EnumLang GetSelectLangType()
    {
        int iLang;
        if (int.TryParse(GetLocalFlag(RecordString[(int)RecordID.LOGIN_SelectLangType]), out iLang)
            && Enum.IsDefined(typeof(MultLang.EnumLang), iLang))
        {
            return (MultLang.EnumLang)iLang;
        }
        return MultLang.EnumLang.none;
    }

    public bool GetHasReviewFlag()
    {
        return GetLocalFlag(RecordString[(int)RecordID.LOGIN_HasReview]) == "T";
    }

    public void SaveLastHintLevel(int iLevel)
    {
        SaveLocalFlag(RecordString[(int)RecordID.LOGIN_LastHintLevel], iLevel.ToString());
    }

    public int GetLastHintLevel()
    {
        int iLevel;
        return int.TryParse(GetLocalFlag(RecordString[(int)RecordID.LOGIN_LastHintLevel]), out iLevel) ? iLevel : 0;
    }

    /// <summary>Keeps the time (UTC) an account first entered the lobby, once per account.</summary>
    public void SaveFirstEnterTime(string sAutoID, DateTime firstEnterTime)
    {
        string sKey = RecordString[(int)RecordID.LOGIN_FirstEnterTime] + "_" + sAutoID;
        if (string.IsNullOrEmpty(GetLocalFlag(sKey)))
        {
            SaveLocalFlag(sKey, firstEnterTime.ToString("o"));
        }
    }

    /// <summary>True when the player asked not to see this pop-up again today.</summary>
    public bool GetTodayNotShowPopUp(NewsMsg data)
    {
        string sKey = "TodayNotShowPopUp_" + data.m_sPromoID;
        return GetLocalFlag(sKey) == DateTime.Now.ToString("yyyyMMdd");
    }
}

/*
 * Static wrapper over PlayerPrefs. Every setter and delete writes and then calls PlayerPrefs.Save
 * straight away, so each change is flushed on its own. Overloads take either a raw string key or a
 * SaveType value, whose ToString name becomes the key. The two forms therefore reach the same
 * entry when the string matches the enum name.
 */
using UnityEngine;

public class Local {
	
	public static void SetString(string sSaveType,string sData)
	{	
        PlayerPrefs.SetString(sSaveType, sData);
        PlayerPrefs.Save();
    }
	
	public static void SetInt(string sSaveType,int iData)
	{
        PlayerPrefs.SetInt(sSaveType, iData);
        PlayerPrefs.Save();
	}
	
	public static void SetFloat(string sSaveType,float fData)
	{
        PlayerPrefs.SetFloat(sSaveType, fData);
        PlayerPrefs.Save();
	}

    public static void SetString(SaveType vSaveType, string sData)
    {
        PlayerPrefs.SetString(vSaveType.ToString(), sData);
        PlayerPrefs.Save();
    }

    public static void SetInt(SaveType vSaveType,int iData)
    {
        PlayerPrefs.SetInt(vSaveType.ToString(),iData);
        PlayerPrefs.Save();
    }
    
    public static void SetLong(SaveType vSaveType, long iData)
    {
        // PlayerPrefs has no long type, so the value is stored as its decimal string, and GetLong
        // parses it back.
        PlayerPrefs.SetString(vSaveType.ToString(),iData.ToString());
        PlayerPrefs.Save();
	}

    public static void SetFloat(SaveType vSaveType, float fData)
    {
        PlayerPrefs.SetFloat(vSaveType.ToString(),fData);
        PlayerPrefs.Save();
    }

    public static string GetString(string sSaveType)
    {
        return PlayerPrefs.GetString(sSaveType);
    }

    public static int GetInt(string sSaveType)
    {
        // A missing key reads as 0, the PlayerPrefs default.
        return PlayerPrefs.GetInt(sSaveType);
    }

    public static float GetFloat(string sSaveType)
    {
        return PlayerPrefs.GetFloat(sSaveType);
    }

    public static string GetString(SaveType vSaveType)
    {
        return PlayerPrefs.GetString(vSaveType.ToString());
    }

    public static int GetInt(SaveType vSaveType)
    {
        // A key written by SetLong holds a string, so reading it here returns the int default
        // rather than the number.
        return PlayerPrefs.GetInt(vSaveType.ToString());
    }

    public static long GetLong(SaveType vSaveType)
    {
		string sData = PlayerPrefs.GetString(vSaveType.ToString());
        long lData = 0;
        // For a missing key or non-numeric text, TryParse fails and sets the result to 0, so the
        // method returns 0.
        long.TryParse(sData, out lData);
		return lData;
	}

    public static float GetFloat(SaveType vSaveType)
    {
        return PlayerPrefs.GetFloat(vSaveType.ToString());
    }

    public static bool HasKey(string sSaveType)
    {
        return PlayerPrefs.HasKey(sSaveType);
    }

    public static bool HasKey(SaveType vSaveType)
    {
        return PlayerPrefs.HasKey(vSaveType.ToString());
    }

    public static void DeleteKey(string sSaveType)
    {
        PlayerPrefs.DeleteKey(sSaveType);
        PlayerPrefs.Save();
    }

    public static void DeleteKey(SaveType vSaveType)
    {
        PlayerPrefs.DeleteKey(vSaveType.ToString());
        PlayerPrefs.Save();
    }

	public static void DeleteAll()
	{
		// Clears every PlayerPrefs key, including ones not written through this class.
		PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
	}
}

/*
 * Loads the "fishArray" text resource lazily on first request and returns formation entries from
 * it by numeric key.
 */
using UnityEngine;

public class FishFormationConfig
{
    private JSON m_JsonConfigData;

    public FishFormationConfig()
    {
    }

    public static JSON LoadFishFormationConfig()
    {
        JSON UserData = new JSON();
        TextAsset Txt = Resources.Load("fishArray") as TextAsset;
        UserData.serialized = Txt.text;
        return UserData;
    }

	public JSON GetFishFormationData(int ArrayKey)
    {
        if (m_JsonConfigData == null)
        {
            m_JsonConfigData = LoadFishFormationConfig();
        }

        // The key is zero-padded to three digits; for example, ArrayKey 7 gives "f007" and 125
        // gives "f125".
        string Key = "f" + ArrayKey.ToString("000");
        return m_JsonConfigData.ToJSON(Key);
    }
}

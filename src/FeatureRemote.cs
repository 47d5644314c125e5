using UnityEngine;

/// <summary>
/// Base of a title's in-reel feature. The main-game host gives it the server's feature map
/// (setServerResultData) or, where the server sends none, asks its own check
/// (checkClientHaveFeature); then it runs StartFeature, PlayPrepare and PlayShowTimeByResult a
/// frame apart, sets IsMainControlBack while it waits, calls PlayEnding once IsEnding and goes on
/// once IsEnding again; HideFeatureObj when the reels spin again. A scene without a feature of
/// its own may place this base, which never has one.
/// </summary>
public class FeatureRemote : MonoBehaviour
{
    private bool m_bIsMainControlBack;

    public virtual bool IsEnding { get { return true; } }
    public virtual bool IsPlaying { get { return false; } }
    public virtual bool IsClientCheckFeature { get { return false; } }
    public virtual bool NeedChangeResult { get { return false; } }
    public virtual bool NeedCheckResult { get { return false; } }
    public virtual bool IsHaveBGMusic { get { return false; } }
    public virtual bool IsFullMainControl { get { return false; } }

    /// <summary>
    /// Set when the feature hands the reels back to the game that started it.
    /// </summary>
    public virtual bool IsMainControlBack
    {
        get { return m_bIsMainControlBack; }
        set { m_bIsMainControlBack = value; }
    }

    public virtual void StartFeature()
    {
    }

    public virtual void PlayPrepare()
    {
    }

    public virtual void PlayShowTimeByResult(int[,] iFeatureResultAry, int[] iResultAry)
    {
    }

    public virtual void PlayEnding()
    {
    }

    public virtual void HideFeatureObj()
    {
    }

    public virtual bool checkClientHaveFeature(int[] iResultAry)
    {
        return false;
    }

    /// <summary>
    /// The feature map of a feature the client found itself (checkClientHaveFeature): 3 rows of 5
    /// reels; the base marks no cell (-1), its check holds what it found.
    /// </summary>
    public virtual int[,] getClientFeatureMap()
    {
        int[,] map = new int[3, 5];
        for (int i = 0; i < map.Length; i++)
        {
            map[i / 5, i % 5] = -1;
        }
        return map;
    }

    public virtual int[] getClientAssignFeatureData()
    {
        return null;
    }

    public virtual void setServerResultData(int[,] iFeatureResultAry, int[] iResultAry)
    {
    }
}

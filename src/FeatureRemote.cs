using UnityEngine;

/// <summary>
/// Base of a title's in-reel feature. The main-game host asks it whether a result holds the
/// feature (checkClientHaveFeature, or setServerResultData with the server's feature map), then
/// runs StartFeature, PlayPrepare, PlayShowTimeByResult and PlayEnding and waits for IsEnding
/// before HideFeatureObj. A scene without a feature of its own may place this base, which never
/// has one.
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

    public virtual int[,] getClientFeatureMap()
    {
        return null;
    }

    public virtual int[] getClientAssignFeatureData()
    {
        return null;
    }

    public virtual void setServerResultData(int[,] iFeatureResultAry, int[] iResultAry)
    {
    }
}

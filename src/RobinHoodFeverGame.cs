using UnityEngine;

/// <summary>
/// G22 wild-spread round as its reel parts see it: the scene's instance, told when the symbols
/// have fallen (FallEnd), when a faded symbol is gone (FadeOutSymbolEnd) and when a cell's wild
/// effect is over (WhildEffectEnd). Each report is counted until the round reads it.
/// </summary>
public class RobinHoodFeverGame : MonoBehaviour
{
    public static RobinHoodFeverGame Instance { get; private set; }

    public int m_iFallEndCount = 0;
    public int m_iFadeOutEndCount = 0;
    public int m_iWildEffectEndCount = 0;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void FallEnd()
    {
        m_iFallEndCount++;
    }

    public void FadeOutSymbolEnd()
    {
        m_iFadeOutEndCount++;
    }

    public void WhildEffectEnd()
    {
        m_iWildEffectEndCount++;
    }
}

using UnityEngine;

/// <summary>
/// A sprite-based frame for slot machine games.
/// It serves as a frame which contains a matching pair of symbols in
/// paylines of almost all kinds of slot machine games.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UI Sprite Line Frame")]
[RequireComponent(typeof(UISlicedSprite))]        
public class UISpriteLineFrame_Grid : UISpriteLineFrame
{
    public Wheel_Grid m_WheelForHideSymbol_Grid;
    public WheelNew   m_WheelNewForHideSymbol;

    /// <summary>
    /// Either or both reel types may be assigned, and each one that is set is called.
    /// </summary>
    public override void HideWheelSymbol()
    {
        if (m_WheelForHideSymbol_Grid != null)
        {
            m_WheelForHideSymbol_Grid.HideSymbolFromFrameID(indexFrame);
        }

        if (m_WheelNewForHideSymbol != null)
        {
            m_WheelNewForHideSymbol.HideSymbolFromFrameID(indexFrame);
        }
    }

    public override void ShowWheelSymbol()
    {
        if (m_WheelForHideSymbol_Grid != null)
        {
            m_WheelForHideSymbol_Grid.ShowSymbolFromFrameID(indexFrame);
        }

        if (m_WheelNewForHideSymbol != null)
        {
            m_WheelNewForHideSymbol.ShowSymbolFromFrameID(indexFrame);
        }
    }
}

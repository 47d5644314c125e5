using UnityEngine;

/// <summary>
/// G23 pay-table box: lights the collected leaf of the won colour (RainBowLuckAnimController.WinType:
/// 3 yellow, 2 green).
/// </summary>
public class RainBowLuckCollectEffect : MonoBehaviour
{
    public GameObject m_YellowShiny;
    public GameObject m_GreenShiny;

    public void LeafShinyEffect(int nValue)
    {
        if (m_YellowShiny != null)
            m_YellowShiny.SetActive(nValue == (int)RainBowLuckAnimController.WinType.YELLOW);
        if (m_GreenShiny != null)
            m_GreenShiny.SetActive(nValue == (int)RainBowLuckAnimController.WinType.GREEN);
    }
}

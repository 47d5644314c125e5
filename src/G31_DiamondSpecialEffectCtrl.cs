using UnityEngine;

/// <summary>
/// Into The Mine's diamond jackpot of the main game: the running total shown over the reels.
/// </summary>
public class G31_DiamondSpecialEffectCtrl : MonoBehaviour
{
    public NumberAnimation m_TotalJackpotNumber;

    private double m_dTotalJackpot;

    public double TotalJackpot
    {
        get { return m_dTotalJackpot; }
    }

    /// <summary>
    /// Shows the total at once (the value the server gave when the game started).
    /// </summary>
    public void UpdateMainGameTotalJackpotImmediate(double dTotal)
    {
        m_dTotalJackpot = dTotal;
        if (m_TotalJackpotNumber != null)
        {
            m_TotalJackpotNumber.SetNumberNow(dTotal);
        }
    }
}

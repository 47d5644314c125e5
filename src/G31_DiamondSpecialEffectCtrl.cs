using UnityEngine;

/// <summary>
/// Into The Mine's diamond jackpot of the main game: the running total shown over the reels.
/// </summary>
public class G31_DiamondSpecialEffectCtrl : MonoBehaviour
{
    public NumberAnimation m_TotalJackpotNumber;

    /// <summary>
    /// Shows the total at once (the value the server gave when the game started).
    /// </summary>
    public void UpdateMainGameTotalJackpotImmediate(double dTotal)
    {
        if (m_TotalJackpotNumber != null)
        {
            m_TotalJackpotNumber.SetNumberNow(dTotal);
        }
    }
}

using UnityEngine;

/// <summary>
/// G18 fever: the result table at the end of the round: free spins played, line win, multiplier
/// and the multiplied total.
/// </summary>
public class Heroines_MG_FeverResultPayTableController : MonoBehaviour
{
    public UILabel m_FreeSpinLabel;
    public UILabel m_TotalWinLabel;
    public UILabel m_AllWinLabel;
    public UILabel m_FinalWinLabel;

    public void SetFreeSpinLabel(int freeSpin)
    {
        if (m_FreeSpinLabel != null)
            m_FreeSpinLabel.text = freeSpin.ToString();
    }

    public void SetScoreLabel(double totalWin, int allWin, double finalWin)
    {
        if (m_TotalWinLabel != null)
            m_TotalWinLabel.text = totalWin.ToString("N0");
        if (m_AllWinLabel != null)
            m_AllWinLabel.text = "x" + allWin;
        if (m_FinalWinLabel != null)
            m_FinalWinLabel.text = finalWin.ToString("N0");
    }
}

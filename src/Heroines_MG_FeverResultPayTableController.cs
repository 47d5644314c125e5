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
        m_FreeSpinLabel.text = freeSpin.ToString();
    }

    public void SetScoreLabel(double totalWin, int allWin, double finalWin)
    {
        m_TotalWinLabel.text = totalWin.ToString("N0");
        m_AllWinLabel.text = "x" + allWin;
        m_FinalWinLabel.text = finalWin.ToString("N0");
    }
}

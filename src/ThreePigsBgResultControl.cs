using UnityEngine;

/// <summary>
/// G30 (and G37) bonus: the result table: the total win (a multiple of the line bet) in money and
/// the rule "total X $bet = $win".
/// </summary>
public class ThreePigsBgResultControl : MonoBehaviour
{
    public GameObject m_objResultTable;
    public UILabel m_Score;
    public UILabel m_Rule;

    public void ShowResult(int iTotalWin, float fPerLineBet)
    {
        m_objResultTable.SetActive(true);
        float fWin = iTotalWin * fPerLineBet;
        m_Score.text = "$" + fWin.ToString("N0");
        m_Rule.text = iTotalWin.ToString("N0") + "X $" + fPerLineBet.ToString("N0") + " = $" + fWin.ToString("N0");
    }
}

using UnityEngine;

/// <summary>
/// G27 bonus: the grid of pick buttons; OpenAll reveals every button not opened yet (dimmed when
/// bDark), with the kind and score the main control has set on it.
/// </summary>
public class GladiatorBgMainChoice : MonoBehaviour
{
    public GladiatorBgChoiceBtn[] m_ChoiceBtns = new GladiatorBgChoiceBtn[0];

    public void OpenAll(bool bDark)
    {
        foreach (GladiatorBgChoiceBtn btn in m_ChoiceBtns)
        {
            if (btn.m_bIsOpen)
                continue;
            if (bDark)
                btn.OpenAll();
            else
                btn.OnSelectChoice();
        }
    }
}

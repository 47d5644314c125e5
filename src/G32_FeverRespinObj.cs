using UnityEngine;

/// <summary>
/// G32 fever: the respin counter board. Display(true, n) shows it with n respins left;
/// ChangeNumber updates the count while it is shown.
/// </summary>
public class G32_FeverRespinObj : MonoBehaviour
{
    public GameObject m_Root;
    public UILabel m_NumberLabel;

    private bool m_bIsEnable = false;

    public bool IsEnable
    {
        get { return m_bIsEnable; }
    }

    public void Display(bool bShow, int nRespin)
    {
        m_bIsEnable = bShow;
        m_Root.SetActive(bShow);
        ChangeNumber(nRespin);
    }

    public void ChangeNumber(int nRespin)
    {
        m_NumberLabel.text = nRespin.ToString();
    }
}

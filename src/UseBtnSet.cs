using UnityEngine;

/// <summary>
/// A button group of the daily game (button, its sprites and labels): BtnCanNotUseStyle(false)
/// greys it out and stops presses, BtnCanNotUseStyle(true) makes it usable again.
/// </summary>
public class UseBtnSet
{
    private GameObject m_Root;

    public UseBtnSet(GameObject Root)
    {
        m_Root = Root;
    }

    public void BtnCanNotUseStyle(bool bCanUse)
    {
        foreach (UIButton Btn in m_Root.GetComponentsInChildren<UIButton>(true))
        {
            Btn.isEnabled = bCanUse;
        }
        foreach (Collider Col in m_Root.GetComponentsInChildren<Collider>(true))
        {
            Col.enabled = bCanUse;
        }
    }
}

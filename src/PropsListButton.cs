using UnityEngine;

/// <summary>
/// The props (free spin) button: the count of its props type on a badge, as ItemConter shows a
/// count, and the badge can be switched off while no prop is chosen.
/// </summary>
public class PropsListButton : ItemConter
{
    public PropsInfo.PropsType m_PropsType = PropsInfo.PropsType.Default;

    public void ShowPropsCntSwitch(bool bShow)
    {
        bIsAutoCloseShow = bShow;
        if (!bShow)
        {
            objAmountShowBase.gameObject.SetActive(false);
            objAmountLable.gameObject.SetActive(false);
        }
    }
}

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
            if (objAmountShowBase != null)
            {
                objAmountShowBase.gameObject.SetActive(false);
            }
            if (objAmountLable != null)
            {
                objAmountLable.gameObject.SetActive(false);
            }
        }
    }
}

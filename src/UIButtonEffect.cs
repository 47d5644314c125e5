using UnityEngine;

/// <summary>
/// The look of a button that can be switched off: the button on this object is disabled and
/// darkened.
/// </summary>
public class UIButtonEffect : MonoBehaviour
{
    public void SetButtonEnble(bool bEnable, float fDarken)
    {
        BaseFunc.SetButtonEnble(GetComponent<UIButton>(), bEnable, fDarken);
    }
}

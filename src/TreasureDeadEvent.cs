/*
 * Turns one assigned end-effect object on or off; m_EffectEndObj must be assigned before either
 * call.
 */
using UnityEngine;

public class TreasureDeadEvent : MonoBehaviour 
{
    public GameObject m_EffectEndObj;

    public void ShowEffectEnd()
    {
        m_EffectEndObj.SetActive(true);
    }

    public void CloseEffectEnd()
    {
        m_EffectEndObj.SetActive(false);
    }
}

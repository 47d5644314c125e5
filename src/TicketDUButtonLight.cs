using UnityEngine;

/// <summary>The blinking lights around the double-up buttons, on while a choice is awaited.</summary>
public class TicketDUButtonLight : MonoBehaviour
{
    public GameObject[] m_Lights;

    public void LightEffectManager(bool bIsOn)
    {
        foreach (GameObject light in m_Lights)
        {
            if (light != null)
                light.SetActive(bIsOn);
        }
    }
}

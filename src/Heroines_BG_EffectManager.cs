using UnityEngine;

/// <summary>
/// G18 bonus: the effects of the fight: each attack button's press glow, and each heroine's attack (big or normal).
/// </summary>
public class Heroines_BG_EffectManager : MonoBehaviour
{
    public GameObject[] m_atkBtnClickEffects = new GameObject[0];
    public GameObject[] m_bigAtkEffects = new GameObject[0];
    public GameObject[] m_normalAtkEffects = new GameObject[0];

    public void AtkEffectReset()
    {
        foreach (GameObject effect in m_bigAtkEffects)
            effect.SetActive(false);
        foreach (GameObject effect in m_normalAtkEffects)
            effect.SetActive(false);
    }

    public void PlayAtkEffect(int index, Heroines_BG_AttackBtnType type)
    {
        GameObject effect = (type == Heroines_BG_AttackBtnType.BIG_ATTACK ? m_bigAtkEffects : m_normalAtkEffects)[index];
        // Off and on again, so the effect starts over.
        effect.SetActive(false);
        effect.SetActive(true);
    }

    public void SetAtkBtnClickEffectActive(int index, bool active)
    {
        m_atkBtnClickEffects[index].SetActive(active);
    }
}

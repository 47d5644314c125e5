using UnityEngine;

/// <summary>
/// The bonus game's actor (G05, G11): when an item is handed to it as Trigger it plays its act
/// and then reveals that item (HaItem.EnableShowResult); m_bIsPlayEnd tells the core it is done.
/// </summary>
public class HaActor : MonoBehaviour
{
    public bool m_bIsPlayEnd = true;
    public UISpriteAnimationPlus m_ActAnim;
    public float m_fPlayTime = 1.5f;
    public int m_nShowMode = 1;

    private HaItem m_Trigger;
    private Timer m_Timer = new Timer();

    public HaItem Trigger
    {
        get { return m_Trigger; }
        set
        {
            m_Trigger = value;
            if (value == null)
                return;
            m_bIsPlayEnd = false;
            if (m_ActAnim != null)
            {
                m_ActAnim.gameObject.SetActive(true);
                m_ActAnim.ResetSpriteAnim();
                m_ActAnim.PlaySpriteAnim(true);
            }
            m_Timer.Reset();
        }
    }

    void Update()
    {
        if (m_bIsPlayEnd || m_Trigger == null || !m_Timer.IsAbove(m_fPlayTime))
            return;
        m_Trigger.EnableShowResult(m_nShowMode);
        m_Trigger = null;
        m_bIsPlayEnd = true;
    }
}

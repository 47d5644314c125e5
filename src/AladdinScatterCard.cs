/*
 * One second-stage card: holds its back, its symbol sprite and a colour tween that darkens it when
 * it is not picked or returns it to white.
 */
using UnityEngine;

public class AladdinScatterCard : MonoBehaviour
{
    public GameObject m_CardBackObj;
    public NGUISpriteChange m_SpCardSymbol;
    public Color32 m_PressDarkColor;

    private TweenColorAll m_TweenColorAll;
    
    private void Awake()
    {
        m_TweenColorAll = GetComponent<TweenColorAll>();
        m_TweenColorAll.enabled = false;
    }
    
    void Start()
    {
        
    }
	
	void Update()
    {
        
    }

    /// <summary>
    /// 未被選到的顏色有個變化
    /// </summary>
    public void PressDarkTweenSetting()
    {
        m_TweenColorAll.Reset();
        m_TweenColorAll.to = m_PressDarkColor;
        m_TweenColorAll.duration = 0.5f;
        m_TweenColorAll.enabled = true;
    }

    /// <summary>
    /// Tweens to opaque white in 0.01 seconds, so the card is restored almost at once after the
    /// dark tween.
    /// </summary>
    public void TweenColorReset()
    {
        m_TweenColorAll.Reset();
        m_TweenColorAll.to = new Color32(255, 255, 255, 255);
        m_TweenColorAll.duration = 0.01f;
        m_TweenColorAll.enabled = true;
    }
}

using UnityEngine;

/// <summary>
/// G47 bet-level symbol swap: the bar that shows which symbols the current bet level uses. A new
/// level first shows the big bar for m_fBigBarShowTime seconds, then the small bar takes it over.
/// </summary>
public class G47_SymbolChangeBarCtrl : MonoBehaviour
{
    /// <summary>
    /// One bar: a sprite per bet level (m_LevelSpriteNames indexed by the BetLevel value).
    /// </summary>
    [System.Serializable]
    public class SymbolBar
    {
        public GameObject m_Root;
        public UISprite m_Sprite;
        public string[] m_LevelSpriteNames = new string[0];

        public void ChangeBarByLevel(G47_SpecialBetLineCtrl.BetLevel level)
        {
            int idx = (int)level;
            if (idx >= 0 && idx < m_LevelSpriteNames.Length)
                m_Sprite.spriteName = m_LevelSpriteNames[idx];
        }

        public void Show(bool bShow)
        {
            m_Root.SetActive(bShow);
        }
    }

    public SymbolBar m_BigBar = new SymbolBar();
    public SymbolBar m_SmallBar = new SymbolBar();
    public float m_fBigBarShowTime = 2f;

    private bool m_bIsBigBarShow = false;
    private G47_SpecialBetLineCtrl.BetLevel m_Level = G47_SpecialBetLineCtrl.BetLevel.NONE;
    private Timer m_Timer = new Timer();

    public bool IsBigBarShow
    {
        get { return m_bIsBigBarShow; }
    }

    public void CheckBetLevel(G47_SpecialBetLineCtrl.BetLevel level)
    {
        m_Level = level;
        m_BigBar.ChangeBarByLevel(level);
        m_BigBar.Show(true);
        m_SmallBar.Show(false);
        m_bIsBigBarShow = true;
        m_Timer.Reset();
    }

    public void CloseBigBarNow()
    {
        m_bIsBigBarShow = false;
        m_BigBar.Show(false);
        m_SmallBar.ChangeBarByLevel(m_Level);
        m_SmallBar.Show(true);
    }

    void Update()
    {
        if (m_bIsBigBarShow && m_Timer.IsAbove(m_fBigBarShowTime))
            CloseBigBarNow();
    }
}

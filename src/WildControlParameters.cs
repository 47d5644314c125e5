/// <summary>
/// Holds wild-symbol timing, frame settings and per-position flags. Each flag array has 5 × 4 = 20
/// entries.
/// </summary>
public class WildControlParameters
{
    public float m_fWildStandardFrameTime;//轉輪進入wait-play為止最少保持時間
    public bool[] m_bShowStickyWild = new bool[5 * 4];//每個位置是否需要顯示wild_1
    public int m_iFirstwildLockID = -1; //決定explosion要從哪個edge symbol開始跟上一區最靠近
    public int m_iSpriteTotalFrame = 30;
    public float m_fSpritePerFrame = 20.0f;

    public bool[] m_WildPlayingFirstAnim = new bool [5 * 4]; //判斷連續wild是需要播放 fade_in還是 play

    public bool[] m_bPreviousStickyWild = new bool[5 * 4];
}

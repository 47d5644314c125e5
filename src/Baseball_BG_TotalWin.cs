using UnityEngine;

/// <summary>
/// G16 bonus: the total-win counter, which slides in and out of view with the round (m_pos).
/// </summary>
public class Baseball_BG_TotalWin : TotalWin
{
    public TweenPosition m_pos;
}

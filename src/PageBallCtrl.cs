/*
 * Keeps one NGUI sprite per page in a row centred on this object and marks the current page by
 * switching sprite names. Setting ForcePageAmt rebuilds the row and lights page 0, and ChangePage
 * then moves the mark as pages turn.
 */
using UnityEngine;

/// <summary>
/// The dots under a paged view: one a page, the current page's lit.
/// </summary>
public class PageBallCtrl : MonoBehaviour
{
    public GameObject m_BallPrefab;
    public float m_fBallGap = 30f;
    public string m_OnSprite = "page_on";
    public string m_OffSprite = "page_off";

    private UISprite[] m_Balls = new UISprite[0];

    /// <summary>
    /// Makes one dot a page and lights the first.
    /// </summary>
    public int ForcePageAmt
    {
        set
        {
            foreach (UISprite ball in m_Balls)
            {
                if (ball != null)
                {
                    Destroy(ball.gameObject);
                }
            }
            // A negative count gives no dots. The dots are centred on this object: with 3 dots and
            // a gap of 30, x is -30, 0 and 30.
            int count = Mathf.Max(0, value);
            m_Balls = new UISprite[count];
            for (int i = 0; i < count; i++)
            {
                // Without a prefab an empty child is made, and it then gets a UISprite added.
                GameObject go = m_BallPrefab != null ? NGUITools.AddChild(gameObject, m_BallPrefab) : NGUITools.AddChild(gameObject);
                go.transform.localPosition = new Vector3((i - (count - 1) * 0.5f) * m_fBallGap, 0f, 0f);
                m_Balls[i] = go.GetComponent<UISprite>();
                if (m_Balls[i] == null)
                {
                    m_Balls[i] = go.AddComponent<UISprite>();
                }
            }
            // Only dot 0 is switched on; the other dots keep whatever sprite name their prefab
            // gave them.
            ChangePage(-1, 0);
        }
    }

    public void ChangePage(int iFrom, int iTo)
    {
        // Out-of-range indices are ignored, so passing -1 as iFrom means there is nothing to
        // switch off.
        if (iFrom >= 0 && iFrom < m_Balls.Length)
        {
            m_Balls[iFrom].spriteName = m_OffSprite;
        }
        if (iTo >= 0 && iTo < m_Balls.Length)
        {
            m_Balls[iTo].spriteName = m_OnSprite;
        }
    }
}

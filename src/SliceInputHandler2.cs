using UnityEngine;

/// <summary>
/// The horizontal swipe of the titles' pay tables: a drag faster than the limit to the right or to the left marks one
/// slice and its direction. The pay table reads it (IsSlice, GetSliceType), turns the page, clears IsSlice and re-arms
/// the handler with DoReAction; until then further drags are ignored, so one swipe turns one page.
/// </summary>
public class SliceInputHandler2 : MonoBehaviour
{
    public enum SLICE_TYPE
    {
        _NONE,
        _RIGHT,
        _LEFT
    }

    private float m_fSliceLimit = 0.0f;
    private SLICE_TYPE m_SliceType = SLICE_TYPE._NONE;
    private bool m_bIsSlice = false;
    private bool m_bWaitReAction = false;

    public bool IsSlice
    {
        get { return m_bIsSlice; }
        set { m_bIsSlice = value; }
    }

    /// <summary>
    /// Puts the swipe area on the pay table's background; pLimit is the drag per frame a slice needs.
    /// </summary>
    public void AddToParentAndSetTransform(Transform pTarget, float pLimit)
    {
        transform.parent = pTarget;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        m_fSliceLimit = pLimit;
    }

    public SLICE_TYPE GetSliceType()
    {
        return m_SliceType;
    }

    public void DoReAction()
    {
        m_SliceType = SLICE_TYPE._NONE;
        m_bWaitReAction = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (m_bWaitReAction)
        {
            return;
        }
        if (delta.x > m_fSliceLimit)
        {
            m_SliceType = SLICE_TYPE._RIGHT;
        }
        else if (-delta.x > m_fSliceLimit)
        {
            m_SliceType = SLICE_TYPE._LEFT;
        }
        else
        {
            return;
        }
        m_bIsSlice = true;
        m_bWaitReAction = true;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A paged menu: its pages lie side by side, one page size apart, and follow a drag. A drag longer
/// than a quarter page turns one page; the menu then asks pageChangeIconFun to refill the pages
/// for the new page, handing it the distance the pages were dragged so they can be put back.
/// </summary>
public class UIDragPageManager : MonoBehaviour
{
    public enum Orientation
    {
        HORIZONTAL,
        VERTICAL,
    }

    /// <summary>
    /// Called when the page turns from nowPage to nextPage; diff is how far the pages were dragged.
    /// </summary>
    public delegate void PageChangeIconDelegate(int nowPage, int nextPage, Vector3 diff);

    public Orientation orientation = Orientation.HORIZONTAL;
    public Vector2 pageSize = new Vector2(960f, 640f);
    public Vector2 initialOffset = Vector2.zero;
    public int iPageTotalCnt;
    public bool bFirstPagePosForceZero;
    /// <summary>The page Init starts on (the page the menu filled its pages for).</summary>
    public int iStartPage;
    /// <summary>Set while the page must not turn (the tutorial).</summary>
    public bool NoPageChange;
    /// <summary>Set by a drag; a menu item clears it when it swallows the release that ends the drag.</summary>
    public bool hasDragged;
    public PageChangeIconDelegate pageChangeIconFun;

    private const float con_fDragStartDistance = 10f;

    private List<UIDragPage> m_PageList = new List<UIDragPage>();
    private int m_iCurrPage;
    private Vector3 m_vecDragged = Vector3.zero;

    public void AddDragPage(UIDragPage page)
    {
        page.Manager = this;
        page.transform.parent = transform;
        m_PageList.Add(page);
    }

    /// <summary>
    /// Forgets the pages; their owner destroys them.
    /// </summary>
    public void ClearAllDragPage()
    {
        m_PageList.Clear();
        m_iCurrPage = 0;
        m_vecDragged = Vector3.zero;
    }

    /// <summary>
    /// Lays the pages out from the initial offset, one page size apart (the first at the origin
    /// when bFirstPagePosForceZero), on the start page.
    /// </summary>
    public void Init()
    {
        m_iCurrPage = Mathf.Clamp(iStartPage, 0, Mathf.Max(iPageTotalCnt - 1, 0));
        m_vecDragged = Vector3.zero;
        hasDragged = false;
        Vector3 vecStep = GetPageStep();
        Vector3 vecStart = bFirstPagePosForceZero ? Vector3.zero : new Vector3(initialOffset.x, initialOffset.y, 0f);
        for (int i = 0; i < m_PageList.Count; i++)
        {
            m_PageList[i].transform.localPosition = vecStart + vecStep * i;
            m_PageList[i].transform.localScale = Vector3.one;
        }
    }

    public void Press(bool isPressed)
    {
        if (isPressed)
        {
            m_vecDragged = Vector3.zero;
        }
        else
        {
            EndDrag();
        }
    }

    public void Drag(Vector2 delta)
    {
        Vector3 vecMove = orientation == Orientation.HORIZONTAL ? new Vector3(delta.x, 0f, 0f) : new Vector3(0f, delta.y, 0f);
        m_vecDragged += vecMove;
        if (m_vecDragged.magnitude > con_fDragStartDistance)
        {
            hasDragged = true;
        }
        foreach (UIDragPage page in m_PageList)
        {
            page.transform.localPosition += vecMove;
        }
    }

    private void EndDrag()
    {
        Vector3 vecDragged = m_vecDragged;
        m_vecDragged = Vector3.zero;

        // Dragging towards the left (or up) shows the next page.
        float fDragged = orientation == Orientation.HORIZONTAL ? -vecDragged.x : vecDragged.y;
        float fPage = orientation == Orientation.HORIZONTAL ? pageSize.x : pageSize.y;
        int iNextPage = m_iCurrPage;
        if (!NoPageChange && Mathf.Abs(fDragged) > fPage * 0.25f)
        {
            iNextPage = Mathf.Clamp(m_iCurrPage + (fDragged > 0f ? 1 : -1), 0, Mathf.Max(iPageTotalCnt - 1, 0));
        }

        if (iNextPage != m_iCurrPage)
        {
            int iNowPage = m_iCurrPage;
            m_iCurrPage = iNextPage;
            pageChangeIconFun(iNowPage, iNextPage, vecDragged);
        }
        else
        {
            foreach (UIDragPage page in m_PageList)
            {
                page.transform.localPosition -= vecDragged;
            }
        }
    }

    private Vector3 GetPageStep()
    {
        return orientation == Orientation.HORIZONTAL ? new Vector3(pageSize.x, 0f, 0f) : new Vector3(0f, -pageSize.y, 0f);
    }

    void OnPress(bool isPressed)
    {
        Press(isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        Drag(delta);
    }
}

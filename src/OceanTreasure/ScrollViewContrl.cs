/*
 * Recycles a fixed pool of child objects inside a ScrollRect so a long list can be shown with few
 * objects. Init clones the template under the content object once. GetElement then moves the last
 * child to the top or the first child to the bottom and shifts the content by that child's height,
 * so visible rows do not jump. Dragging past either end while a pointer is held arms a flag. The
 * matching ScrollDownEvent or ScrollUpEvent fires on the next value change that is not such an
 * overscroll.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace OceanTreasure
{
  public class ScrollViewContrl : MonoBehaviour
  {
    private ScrollRect m_ScrollRect;
    public int m_InitCount = 25;
    public GameObject m_Obj;
    public GameObject m_ContentObj;
    private RectTransform m_ContentRect;
    public Action ScrollDownEvent;
    /// <summary>
    /// Set when an overscroll past the bottom is seen during a press, and cleared once
    /// ScrollDownEvent has been raised, so each drag raises the event at most once.
    /// </summary>
    private bool m_ScrollDownColdDown = false;
    public Action ScrollUpEvent;
    private bool m_ScrollUpColdDown = false;
    private GameObject m_ReturnObj;
    private bool isInit = false;
    private bool isGetElement = false;
    private bool isMouseDown = false;

    // Use this for initialization
    void Start()
    {
      if (!isInit)
      {
        Init();
      }

    }

    /// <summary>
    /// Tracks whether any of the three mouse buttons is held, because OnValueChanged only treats an
    /// overscroll as a pull while a touch or mouse press is active.
    /// </summary>
    void Update()
    {
      if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
      {
        isMouseDown = true;
      }
      if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
      {
        isMouseDown = false;
      }
    }

    void Init()
    {
      m_ScrollRect = GetComponent<ScrollRect>();
      m_ScrollRect.onValueChanged.AddListener(OnValueChanged);
      m_ContentRect = m_ContentObj.GetComponent<RectTransform>();

      // The loop starts at 1, so with the default count of 25 it creates 24 clones named prize1 to
      // prize24.
      for (int i = 1; i < m_InitCount; i++)
      {
        GameObject temp = Instantiate(m_Obj);
        temp.name = "prize" + i;
        temp.transform.SetParent(m_ContentObj.transform, false);
      }
      isInit = true;
    }

    /// <summary>
    /// Scans the children from last to first and returns the last active one, or null when none is
    /// active.
    /// </summary>
    public GameObject GetLastIndex()
    {
      for (int i = m_ContentObj.transform.childCount; i > 0; i--)
      {
        if (m_ContentObj.transform.GetChild(i - 1).gameObject.activeSelf == true)
        {
          return m_ContentObj.transform.GetChild(i - 1).gameObject;
        }
      }
      return null;
    }


    public GameObject GetFirstIndex()
    {
      for (int i = 0; i < m_ContentObj.transform.childCount; i++)
      {
        if (m_ContentObj.transform.GetChild(i).gameObject.activeSelf == true)
        {
          return m_ContentObj.transform.GetChild(i).gameObject;
        }
      }
      return null;
    }

    void OnValueChanged(Vector2 pos)
    {
      // GetElement moves the content's anchoredPosition, which raises onValueChanged; this guard
      // keeps that shift from being read as a user drag.
      if (isGetElement)
      {
        return;
      }

      // Normalized y below 0 means the content is dragged past the bottom. The 0.03 margin ignores
      // small elastic wobble. An overscroll with no pointer held falls through to the release
      // check below.
      if (pos.y < -0.03f)
      {
        if (Input.touchCount > 0 || isMouseDown)
        {
          if (m_ScrollDownColdDown)
          {
            return;
          }
          App.Debug.Log("Scroll down !! " + pos, App.Debug.PrintLevel.all);
          m_ScrollDownColdDown = true;
          return;
        }
      }
      if (pos.y > 1.03f)
      {
        if (Input.touchCount > 0 || isMouseDown)
        {
          if (m_ScrollUpColdDown)
          {
            return;
          }
          App.Debug.Log("Scroll up !! " + pos, App.Debug.PrintLevel.all);
          m_ScrollUpColdDown = true;
          return;
        }
      }
      // Reached when the position is back within the margins or the pointer is released. Only one
      // pending direction is raised per change, with down checked first.
      if (m_ScrollDownColdDown)
      {
        if (ScrollDownEvent != null)
        {
          ScrollDownEvent();
        }
        m_ScrollDownColdDown = false;
      }
      else if (m_ScrollUpColdDown)
      {
        if (ScrollUpEvent != null)
        {
          ScrollUpEvent();
        }
        m_ScrollUpColdDown = false;
      }
    }

    /// <summary>
    /// Moves a pooled child to the top when isTop is true, or to the bottom otherwise, and returns
    /// it. An active child is shifted out by its own height so the rest of the list stays in place.
    /// An inactive child is just switched on. Lazily runs Init when called before Start.
    /// </summary>
    public GameObject GetElement(bool isTop = false)
    {
      isGetElement = true;
      if (!isInit)
      {
        Init();
      }
      if (isTop)
      {
        // Takes the bottom-most sibling and makes it the first sibling, so it becomes the new top
        // row.
        m_ReturnObj = m_ContentObj.transform.GetChild(m_ContentObj.transform.childCount - 1).gameObject;
        if (m_ReturnObj == null)
        {
          m_ReturnObj = m_ContentObj.transform.GetChild(0).gameObject;
        }
        m_ReturnObj.transform.SetAsFirstSibling();
        if (m_ReturnObj.activeSelf)
        {
          // The moved row was already visible, so the content moves up by its height to keep the
          // other rows where they were.
          m_ContentRect.anchoredPosition = m_ContentRect.anchoredPosition + new Vector2(0, m_ReturnObj.transform.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
          m_ReturnObj.SetActive(true);
        }
      }
      else
      {
        // Takes the top-most sibling and makes it the last sibling, the mirror of the top branch.
        m_ReturnObj = m_ContentObj.transform.GetChild(0).gameObject;
        m_ReturnObj.transform.SetAsLastSibling();
        if (m_ReturnObj.activeSelf)
        {
          m_ContentRect.anchoredPosition = m_ContentRect.anchoredPosition - new Vector2(0, m_ReturnObj.transform.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
          m_ReturnObj.SetActive(true);
        }
      }
      isGetElement = false;
      return m_ReturnObj;
    }

    /// <summary>
    /// Deactivates every pooled child. GetElement then reuses them, and GetFirstIndex and
    /// GetLastIndex return null until one is activated.
    /// </summary>
    public void ClearElement()
    {
      for (int i = 0; i < m_ContentObj.transform.childCount; i++)
      {
        m_ContentObj.transform.GetChild(i).gameObject.SetActive(false);
      }
    }
  }
}

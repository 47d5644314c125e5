/*
 * Builds a swipeable multi-page help board. On Awake it makes sure a board exists, creating it
 * from GameHelp's prefab under the drag area if none is assigned, and prepares every page. It then
 * hooks drag events from the drag area. Each drag turns at most one page, updating the indicator
 * and swapping which child of the board is active. A 0.25-second lock after each turn ignores
 * further drags, and closing plays a sound, if an audio manager exists, before asking GameHelp to
 * end the UI.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameHelper : MonoBehaviour
{
    [SerializeField]
    private PageBallCtrl m_Indicator; // 底下那排分頁燈號
    /// <summary>
    /// Kept between 0 and m_PageMax - 1 and always names the one active child of m_Board.
    /// </summary>
    private int m_PageIndex; // 現在停留在第幾頁
    private int m_PageMax; // 總共多少頁
    /// <summary>
    /// Set by every page turn and cleared by _DoWait; while it is true, OnDrag returns without
    /// turning.
    /// </summary>
    private bool m_IsChangePage; // 是否正在換頁狀態

    public float m_PageMaxWidth = 100;

    [SerializeField]
    private GameObject m_DragBoard;
    [SerializeField]
    private GameObject m_Board;

    void Awake()
    {
        _Init();	
	}
	
	void Start () {
	
	}
    void Update()
    {

    }

    private void _Init()
    {
        // Must run before the reads of m_Board below, because it is what creates the board when
        // none was assigned.
        _ResetHelpBoard();

        BoxCollider _DragBox = m_DragBoard.GetComponent<BoxCollider>();
        UIDragEventSender.AddTo(m_DragBoard, new System.EventHandler(OnDrag), new System.EventHandler(OnPress));

        // Page Init hides every page whose sibling index is above 0, so only this first page is
        // left visible to match m_PageIndex = 0.
        m_Board.transform.GetChild(0).gameObject.SetActive(true);
        
        //初始化
        m_IsChangePage = false;
        m_PageIndex = 0;
        // The page count is the board's child count, and the indicator is given the same number so
        // its marks line up with the pages.
        m_PageMax = m_Board.transform.childCount;
        m_Indicator.ForcePageAmt = m_PageMax;
    }

    private void _ResetHelpBoard()
    {
        if (m_Board == null)
        {
            GameObject _HelpPrefab = GameHelp.Instance.GameHelpPrefabs;
            m_Board = NGUITools.AddChild(m_DragBoard, _HelpPrefab);
        }
        // Each child is expected to carry a GameHelperPage, since Init is called on the component
        // without a null check.
        foreach (Transform _Child in m_Board.transform)
        {
            _Child.gameObject.SetActive(true);

            GameHelperPage _HelpPage = _Child.GetComponent<GameHelperPage>();
            _HelpPage.Init();
        }
    }

    private void _SetOddsTable()
    {
        GameSceneData _SceneData = GameData.Instance.sceneData;

        _SceneData.getNormalOddsLabelAndContent(10);
    }

    private void _ChangePage(float Delta)
    {
        // A negative horizontal delta advances. For example, on page index 1 of 4, a delta of -5
        // moves to index 2; at index 3 the same drag does nothing and sets no lock.
        bool _IsRightMove = (Delta < 0);

        if (_IsRightMove && m_PageIndex < m_PageMax - 1)
        {
            m_IsChangePage = true;
            m_Indicator.ChangePage(m_PageIndex, m_PageIndex + 1);
            m_Board.transform.GetChild(m_PageIndex).gameObject.SetActive(false);
            m_Board.transform.GetChild(m_PageIndex + 1).gameObject.SetActive(true);
            m_PageIndex++;

            _WaitContinueDrag();
        }
        else if (!_IsRightMove && m_PageIndex > 0)
        {
            m_IsChangePage = true;
            m_Indicator.ChangePage(m_PageIndex, m_PageIndex - 1);
            m_Board.transform.GetChild(m_PageIndex).gameObject.SetActive(false);
            m_Board.transform.GetChild(m_PageIndex - 1).gameObject.SetActive(true);
            m_PageIndex--;

            _WaitContinueDrag();
        }
    }

    private void _WaitContinueDrag()
    {
        StartCoroutine(_DoWait());
    }

    private IEnumerator _DoWait()
    {
        // Length of the lock that stops one drag from turning several pages.
        yield return new WaitForSeconds(0.25f);

        m_IsChangePage = false;
    }

    public void OnDrag(System.Object sender, System.EventArgs e)
    {
        if (m_IsChangePage)
            return;

        UIDragEventSender.OnDragArgs _args = e as UIDragEventSender.OnDragArgs;

        _ChangePage(_args.delta.x);

        return;

    }

    public void OnPress(System.Object sender, System.EventArgs e)
    {
        UIDragEventSender.OnPressArgs _args = e as UIDragEventSender.OnPressArgs;

        return;
    }

    public void OnCloseClick()
    {
        if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayCloseUISound();
        }

        GameHelp.Instance.endUIPrefab();
    }

}

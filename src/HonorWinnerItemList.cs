/*
 * Shows one ranking list (a title plus a row of winner slots) and moves it between slot positions
 * with a TweenTransform. HonorRollBar fills it through SetItemListData, starts slides with
 * ChangeWinnerListMove, and polls m_bIsTweenPlaying to avoid overlapping swaps. Layout is applied
 * through HonorRollSizeCtrl once, either in Start or lazily on the first fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class HonorWinnerItemList : MonoBehaviour 
{
    public List<HonorWinnerItem> m_WinnerItemList;

    public List<GameObject> m_WinnerBoxObjectList;

    public UILabelPlus m_TitleLabel;   

    private TweenTransform m_TweenTrans; 

    private bool m_bIsInit;

    public bool m_bIsTweenPlaying
    {
        get;
        private set;
    }

    private void Start()
    {
        m_bIsInit = true;

        if (HonorRollSizeCtrl.Instance != null)
        {
            HonorRollSizeCtrl.Instance.SetWinnerListSize(ref m_WinnerBoxObjectList);
        }
    }

    public void SetItemListData(HonorListData Data)
    {
        // Covers a fill that arrives before Start has run, as when HonorRollBar fills a newly
        // created list, so the layout is applied before the data is shown.
        if (m_bIsInit == false && HonorRollSizeCtrl.Instance != null)
        {
            HonorRollSizeCtrl.Instance.SetWinnerListSize(ref m_WinnerBoxObjectList);
            m_bIsInit = true;
        }

        if (Data == null || m_WinnerItemList == null)
        {
            return;
        }

        // A count mismatch is only logged; extra winners beyond the slot count are ignored.
        if (Data.m_WinnerDataList.Count != m_WinnerItemList.Count)
        {
            Debug.Log("[Honer Winner Item List]Receive Number of WinnerData is" + Data.m_WinnerDataList.Count + " !", Debug.PrintLevel.all);
        }

        m_TitleLabel.text = Data.m_RankName;

        for (int i = 0; i < m_WinnerItemList.Count; i++)
        {
            // Slots past the data are hidden: with 2 winners and 3 slots, slot 2 is switched off.
            if ((i + 1) > Data.m_WinnerDataList.Count)
            {
                m_WinnerItemList[i].SetWinnerItemActive(false);
            }
            else
            {
                m_WinnerItemList[i].SetWinnerItemActive(true);
                m_WinnerItemList[i].SetWinnerData(Data.m_WinnerDataList[i]);
            }
           
        }
    }

    public void ChangeWinnerListMove(Transform FormTrans, Transform ToTrans, float time, bool IsActive = true)
    {
        if (m_TweenTrans == null)
        {
            m_TweenTrans = gameObject.GetComponent<TweenTransform>();
        }

        // The tween is disabled and reset so a new slide restarts from the start, even if one was
        // still running.
        m_TweenTrans.enabled = false;

        m_TweenTrans.Reset();

        m_TweenTrans.delay = 0.5f;

        m_TweenTrans.duration = time;

        m_TweenTrans.from = FormTrans;

        m_TweenTrans.to = ToTrans;

        // An outgoing list adds the self-hide callback. An incoming list clears all callbacks
        // first, which removes any hide callback left from its last exit, so it is not hidden on
        // arrival.
        if (!IsActive)
        {
            m_TweenTrans.AddOnFinished(new EventDelegate.Callback(SetActiveUnable));
        }
        else
        {
            m_TweenTrans.onFinished.Clear();
        }
        m_TweenTrans.AddOnFinished(new EventDelegate.Callback(IsTweenPlayingEnd));

        m_TweenTrans.enabled = true;

        // Stays true until IsTweenPlayingEnd runs on completion; HonorRollBar reads it to hold
        // back the next swap.
        m_bIsTweenPlaying = true;
    }

    private void SetActiveUnable()
    {
        gameObject.SetActive(false);
    }

    private void IsTweenPlayingEnd()
    {
        m_bIsTweenPlaying = false;
    }
}

/*
 * Manages a row of pickable egg items. It wires each item's button to report its position, counts
 * how often each of four award ids has been revealed, and highlights and settles the result. A
 * pick disables all colliders and raises ItemSelectedEvent with the item index. FlopItem then
 * reveals an award, and each egg's OnAwardShowOut event calls CheckPreWin, which lights pairs and
 * masks the losers once an award reaches three. ItemRecover rebuilds the same state from saved
 * picks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class G47_SelectItemList : MonoBehaviour {
    public List<GameObject> m_SelectItemList;
    public Action<Int16> ItemSelectedEvent = null;

    public AudioManager m_AudioManager;
    /// <summary>
    /// Reveal count per award id, so award ids must be 0–3.
    /// </summary>
    private Int16[] m_sAwardCountAry = {0,0,0,0};
    public void init()
    {
        int _SelectIndex = 0;
        m_sAwardCountAry = new Int16[4] { 0, 0, 0, 0 };
        foreach (GameObject _ItemReel in m_SelectItemList)
        {
            _ItemReel.GetComponent<G47_EggCtrl>().EggReset();
            // The sender is added only once, so calling init again does not stack handlers. Its ID
            // is the item's list position, which SelectEvent uses as an index.
            if (null == _ItemReel.GetComponent<UIButtonEventSender>())
            {
                UIButtonEventSender.AddTo(_ItemReel, SelectEvent).ID = _SelectIndex;
            }
            _SelectIndex++;
        }
    }
    public void ItemRecover(Int16[] _recoveryData)
    {
        int _SelectIndex = 0;
        foreach (GameObject _ItemReel in m_SelectItemList)
        {
            
            _ItemReel.GetComponent<G47_EggCtrl>().EggReset();
            if (null == _ItemReel.GetComponent<UIButtonEventSender>())
            {
                UIButtonEventSender.AddTo(_ItemReel, SelectEvent).ID = _SelectIndex;
            }
            _SelectIndex++;
        }

        // Entry i is the award id already shown on item i. A negative entry leaves that item
        // closed and selectable.
        for (int i = 0; i < _recoveryData.Length;i++)
        {
            if (_recoveryData[i] >= 0)
            {
                m_sAwardCountAry[_recoveryData[i]] += 1;
                m_SelectItemList[i].GetComponent<G47_EggCtrl>().ShowAwardNow(_recoveryData[i]);
                m_SelectItemList[i].GetComponent<UIButtonEventSender>().enabled = false;
            }
        }
        
        CheckPreWin();

    }
    public void SelectEvent(object sender, EventArgs e)
    {
        // All colliders are turned off first, so no second egg can be picked until
        // SetColliderActive(true) is called.
        SetColliderActive(false);
        UIButtonEventSender.OnTriggerArgs _BtnEventArgs = (UIButtonEventSender.OnTriggerArgs)e;

        if (ItemSelectedEvent != null)
        {
            ItemSelectedEvent((Int16)_BtnEventArgs.ID);
        }
        m_SelectItemList[_BtnEventArgs.ID].GetComponent<G47_EggCtrl>().SelectEggMotion();
    }
    public void FlopItem(Int16 _ItemID ,Int16 _PrefixID, bool _AfterSelect)
    {
        StartCoroutine(m_SelectItemList[_ItemID].GetComponent<G47_EggCtrl>().ShowAward(_PrefixID,_AfterSelect));
        m_SelectItemList[_ItemID].GetComponent<UIButtonEventSender>().enabled = false;
        // Only reveals with _AfterSelect false add to the award counts.
        if (!_AfterSelect)
        {
            m_sAwardCountAry[_PrefixID] += 1;
        }


    }
    public void SetColliderActive(bool _Active)
    {
        foreach (GameObject _ItemReel in m_SelectItemList)
        {
            _ItemReel.GetComponent<BoxCollider>().enabled = _Active;
        }
    }
    public void ResetAll()
    {
        foreach (GameObject _ItemReel in m_SelectItemList)
        {
            _ItemReel.GetComponent<UIButtonEventSender>().enabled = true;
        }
    }
    public void MaskAll()
    {
        foreach (GameObject _ItemReel in m_SelectItemList)
        {
            _ItemReel.GetComponent<G47_EggCtrl>().MaskAward();
            _ItemReel.GetComponent<G47_EggCtrl>().ClosePreWinParticle();
        }
    }

    /// <summary>
    /// An award revealed twice or more gets the pre-win particle on each egg showing it. An award
    /// revealed three times wins: every egg with a different award loses its particle and is
    /// masked. For example, with counts {1,3,2,0}, eggs of awards 1 and 2 get particles, then award
    /// 1 wins and eggs of awards 0 and 2 are masked. If several awards reach three, the highest id
    /// wins.
    /// </summary>
    void CheckPreWin()
    {

        for (int i = 0; i < m_sAwardCountAry.Length;i++ )
        {
            if (m_sAwardCountAry[i] >= 2)
            {
                foreach (GameObject _ItemReel in m_SelectItemList)
                {
                    if (_ItemReel.GetComponent<G47_EggCtrl>().AwardID == i && !_ItemReel.GetComponent<G47_EggCtrl>().IsPreWinShowing())
                    {
                        _ItemReel.GetComponent<G47_EggCtrl>().OpenPreWinParticle();
                    }
                }
            }
        }

        Int16 _WinID = -1;

        for (Int16 i = 0; i < 4; i++)
        {
            if (m_sAwardCountAry[i] == 3)
            {
                _WinID = i;
            }
        }
        if (_WinID != -1)
        {
            foreach (GameObject _ItemReel in m_SelectItemList)
            {
                if (_ItemReel.GetComponent<G47_EggCtrl>().AwardID != _WinID)
                {
                    _ItemReel.GetComponent<G47_EggCtrl>().ClosePreWinParticle();
                    _ItemReel.GetComponent<G47_EggCtrl>().MaskAward();
                }
            }

        }
        

    }
    void OnDestroy()
    {
        foreach (GameObject _ItemReel in m_SelectItemList)
        {

            _ItemReel.GetComponent<G47_EggCtrl>().OnAwardShowOut -= CheckPreWin;

        }
    }
    // Use this for initialization
	void Start () {
        foreach (GameObject _ItemReel in m_SelectItemList)
        {

            _ItemReel.GetComponent<G47_EggCtrl>().OnAwardShowOut += CheckPreWin;

        }
	}
}

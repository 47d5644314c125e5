/*
 * Keeps a help page's jackpot labels in step with G47_JackpotDisplayCtrl. Start copies the
 * controller's stored pool values once and subscribes, so later broadcasts animate the labels.
 */
using UnityEngine;
using System.Collections.Generic;
public class G47_HelpJpLinkGameJp : MonoBehaviour {
    public List<G47_JackpotDisplay> m_JackpotPoolList;
    /// <summary>
    /// Ignores _isInit. Entry i of the array drives display i, so the list must not be longer than
    /// the array.
    /// </summary>
    void UpdateHelpJp(double[] _JpDataAry,bool _isInit)
    {
        for (int i = 0; i < m_JackpotPoolList.Count; i++)
        {
            m_JackpotPoolList[i].SetAndPlayHighestAward(_JpDataAry[i], true, 10);
        }
    }
    void InitHelpJp()
    {
        for (int i = 0; i < m_JackpotPoolList.Count; i++)
        {
            m_JackpotPoolList[i].InitInHelpPage(G47_JackpotDisplayCtrl.Instance.JackpotPoolMoney[i]);
        }
    }
	void Start () {
        G47_JackpotDisplayCtrl.Instance.OnJPStatusCallBack += UpdateHelpJp;
        InitHelpJp();
	}
    void OnDestroy()
    {
        G47_JackpotDisplayCtrl.Instance.OnJPStatusCallBack -= UpdateHelpJp;
    }
}

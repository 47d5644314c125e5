/*
 * Shows tournament winner and prize information in two message boxes and cycles which box is
 * visible. Start fills box 0 with the winner count, using the singular or plural text chosen by
 * WinnerMax, and fills box 1 with the coin total (N0 format, thousands separators, no decimals)
 * and the ticket total. Update switches boxes every _fChangeTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class TourMessageField : MonoBehaviour
{
    public List<TourMessageBox> m_MessageBoxs = new List<TourMessageBox>();
    private float _fLastTime = 0;
    private float _fChangeTime = 10f;
    private int _nSwitchCount = 0;

    // Use this for initialization
    void Start()
    {
        Debug.Log("TourMessageField Start", Debug.PrintLevel.all);
        _fLastTime = Time.time;
        if (m_MessageBoxs.Count == 2)
        {
            List<string> list1 = new List<string>();
            list1.Add(string.Format(TourTopMessageCtrl.Instance.WinnerMax == 1 ? 
                MultLang.GetText(Txt.TOURNAMENT_MG_PLAYER) : MultLang.GetText(Txt.TOURNAMENT_MG_PLAYERS), 
                TourTopMessageCtrl.Instance.WinnerMax));

            list1.Add(TourTopMessageCtrl.Instance.WinnerMax == 1 ? 
                MultLang.GetText(Txt.TOURNAMENT_MG_ARE_WINNER) : MultLang.GetText(Txt.TOURNAMENT_MG_ARE_WINNERS));
            SetMessageBoxContent(list1, 0);

            List<string> list2 = new List<string>();
            list2.Add(TourTopMessageCtrl.Instance.CoinPrizeTotel.ToString("N0"));
            list2.Add(TourTopMessageCtrl.Instance.TicketPrizeTotel.ToString());

            SetMessageBoxContent(list2, 1);
        }
        else
        {
            Debug.LogError("TourMessageField Start m_MessageBoxs.Count != 2");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Every 10 seconds the next box in turn is shown. With two boxes the switch count 0, 1, 2
        // selects boxes 0, 1, 0, so box 0 is the first one made visible. A _fChangeTime of zero or
        // less stops switching.
        if (Time.time - _fLastTime > _fChangeTime && _fChangeTime > 0)
        {

            int iBoxID = _nSwitchCount % m_MessageBoxs.Count;
            SwitchMessageBox(iBoxID);
            _nSwitchCount++;
            _fLastTime = Time.time;

        }
    }

    void SwitchMessageBox(int nBoxID)
    {
        for (int i = 0; i < m_MessageBoxs.Count; i++)
        {
            if (i == nBoxID)
            {
                m_MessageBoxs[i].gameObject.SetActive(true);
            }
            else
            {
                m_MessageBoxs[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetMessageBoxContent(string sNum, int nBoxID)
    {
        m_MessageBoxs[nBoxID].SetMessageLabel(sNum, 0);
    }

    /// <summary>
    /// String i goes to label i of the chosen box, so the box needs at least as many labels as
    /// there are strings.
    /// </summary>
    public void SetMessageBoxContent(List<string> sNum, int nBoxID)
    {
       for( int i = 0; i < sNum.Count;i ++ )
       {
           m_MessageBoxs[nBoxID].SetMessageLabel( sNum[i] , i ) ;
       }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slots race points message: per race kind, the player's points, rank and machines left,
/// with their changes. Event_CloseMsg is raised when the player closes it.
/// </summary>
public class SlotsRaceScoreMsg : MonoBehaviour
{
    public Action Event_CloseMsg;

    /// <summary>One label of each kind per race kind (SlotsRaceScoreData.Kind).</summary>
    [SerializeField] private UILabel[] m_PointsLabels;
    [SerializeField] private UILabel[] m_RankLabels;
    [SerializeField] private UILabel[] m_GamesLeftLabels;

    public void Set(List<SlotsRaceScoreData> DataList)
    {
        gameObject.SetActive(true);
        foreach (SlotsRaceScoreData _Data in DataList)
        {
            SetLabel(m_PointsLabels, _Data.Kind, _Data.Points + Change(_Data.PointsChange));
            SetLabel(m_RankLabels, _Data.Kind, _Data.Rank + Change(_Data.RankChange));
            SetLabel(m_GamesLeftLabels, _Data.Kind, _Data.GamesLeft.ToString());
        }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        Event_CloseMsg();
    }

    private static string Change(int Value)
    {
        return Value == 0 ? string.Empty : string.Format(" ({0:+0;-0})", Value);
    }

    private static void SetLabel(UILabel[] Labels, int Index, string Text)
    {
        if (Index >= 0 && Index < Labels.Length)
        {
            Labels[Index].text = Text;
        }
    }
}

using UnityEngine;

/// <summary>
/// G30 (and G37) bonus: the score boards over the houses, one per stage. Choices are numbered from
/// 0, as the house pieces are (ThreePigsBg3DZoneMain); the server's kind and value arrays follow the
/// clickable list, entry by entry (kind: -1 wolf wins, 0 points, 1 next stage; value: the points).
/// A board shows which houses can still be picked, the picked one, and at the end of a stage the
/// value behind every house.
/// </summary>
public class ThreePigsBgMainSelectSuit : MonoBehaviour
{
    [System.Serializable]
    public class StageBoard
    {
        public GameObject m_Root;
        public UILabel[] m_ScoreLabels = new UILabel[0];     // one per piece of the house, by choice number
        public GameObject[] m_CanSelectMarks = new GameObject[0];
        public GameObject[] m_SelectedMarks = new GameObject[0];
    }

    public StageBoard[] m_Stages = new StageBoard[0];      // by stage number
    public Color m_OtherColor = new Color(0.6f, 0.6f, 0.6f, 1f);

    public void SetToStandby(int iStage, int[] iCanSelect)
    {
        StageBoard b = Board(iStage);
        b.m_Root.SetActive(true);
        for (int i = 0; i < b.m_ScoreLabels.Length; i++)
        {
            SetActive(b.m_ScoreLabels, i, false);
            SetActive(b.m_SelectedMarks, i, false);
            SetActive(b.m_CanSelectMarks, i, Contains(iCanSelect, i));
        }
    }

    /// <summary>A round resumed: the houses no longer selectable show the points they gave.</summary>
    public void SetToRecover(int iStage, int[] iCanSelect, int[] iValues)
    {
        SetToStandby(iStage, iCanSelect);
        StageBoard b = Board(iStage);
        if (b == null || iValues == null)
            return;
        for (int p = 0; p < iCanSelect.Length && p < iValues.Length; p++)
        {
            if (iValues[p] > 0)
                SetScore(b, iCanSelect[p], iValues[p], Color.white);
        }
    }

    public void ClickConfirm(int iStage, int iChoice)
    {
        StageBoard b = Board(iStage);
        SetActive(b.m_CanSelectMarks, iChoice, false);
        SetActive(b.m_SelectedMarks, iChoice, true);
    }

    public void ShowScore(int iStage, int iChoice, int iKind, int iValue)
    {
        StageBoard b = Board(iStage);
        if (iKind == 0)
            SetScore(b, iChoice, iValue, Color.white);
    }

    /// <summary>
    /// The stage is over: every other house still selectable shows what it held, dimmed; the
    /// picked one stays marked (and at the last stage keeps its value shown too).
    /// </summary>
    public void OpenAllButThis(int iStage, int iChoice, int[] iCanSelect, int[] iKinds, int[] iValues, bool bFinish)
    {
        StageBoard b = Board(iStage);
        if (iValues == null)
            return;
        for (int p = 0; p < iCanSelect.Length && p < iValues.Length; p++)
        {
            int i = iCanSelect[p];
            SetActive(b.m_CanSelectMarks, i, false);
            if (i == iChoice)
            {
                if (bFinish && iValues[p] > 0)
                    SetScore(b, i, iValues[p], Color.white);
                continue;
            }
            if (p >= iKinds.Length || iKinds[p] == 0)
                SetScore(b, i, iValues[p], m_OtherColor);
        }
    }

    public void CloseScore(int iStage)
    {
        StageBoard b = Board(iStage);
        if (b.m_Root != null)
            b.m_Root.SetActive(false);
    }

    private StageBoard Board(int iStage)
    {
        return iStage >= 0 && iStage < m_Stages.Length ? m_Stages[iStage] : null;
    }

    private static void SetScore(StageBoard b, int idx, int iValue, Color color)
    {
        if (idx < 0 || idx >= b.m_ScoreLabels.Length)
            return;
        UILabel l = b.m_ScoreLabels[idx];
        l.gameObject.SetActive(true);
        l.text = iValue.ToString();
        l.color = color;
    }

    private static void SetActive(Component[] list, int idx, bool bActive)
    {
        if (idx >= 0 && idx < list.Length)
            list[idx].gameObject.SetActive(bActive);
    }

    private static void SetActive(GameObject[] list, int idx, bool bActive)
    {
        if (idx >= 0 && idx < list.Length)
            list[idx].SetActive(bActive);
    }

    private static bool Contains(int[] ary, int v)
    {
        return System.Array.IndexOf(ary, v) >= 0;
    }
}

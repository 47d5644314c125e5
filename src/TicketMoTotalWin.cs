/*
 * Keeps a running point total and writes it into the child UILabelPlus on every change. Start
 * zeroes the total, and Show and Hide only toggle the label.
 */
using UnityEngine;

// 末尾標籤計分板
public class TicketMoTotalWin : MonoBehaviour
{
    private int _nPoints;

    public int Points { get { return _nPoints; } }
    public bool Visible
    {
        get
        {
            return gameObject.GetComponentInChildren<UILabelPlus>().enabled;
        }
        set
        {
            gameObject.GetComponentInChildren<UILabelPlus>().enabled = value;
        }
   }

    void Start()
    {
        SetPoints(0);
    }

    // show是顯示最後一種狀態
    public void Show()
    {
        Refresh();
        Visible = true;
    }
    // hide↓將本物件隱藏
    public void Hide()
    {
        Visible = false;
    }
    /// <summary>
    /// Negative scores lower the total, and nothing clamps it.
    /// </summary>
    public void AddPoints(int nScore)
    {
        SetPoints(_nPoints + nScore);
    }
    public void SetPoints(int nScore)
    {
        _nPoints = nScore;
        Refresh();
    }

    private void Refresh()
    {
        gameObject.GetComponentInChildren<UILabelPlus>().text = _nPoints.ToString();
    }
}

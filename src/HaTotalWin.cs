/*
 * Keeps a running point total and writes it to a child label; Awake starts it at 0, AddPoints adds
 * to the current value, and Show refreshes the text before enabling the label.
 */
using UnityEngine;

public class HaTotalWin : MonoBehaviour
{
	int		_nPoints;
	
    void Awake()
    {
        SetPoints(0);
    }
	
	public int Points
	{
		get { return _nPoints; }
	}

    public bool Visible
	{
        get { return GetComponentInChildren<UILabelPlus>().enabled; }
        set { GetComponentInChildren<UILabelPlus>().enabled= value; }
    }

    public void Show()
    {
        Refresh();
        Visible = true;
    }

    public void Hide()
    {
        Visible = false;
    }

	public void AddPoints(int nScore) {
		SetPoints(_nPoints + nScore);
	}
	
	public void SetPoints(int nScore) {
		_nPoints = nScore;
		Refresh();
	}
	
    void Refresh()
    {
		UILabelPlus lbl = GetComponentInChildren<UILabelPlus>();
		// Refresh skips a missing label, while Visible expects one to exist.
		if (lbl) lbl.text = _nPoints.ToString();
    }
}

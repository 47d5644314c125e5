/*
 * Keeps the bonus total and writes it into the first UILabelPlus among the children whenever it is
 * set; Visible toggles that label's enabled flag.
 */
using UnityEngine;

public class CandyTotalWin: MonoBehaviour
{
	int _nPoints;
	
	public int Points
	{
		get { return _nPoints; }
	}
	
	public bool Visible
	{
		set { GetComponentInChildren<UILabelPlus>().enabled = value; }
		get { return GetComponentInChildren<UILabelPlus>().enabled; }
	}
	
	void Awake()
	{
		SetPoints(0);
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
	
	public void AddPoints(int nScore)
	{
		SetPoints(_nPoints + nScore);
	}
	
	public void SetPoints(int nScore)
	{
		_nPoints = nScore;
		Refresh();
	}
	
	void Refresh()
	{
		UILabelPlus rLabel = GetComponentInChildren<UILabelPlus>();

		// Without a label, the points are still stored but nothing is shown.
		if(rLabel)
		{
			rLabel.text = _nPoints.ToString();
		}
	}
}

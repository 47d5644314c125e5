/*
 * Keeps a running point total that Start resets to zero; AddPoint adds to it and SetPoints
 * replaces it.
 */
using UnityEngine;

public class HalloWin_BG_TotalWin : MonoBehaviour {

    int _nPoints;

    public int  Points { get { return _nPoints; } }


	// Use this for initialization
	void Start () {
        _nPoints    = 0;
	}
	
	public void AddPoint(int nScore)
    {
        SetPoints(_nPoints + nScore);
    }

    public void SetPoints(int nScore)
    {
        _nPoints = nScore;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// G08 bonus: the board's squares (each with its LostScore) and the local points of each square,
/// used when no bonus host is connected.
/// </summary>
public class LostBonus : MonoBehaviour
{
    public List<GameObject> _AllBonusObj = new List<GameObject>();
    public List<int> Score = new List<int>();
}

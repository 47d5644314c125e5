/*
 * Holds a fixed 25-element integer array; AssignSpecial has an empty body.
 */
using UnityEngine;

public class TestAssign : MonoBehaviour 
{
    public int[] TestData = new int[] {1, 1, 1, 1, 1, 11, 2, 2, 2, 10, 14, 3, 3, 3, 11, 18, 4, 4, 4, 12, 1, 5, 5, 5, 1};

    void AssignSpecial()
    {
    }
}

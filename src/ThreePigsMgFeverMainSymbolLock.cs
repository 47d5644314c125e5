using UnityEngine;

/// <summary>
/// Three Pigs fever: the lock marks over the cells the fever has locked (one a cell of the 5 x 5
/// result, reel after reel).
/// </summary>
public class ThreePigsMgFeverMainSymbolLock : MonoBehaviour
{
    public GameObject[] m_LockObjects = new GameObject[25];

    /// <summary>
    /// Shows a lock on each cell whose entry is non-zero.
    /// </summary>
    public void SetLockSymbol(int[] lockMap)
    {
        for (int i = 0; i < m_LockObjects.Length; i++)
        {
            m_LockObjects[i].SetActive(lockMap != null && i < lockMap.Length && lockMap[i] != 0);
        }
    }

    public void CloseAll()
    {
        SetLockSymbol(null);
    }
}

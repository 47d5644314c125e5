using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// G06 bonus: the wheel: Part slots, each with a score and an item type. It turns from StartWheel until its
/// spin time has run and its target slot is known (StartWheel(index), or SetTargetType with the score drawn), then tells its item set
/// (MoItemSet.OnWheelStop), which stops it on the target.
/// </summary>
public class MoWheel : MonoBehaviour
{
    public int Part = 12;
    public float m_fSpinSpeed = 540f;
    public float m_fSpinTime = 2f;
    public Transform m_Disk;
    public MoItemSet m_ItemSet;
    public List<int> m_Score = new List<int>();
    public List<int> m_ItemType = new List<int>();
    public int Target = -1;

    private bool m_bSpinning = false;
    private float m_fStopTime;

    void Awake()
    {
        if (m_Disk == null) m_Disk = transform;
    }

    void Update()
    {
        if (!m_bSpinning) return;
        m_Disk.Rotate(0f, 0f, -m_fSpinSpeed * Time.deltaTime);
        if (Time.time >= m_fStopTime && Target >= 0)
            OnStop(Target);
    }

    /// <summary>The spin time has run and the target is known: the item set stops the wheel there.</summary>
    protected virtual void OnStop(int nTarget)
    {
        m_ItemSet.OnWheelStop(nTarget);
    }

    public void SetScore(List<int> score)
    {
        m_Score = new List<int>(score);
    }

    public void SetScore(int nIndex, int nPoint)
    {
        while (m_Score.Count <= nIndex) m_Score.Add(0);
        m_Score[nIndex] = nPoint;
    }

    /// <summary>The server has drawn a score: the wheel stops on the first slot that holds it.</summary>
    public void SetTargetType(int nScore)
    {
        Target = m_Score.IndexOf(nScore);
    }

    public void Reset(List<int> itemType)
    {
        m_ItemType = new List<int>(itemType);
        m_bSpinning = false;
        Target = -1;
        SyncAngle();
    }

    public void StartWheel(int nIndex)
    {
        Target = nIndex;
        m_bSpinning = true;
        m_fStopTime = Time.time + m_fSpinTime;
    }

    public void StopWheel()
    {
        m_bSpinning = false;
        SyncAngle();
    }

    /// <summary>Turns the disk so that the target slot (or slot 0) is under the pointer.</summary>
    public void SyncAngle()
    {
        int slot = Target < 0 ? 0 : Target;
        Vector3 e = m_Disk.localEulerAngles;
        m_Disk.localEulerAngles = new Vector3(e.x, e.y, 360 - slot * (360 / Part));
    }

    public int GetScore(int nTarget)
    {
        return nTarget >= 0 && nTarget < m_Score.Count ? m_Score[nTarget] : 0;
    }

    public int GetItemType(int nTarget)
    {
        return nTarget >= 0 && nTarget < m_ItemType.Count ? m_ItemType[nTarget] : 0;
    }
}

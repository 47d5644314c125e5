using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the flash tweens of several objects in step (G02 treasures): every object added plays
/// its tweens from the start together with the others, restarted every m_fSyncTime seconds.
/// </summary>
public class TweenSync : MonoBehaviour
{
    public float m_fSyncTime = 1f;

    private List<GameObject> m_Objs = new List<GameObject>();
    private bool m_bSync = false;
    private Timer m_Timer = new Timer();

    public void EnableSync()
    {
        m_Objs.Clear();
        m_bSync = true;
        m_Timer.Reset();
    }

    public void Add(GameObject go)
    {
        if (m_Objs.Contains(go))
            return;
        m_Objs.Add(go);
        Restart(go);
    }

    public void Remove(GameObject go)
    {
        if (!m_Objs.Remove(go))
            return;
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            tw.ResetToBeginning();
            tw.enabled = false;
        }
    }

    void Update()
    {
        if (!m_bSync || !m_Timer.IsAbove(m_fSyncTime, true))
            return;
        foreach (GameObject go in m_Objs)
            Restart(go);
    }

    private static void Restart(GameObject go)
    {
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            tw.ResetToBeginning();
            tw.enabled = true;
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G16 bonus: the lives left (three outs end the game), one mark each, sliding in and out of view with the round
/// (m_pos).
/// </summary>
public class Baseball_BG_LifeController : MonoBehaviour
{
    public List<GameObject> m_lifeObjList = new List<GameObject>();
    public TweenPosition m_pos;

    public void SetLife(int nLife)
    {
        for (int i = 0; i < m_lifeObjList.Count; i++)
            m_lifeObjList[i].SetActive(i < nLife);
    }
}

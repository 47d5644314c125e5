using UnityEngine;

/// <summary>
/// A button that shows one of its states (e.g. log in / logged in): the state's object is shown,
/// the others hidden.
/// </summary>
public class UIMultiStateButton : UIButton
{
    public GameObject[] m_StateObjs = new GameObject[0];

    private int m_iState;

    public int State
    {
        get { return m_iState; }
    }

    public void SetState(int iState)
    {
        m_iState = iState;
        for (int i = 0; i < m_StateObjs.Length; i++)
        {
            if (m_StateObjs[i] != null)
            {
                m_StateObjs[i].SetActive(i == iState);
            }
        }
    }
}

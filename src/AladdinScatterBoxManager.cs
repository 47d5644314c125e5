/*
 * Wires click handlers onto the first-stage scatter boxes and allows one box to be picked per
 * round. A click plays sound 0 and sends the box's list index to
 * AladdinFeverCore.SendCmdNextLevel. Further clicks are refused until ScatterBoxResetAll
 * re-enables input and resets every box.
 */
using UnityEngine;
using System.Collections.Generic;

public class AladdinScatterBoxManager : MonoBehaviour
{
    public AudioManager m_FeverAudioManager;
    
    public List<GameObject> m_ScatterObjectList = new List<GameObject>();

    private bool m_bBtnEnable = true;

    private int m_iClickBoxIndex = -1;

    private bool CanPress
    {
        get { return m_bBtnEnable; }
    }
    
    private void Awake()
    {
        AddClickEventHandlers();
    }

    void Start()
    {

    }
    
    void Update() { }

    private void AddClickEventHandlers()
    {
        for (int i = 0; i < m_ScatterObjectList.Count; i++)
        {
            // The sender's ID is the list index, which OnItemClick reads back from the trigger
            // arguments.
            UIButtonEventSender board = UIButtonEventSender.AddTo(m_ScatterObjectList[i].gameObject, OnItemClick);
            board.ID = i;
        }
    }

    private void OnItemClick(object sender, System.EventArgs e)
    {
        if (!CanPress)
        {
            Debug.Log("Can'tPress", Debug.PrintLevel.all);
            return;
        }
        m_bBtnEnable = false;

        UIButtonEventSender.OnTriggerArgs trigger = e as UIButtonEventSender.OnTriggerArgs;
        m_FeverAudioManager.PlaySound(0);
        m_iClickBoxIndex = trigger.ID;
        AladdinFeverCore.Instance.SendCmdNextLevel(m_iClickBoxIndex);
    }

    /// <summary>
    /// Each listed object must carry an AladdinScatterBox, whose reset also hides it.
    /// </summary>
    public void ScatterBoxResetAll()
    {
        m_bBtnEnable = true;

        for (int i = 0; i < m_ScatterObjectList.Count; i++)
        {
            AladdinScatterBox ScatterCard = m_ScatterObjectList[i].GetComponent<AladdinScatterBox>();
            ScatterCard.ScatterBoxReset();
        }
    }
}

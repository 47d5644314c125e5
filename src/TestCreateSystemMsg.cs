using UnityEngine;

/// <summary>
/// Testing systemMessage Control
/// </summary>
public class TestCreateSystemMsg : MonoBehaviour
{
    #region MEMBER VARIABLES

    /// <summary>
    /// Kind of systemMessage
    /// </summary>
    public SystemMessageControl.MsgKind m_Kind;

    /// <summary>
    /// panel to show message
    /// </summary>
    public GameObject PanelForShow;

    /// <summary>
    /// When New machine Available, have a variable for game id to DOCat
    /// </summary>
    public int NewMachineGameID;

    #endregion

    #region UNITY CALLBACK FUNCTION

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion

    #region MY FUNCTION

    public void CreateMsg()
    {
        // Forces the player level before building the message, so the test runs under a known
        // level.
        PlayerData.Instance.m_iLvNum = 3;

        // New-machine messages take a game id instead of a message kind and text ids.
        if (m_Kind == SystemMessageControl.MsgKind.NewSlotMachine)
        {
            SystemMessageControl.CreateNewMachineMsg(PanelForShow, true, NewMachineGameID);
        }
        else
        {
            // Other kinds show a generic box with no button event and no extra text.
            SystemMessageControl.SystemMsgShow(PanelForShow, m_Kind, Txt.Unidentified_ID, PushBtnEventType.NONE, Txt.NON, Txt.NON);
        }
    }

    #endregion
}

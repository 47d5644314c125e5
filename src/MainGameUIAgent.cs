/*
 * Hands this object's inspector-assigned UI references to the InputHandler and the fever control
 * in Awake, and sets where each control button sends its messages. It finds the InputHandler,
 * ThreePigsMgFeverMainControl, AutoPlayHandler and a UICamera by type. It copies the labels,
 * buttons and win number into them. It then sets each button's UIButtonMessage target by the
 * button's name. For SPIN, when an AutoPlayHandler exists, the button's receiver and function are
 * handed to that handler and the button's own message component is turned off.
 */
using UnityEngine;
using BattleTournament;

public class MainGameUIAgent : MonoBehaviour
{

    // texts for set up Game panel messages
    public UILabel betLabelUI;
    public UILabel totalBetLabelUI;
    public UILabel lineLabelUI;
    public NumberAnimation winNumber;
    public UIComboButton[] userControlButtons;
    public UIComboButton propsButtons;
    public GameObject startButton;

    private InputHandler m_InputHandler;
    private ThreePigsMgFeverMainControl m_ThreePigsFeverCtrl;
    private AutoPlayHandler m_AutoPlayHandler;    

    void Awake ()
    {
        // FindObjectOfType yields null when no such object exists. The checks further down guard
        // each of these three before use.
        m_InputHandler = FindObjectOfType(typeof(InputHandler)) as InputHandler;
        m_ThreePigsFeverCtrl = FindObjectOfType(typeof(ThreePigsMgFeverMainControl)) as ThreePigsMgFeverMainControl;
        m_AutoPlayHandler  = FindObjectOfType(typeof(AutoPlayHandler)) as AutoPlayHandler;

        // The first UICamera found becomes the PAY TABLE receiver, whichever camera that is.
        UICamera PayTableCamera = FindObjectOfType(typeof(UICamera)) as UICamera;

        if (m_InputHandler != null)
        {
            //Get needed value
            m_InputHandler.betLabelUI = this.betLabelUI;
            m_InputHandler.totalBetLabelUI = this.totalBetLabelUI;
            m_InputHandler.lineLabelUI = this.lineLabelUI;
            m_InputHandler.userControlButtons = this.userControlButtons;
            m_InputHandler.propsButtons = this.propsButtons;
            // InputHandler's awardDiaplayControl must already be set, or this line throws.
            m_InputHandler.awardDiaplayControl.WinNumber = this.winNumber;

            m_InputHandler.startButton = this.startButton;

            
            //Set each message function to which gameobject              
            for (int Idx = 0; Idx < userControlButtons.Length; Idx++)
            {
                // Matching uses the exact GameObject name. A button with any other name keeps the
                // target it was authored with.
                if(userControlButtons[Idx].name == "MAX BET" || userControlButtons[Idx].name == "SPIN"
                    || userControlButtons[Idx].name == "STOP" || userControlButtons[Idx].name == "GIFT"
                        || userControlButtons[Idx].name == "MAX LINES")
                {
                    userControlButtons[Idx].GetComponent<UIButtonMessage>().target = m_InputHandler.gameObject;
                }
                else if(userControlButtons[Idx].name == "PAY TABLE" && PayTableCamera != null)
                {
                    // When no UICamera exists, PAY TABLE is left untouched.
                    userControlButtons[Idx].GetComponent<UIButtonMessage>().target = PayTableCamera.gameObject;
                }

                // This runs after the target assignment above. Because SPIN is in the first name
                // list, the receiver passed to auto-play is m_InputHandler's gameObject.
                if (userControlButtons[Idx].name == "SPIN")
                {                    
                    UIComboButton Temp = userControlButtons[Idx];
                    if (m_AutoPlayHandler != null)
                    {
                        m_AutoPlayHandler.SetBtnReceiver(Temp.GetComponent<UIButtonMessage>().target, Temp.GetComponent<UIButtonMessage>().functionName);
                        // With its message component disabled, pressing SPIN no longer sends the
                        // message directly.
                        Temp.GetComponent<UIButtonMessage>().enabled = false;
                    }                        
                }

            }
            // startButton is not null-checked, so it must be assigned when an InputHandler exists.
            startButton.GetComponent<UIButtonMessage>().target = m_InputHandler.gameObject;
        }

        if (m_ThreePigsFeverCtrl)
        {
            // The check uses Unity's object-to-bool conversion, so a destroyed control counts as
            // absent.
            m_ThreePigsFeverCtrl.propsButtons = this.propsButtons;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
 
    }
}

/*
 * Drives a slot machine's control bar. It turns taps, held buttons and a slice gesture into
 * changes to the shared scene data's line count and bet index, redraws the bet, total-bet and line
 * labels and bet-line lights, and asks the main game host to spin or stop the wheels. Start builds
 * the slice listener, and the first Update that finds MainGameAgent fetches the host, applies
 * per-machine defaults and refreshes the labels. After that, Update repeats held buttons, forwards
 * slice gestures and picks up line or bet changes made elsewhere. m_bIsButtonOn gates every press
 * handler and is changed through EnableSpinBetButtons, and static events tell other listeners
 * about spins, stops and bet changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputHandler : MonoBehaviour
{
    // Button
    public AwardDisplayControl	awardDiaplayControl			= null;
    /// <summary>
    /// Assigned by the first Update that finds MainGameAgent. Spin, stop, props-window and tutorial
    /// requests all go through it, so those calls assume initialization has happened.
    /// </summary>
    public IMainGameHost		m_MainGameHost				= null;
    public string				spinFunction;

    /// <summary>
    /// Plays the increase sound when a value steps up, and the decrease sound when it steps down or
    /// wraps back to its minimum.
    /// </summary>
    public MainGameAudioManager m_AudioController;

    /// <summary>
    /// Shows the count (MaxWays, or LinesMax in line games) followed by the per-line bet, written
    /// as "count  x  bet".
    /// </summary>
    public UILabel betLabelUI;
    public UILabel totalBetLabelUI;
    public UILabel lineLabelUI;

    /// <summary>
    /// Indexed by bet-line number. showLight colours entry i white or gray, and skips indices past
    /// the end of the list, so either list may be shorter than LinesMax.
    /// </summary>
    public List<UISprite> LeftLightObjList;
    public List<UISprite> RightLightObjList;

    /// <summary>
    /// Buttons are found by name, with "SPIN" as the spin button. Index 8 is treated as the stop
    /// button, but only when the array has at least nine entries.
    /// </summary>
    public UIComboButton[] userControlButtons;
    /// <summary>
    /// Start sets up the slice listener only when this is assigned. The props button's count
    /// display and enabled state are also driven through its PropsListButton component.
    /// </summary>
    public UIComboButton propsButtons;
    /// <summary>
    /// Shown by EnableStartButton. While it is shown, a slice gesture presses it through
    /// OnSliceTrigger.
    /// </summary>
    public GameObject startButton;
    /// <summary>
    /// Parent of the slice listener outside tournament mode.
    /// </summary>
    public GameObject slicePanelObj;

    /// <summary>
    /// Tracks one hold-to-repeat button. The press handler sets isPressed and zeroes accumTime;
    /// release or a spin clears isPressed. Update adds frame time to accumTime and removes 0.2 s
    /// for each repeat step.
    /// </summary>
    public class ButtonStateCheck
    {
        public bool		isPressed		= false;
        public float	accumTime		= 0;
    };
    /// <summary>
    /// One tracker for each of the four repeating buttons, all read together in Update.
    /// </summary>
    private ButtonStateCheck	lineButtonCheck			= new ButtonStateCheck();
    private ButtonStateCheck	lineDecButtonCheck		= new ButtonStateCheck();
    private ButtonStateCheck	betButtonCheck			= new ButtonStateCheck();
    private ButtonStateCheck	betDecButtonCheck		= new ButtonStateCheck();
	
    // Input Manager
    private GameData				gameData				= GameData.Instance;
    /// <summary>
    /// Holds the player's coin balance (m_dMoneyNum) and tournament credit, which limit every line
    /// and bet change.
    /// </summary>
    private PlayerData				userData				= PlayerData.Instance;
    /// <summary>
    /// False until an Update finds MainGameAgent and applies defaults. Start sets it back to false.
    /// </summary>
    private bool					isInitialized			= false;
    /// <summary>
    /// True while the spin and bet controls are enabled. Every press and release handler returns
    /// early when it is false. OnStopButtonPress acts only when it is false, and a slice gesture
    /// spins when it is true and otherwise tries to stop.
    /// </summary>
    public bool						m_bIsButtonOn			= true; // indicate that is the button on or off
    /// <summary>
    /// Found on the object loaded in Start. Update polls its m_IsSlice and IsEnable flags, and the
    /// stop and start buttons subscribe to its OnSliceTrigger event.
    /// </summary>
    public SliceInputHandler		m_SliceInputHandler;

    /// <summary>
    /// The instantiated slice listener. OnDestroy destroys it.
    /// </summary>
    private GameObject InputObj;
    /// <summary>
    /// OnMaxLineButtonPress sets this before its delayed spin, and OnSpinButtonPress clears it. It
    /// also tells OnMaxLineButtonPress whether to reset the props index itself.
    /// </summary>
    public bool m_bIsMaxLinePress = true;
    /// <summary>
    /// The per-line bet last written to the label. Update compares it with BetList[BetIndex] to
    /// notice bet changes made outside this class.
    /// </summary>
    private double m_dLastBet;
    /// <summary>
    /// The line count last written to the label. Update uses it the same way for changes made
    /// elsewhere.
    /// </summary>
    private int m_iLastLine;
    /// <summary>
    /// Set once a held button has repeated at least once, so the matching release handler skips its
    /// single step. Without it, a long hold would end with one extra step. Every press handler
    /// clears it.
    /// </summary>
    private bool m_bIsPressedAdd;
    /// <summary>
    /// These events are raised with null event args. Only EnableSpinButtonEventHandler passes data.
    /// </summary>
    public static event System.EventHandler SpinCallBackEvent;
    public static event System.EventHandler StopCallBackEvent;
    public static event System.EventHandler BetAddCallBackEvent;
    public static event System.EventHandler BetDecCallBackEvent;
    public static event System.EventHandler BetMaxCallBackEvent;
    public static event System.EventHandler TotalBetUpdateCallBackEvent;
    public static event System.EventHandler EnableSpinButtonEventHandler;

    /// <summary>
    /// Carries the new enabled state to EnableSpinButtonEventHandler subscribers.
    /// </summary>
    public class EnableSpinButtonEventArgs : System.EventArgs
    {
        public bool bEnable;
    }

    /// <summary>
    /// Exposes m_bForceStartSPGame. OnStartButtonPress sets it, and this setter is the only other
    /// way to change it.
    /// </summary>
    public bool IsForceStartSPGame { set { m_bForceStartSPGame = value; } get { return m_bForceStartSPGame; } }

    void Awake()
    {
    }

    /// <summary>
    /// temple
    /// </summary>
    private void AddAutoSpinHandler()
    {
        // Swaps each button named "SPIN" for the control button that AutoPlayHandler.Add builds
        // next to it. The old button's parent, object and UIButtonMessage target and function name
        // are passed along.
        for (int i = 0; i < userControlButtons.Length; ++i)
        {
            if (userControlButtons[i].name == "SPIN")
            {
                UIComboButton preBtnSpin = userControlButtons[i];

                AutoPlayHandler handler = AutoPlayHandler.Add(preBtnSpin.transform.parent,
                                                              true,
                                                              preBtnSpin.gameObject,
                                                              preBtnSpin.GetComponent<UIButtonMessage>().target,
                                                              preBtnSpin.GetComponent<UIButtonMessage>().functionName);

                // Storing the returned button here means later lookups by name, and the index-8
                // checks, see the replacement.
                userControlButtons[i] = handler.GetControlButton();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Init Once
        isInitialized = false;

        // Loads and instantiates the "SliceListener" resource. The setup below runs only when this
        // result and propsButtons both exist; otherwise InputObj stays unset and
        // m_SliceInputHandler keeps its inspector value.
        GameObject go = Instantiate(Resources.Load(@"SliceListener")) as GameObject;

        if (go != null && propsButtons != null)
        {
            InputObj = go;
            m_SliceInputHandler = go.GetComponent<SliceInputHandler>();

            Transform trans;
            // In tournament mode the listener goes under the tournament scene's lower parent, or
            // under null when no TourSceneManager exists, and its local x is set to 56.
            if (gameData.IsTournament)
            {
                trans = (TourSceneManager.Instance != null) ? TourSceneManager.Instance.m_LowerParentTransform : null;

                m_SliceInputHandler.AddToParentAndSetTransform(trans, 10f);

                //need prop slice position fit in tourament mode
                go.transform.localPosition = new Vector3(56, go.transform.localPosition.y, go.transform.localPosition.z);
            }
            else
            {
                // Outside tournaments the listener is parented under slicePanelObj.
                trans = slicePanelObj.gameObject.transform;
                m_SliceInputHandler.AddToParentAndSetTransform(trans, 10f);
            }

            //if no props
            propsBtnNumberSwitch(false);

            //NOTE:only ipad tournament mode close the props button show.
            if((int)GameData.Instance.m_APP_MODE == (int)AppMode.TOURNAMENT)
            {
                // The props button uses check mode only when the app mode is TOURNAMENT.
                propsButtons.SetCheckMode(true);
            }
            else
            {
                propsButtons.SetCheckMode(false);
            }
        }

        // Hides the start button and unsubscribes its slice handler, so a gesture cannot press it
        // before EnableStartButton(true) is called.
        EnableStartButton(false);
    }

    /// <summary>
    /// Shows or hides the props count, then sizes the button for how many of the currently selected
    /// prop the player owns.
    /// </summary>
    public void propsBtnNumberSwitch(bool bSwitch)
    {
        if (propsButtons == null)
            return;

        propsButtons.GetComponent<PropsListButton>().ShowPropsCntSwitch(bSwitch);
        propsButtons.GetComponent<PropsListButton>().AutoChangeShowSize(userData.getPropsAmount(gameData.getPropsIndex()));
    }

    // Update is called once per frame
    void Update()
    {
        // Until MainGameAgent exists, this logs an error and returns every frame, which also skips
        // repeats and gesture handling.
        if (isInitialized == false)
        {
            if (MainGameAgent.Instance == null)
            {
                Debug.LogError("MainGameAgent.Instance == null");
                return;
            }
            m_MainGameHost = MainGameAgent.Instance.getMainGameHostInstance();

            awardDiaplayControl.UpdateWinNumbers(false, false);

            // Network mode leaves the scene data as it is. Other modes apply defaults based on
            // MachineNO.
            if (GameManager.m_bIsNetworkMode)
            {
                // do nothing!!
            }
            else if (GameData.Instance.sceneData.MachineNO == 0)
            {
                // MachineNO 0 to 9 set LinesMax to 9, 15, 20, 25, 30, 30, 35, 35, 40, 40, select
                // all lines, start at bet index 6, and cap the bet index at the last BetList
                // entry. For example, machine 3 with a ten-entry BetList gets 25 lines and
                // BetIndex 6 of max 9. Any other number leaves the data untouched.
                gameData.sceneData.LinesMax = 9;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if (GameData.Instance.sceneData.MachineNO == 1)
            {
                gameData.sceneData.LinesMax = 15;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if (GameData.Instance.sceneData.MachineNO == 2)
            {
                gameData.sceneData.LinesMax = 20;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if (GameData.Instance.sceneData.MachineNO == 3 )
            {
                gameData.sceneData.LinesMax = 25;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if (GameData.Instance.sceneData.MachineNO == 4)
            {
                gameData.sceneData.LinesMax = 30;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if (GameData.Instance.sceneData.MachineNO == 5)
            {
                gameData.sceneData.LinesMax = 30;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if(GameData.Instance.sceneData.MachineNO == 6)
            {
                gameData.sceneData.LinesMax = 35;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if(GameData.Instance.sceneData.MachineNO == 7)
            {
                gameData.sceneData.LinesMax = 35;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if(GameData.Instance.sceneData.MachineNO == 8)
            {
                gameData.sceneData.LinesMax = 40;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }
            else if(GameData.Instance.sceneData.MachineNO == 9)
            {
                gameData.sceneData.LinesMax = 40;
                gameData.sceneData.Lines = gameData.sceneData.LinesMax;

                gameData.sceneData.BetIndex = 6;
                gameData.sceneData.BetIndexMax = gameData.sceneData.BetList.Length - 1;
            }

            // Draws the labels and lines from the values just set. Awards are then hidden and, in
            // PK tournaments, the bet and pay-table buttons are disabled before the flag is set.
            UpdateBet();
            UpdateLine();
            awardDiaplayControl.ShowAll(false);
            if (gameData.IsPKTournament) SetPKTourGameBtnNoEnable();
            isInitialized = true;
            Debug.Log("gameData.sceneData.BetIndexMax: " + gameData.sceneData.BetIndexMax);
        }

        // Hold-to-repeat. The first step comes once the hold passes 0.5 s; each step then
        // subtracts 0.2 s, so the next comes when the total passes 0.5 s again. For example, steps
        // fire near 0.5, 0.7 and 0.9 s. Passing true keeps held steps from wrapping or
        // overspending.
        if (lineButtonCheck.isPressed)
        {
            lineButtonCheck.accumTime += Time.deltaTime;
            if (lineButtonCheck.accumTime > 0.5)
            {
                lineButtonCheck.accumTime -= 0.2f;
                m_bIsPressedAdd = true;
                AddLine(true);
            }
        }

        // Same repeat timing for the line-decrease button.
        if (lineDecButtonCheck.isPressed)
        {
            lineDecButtonCheck.accumTime += Time.deltaTime;
            if (lineDecButtonCheck.accumTime > 0.5)
            {
                lineDecButtonCheck.accumTime -= 0.2f;
                m_bIsPressedAdd = true;
                DecLine(true);
            }
        }

        // Same repeat timing for the bet-increase button.
        if (betButtonCheck.isPressed)
        {
            betButtonCheck.accumTime += Time.deltaTime;
            if (betButtonCheck.accumTime > 0.5)
            {
                betButtonCheck.accumTime -= 0.2f;
                m_bIsPressedAdd = true;
                AddBet(true);
            }
        }

        // Same repeat timing for the bet-decrease button.
        if (betDecButtonCheck.isPressed)
        {
            betDecButtonCheck.accumTime += Time.deltaTime;
            if (betDecButtonCheck.accumTime > 0.5)
            {
                betDecButtonCheck.accumTime -= 0.2f;
                m_bIsPressedAdd = true;
                DecBet(true);
            }
        }

        // Consumes one gesture. Both flags are cleared first so the same gesture cannot fire
        // again, then IsEnable is set back to true after the spin or stop call.
        if (m_SliceInputHandler.m_IsSlice && m_SliceInputHandler.IsEnable)
        {
            m_SliceInputHandler.m_IsSlice = false;
            m_SliceInputHandler.IsEnable  = false;

            // With controls on, a gesture spins. Otherwise it stops, but only if the index-8 stop
            // button exists and is enabled.
            if (m_bIsButtonOn)
            {   
                Debug.Log("Slice Spinnnnnnnngnnnngnnnggggggg");
                OnSpinButtonPress();
            }
            else if (IsStopButtonEnable)
            {
                Debug.Log("Slice Stoooooooooooooooooooooooop");
                OnStopButtonPress();
            }
            m_SliceInputHandler.IsEnable = true;
        }
        else
        {
            // With no usable gesture, the press flag is dropped every frame.
            m_SliceInputHandler.m_IsPress = false;
        }
		
		//Dirty way to update if out side of this file changed line or not.
		if(m_iLastLine != gameData.sceneData.Lines)
		{
			// Picks up line changes made outside this class. UpdateLine stores the new count in
			// m_iLastLine, so this fires once per change.
			UpdateLine();
		}
		// Same check for the bet, which relies on BetIndex being a valid BetList index.
		if(m_dLastBet != gameData.sceneData.BetList[gameData.sceneData.BetIndex])
		{			
			UpdateBet();
		}
    }

    /// <summary>
    /// Button names disabled in PK tournaments. EnableSpinBetButtonsNoLoack skips these same names,
    /// so enabling the controls never turns them back on.
    /// </summary>
    private List<string> m_strPKGameNoUseBtns = new List<string>(4) { "BET Button-", "MAX BET", "BET Button+", "PAY TABLE" };
    private void SetPKTourGameBtnNoEnable()
    {
        // Matches by exact GameObject name.
        for (int i = 0; i < userControlButtons.Length; ++i)
        {
            if (m_strPKGameNoUseBtns.Contains(userControlButtons[i].name))
            {
                userControlButtons[i].isEnabled = false;
            }
        }
    }

    // Called to get the flag that indicate if strat button on or off
    public bool IsButtonOn()
    {
        return m_bIsButtonOn;
    }

    // Called to enable the Stop button
    public void EnableStopButton(bool enable)
    {
        // Does nothing without an AutoPlayHandler or a ninth button. Otherwise the slice gesture
        // is subscribed to or unsubscribed from the stop action to match the button.
        if (AutoPlayHandler.Instance == null ||
            userControlButtons.Length < 9)
            return;

        if (enable)
        {
            m_SliceInputHandler.OnSliceTrigger += OnStopButtonPress;
        }
        else
        {
            m_SliceInputHandler.OnSliceTrigger -= OnStopButtonPress;
        }

        // Update button status
        ActiveStopButton(enable);
        // The enabled state set here is what IsStopButtonEnable reads in Update.
        userControlButtons[8].isEnabled = enable;
    }


    public bool IsStopButtonEnable
    {
        get
        {
            // With fewer than 9 buttons there is no stop button to enable.
            return userControlButtons.Length >= 9 && userControlButtons[8].isEnabled;
        }
    }
    // Call to active the Stop button
    public void ActiveStopButton(bool active)
    {
        // In auto-play mode, or without a ninth button, the stop button's visibility is left as it
        // is.
        if (AutoPlayHandler.Instance == null ||
            userControlButtons.Length < 9 ||
            AutoPlayHandler.Instance.m_IsAutoPlayMode)
            return;

        userControlButtons[8].gameObject.SetActive(active);
    }

    /// <summary>
    /// Acts only on the first button named "SPIN".
    /// </summary>
    public void ActiveSpinButton(bool active)
    {
        for (int i = 0; i < userControlButtons.Length; ++i)
        {
            if (userControlButtons[i].name == "SPIN")
            {
                UIComboButton spinButton = userControlButtons[i];
                spinButton.gameObject.SetActive(active);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the world position of the first "SPIN" button, or zero when there is none.
    /// </summary>
    public Vector3 GetSpinPosition()
    {
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < userControlButtons.Length; ++i)
        {
            if (userControlButtons[i].name == "SPIN")
            {
                UIComboButton spinButton = userControlButtons[i];
                pos = spinButton.transform.position;
                break;
            }
        }
        return pos;
    }

    /// <summary>
    /// Returns the index-8 button's world position, or zero when there are fewer than nine buttons.
    /// </summary>
    public Vector3 GetStopPosition()
    {
        Vector3 pos = Vector3.zero;
        if (userControlButtons.Length >= 9)
        {
            pos = userControlButtons[8].transform.position;
        }
        return pos;
    }

    /// <summary>
    /// Returns the "SPIN" button's world scale divided by 0.003125. A lossy scale of 0.003125 gives
    /// 1, and no spin button gives zero.
    /// </summary>
    public Vector3 GetSpinScale()
    {
        Vector3 scl = Vector3.zero;
        for (int i = 0; i < userControlButtons.Length; ++i)
        {
            if (userControlButtons[i].name == "SPIN")
            {
                UIComboButton spinButton = userControlButtons[i];
                scl = spinButton.transform.lossyScale;
                break;
            }
        }

        scl /= 0.003125f;
        return scl;
    }
    /// <summary>
    /// *** this code from bottom side ***
	/// Called to enable or disable the Spin, Bet, DecBet, IncreBet, paytable buttons etc.
	/// Also control if SPACE key or slide up to spin the wheels.
    /// </summary>
    /// <param name="enable"></param>
    public void EnableSpinBetButtons(bool enable)
    {
        // In PK tournaments the controls cannot be turned back on once the player has finished the
        // round.
        if (gameData.IsPKTournament && enable && 
            BattleTournament.BattleTourCtrl.Instance != null && 
            BattleTournament.BattleTourCtrl.Instance.IsPlayerFinishRound())
            return;

		// Acts only when the state actually changes, so repeated calls neither re-raise the enable
		// event nor touch the buttons.
		if(m_bIsButtonOn != enable)
		{
            m_bIsButtonOn = enable;
            EnableSpinBetButtonsNoLoack(enable);

	        if (enable)
	        {
	            // Turning the controls on also hides the stop button, unless auto-play is active.
	            ActiveStopButton(false);
	        }
		}
    }

    /// <summary>
    /// Applies the enabled state without touching m_bIsButtonOn. OnMaxLineButtonPress uses this to
    /// grey out the controls while the press handlers still treat them as on.
    /// </summary>
    public void EnableSpinBetButtonsNoLoack(bool enable)
    {
        // BarManager.Instance must exist, since it is used without a null check.
        BarManager.Instance.SetButtonEnable(enable);
        if (userControlButtons != null)
        {
            for (int i = 0; i < userControlButtons.Length; ++i)
            {
                if (userControlButtons[i] != null)
                {
                    // In PK tournaments, buttons named in m_strPKGameNoUseBtns keep their disabled
                    // state.
                    if (!gameData.IsPKTournament)
                    {
                        userControlButtons[i].isEnabled = enable;
                    }
                    else
                    {
                        if(!m_strPKGameNoUseBtns.Contains(userControlButtons[i].name))
                        {
                            userControlButtons[i].isEnabled = enable;
                        }
                    }
                }
            }
        }

        // The props button follows only while no prop is selected. With a prop chosen, its state
        // is left to other code.
        if (propsButtons != null && gameData.getPropsIndex() == PropsInfo.PropsType.Default)
        {
            propsButtons.isEnabled = enable;
        }

        // Slice input follows the controls, and any pending gesture is dropped so it cannot fire
        // once input is re-enabled.
        m_SliceInputHandler.IsEnable = enable;
        m_SliceInputHandler.m_IsSlice = false;
        if (SpecialOfferOnSaleControl.Instance != null)
        {
            SpecialOfferOnSaleControl.Instance.SetSaleButtonEnble(enable);
        }
        
        // BetHandler buttons are not touched in PK tournaments.
        if(BetHandler.Instance != null && !gameData.IsPKTournament)
            BetHandler.Instance.SetButtonEnble(enable);

        // Update Enable Event
        if (EnableSpinButtonEventHandler != null)
        {
            // Subscribers receive the new state through EnableSpinButtonEventArgs.
            EnableSpinButtonEventArgs args = new EnableSpinButtonEventArgs();
            args.bEnable = enable;

            EnableSpinButtonEventHandler(this, args);
        }
    }

    public void SetPropsBtnEnable(bool bIsEnable)
    {
        if (propsButtons != null)
        {
            propsButtons.isEnabled = bIsEnable;
        }
    }

    public bool IsPropsBtnEnable()
    {
        if (propsButtons != null)
            return propsButtons.isEnabled;
        else
            return false;
    }

    /// <summary>
    /// Runs the props button's handleFG, then shows the prop count only when a prop other than
    /// Default is selected.
    /// </summary>
    public void handlePropsBtnFG()
    {
        if (propsButtons != null)
        {
            propsButtons.handleFG();
            
            if (gameData.getPropsIndex() == PropsInfo.PropsType.Default)
            {
                propsBtnNumberSwitch(false);
            }
            else
            {
                propsBtnNumberSwitch(true);
            }
            Debug.Log("handlePropsBtnFG: PropsIndex:" + gameData.getPropsIndex());
        }
    }

    public void CloseToolUI()
    {
        // Finds the first ToolPanelUI in the scene and sends it DismissFriendUI. Nothing happens
        // if there is none.
        ToolPanelUI toolPanelUI = FindObjectOfType(typeof(ToolPanelUI)) as ToolPanelUI;

        if (toolPanelUI != null)
        {
            toolPanelUI.SendMessage("DismissFriendUI");
        }
    }

    /// <summary>
    /// Shows or hides the start button and ties the slice gesture to pressing it. With no start
    /// button assigned, nothing changes.
    /// </summary>
    public void EnableStartButton(bool enable)
    {
        if (startButton != null)
        {
            startButton.gameObject.SetActive(enable);

            if (enable)
            {
                m_SliceInputHandler.OnSliceTrigger += OnSliceTrigger;
            }
            else
            {
                m_SliceInputHandler.OnSliceTrigger -= OnSliceTrigger;
            }
        }
    }

    /// <summary>
    /// Records the forced start for whoever reads IsForceStartSPGame, then hides the button and
    /// unhooks the gesture.
    /// </summary>
    public void OnStartButtonPress()
    {
        m_bForceStartSPGame = true;
        EnableStartButton(false);
    }

    public void OnSliceTrigger()
    {
        // Presses the start button only while it is active.
        if (startButton.activeSelf)
        {
            OnStartButtonPress();
        }
    }

    /// <summary>
    /// Read and reset through IsForceStartSPGame. This class only ever sets it to true.
    /// </summary>
    private bool m_bForceStartSPGame = false;
    public void OnSpinButtonPress()
    {
        // Closes the auto-play times menu and disables the controls before any money check. Each
        // failing branch below must re-enable them itself, or leave them off.
        if (null != AutoPlayHandler.Instance)
        {
            AutoPlayHandler.Instance.SetTimesMenuActive(false);
        }

        EnableSpinBetButtons(false);
        CloseToolUI();
        m_MainGameHost.closePropsWindow();
        // Tournament path. When credit is below the total bet but above zero, the bet and lines
        // are fitted to the credit, the controls are re-enabled, and control falls through to the
        // spin below.
        if (gameData.IsTournament)
        {
            if (TourSceneManager.Instance != null)
            {
                TourSceneManager.Instance.TurnOffShowObj();
            }

            if (BaseFunc.CompareDouble(userData.m_dTournamentCredit, gameData.TotalBet, 3) == -1)
            {
                // With zero or negative credit it logs and returns, leaving the controls disabled.
                if (BaseFunc.CompareDouble(userData.m_dTournamentCredit, 0) <= 0)
                {
                    Debug.LogError("no money");
                    return;
                }
                else
                {
                    gameData.SetBetAndLineSuit();
                    UpdateBet();
                    UpdateLine();
                    EnableSpinBetButtons(true);
                    if (awardDiaplayControl.IsAwardPlaying)
                    {
                        awardDiaplayControl.StopAwardDisplaySequence();
                    }
                }
            }
        }
        else if (gameData.IsPKTournament)
        {
            // A finished PK round keeps the controls off and does not spin.
            if (BattleTournament.BattleTourCtrl.Instance != null && BattleTournament.BattleTourCtrl.Instance.IsPlayerFinishRound())
            {
                EnableSpinBetButtons(false);
                return;
            }
        }
        else
        {
            // Regular play checks coins against the total bet, or against MaxWaysTotalBet when the
            // machine uses ways (MaxWays is not -1).
            double checkMoneny = gameData.TotalBet;
            if (GameData.Instance.sceneData.MaxWays != -1)
            {
                checkMoneny = GameData.Instance.MaxWaysTotalBet;
            }

            // Too few coins shows the buy-coins message, turns the controls back on, and skips the
            // spin.
            if (BaseFunc.CompareDouble(userData.m_dMoneyNum, checkMoneny, 3) == -1)
            {
                ShowBuyCoinsMsg();
                EnableSpinBetButtons(true);
                return; // show buy more money message
            }
        }

        // Listeners hear about the spin before the wheels are requested.
        if (SpinCallBackEvent != null)
        {
            SpinCallBackEvent(this, null);
        }
        
        // Stops any held button from repeating after the spin.
        if(awardDiaplayControl != null)
        {
            // Clear the flag so that each spin has only one add action.
            lineButtonCheck.isPressed = false;
            lineDecButtonCheck.isPressed = false;
            betButtonCheck.isPressed = false;
            betDecButtonCheck.isPressed = false;
            m_bIsPressedAdd = false;
        }

        // Without a host no spin request is sent, but the props index is still reset below.
        if (m_MainGameHost != null)
        {
            m_MainGameHost.spinWheelRequest();
        }
        // Clearing this marks that the delayed spin from OnMaxLineButtonPress has happened.
        m_bIsMaxLinePress = false;

        //NOTE: user pass the props position defaule when spin for one spin.
        gameData.resetPropsIndex();
        Debug.Log("OnSpinButtonPress: PropsIndex:" + gameData.getPropsIndex());
    }

    #region OnStopButtonPress
    public void OnStopButtonPress()
    {
        // Stops only while the controls are off. With the controls on, the call does nothing.
        if (!m_bIsButtonOn)
        {
            m_MainGameHost.stopWheelOnTime();
            Debug.Log(" ============ StopButton Clicked!!!!! ");
			
            if (StopCallBackEvent != null)
            {
                StopCallBackEvent(this, null);
            }

            return;
        }
    }
	#endregion

	#region UpdateBet
    // Called to update the text in betLabelUI and totalBetLabelUI
    public void UpdateBet()
    {
		Debug.Log("UpdateBet()");

        // The label shows the machine-wide count, MaxWays or LinesMax, and not the current Lines.
        // For example, LinesMax 25 with a per-line bet of 100 gives "25  x  100". Every branch
        // formats with N0 and no decimals.
        if (betLabelUI != null)
        {
            double showValue = gameData.sceneData.BetList[gameData.sceneData.BetIndex];
			// Saving the shown value keeps Update's outside-change check from calling UpdateBet
			// again.
			m_dLastBet = showValue;

            if (showValue < 1)
            {
                if (gameData.sceneData.MaxWays != -1)
                {
                    betLabelUI.text = (gameData.sceneData.MaxWays) + "  x  " + showValue.ToString("N0");
                }
                else
                {
                    betLabelUI.text = gameData.sceneData.LinesMax + "  x  " + showValue.ToString("N0");
                }
            }
			else
			{
                if (gameData.sceneData.MaxWays != -1)
                {
                    betLabelUI.text = gameData.sceneData.MaxWays + "  x  " + showValue.ToString("N0");
                }
                else
                {
                    betLabelUI.text = gameData.sceneData.LinesMax + "  x  " + string.Format("{0:N0}", showValue);
                }
                
			}
			
        }

        // This needs m_MainGameHost, which the first initialized Update assigns before its own
        // UpdateBet call.
        UpdateTotalBet();

        m_MainGameHost.closePropsWindow();
    }


    // Called to update the text in totalBetLabelUI
    public void UpdateTotalBet()
    {
		Debug.Log("UpdateTotalBet()");
		
        // Listeners are notified before the label text changes.
        if (TotalBetUpdateCallBackEvent != null)
        {
            TotalBetUpdateCallBackEvent(this, null);
        }

        if (totalBetLabelUI != null)
        {
            double showValue = gameData.TotalBet;

            // Ways games show MaxWaysTotalBet in place of TotalBet.
            if (gameData.sceneData.MaxWays != -1)
            {
                showValue = gameData.MaxWaysTotalBet;
            }

            // Both branches format with N0. For example, 2500 shows with the current culture's
            // group separator and no decimals.
            if (showValue < 100)
            {
                totalBetLabelUI.text = showValue.ToString("N0");
            }
            else
            {
                totalBetLabelUI.text = string.Format("{0:N0}", showValue);
            }
        }
    }
	#endregion

    // Called to update the text in lineLabelUI
    public void UpdateLine(bool bIsShowLine = true, bool bIsShowLight = true)
    {
		Debug.Log("UpdateLine()");
		
        // Storing the count lets Update's outside-change check stop repeating.
        if (lineLabelUI != null)
        {
            lineLabelUI.text = gameData.sceneData.Lines.ToString();
			m_iLastLine = gameData.sceneData.Lines;
        }

        if (awardDiaplayControl != null)
        {
            int i = 0;
            for (; i < gameData.sceneData.Lines; i++)
            {
                awardDiaplayControl.ShowBetLine(i, bIsShowLine);
                showLight(i, bIsShowLight);
            }

            for (; i < gameData.sceneData.LinesMax; i++)
            {
                awardDiaplayControl.ShowBetLine(i, false);
                showLight(i, false);
            }
        }

        UpdateTotalBet();
    }

    protected void showLight(int id, bool active)
    {
        // Out-of-range ids are skipped, and null entries are left alone.
        if (LeftLightObjList.Count > id)
        {
            UISprite spriteLeft = LeftLightObjList[id];

            if (spriteLeft != null)
            {
                if (active)
                {
                    spriteLeft.color = Color.white;
                }
                else
                {
                    spriteLeft.color = Color.gray;
                }
            }
        }

        if (RightLightObjList.Count > id)
        {
            UISprite spriteRight = RightLightObjList[id];

            if (spriteRight != null)
            {
                if (active)
                {
                    spriteRight.color = Color.white;
                }
                else
                {
                    spriteRight.color = Color.gray;
                }
            }
        }
    }

	#region AddLine
    // Called to add the line no.
    protected void AddLine(bool inPressedMode)
    {
        // While lines are frozen in GameData, neither tapping nor holding changes them.
        if (FreezeLine())
        {
            return;
        }

        // A held button stops at LinesMax, while a single tap can wrap round.
        if (inPressedMode == true && gameData.sceneData.Lines == gameData.sceneData.LinesMax)
        {
            return;
        }

        // Tournament play is limited by tournament credit, and other play by coins.
        double userMoney = (gameData.IsTournament ? userData.m_dTournamentCredit : userData.m_dMoneyNum);

        // if this line is enable. this line are not paid.
        if (inPressedMode == true)
        {
            // A held step is refused when the next line count times BetPerLine would exceed the
            // money. For example, 10 lines at 50 per line needs 550 to step to 11.
            double newTBet = (gameData.sceneData.Lines + 1) * gameData.BetPerLine;
            if (BaseFunc.CompareDouble(newTBet, userMoney, 3) > 0)
            {
                return;
            }
        }

        // A tap that passes LinesMax, or that makes the total bet unaffordable, wraps to 1 line
        // and plays the decrease sound.
        gameData.sceneData.Lines++;

        if (gameData.sceneData.Lines > gameData.sceneData.LinesMax || BaseFunc.CompareDouble(gameData.TotalBet, userMoney, 3) == 1)
        {
            gameData.sceneData.Lines = 1;
            m_AudioController.PlayDecreaseSound();
        }
        else
        {
            m_AudioController.PlayIncreaseSound();
        }

        UpdateLine();
        m_MainGameHost.closePropsWindow();
    }

    // Called to dec the bet line no.
    protected void DecLine(bool inPressedMode)
    {
        // Same freeze rule as AddLine.
        if (FreezeLine())
        {
            return;
        }

        // A held decrease stops at one line.
        if (inPressedMode == true && gameData.sceneData.Lines <= 1)
        {
            return;
        }

        double userMoney = (gameData.IsTournament ? userData.m_dTournamentCredit : userData.m_dMoneyNum);

        // if this line is enable. this line are not paid.
        if (inPressedMode == true)
        {
            // A held step is refused when the smaller line count times BetPerLine still exceeds
            // the money.
            double newTBet = (gameData.sceneData.Lines - 1) * gameData.BetPerLine;
            if (BaseFunc.CompareDouble(newTBet, userMoney, 3) > 0)
            {
                return;
            }
        }

        gameData.sceneData.Lines--;

        // When the count falls to zero, or the total bet is not affordable, it wraps to LinesMax.
        if (gameData.sceneData.Lines <= 0 || BaseFunc.CompareDouble(gameData.TotalBet, userMoney, 3) == 1)
        {
            gameData.sceneData.Lines = gameData.sceneData.LinesMax;

            // From there it steps down until the total bet fits the money. If no count fits it
            // ends at 1, so the wrap can land on any affordable count.
            while (BaseFunc.CompareDouble(gameData.TotalBet, userMoney, 3) > 0 && gameData.sceneData.Lines > 0)
            {
                gameData.sceneData.Lines--;
            }

            if (gameData.sceneData.Lines == 0)
            {
                gameData.sceneData.Lines = 1;
            }
            m_AudioController.PlayIncreaseSound();
        }
        else
        {
            m_AudioController.PlayDecreaseSound();
        }

        UpdateLine();
        m_MainGameHost.closePropsWindow();
    }
    #endregion

    #region AddBet
    // Called to add the bet no.
    protected void AddBet(bool inPressedMode)
    {
        // Steps the bet index up by one. Past BetIndexMax, or when the next bet is unaffordable, a
        // tap wraps to BetIndexMin and a held press stops.
        double tBet = 0;
        int bindex = gameData.sceneData.BetIndex;

        bool bSoundIsDecresed = false;
        // An index already outside BetList leaves everything unchanged.
        if (bindex >= gameData.sceneData.BetList.Length)
        {
            return;
        }

        if (bindex + 1 > gameData.sceneData.BetIndexMax)
        {
            bSoundIsDecresed = true;
        }
        else
        {
            // The cost is checked at the next index: per-line bet times Lines, or times MaxWays
            // for ways games.
            tBet = gameData.sceneData.BetList[bindex + 1] * gameData.sceneData.Lines;

            if (gameData.sceneData.MaxWays != -1)
            {
                tBet = gameData.sceneData.BetList[bindex + 1] * gameData.sceneData.MaxWays;
            }

            double userMoney = (gameData.IsTournament ? userData.m_dTournamentCredit : userData.m_dMoneyNum);

            if (BaseFunc.CompareDouble(tBet, userMoney, 3) > 0)
            {
                bSoundIsDecresed = true;
            }
        }

        if (bSoundIsDecresed)
        {
            if (inPressedMode)
            {
                return;
            }
            else
            {
                // Wrapping jumps straight to BetIndexMin without checking its cost.
                bindex = gameData.sceneData.BetIndexMin;
                m_AudioController.PlayDecreaseSound();
            }
        }
        else
        {
            bindex++;
            m_AudioController.PlayIncreaseSound();
        }

        Debug.Log("3 nBetIndex: " + bindex);
        gameData.sceneData.BetIndex = bindex;

        UpdateBet();
        m_MainGameHost.closePropsWindow();
    }
	#endregion

	#region frezz
	/// <summary>
	/// Frezeln the general freeze check
	/// </summary>
	/// <returns><c>true</c>, if corn line was frezed, <c>false</c> otherwise.</returns>
	protected bool FreezeLine()
	{
		// Only AddLine and DecLine check this. Bet changes ignore the freeze.
		if(GameData.Instance.m_bFreezeLine)
		{
			return true;
		}
		return false;
	}
	#endregion

	#region DecBet
    // Called to dec the bet no.
    protected void DecBet(bool inPressedMode)
    {
        // Steps the bet index down by one. Below BetIndexMin, a tap wraps to the highest
        // affordable index and a held press stops.
        double tBet = 0;
        int bindex = gameData.sceneData.BetIndex;

        bool bSoundIsDecresed = false;
        if (bindex >= gameData.sceneData.BetList.Length)
        {
            return;
        }

        if (bindex - 1 < gameData.sceneData.BetIndexMin)
        {
            bSoundIsDecresed = true;
        }

        if (bSoundIsDecresed)
        {
            if (inPressedMode)
            {
                return;
            }
            else
            {
                // Wraps to BetIndexMax and returns with no change if that is not a valid BetList
                // index.
                bindex = gameData.sceneData.BetIndexMax;
                if (bindex < 0 || bindex >= gameData.sceneData.BetList.Length)
                {
                    return;
                }

                tBet = gameData.sceneData.BetList[bindex] * gameData.sceneData.Lines;

                if (gameData.sceneData.MaxWays != -1)
                {
                    tBet = gameData.sceneData.BetList[bindex] * gameData.sceneData.MaxWays;
                }

                double userMoney = (gameData.IsTournament ? userData.m_dTournamentCredit : userData.m_dMoneyNum);

                // Walks down while the bet is unaffordable, but never below the player's
                // m_iMinBetIndex or the scene's BetIndexMin. The result can therefore still exceed
                // the money.
                while (BaseFunc.CompareDouble(tBet, userMoney, 3) > 0 && bindex > PlayerData.Instance.m_iMinBetIndex && bindex > gameData.sceneData.BetIndexMin)
                {
                    bindex--;
                    tBet = gameData.sceneData.BetList[bindex] * gameData.sceneData.Lines;

                    if (gameData.sceneData.MaxWays != -1)
                    {
                        tBet = gameData.sceneData.BetList[bindex] * gameData.sceneData.MaxWays;
                    }
                }
                m_AudioController.PlayIncreaseSound();
            }
        }
        else
        {
            // A normal step down has no money check.
            bindex--;
            m_AudioController.PlayDecreaseSound();
        }

        gameData.sceneData.BetIndex = bindex;
        UpdateBet();
    }

    public void SaveBetId(int betId)
    {
        // PK tournaments never record a saved bet.
        if( GameData.Instance.IsPKTournament )
            return;

        GameData.Instance.IsBetSaved = true;
        GameData.Instance.LastBetId = betId;
    }

    /// <summary>
    /// Started by name from OnMaxLineButtonPress. The half-second wait lets the newly drawn lines
    /// show before the spin starts.
    /// </summary>
    IEnumerator ShowLinesAndSpin()
    {
        yield return new WaitForSeconds(0.5f);

        OnSpinButtonPress();
    }
    #endregion

    #region OnLineButtonPress
    // OnLineButtonPress
    public void OnLineButtonPress()
    {
        // Ignored while the controls are off, so a hold cannot start then.
        if (!m_bIsButtonOn)
        {
            return;
        }

        // Starts a hold. Nothing changes yet; the change comes on release, or from Update once the
        // hold passes 0.5 s.
        m_bIsPressedAdd = false;
        lineButtonCheck.isPressed = true;
        lineButtonCheck.accumTime = 0;

        if (awardDiaplayControl.IsAwardPlaying)
        {
            awardDiaplayControl.StopAwardDisplaySequence();
        }
    }
    #endregion

    #region OnLineButtonRelease
    // OnLineButtonRelease
    public void OnLineButtonRelease()
    {
        // The press that started the hold already cleared m_bIsPressedAdd, so here it only records
        // whether a repeat happened.
        if (!m_bIsButtonOn)
        {
            return;
        }
        lineButtonCheck.isPressed = false;

        // A tap with no repeats adds one line with wrapping allowed.
        if (!m_bIsPressedAdd)
        {
            m_bIsPressedAdd = false;
            AddLine(false);
        }
    }

    #endregion 

    #region OnLineDecButtonPress
    // OnLineDecButtonPress
    public void OnLineDecButtonPress()
    {
        if (!m_bIsButtonOn)
        {
            return;
        }

        m_bIsPressedAdd = false;
        lineDecButtonCheck.isPressed = true;
        lineDecButtonCheck.accumTime = 0;

        if (awardDiaplayControl.IsAwardPlaying)
        {
            awardDiaplayControl.StopAwardDisplaySequence();
        }
    }
    #endregion

    #region OnLineDecButtonRelease
    // OnLineDecButtonRelease
    public void OnLineDecButtonRelease()
    {
        if (!m_bIsButtonOn)
        {
            return;
        }
        lineDecButtonCheck.isPressed = false;
		
		if (!m_bIsPressedAdd)
        {
            m_bIsPressedAdd = false;
            DecLine(false);
        }
    }
	#endregion
	
    #region OnBetButtonPress
    // OnBetButtonPress 
    public void OnBetButtonPress()
    {
        // Starts a bet-increase hold, with the same timing as the line buttons.
        if (!m_bIsButtonOn)
        {
            return;
        }

        m_bIsPressedAdd = false;
        betButtonCheck.isPressed = true;
        betButtonCheck.accumTime = 0;

        if (awardDiaplayControl.IsAwardPlaying)
        {
            awardDiaplayControl.StopAwardDisplaySequence();
        }
    }
    #endregion

    #region OnBetButtonRelease
    // OnBetButtonRelease
    public void OnBetButtonRelease()
    {
        if (!m_bIsButtonOn)
        {
            return;
        }
        // Ends the hold. The add event is raised only for a tap, while TutorialNext runs on every
        // release made with the controls on.
        betButtonCheck.isPressed = false;

        if (!m_bIsPressedAdd)
        {
            m_bIsPressedAdd = false;
            AddBet(false);

            if (BetAddCallBackEvent != null)
            {
                BetAddCallBackEvent(this, null);
            }
        }

        m_MainGameHost.TutorialNext();
    }

    #endregion

    #region OnBetDecButtonPress
    // OnBetDecButtonPress
    public void OnBetDecButtonPress()
    {
        if (!m_bIsButtonOn)
        {
            return;
        }

        m_bIsPressedAdd           = false;
        betDecButtonCheck.isPressed = true;
        betDecButtonCheck.accumTime = 0;

        if (awardDiaplayControl.IsAwardPlaying)
        {
            awardDiaplayControl.StopAwardDisplaySequence();
        }
    }
    #endregion

    #region OnBetDecButtonRelease
    // OnBetDecButtonRelease
    public void OnBetDecButtonRelease()
    {
        // Ends the bet-decrease hold. DecBet and its event run only for a tap.
        if (!m_bIsButtonOn)
        {
            return;
        }
        betDecButtonCheck.isPressed = false;

        if (!m_bIsPressedAdd)
        {
            m_bIsPressedAdd = false;
            DecBet(false);

            if (BetDecCallBackEvent != null)
            {
                BetDecCallBackEvent(this, null);
            }
        }
    }
	#endregion
	
    #region OnMaxLineButtonPress
    // OnMaxLineButtonPress
    public void OnMaxLineButtonPress()
    {
        // Greys out the controls while leaving m_bIsButtonOn true, selects every line, checks
        // money, and spins after a half-second delay. If all lines are already selected, it spins
        // at once.
        if (!m_bIsButtonOn)
        {
            return;
        }

        EnableSpinBetButtonsNoLoack(false);
        CloseToolUI();
        m_MainGameHost.closePropsWindow();

        // When lines are already at max this goes straight to OnSpinButtonPress, which does its
        // own money checks.
        if (gameData.sceneData.Lines != gameData.sceneData.LinesMax)
        {
            if (awardDiaplayControl.IsAwardPlaying)
            {
                awardDiaplayControl.StopAwardDisplaySequence();
            }

            // Lines are set and drawn before the money check, so the screen shows max lines even
            // if the spin is refused.
            gameData.sceneData.Lines = gameData.sceneData.LinesMax;
            UpdateLine();

            // Tournament credit below the total bet refits the bet and lines. Zero credit returns
            // with the controls left greyed out.
            if (gameData.IsTournament)
            {
                if (BaseFunc.CompareDouble(userData.m_dTournamentCredit, gameData.TotalBet, 3) == -1)
                {
                    if (BaseFunc.CompareDouble(userData.m_dTournamentCredit, 0) <= 0)
                    {
                        Debug.LogError("no money");
                        return;
                    }
                    else
                    {
                        gameData.SetBetAndLineSuit();
                        UpdateBet();
                        UpdateLine();

                        if (awardDiaplayControl.IsAwardPlaying)
                        {
                            awardDiaplayControl.StopAwardDisplaySequence();
                        }
                    }
                }
            }
            else if (BaseFunc.CompareDouble(userData.m_dMoneyNum, gameData.TotalBet, 3) == -1)
            {
                // Too few coins restores the controls and skips the spin.
                ShowBuyCoinsMsg();
                EnableSpinBetButtonsNoLoack(true);
                return; // show buy more money message
            }

            // Marks the pending delayed spin, which is why the props reset below is skipped.
            m_bIsMaxLinePress = true;
            m_MainGameHost.SetMaxlineStatus();

            // StartCoroutine by name needs the method name spelled exactly as declared.
            StartCoroutine("ShowLinesAndSpin");
        }
        else
        {
            // Here the spin is immediate. OnSpinButtonPress clears m_bIsMaxLinePress, so the props
            // index is reset again below.
            OnSpinButtonPress();
        }

        //NOTE: user pass the props position defaule when spin for one spin.
        // The delayed spin of ShowLinesAndSpin still needs the prop, and resets it itself.
        if (!m_bIsMaxLinePress)
            gameData.resetPropsIndex();
        Debug.Log("OnSpinButtonPress: PropsIndex:" + gameData.getPropsIndex());
    }
    #endregion

    #region OnMaxBetButtonPress
    // OnMaxBetButtonPress
    public void OnMaxBetButtonPress()
    {
        // Raises the bet to the highest affordable index without spinning. When the index is
        // already at BetIndexMax, only the props reset happens.
        if (!m_bIsButtonOn)
        {
            return;
        }

        CloseToolUI();
        m_MainGameHost.closePropsWindow();
        m_AudioController.PlayIncreaseSound();

        if (gameData.sceneData.BetIndex != gameData.sceneData.BetIndexMax)
        {
            if (awardDiaplayControl.IsAwardPlaying)
            {
                awardDiaplayControl.StopAwardDisplaySequence();
            }

            // Jumps to the maximum first, then walks down from it.
            gameData.sceneData.BetIndex = gameData.sceneData.BetIndexMax;
            double checkRet = gameData.TotalBet;

            if (gameData.sceneData.MaxWays != -1)
            {
                checkRet = gameData.MaxWaysTotalBet;
            }

            // The walk compares against the coin balance, even in tournaments, where tournament
            // credit is checked afterwards.
            double userMoney = PlayerData.Instance.m_dMoneyNum;
            int nBetIndex = 1;
            // Tries BetIndexMax − 1, − 2, … and stops when the bet fits, when it would pass
            // BetIndexMin, or when BetIndexMax is zero or less. For example, max 9 and min 0 try
            // 8, 7, … down to 0. Each try reads the raw total bet, without rounding to a
            // precision.
            while (checkRet > userMoney)
            {
                if (gameData.sceneData.BetIndexMax <= 0)
                    break;

                if (gameData.sceneData.BetIndexMin > gameData.sceneData.BetIndexMax - nBetIndex)
                    break;

                gameData.sceneData.BetIndex = gameData.sceneData.BetIndexMax - nBetIndex;
                checkRet = gameData.TotalBet;

                if (gameData.sceneData.MaxWays != -1)
                {
                    checkRet = gameData.MaxWaysTotalBet;
                }

                nBetIndex++;
            }

            UpdateBet();

            if (BetMaxCallBackEvent != null)
            {
                BetMaxCallBackEvent(this, null);
            }

            // Tournament credit below the total bet is handled the same way as in the spin path:
            // zero logs and returns, otherwise the bet and lines are refitted.
            if (gameData.IsTournament)
            {
                if (BaseFunc.CompareDouble(userData.m_dTournamentCredit, gameData.TotalBet, 3) == -1)
                {
                    if (BaseFunc.CompareDouble(userData.m_dTournamentCredit, 0) <= 0)
                    {
                        Debug.LogError("no money");
                        return;
                    }
                    else
                    {
                        gameData.SetBetAndLineSuit();
                        UpdateBet();
                        UpdateLine();

                        if (awardDiaplayControl.IsAwardPlaying)
                        {
                            awardDiaplayControl.StopAwardDisplaySequence();
                        }
                    }
                }
            }
            else if (BaseFunc.CompareDouble(userData.m_dMoneyNum, gameData.TotalBet, 3) == -1)
            {
                // Returning here skips the props reset.
                return; // show buy more money message
            }
        }

        //NOTE: user pass the props position defaule when spin for one spin.
        gameData.resetPropsIndex();
        Debug.Log("OnSpinButtonPress: PropsIndex:" + gameData.getPropsIndex());
    }
    #endregion

	#region InSuffientCreditMsg
    
    /// <summary>
    /// Asks the host to show the buy-coins prompt. With no host assigned, nothing is shown.
    /// </summary>
    public void ShowBuyCoinsMsg()
    {
        if (m_MainGameHost != null)
        {
            m_MainGameHost.ShowBuyCoinsMsg();
        }
    }

	#endregion

    void OnDestroy()
    {
        Debug.Log("InputHandler~~ OnDestroy");

        if (InputObj != null)
        {
            // Destroys the slice listener made in Start. DestroyImmediate removes it at once
            // rather than at the end of the frame.
            DestroyImmediate(InputObj);
        }

        m_SliceInputHandler = null;
        Debug.Log("InputHandler~~ OnDestroy end");
    }
}

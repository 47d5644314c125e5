/*
 * Connects the lower control bar to an InputHandler found in the scene. Awake hands the handler
 * the bet, line and total-bet labels, and the button callbacks forward to it; the spin, line and
 * bet callbacks first call TourSceneManager's TurnOffShowObj. Button enabling follows
 * InputHandler's static EnableSpinButtonEventHandler, while Update keeps the two line buttons
 * disabled whenever GameData's m_bFreezeLine is set. Score and credit are shown through the
 * NumberAnimation components on their labels, and a tournament result button can be swapped with
 * the pay-table button and given any click target.
 */
using UnityEngine;

/// <summary>
/// Lower part controller.
/// </summary>
public class LowerPartController : MonoBehaviour
{

	//-----------------------------
	// enum
	//-----------------------------
	enum BTN_ID
	{
		/// <summary>
		/// These values index m_ControlButton directly, so the array order set on the component
		/// must follow this order; TOUR_RESULT is index 7 and needs at least eight entries.
		/// </summary>
		MAX_LINE = 0,
		PAYTABLE,
		SPIN,
		BET_ADD,
		BET_DEC,
		LINE_ADD,
		LINE_DEC,
		TOUR_RESULT,
	};


	//-----------------------------
	// define value
	//-----------------------------
	private const int con_CreditIntLen = 13;
	private const int con_ScoreIntLen = 13;

	//-----------------------------
	// public member value
	//-----------------------------
	public UIComboButton[] m_ControlButton;
	public UILabel m_BetLabel;
	public UILabel m_LineLabel;
	public UILabel m_TotalBetLabel;
	public UILabel m_ScoreLabel;
	public UILabel m_CreditLabel;

	//-----------------------------
	// start (MonoBehaviour)
	//-----------------------------
	public static LowerPartController Instance = null;
	/// <summary>
	/// Instance is set in Start rather than Awake, so it stays null during other scripts' Awake
	/// calls; OnDestroy clears it again.
	/// </summary>
	void Start()
	{
		LowerPartController.Instance = this;
	}

	void OnEnable()
	{
		// The handler is added on enable and removed on disable, so the static event does not keep
		// calling this component while it is inactive or destroyed.
		InputHandler.EnableSpinButtonEventHandler += OnButtonEnableSwitch;
	}

	void OnDisable()
	{
		InputHandler.EnableSpinButtonEventHandler -= OnButtonEnableSwitch;
	}


	//-----------------------------
	// destroy (MonoBehaviour)
	//-----------------------------
	void OnDestroy()
	{
		Instance = null;
	}

	private InputHandler m_InputHandler = null;
	private NumberAnimation m_ScoreNumAni = null;
	private NumberAnimation m_CreditNumAni = null;
	private Camera m_Camera = null;
	private bool m_bIsFirstBuild = true;

	// Use this for initialization
	void Awake()
	{
		// BundleLabel writes into this handler, so an InputHandler must already exist in the scene
		// when Awake runs.
		m_InputHandler = FindObjectOfType(typeof(InputHandler)) as InputHandler;
		BundleLabel();
	}

	// Update is called once per frame
	void Update()
	{
		//第一次 build
		if (m_bIsFirstBuild == true)
		{
			m_bIsFirstBuild = false;
		}

		// This runs every frame, so even after OnButtonEnableSwitch enables all buttons, the line
		// add and line decrease buttons are switched off again on the next Update while the flag
		// holds.
		if (GameData.Instance.m_bFreezeLine == true)
		{
			FreezeLine();
		}
	}

	void FreezeLine()
	{
		//Disenable 增減 # 線按鈕
		m_ControlButton[(int)BTN_ID.LINE_ADD].isEnabled = false;
		m_ControlButton[(int)BTN_ID.LINE_DEC].isEnabled = false;
	}

	private void BundleLabel()
	{
		//設定label
		m_InputHandler.betLabelUI = m_BetLabel;
		m_InputHandler.lineLabelUI = m_LineLabel;
		m_InputHandler.totalBetLabelUI = m_TotalBetLabel;

		// The score and credit labels are optional; without them the NumberAnimation stays null
		// and UpdateScore or UpdateCredit logs an error and returns.
		if (m_ScoreLabel)
		{
			m_ScoreNumAni = m_ScoreLabel.GetComponent<NumberAnimation>();
		}

		if (m_CreditLabel)
		{
			m_CreditNumAni = m_CreditLabel.GetComponent<NumberAnimation>();
		}
	}

	void OnMaxLineButtonPress()
	{
		if (m_InputHandler != null)
		{
			m_InputHandler.OnMaxLineButtonPress();
		}
	}

	void OnMaxBetButtonPress()
	{
		if (m_InputHandler != null)
		{
			m_InputHandler.OnMaxBetButtonPress();
		}
	}

	void GameHelpShowSwitch()
	{
		if (GameHelp.Instance != null)
		{
			GameHelp.Instance.SendMessage("GameHelpShowSwitch");
		}
		else
		{
			// Without a GameHelp instance the message goes to the first Camera found, which is
			// cached after the first lookup.
			if (m_Camera == null)
			{
				m_Camera = FindObjectOfType(typeof(Camera)) as Camera;
			}
			m_Camera.gameObject.SendMessage("GameHelpShowSwitch");
		}
	}

	void OnButtonEnableSwitch(object sender, System.EventArgs e)
	{
		// The argument is cast to EnableSpinButtonEventArgs and its bEnable flag is applied to
		// every non-null button, including the result and pay-table buttons.
		if (m_ControlButton == null || m_ControlButton.Length <= 0 || e == null)
			return;

		InputHandler.EnableSpinButtonEventArgs eData = e as InputHandler.EnableSpinButtonEventArgs;

		for (int i = 0; i < m_ControlButton.Length; ++i)
		{
			if (m_ControlButton[i] != null)
			{
				m_ControlButton[i].isEnabled = eData.bEnable;
			}
		}
	}

	void OnSpinButtonPress()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnSpinButtonPress();
		}
	}

	void AddLineButtonsPress()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnLineButtonPress();
		}
	}

	void AddLineButtonsRelease()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnLineButtonRelease();
		}
	}

	void DecLineButtonsPress()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnLineDecButtonPress();
		}
	}

	void DecLineButtonsRelease()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnLineDecButtonRelease();
		}
	}

	void AddBetButtonsPress()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnBetButtonPress();
		}
	}

	void AddBetButtonsRelease()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnBetButtonRelease();
		}
	}

	void DecBetButtonsPress()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnBetDecButtonPress();
		}
	}

	void DecBetButtonsRelease()
	{
		TrunOffWhenButtonPress();

		if (m_InputHandler != null)
		{
			m_InputHandler.OnBetDecButtonRelease();
		}
	}

	/// <summary>
	/// A spin, line or bet press or release expects TourSceneManager.Instance to exist at that
	/// moment.
	/// </summary>
	void TrunOffWhenButtonPress()
	{
		TourSceneManager.Instance.TurnOffShowObj();
	}


	/// <summary>
	/// 更新顯示分數
	/// 
	/// 1. 參數 : bUseAnimation = true 使用動畫 (預設)
	/// 2. 參數 : bUseAnimation = false 即時改變
	/// </summary>
	public void UpdateScore(double dTournamentScore, bool bUseAnimation = true)
	{
		if (m_ScoreNumAni == null)
		{
			Debug.LogError("UpdateCredit m_ScoreNumAni == null");
			return;
		}

		string strTourScore = string.Empty;

		strTourScore = BaseFunc.RoundDownToPositiveIntStr(dTournamentScore);

		// Integer mode makes the label print the rounded-down integer form. For example, with the
		// animation target at 1,000 and a new score of 1,500, the label counts up over
		// totalAnimationTime. Passing 1,500 again, or passing bUseAnimation false, takes
		// SetTargetNumber with zero delay, which jumps the label to the value on the next Update.
		m_ScoreNumAni.isInteger = true;
		if (dTournamentScore != m_ScoreNumAni.targetNumber && bUseAnimation)
		{
			m_ScoreNumAni.SetTargetNumberAnimation(dTournamentScore, bUseAnimation);
		}
		else
		{
			m_ScoreNumAni.SetTargetNumber(dTournamentScore, 0, true);
		}
	}

	/// <summary>
	/// 更新顯示玩家credit
	/// </summary>
	public void UpdateCredit(double dTournamentCredit, bool bUseAnimation = true)
	{
		if (m_CreditNumAni == null)
		{
			Debug.LogError("UpdateCreditNumbers m_CreditNumAni == null");
			return;
		}

		string strTourCredit = string.Empty;

		strTourCredit = BaseFunc.RoundDownToPositiveIntStr(dTournamentCredit);

		// This follows the same path as UpdateScore, applied to the credit label.
		m_CreditNumAni.isInteger = true;
		if (dTournamentCredit != m_CreditNumAni.targetNumber && bUseAnimation)
		{
			m_CreditNumAni.SetTargetNumberAnimation(dTournamentCredit, bUseAnimation);
		}
		else
		{
			m_CreditNumAni.SetTargetNumber(dTournamentCredit, 0, true);
		}
	}


	/// <summary>
	/// 關閉 比賽的結算鈕
	/// </summary>
	public void CloseResultBtn()
	{
		// The result and pay-table buttons are shown one at a time, so closing the result button
		// brings the pay-table button back.
		if ((int)BTN_ID.TOUR_RESULT < m_ControlButton.Length)
		{
			m_ControlButton[(int)BTN_ID.TOUR_RESULT].gameObject.SetActive(false);

			if ((int)BTN_ID.PAYTABLE < m_ControlButton.Length)
			{
				m_ControlButton[(int)BTN_ID.PAYTABLE].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 開啟 比賽的結算鈕
	/// </summary>
	public void OpenResultBtn()
	{
		// This is the reverse swap: the result button appears and the pay-table button is hidden
		// in its place.
		if ((int)BTN_ID.TOUR_RESULT < m_ControlButton.Length)
		{
			m_ControlButton[(int)BTN_ID.TOUR_RESULT].gameObject.SetActive(true);

			if ((int)BTN_ID.PAYTABLE < m_ControlButton.Length)
			{
				m_ControlButton[(int)BTN_ID.PAYTABLE].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 增加結算 Btn 的 target 與 eventFunc
	/// </summary>
	public void AddResultBtnSendTarge(GameObject target, string eventFunc)
	{
		if ((int)BTN_ID.TOUR_RESULT < m_ControlButton.Length)
		{
			// Pointing the result button's UIButtonMessage at target makes a click call eventFunc
			// on that object; a later call replaces both values.
			UIButtonMessage uiMessage = m_ControlButton[(int)BTN_ID.TOUR_RESULT].GetComponent<UIButtonMessage>();
			uiMessage.functionName = eventFunc;
			uiMessage.target = target;
		}
	}
}

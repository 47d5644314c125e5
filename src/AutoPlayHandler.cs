using UnityEngine;

/// <summary>
/// Auto play of the main game. It sits on the SPIN button and takes its clicks (MainGameUIAgent
/// hands it the button's receiver): a click spins once, or stops a running auto play; held, it
/// opens the times menu, which starts an auto play of so many spins, spun each time the main
/// game is ready again, until the times run out, the balance is short or the player stops it.
/// </summary>
public class AutoPlayHandler : MonoBehaviour
{
    public static AutoPlayHandler Instance;

    /// <summary>
    /// The menu of spin counts; its buttons call OnSelectTimes with their index.
    /// </summary>
    public GameObject m_TImesMenuRoot;
    public UILabel m_TimesLabel;
    public int[] m_TimesOptions = new int[] { 10, 20, 50, 100 };
    /// <summary>
    /// Pause between the end of one round and the next automatic spin.
    /// </summary>
    public float m_fSpinGapTime = 0.5f;
    /// <summary>
    /// How long SPIN is held for a long press (a shorter press is a tap, as the fever spin buttons take it).
    /// </summary>
    public float m_fLongPressTime = 0.8f;

    public bool m_IsAutoPlayMode = false;

    private UIComboButton m_ControlButton;
    private GameObject m_BtnReceiver;
    private string m_sBtnFunction;
    private float m_fReadyTime = -1f;
    private float m_fPressTime = -1f;
    private bool m_bIsLongPressed = false;

    public bool OnAutoPlayMode
    {
        get { return m_IsAutoPlayMode; }
    }

    /// <summary>
    /// Puts an auto-play handler on the given SPIN button, which keeps sending its clicks to the
    /// given receiver through the handler.
    /// </summary>
    public static AutoPlayHandler Add(Transform parent, bool bActive, GameObject btn, GameObject target, string fn)
    {
        AutoPlayHandler handler = btn.GetComponent<AutoPlayHandler>();
        if (handler == null)
        {
            handler = btn.AddComponent<AutoPlayHandler>();
        }
        handler.m_ControlButton = btn.GetComponent<UIComboButton>();
        handler.SetBtnReceiver(target, fn);
        UIButtonMessage message = btn.GetComponent<UIButtonMessage>();
        if (message != null)
        {
            message.enabled = false;
        }
        btn.SetActive(bActive);
        return handler;
    }

    void Awake()
    {
        Instance = this;
        if (m_ControlButton == null)
        {
            m_ControlButton = GetComponent<UIComboButton>();
        }
        if (GameData.Instance.m_iAutoPlayTimesData != null && GameData.Instance.m_iAutoPlayTimesData.Length > 0)
        {
            m_TimesOptions = GameData.Instance.m_iAutoPlayTimesData;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public UIComboButton GetControlButton()
    {
        return m_ControlButton;
    }

    public void SetBtnReceiver(GameObject target, string fn)
    {
        m_BtnReceiver = target;
        m_sBtnFunction = fn;
    }

    public void SetTimesMenuActive(bool bActive)
    {
        m_TImesMenuRoot.SetActive(bActive);
    }

    /// <summary>
    /// The SPIN button's click (NGUI OnClick on this object).
    /// </summary>
    void OnClick()
    {
        // The release that ends a long press is no tap.
        if (m_bIsLongPressed)
        {
            m_bIsLongPressed = false;
            return;
        }
        if (m_IsAutoPlayMode)
        {
            StopAutoPlay();
            return;
        }
        SendSpin();
    }

    /// <summary>
    /// The SPIN button pressed or let go (NGUI OnPress): held m_fLongPressTime, it is a long press.
    /// </summary>
    void OnPress(bool isPressed)
    {
        m_fPressTime = isPressed && !m_IsAutoPlayMode ? Time.time : -1f;
        if (isPressed)
        {
            m_bIsLongPressed = false;
        }
    }

    /// <summary>
    /// A long press opens the times menu.
    /// </summary>
    void OnLongPress()
    {
        SetTimesMenuActive(true);
    }

    /// <summary>
    /// A button of the times menu: auto play of m_TimesOptions[index] spins, the first at once.
    /// </summary>
    public void OnSelectTimes(int index)
    {
        SetTimesMenuActive(false);
        if (index < 0 || index >= m_TimesOptions.Length)
        {
            return;
        }
        StartAutoPlay(m_TimesOptions[index]);
    }

    public void StartAutoPlay(int iTimes)
    {
        if (iTimes <= 0 || GameData.Instance.IsTournament)
        {
            return;
        }
        GameData.Instance.m_iAutoPlayTImes = iTimes;
        m_IsAutoPlayMode = true;
        m_fReadyTime = -1f;
        UpdateTimesLabel();
        if (IsMainGameReady() && DoAutoPlay())
        {
            SendSpin();
        }
    }

    /// <summary>
    /// Takes one spin of the auto play; false (and auto play off) when none is left.
    /// </summary>
    public bool DoAutoPlay()
    {
        if (!m_IsAutoPlayMode)
        {
            return false;
        }
        if (GameData.Instance.m_iAutoPlayTImes <= 0)
        {
            StopAutoPlay();
            return false;
        }
        GameData.Instance.m_iAutoPlayTImes--;
        UpdateTimesLabel();
        return true;
    }

    public void StopAutoPlay()
    {
        m_IsAutoPlayMode = false;
        GameData.Instance.m_iAutoPlayTImes = 0;
        m_fReadyTime = -1f;
        UpdateTimesLabel();
    }

    void Update()
    {
        if (m_fPressTime >= 0f && Time.time - m_fPressTime >= m_fLongPressTime)
        {
            m_fPressTime = -1f;
            m_bIsLongPressed = true;
            OnLongPress();
        }
        if (!m_IsAutoPlayMode)
        {
            return;
        }
        if (!IsMainGameReady())
        {
            m_fReadyTime = -1f;
            return;
        }
        if (m_fReadyTime < 0f)
        {
            m_fReadyTime = Time.time;
        }
        if (Time.time - m_fReadyTime < m_fSpinGapTime)
        {
            return;
        }
        m_fReadyTime = -1f;

        double totalBet = GameData.Instance.sceneData.MaxWays != -1 ? GameData.Instance.MaxWaysTotalBet : GameData.Instance.TotalBet;
        if (PlayerData.Instance.m_dMoneyNum < totalBet)
        {
            StopAutoPlay();
            return;
        }
        if (DoAutoPlay())
        {
            SendSpin();
        }
    }

    /// <summary>
    /// The main game waits for a spin and its buttons are on.
    /// </summary>
    private bool IsMainGameReady()
    {
        IMainGameHost host = MainGameAgent.Instance.getMainGameHostInstance();
        InputHandler input = m_BtnReceiver.GetComponent<InputHandler>();
        return host.IsReadyToSpin() && input.IsButtonOn();
    }

    private void SendSpin()
    {
        if (!string.IsNullOrEmpty(m_sBtnFunction))
        {
            m_BtnReceiver.SendMessage(m_sBtnFunction);
        }
    }

    private void UpdateTimesLabel()
    {
        if (m_TimesLabel != null)
        {
            m_TimesLabel.text = m_IsAutoPlayMode ? GameData.Instance.m_iAutoPlayTImes.ToString() : string.Empty;
        }
    }
}

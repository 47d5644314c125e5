/*
 * Drives a lucky-wheel sale window as a state machine stepped once per frame. Init loads a product
 * and its rotary data into the price, amount and multiplier labels and into the wheel, then sets
 * ReadyToSpin. A purchase callback leads to SpinWheel, which starts the wheel and a timed stop
 * request; test mode and data that already carries a result call SpinWheel without a purchase.
 * Update then walks WaitForStop, WheelStop, ShowResult and WaitForCollect, fading tweened panels
 * and playing sounds on one AudioSource. Collecting or closing returns to Idle and either opens a
 * resale page or raises the hide event.
 */
using UnityEngine;
using System.Collections;

public class RotaryRightUICtrl : MonoBehaviour
{
    /// <summary>
    /// The ordinals double as indices into the product UI arrays: coin is 0, gem is 1 and both is
    /// 2.
    /// </summary>
    public enum Type
    {
        coin,
        gem,
        both
    }

    public enum State
    {
        Init,
        ReadyToSpin,
        EnterStep2,
        WaitForStop,
        WheelStop,
        ShowResult,
        WaitForCollect,
        Idle
    }

    /// <summary>
    /// Each value indexes m_StepTweenObjs, so that array must follow this order.
    /// </summary>
    public enum TweenStep
    {
        HideMainUI,
        ShowMultiplyUI,
        ShowResultProduct,
        ShowCollectBtn
    }

    /// <summary>
    /// Each value indexes m_audioClip, so the clip array must follow this order.
    /// </summary>
    public enum Sound
    {
        Click, WindowOpen, AwardCountUp, AwardCountEnd, ShowLine
    }

    public RotaryWheelCtrl m_RotaryWheelCtrl = null;
    public MultiAudioSourcePlayOneShot m_MultiAudioPlayer;
    public AudioSource m_AudioPlayer = null;

    public UILabel[] m_OriSaleCoinLabels = null;
    public UILabel[] m_OriSaleGemLabels = null;
    public UILabel[] m_OriSaleVPLabels = null;

    public NumberAnimation[] m_NowSaleCoinLabels = null;
    public NumberAnimation[] m_NowSaleGemLabels = null;
    public UILabel[] m_NowSaleVPLabels = null;
    
    public GameObject[] m_OriProductUIs = null;
    public GameObject[] m_NowProductUIs = null;

    public TweenAlpha[] m_StepTweenObjs = null;
    public GameObject[] m_SpinDarkObjs = null;
    public UILabel m_MagnificationLabel = null;
    public UILabel m_MagnificationLabel_Step2 = null;
    public UILabel m_PriceLabel = null;

    public Animation m_ShowLineAnim = null;

    /// <summary>
    /// Seconds between the spin request and the stop request sent by WaitToStopWheel.
    /// </summary>
    public float m_fRotateDuringTime = 5f;
    /// <summary>
    /// Used both as the number animations' total time and as how long ShowResult waits before
    /// WaitForCollect, so the count-up ends as the state changes.
    /// </summary>
    public float m_fAwardCountUpTime = 3f;
    public AudioClip[] m_audioClip;
    public UIButton m_SpinBtn = null;
    public UIButton m_CloseBtn = null;
    public GameObject m_ResultLine = null;
    public GameObject m_LoadingCircleObj = null;
    public GameObject m_DisconnectPanel = null;
    public NGUISpriteChange m_SaleTitlePrize = null;
    public TweenPosition m_twpMagnification = null;
    public TweenScale m_twsMagnification = null;
    public GameObject[] m_Step1Anims = null;
    /// <summary>
    /// ShowLineCor uses this width and the step-2 position to place the multiplier label according
    /// to how wide its text has become.
    /// </summary>
    public float m_fMagStepInitWidth;
    public Vector3 m_vecMagStep2InitPos = Vector3.zero;

    /// <summary>
    /// Set true by Init and set false again by Show, so each Init allows only one Show.
    /// </summary>
    private bool m_IsInit = false;
    private State m_Status = State.Idle;
    private State m_LastStatus = State.Idle;

    private Type m_Type = Type.both;

    private ProductInfo m_BuyProductInfo;
    private GetProductData m_initProduct;
    private GetProductData m_resultProdut;

    private RotaryData m_initData;
    private RotaryData m_resultData;
    private bool _isBuyClose = false;

    /// <summary>
    /// Starts true, so the first Update runs the Idle entry work even though m_Status and
    /// m_LastStatus both begin as Idle.
    /// </summary>
    bool m_StatusChange = true;
    Timer m_StatusTimer = new Timer();

    /// <summary>
    /// Display strings for the wheel slots; WaitForStop uses its length to bound the current slot
    /// index.
    /// </summary>
    private string[] m_sAwards;
    /// <summary>
    /// Sixteen test-mode multipliers in wheel slot order; TestModeInit scales the fake product's
    /// coins and gems by the entry at the hit index.
    /// </summary>
    private float[] m_fAwards = { 1.2f, 1.3f, 1.5f, 1.8f, 2f, 5f, 1.2f, 1.3f, 1.5f, 1.8f, 2f, 5f, 1.2f, 1.3f, 1.5f, 10f };

    public bool IsInit
    {
        get
        {
            return m_IsInit;
        }
    }
    #region unity function
    void Awake()
    {
        InitTweenObj();
        if (m_SaleTitlePrize != null)
        {
            // The title sprite stays hidden until Init shows it and picks a sprite from the price.
            TigerCtrl.ShowGameObject(m_SaleTitlePrize.gameObject, false, 10000);
        }
    }

    void Start()
    {
        if (RotaryMainCtrl.Instance.TestMode)
        {
            TestModeInit();
        }
    }

    void OnDestroy()
    {
        // s_BuyProductCallback is static, so a handler left on it after destruction would still be
        // called on this destroyed component.
        BuyCtrl.s_BuyProductCallback -= BuyProductCallback;
    }

    void Update()
    {
        UpdateStatus();
    }
    #endregion
    #region UpdateStatus
    /// <summary>
    /// A state's entry work runs once, on the first frame after m_Status takes a value different
    /// from m_LastStatus. Assigning the value it already holds does not re-run that work. Each
    /// state change also resets m_StatusTimer, so the timer counts from the moment the state was
    /// entered.
    /// </summary>
    private void UpdateStatus()
    {
        if (m_LastStatus != m_Status)
        {
            m_LastStatus = m_Status;
            m_StatusChange = true;
            m_StatusTimer.Reset();
        }

        switch (m_Status)
        {
            case State.Idle:
                if (m_StatusChange)
                {   //change status to idle first time
                    // The loading circle stays up until ReadyToSpin is entered.
                    ShowLoadingCircle(true);
                    m_StatusChange = false;
                    if (RotaryMainCtrl.Instance.TestMode)
                    {
                        TestModeInit();
                    }

                    if (MainGameAudioManager.Instance != null && GameManager.Instance.Status == GameManager.State.Lobby)
                    {
                        MainGameAudioManager.Instance.PlayLobbyBGM();
                    }
                }
                break;
            case State.Init:
                // Passes straight through to ReadyToSpin within the same frame, with the spin
                // button disabled.
                EnableSpinBtn(false);
                m_Status = State.ReadyToSpin;

                break;
            case State.ReadyToSpin:
                if (m_StatusChange)
                {
                    m_StatusChange = false;
                    ShowLoadingCircle(false);
                    PlaySound(m_audioClip[(int)Sound.WindowOpen], false);
                    if (MainGameAudioManager.Instance != null && GameManager.Instance.Status == GameManager.State.Lobby)
                    {
                        MainGameAudioManager.Instance.PlayLobbyBGM(0.3f);
                    }

                    // A result already present in the init data means a spin to recover; the wheel
                    // turns on its own after 1.5 s instead of waiting for the player.
                    if (m_initData.IsResult())
                    {
                        Invoke("SpinWheel", 1.5f);
                    }
                    else
                    {
                        EnableSpinBtn(true);
                    }
                }
                break;
            case State.WaitForStop:
                if (m_StatusChange)
                {
                    m_StatusChange = false;

                    // Fades the main panel out over 0.5 s and fades the multiplier panel in after
                    // 0.75 s, so the two fades do not overlap.
                    HandleShowTweenObj(m_StepTweenObjs[(int)TweenStep.HideMainUI], 0, 0.5f, 1f, 0);
                    HandleShowTweenObj(m_StepTweenObjs[(int)TweenStep.ShowMultiplyUI], 0.75f, 0.5f, 0, 1f);
                    for(int i=0;i < m_Step1Anims.Length; i++)
                    {
                        m_Step1Anims[i].SetActive(false);
                    }
                    EnableSpinBtn(false);
                }
                else
                {
                    // While the wheel turns, the step-2 label follows the slot under the pointer.
                    // It is left unchanged while that slot is the hit index, and it is only
                    // written when the index fits both m_sAwards and the rate list.
                    if (m_RotaryWheelCtrl.GetCurrentIndex() < m_sAwards.Length && m_RotaryWheelCtrl.GetCurrentIndex() != m_resultData.m_iHitIndex
                        && m_RotaryWheelCtrl.GetCurrentIndex() < m_initData.m_RateList.Count)
                    {
                        m_MagnificationLabel_Step2.text = m_initData.m_RateList[m_RotaryWheelCtrl.GetCurrentIndex()].ToString();
                    }
                    
                    // The timer is held at zero until the wheel reports END, so the 1.5 s wait
                    // below counts only from the stop.
                    if (m_RotaryWheelCtrl.State != RotaryWheelCtrl.WheelState.END)
                    {
                        m_StatusTimer.Reset();
                    }
                    else
                    {
                        // The label is written here with no bounds check, so at END the current
                        // index must be valid in m_RateList.
                        m_MagnificationLabel_Step2.text = m_initData.m_RateList[m_RotaryWheelCtrl.GetCurrentIndex()].ToString();
                        //wait 1.5 sec
                        if (m_StatusTimer.IsAbove(1.5f))
                        {
                            m_Status = State.WheelStop;
                        }

                    }
                }

                break;
            case State.WheelStop:
                if (m_StatusChange)
                {
                    m_StatusChange = false;

					StartCoroutine(ShowLineCor());
                }
                else
                {
                    // The timer restarts on every frame the line animation is playing. The move to
                    // ShowResult happens after 0.5 s of frames on which it is not playing.
                    if (m_ShowLineAnim.isPlaying)
                    {
                        m_StatusTimer.Reset();
                    }
                    else
                    {
                        //wait untill animation is over
                        if (m_StatusTimer.IsAbove(0.5f))
                        {
                            m_Status = State.ShowResult;
                        }
                    }
                }
                break;
            case State.ShowResult:
                if (m_StatusChange)
                {
                    m_StatusChange = false;

                    HandleShowResult();
                    // Loops so the count-up sound lasts as long as the number animation. The next
                    // PlaySound call stops it, because both use the same AudioSource.
                    PlaySound(m_audioClip[(int)Sound.AwardCountUp], true);
                    m_StatusTimer.Reset();
                }
                else
                {
                    if (m_StatusTimer.IsAbove(m_fAwardCountUpTime))
                    {
                        m_Status = State.WaitForCollect;
                    }
                }
                break;
            case State.WaitForCollect:
                if (m_StatusChange)
                {
                    m_StatusChange = false;

                    PlaySound(m_audioClip[(int)Sound.AwardCountEnd], false);
                    // The collect button fades in 0.5 s after the end sound starts.
                    HandleShowTweenObj(m_StepTweenObjs[(int)TweenStep.ShowCollectBtn], 0.5f, 0.5f, 0, 1f);
                }

                break;
        }
    }

    IEnumerator ShowLineCor()
    {
        // The target x is divided by the label's growth factor. Example: with an initial x of 100,
        // an initial width of 50 and a current width of 100, the factor is 2, so x becomes 50.
        float x_Distance = m_vecMagStep2InitPos.x / (m_MagnificationLabel_Step2.width/ m_fMagStepInitWidth);

        m_twpMagnification.to = new Vector3(x_Distance, m_vecMagStep2InitPos.y, m_vecMagStep2InitPos.z);
        m_twpMagnification.Play();
        m_twsMagnification.Play();

        // The line animation and its sound start only after the 0.5 s position and scale tweens
        // have had time to run.
        yield return new WaitForSeconds(0.5f);

        m_ShowLineAnim.gameObject.SetActive(true);
        m_ShowLineAnim.Rewind();
        m_ShowLineAnim.Play();
        PlaySound(m_audioClip[(int)Sound.ShowLine], false);
    }
    #endregion
    #region button function
    /// <summary>
    /// Builds a fake product and its result locally, so the whole flow can run with no purchase.
    /// </summary>
    void TestModeInit()
    {
        GetProductData vProduct = new GetProductData();
        vProduct.m_dCoin = 8888888888;
        vProduct.m_dGem = 0;
        vProduct.m_iVPAdd = 600;

        m_resultData = new RotaryData(); 
        // With int arguments Random.Range excludes the upper bound, so the hit index is 0 to 14.
        m_resultData.m_iHitIndex = Random.Range(0, 15);

        m_resultProdut = new GetProductData();
        // Example: at hit index 5 the multiplier is 5, so the result coins are 8888888888 × 5.
        m_resultProdut.m_dCoin = vProduct.m_dCoin * m_fAwards[m_resultData.m_iHitIndex];
        m_resultProdut.m_dGem = vProduct.m_dGem * m_fAwards[m_resultData.m_iHitIndex];
        m_resultProdut.m_iVPAdd = vProduct.m_iVPAdd;

        m_RotaryWheelCtrl.AssignNum = m_resultData.m_iHitIndex;
        // This has to run before Init, because Init in test mode passes m_sAwards to the wheel.
        HandleAssignWheelAward(m_fAwards);
        Init(vProduct, true);

        m_Status = State.ReadyToSpin;
    }

    /// <summary>
    /// Hides the close button and disables the spin button until the purchase returns, so only one
    /// order is placed.
    /// </summary>
    void BuyRotarySale()
    {
        m_CloseBtn.gameObject.SetActive(false);
        EnableSpinBtn(false);

        if (RotaryMainCtrl.Instance.TestMode)
        {
            SpinWheel();
            return;
        }
        // The callback is subscribed before the order is sent, and it removes itself when called.
        BuyCtrl.s_BuyProductCallback += BuyProductCallback;
        BuyCtrl.Instance.SendMakeOrder(m_initData.GetProduct());
    }

    void OnCloseBtnClick()
    {
        Debug.Log( "OnCloseBtnClick", Debug.PrintLevel.all);

        if (MainGameAudioManager.Instance != null && GameManager.Instance.Status == GameManager.State.Lobby)
        {
            Debug.Log("MainGameAudioManager.Instance != null", Debug.PrintLevel.all);
            MainGameAudioManager.Instance.PlayLobbyBGM(1);
        }

        if (LobbyHostAgent.Instance != null && LobbyHostAgent.Instance.GetIsSomethingShowInFront())
        {
            Debug.Log("LobbyHostAgent.Instance != null && LobbyHostAgent.Instance.GetIsSomethingShowInFront()", Debug.PrintLevel.all);
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
        // Clears the shared wheel data and hides any system message before leaving.
        SystemMessageControl.RotaryWheelData = null;
        SystemMessageControl.SystemMsgHide(true);
        // create RotaryCloseData
        RotaryMainCtrl.RotaryCloseData HideRotaryUIData = new RotaryMainCtrl.RotaryCloseData();
        HideRotaryUIData.m_bIsBuyClose = _isBuyClose;

        // Idle's entry work runs on the next Update: it shows the loading circle and restores
        // lobby music.
        m_Status = State.Idle;

        // A plain close can open the resale wheel when resale is enabled and its data has arrived.
        // Closing after a collect always raises the hide event.
        if (_isBuyClose == false)
        {
            //try show another salepage: 1.resale rotary wheel  
            if (m_initData.GetResaleInfo().enable && m_initData.GetResaleInfo().m_isGetData)
            {
                if (ShowUIManager.Instance != null && ShowUIManager.Instance.GetTopbarCtrl() != null)
                {
                    ShowUIManager.Instance.GetTopbarCtrl().ShowReSaleLuckyWheel(m_initData.GetResaleInfo());
                    // The hide event is raised later, from OnCloseResalePage, once the resale page
                    // closes.
                    BuyCtrl.Instance.FlashSalePageCloseCallback += OnCloseResalePage;
                }
            }
            else
            {
                RotaryMainCtrl.SendHideRotaryWheelEvent(HideRotaryUIData);
            }
        }
        else
        {
            RotaryMainCtrl.SendHideRotaryWheelEvent(HideRotaryUIData);
        }

        // Cleared only after the branch above has read it, so each collect affects just one close.
        _isBuyClose = false;
        
        Debug.Log("OnCloseBtnClick end ~", Debug.PrintLevel.all);
    }
    /// <summary>
    /// Removes itself from the close callback. A purchase on the resale page delays the hide until
    /// the VP award finishes; otherwise the wheel is hidden at once.
    /// </summary>
    void OnCloseResalePage(bool bIsBuyClose)
    {
        BuyCtrl.Instance.FlashSalePageCloseCallback -= OnCloseResalePage;

        if (bIsBuyClose)
        {
            VpObtainedMsg.VpOptianFinished += OnCloseResalePageWithBuy;
        }
        else
        {
            RotaryMainCtrl.SendHideRotaryWheelEvent(null);
        }
    }
    void OnCloseResalePageWithBuy(object sender, System.EventArgs e)
    {
        VpObtainedMsg.VpOptianFinished -= OnCloseResalePageWithBuy;
        RotaryMainCtrl.SendHideRotaryWheelEvent(null);
    }

    /// <summary>
    /// The flag must be set before OnCloseBtnClick, which reads it and then clears it.
    /// </summary>
    private void OnCollectBtnClick()
    {
        _isBuyClose = true;
        OnCloseBtnClick();
        if (!RotaryMainCtrl.Instance.TestMode)
        {
            // Only a real purchase has a result to report, so test mode skips the buy-info
            // message.
            ShowResult(m_resultProdut);
        }
    }

    /// <summary>
    /// Drops the product and rotary data and clears the init flag, so Show returns early until Init
    /// runs again.
    /// </summary>
    void Reset()
    {
        m_initProduct = null;
        m_resultProdut = null;

        m_initData = null;
        m_resultData = null;
        m_IsInit = false;
    }
    #endregion

    private void SpinWheel()
    {
        // This guard discards extra calls, such as a delayed Invoke arriving after the state has
        // moved on.
        if (m_Status != State.ReadyToSpin)
        {
            return;
        }

        PlaySound(m_audioClip[(int)Sound.Click], false);
        m_RotaryWheelCtrl.SendSpinRequest();

        StartCoroutine(WaitToStopWheel());
        
        m_Status = State.WaitForStop;
    }

    /// <summary>
    /// Asks the wheel to begin slowing after m_fRotateDuringTime seconds. WaitForStop then waits
    /// for the wheel to report END.
    /// </summary>
    IEnumerator WaitToStopWheel()
    {
        yield return new WaitForSeconds(m_fRotateDuringTime);
        m_RotaryWheelCtrl.SendStopRequest();
    }

    /// <summary>
    /// Nothing plays while game sound is off.
    /// </summary>
    private void PlaySound(AudioClip clip, bool loop)
    {
        if (GameManager.Instance.m_bIsSoundOn == false)
        {
            return;
        }
        // One AudioSource serves every clip, so starting a new clip always cuts off the one
        // playing.
        m_AudioPlayer.Stop();
        m_AudioPlayer.clip = clip;
        m_AudioPlayer.loop = loop;
        m_AudioPlayer.Play();
    }

    private void ShowLoadingCircle(bool show)
    {
        if (m_LoadingCircleObj != null)
        {
            m_LoadingCircleObj.SetActive(show);
        }
    }

    /// <summary>
    /// Shows only the result panel for the current type and starts the coin and gem count-ups. A
    /// zero amount leaves its labels at the starting value that Init set.
    /// </summary>
    private void HandleShowResult()
    {
        double coin = m_resultProdut.m_dCoin;
        double gem = m_resultProdut.m_dGem;

        ShowOriProductUIByType(m_NowProductUIs);
        HandleShowTweenObj(m_StepTweenObjs[(int)TweenStep.ShowResultProduct], 0, 0.5f, 0, 1f);

        if (coin > 0)
        {
            foreach (NumberAnimation obj in m_NowSaleCoinLabels)
            {
                obj.totalAnimationTime = m_fAwardCountUpTime;
                obj.SetTargetNumberAnimation(coin);
            }
        }

        if (gem > 0)
        {
            foreach (NumberAnimation obj in m_NowSaleGemLabels)
            {
                obj.totalAnimationTime = m_fAwardCountUpTime;
                obj.SetTargetNumberAnimation(gem);
            }
        }
    }

    /// <summary>
    /// Reconfigures an alpha tween from scratch: ResetToBeginning applies the from value before
    /// Play, so the object never shows a stale alpha.
    /// </summary>
    private void HandleShowTweenObj(TweenAlpha obj, float delay, float duration, float from, float to)
    {
        obj.gameObject.SetActive(true);
        obj.Reset();
        obj.delay = delay;
        obj.duration = duration;
        obj.from = from;
        obj.to = to;
        obj.ResetToBeginning();
        obj.Play();
    }

    /// <summary>
    /// Fills m_sAwards with labels such as "x1.2" and returns the largest multiplier, for example
    /// 10 for m_fAwards.
    /// </summary>
    private float HandleAssignWheelAward(float[] fAwards)
    {
        m_sAwards = new string[fAwards.Length];
        float max = 0;
        for (int i = 0; i < fAwards.Length; i++)
        {
            m_sAwards[i] = "x" + fAwards[i].ToString();
            if (fAwards[i] > max) max = fAwards[i];
        }

        return max;
    }

    /// <summary>
    /// Same labelling for the server rate list; it also replaces m_sAwards, which keeps
    /// WaitForStop's bounds check matching this wheel.
    /// </summary>
    private string[] HandleAssignWheelRate(System.Collections.Generic.List<float> fRateList)
    {
        string[] mStrRates = new string[fRateList.Count];

        for (int i = 0; i < fRateList.Count; i++)
        {
            mStrRates[i] = "x" + fRateList[i].ToString();
        }
        m_sAwards = mStrRates;
        return mStrRates;
    }

    /// <summary>
    /// The dark overlays are shown whenever the button is disabled and hidden whenever it is
    /// enabled.
    /// </summary>
    private void EnableSpinBtn(bool enable)
    {
        if (m_SpinDarkObjs != null)
        {
            foreach (GameObject obj in m_SpinDarkObjs)
            {
                obj.SetActive(!enable);
            }
        }

        m_SpinBtn.isEnabled = enable;
    }

    /// <summary>
    /// Activates the entry whose index equals the current Type ordinal and deactivates all the
    /// others.
    /// </summary>
    private void ShowOriProductUIByType(GameObject[] productObjs)
    {
        for (int i = 0; i < productObjs.Length; i++)
        {
            if (m_Type == (Type)i)
            {
                productObjs[i].SetActive(true);
            }
            else
            {
                productObjs[i].SetActive(false);
            }
        }
    }

    private void HideOriProductUI()
    {
        if (m_OriProductUIs.Length > (int)m_Type)
        {
            m_OriProductUIs[(int)m_Type].SetActive(false);
        }
    }

    /// <summary>
    /// The first step object, the main UI, is set to full alpha almost at once. Every other step
    /// drops to alpha 0 over 0.001 s and is deactivated 0.1 s later.
    /// </summary>
    private void InitTweenObj()
    {
        for (int i = 0; i < m_StepTweenObjs.Length; i++)
        {
            if (i == 0)//first tween step , show
            {
                HandleShowTweenObj(m_StepTweenObjs[(int)TweenStep.HideMainUI], 0f, 0.001f, 0, 1f);
                continue;
            }

            m_StepTweenObjs[i].Reset();
            m_StepTweenObjs[i].delay = 0f;
            m_StepTweenObjs[i].duration = 0.001f;
            m_StepTweenObjs[i].from = 0.001f;
            m_StepTweenObjs[i].to = 0f;
            m_StepTweenObjs[i].Play();
            StartCoroutine(HideTweenUIObj(0.1f, i));
        }
    }

    private IEnumerator HideTweenUIObj(float waitTime, int index)
    {
        yield return new WaitForSeconds(waitTime);

        m_StepTweenObjs[index].gameObject.SetActive(false);
    }

    #region public function
    /// <summary>
    /// Does nothing unless Init has run since the last Show; it lowers lobby music and enters
    /// ReadyToSpin.
    /// </summary>
    public void Show()
    {
        if (m_IsInit == false)
        {
            return;
        }

        if (MainGameAudioManager.Instance != null && GameManager.Instance.Status == GameManager.State.Lobby)
        {
            MainGameAudioManager.Instance.PlayLobbyBGM(0.3f);
        }

        m_IsInit = false;

        m_Status = State.ReadyToSpin;
    }

    /// <summary>
    /// Must run before Show. It fills every label from the product, sets the type, prepares the
    /// wheel and ends in ReadyToSpin.
    /// </summary>
    public void Init(GetProductData vProduct, bool testMode = false)
    {
        m_initProduct = vProduct;
        m_initData = vProduct.m_RotaryData;

        EnableSpinBtn(false);

        // Recovery path: the product already holds a spin result. The result is copied from it,
        // and the starting amounts are then reset to the base values, so the labels show the
        // amounts before the multiplier.
        if (m_initData.IsResult())
        {
            EnableSpinBtn(false);
            m_CloseBtn.gameObject.SetActive(false);

            m_resultProdut = new GetProductData(m_initProduct);
            m_resultData = m_resultProdut.m_RotaryData; ;

            m_RotaryWheelCtrl.AssignNum = m_resultData.m_iHitIndex;

            // reset coin and gem
            m_initProduct.m_dCoin = m_initData.GetBaseProduct().m_dBaseCoins;
            m_initProduct.m_dGem = m_initData.GetBaseProduct().m_dBaseGems;
            Debug.Log("RotaryWheel Recovery! m_initProduct.m_dCoin = " + m_initProduct.m_dCoin + " m_initProduct.m_dGem = " + m_initProduct.m_dGem, Debug.PrintLevel.all);            
        }
        else
            m_CloseBtn.gameObject.SetActive(true);

        // Both amounts positive gives both, otherwise the positive one. When neither is positive,
        // m_Type keeps its previous value, which starts as both.
        if (m_initProduct.m_dCoin > 0 && m_initProduct.m_dGem > 0)
        {
            m_Type = Type.both;
        }
        else if (m_initProduct.m_dCoin > 0)
        {
            m_Type = Type.coin;
        }
        else if (m_initProduct.m_dGem > 0)
        {
            m_Type = Type.gem;
        }
        
        ShowOriProductUIByType(m_OriProductUIs);

        if (m_SaleTitlePrize != null)
        {
            TigerCtrl.ShowGameObject(m_SaleTitlePrize.gameObject, true, 10000);
            // Picks the tens digit of the price. Example: 49.99 / 10 = 4.999, and % 10 keeps
            // 4.999, which the cast turns into 4. A negative price gives index 0.
            int sprIndex = (int)((m_initData.GetProduct().m_dPrice / 10) % 10);
            if (sprIndex < 0) sprIndex = 0;
            m_SaleTitlePrize.ChangeSprite(sprIndex);
        }

        // In test mode the wheel gets the labels already built from m_fAwards and no view list.
        if (testMode)
        {
            m_RotaryWheelCtrl.InitData(m_sAwards, null, true);
        }
        else
        {
            m_RotaryWheelCtrl.InitData(HandleAssignWheelRate(m_initData.m_RateList), m_initData.m_ViewList, true);
        }

        m_PriceLabel.text = "$" + m_initData.GetProduct().m_dPrice.ToString();

        // Until the spin starts, the step-2 multiplier shows the highest rate.
        m_MagnificationLabel_Step2.text = m_initData.m_fMaxRate.ToString();

        foreach (UILabel obj in m_OriSaleCoinLabels)
        {
            // "N0" gives whole numbers with group separators, for example 1234567 as "1,234,567"
            // in a culture that uses commas.
            obj.text = m_initProduct.m_dCoin.ToString("N0");
        }

        foreach (UILabel obj in m_OriSaleGemLabels)
        {
            obj.text = m_initProduct.m_dGem.ToString("N0");
        }

        foreach (UILabel obj in m_OriSaleVPLabels)
        {
            obj.text = "VP" + m_initProduct.m_iVPAdd.ToString("N0");
        }

        // The count-up labels start at the original amounts, so HandleShowResult animates from the
        // original value up to the result.
        foreach (NumberAnimation obj in m_NowSaleCoinLabels)
        {
            obj.SetNumberNow(m_initProduct.m_dCoin);
            obj.IsFinishAnim = false;
        }

        foreach (NumberAnimation obj in m_NowSaleGemLabels)
        {
            obj.SetNumberNow(m_initProduct.m_dGem);
            obj.IsFinishAnim = false;
        }

        foreach (UILabel obj in m_NowSaleVPLabels)
        {
            obj.text = "VP" + m_initProduct.m_iVPAdd.ToString("N0");
        }

        if (m_ResultLine != null)
        {
            // The result line starts collapsed to zero width.
            m_ResultLine.transform.localScale = new Vector3(0, 1, 1);
        }

        m_IsInit = true;

        m_Status = State.ReadyToSpin;
    }

    /// <summary>
    /// Reports the collected product and resets its rotary data; any exception is logged instead of
    /// being thrown to the caller.
    /// </summary>
    public void ShowResult(GetProductData data)
    {
        	try
		{
        if (data != null)
        {
            Debug.Log("SystemMessageControl.ShowBuyInfoWithVpAdd (null, true, data)", Debug.PrintLevel.all);
            SystemMessageControl.ShowBuyInfoWithVpAdd(null, true, data);
            Debug.Log("data.m_RotaryData.Reset ()", Debug.PrintLevel.all);
            data.m_RotaryData.Reset();
        }
        else
        {
            Debug.Log("ShowResult(GetProductData data) data == null", Debug.PrintLevel.all);
        }
		}
		catch (System.Exception ex)
		{
            Debug.LogError(ex.Message);
            Debug.LogError( ex.StackTrace);
        }
    }

    /// <summary>
    /// Handles the store's reply to the order placed by BuyRotarySale.
    /// </summary>
    public void BuyProductCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log("RotaryMainCtrl BuyProductCallback", Debug.PrintLevel.all);
        BuyCtrl.s_BuyProductCallback -= BuyProductCallback;

        // A cancelled or failed third-party payment restores the close and spin buttons, so the
        // player can try again.
        if(status == Ark.ArkClient.ResultStatus.ThirdPartyCancel ||
            status == Ark.ArkClient.ResultStatus.ThirdPartyError)
        {
            m_CloseBtn.gameObject.SetActive(true);
            EnableSpinBtn(true);
            return;
        }

        Debug.Log("Rotary BuyProductCallback: "+ cmdData.serialized, Debug.PrintLevel.all);
        m_resultProdut = new GetProductData();
        JSON param = cmdData.ToJSON("data");

        // The result product is parsed from the "data" field of the reply, using the original
        // product's type.
        BuyCtrl.ParseProductDataRef(ref m_resultProdut, param, m_initProduct.m_type);

        m_resultData = m_resultProdut.m_RotaryData;

        m_RotaryWheelCtrl.AssignNum = m_resultData.m_iHitIndex;

        // The wheel spins only when the reply carries a result; otherwise an error message is
        // shown and the state stays ReadyToSpin.
        if(m_resultData.IsResult())
        {
            Invoke("SpinWheel", 0.5f);
        }
        else
            SystemMessageControl.SystemMsgShow(m_DisconnectPanel, SystemMessageControl.MsgKind.StringMsg, Txt.Button_UnexpectedMsg, PushBtnEventType.NONE, Txt.NON, Txt.NON);
    }
    #endregion
}

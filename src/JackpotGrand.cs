/*
 * Runs the grand jackpot presentation. Start sets up the audio pool, finds the jackpot bar and the
 * lower UI, gives the lower panel a fixed render queue, prepares a disabled collect button and
 * calls Show a second later. Show takes the pending GameData jackpot data and starts the effect,
 * the sound sequence and the award counter. It then enables collect when the counter finishes or
 * the skip time passes, whichever is first. A collect click snaps the award, pays it out and
 * hides, and Hide restores the lower UI.
 */
using UnityEngine;
using System.Collections;

public class JackpotGrand : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GrandJackpotEffect;
    [SerializeField]
    private TicketAudioManager m_AudioManager;

    [SerializeField, Header("Number Label")]
    private NumberAnimation m_AwardCounter;
    [SerializeField]
    private UIWidget m_AwardWidget;

    [SerializeField, Header("LowerPartPlus")]
    private UIButton CollectButton;

    private JackpotMegaData m_MegaData;
    private JackpotInSlot _JackpotBar;
    private bool m_IsCanClick = false;
    private bool m_IsButtonShowing = false;
    private MainGameUIAgent m_LowerPartUI;

    public void Show()
    {
        m_MegaData = GameData.Instance.m_JpData;
        // With no pending data the effect never starts; only the system message is hidden.
        if (m_MegaData == null)
        {
            Debug.LogError("jackpot Mage Data is NULL");
            SystemMessageControl.SystemMsgHide(true);
            return;
        }

        m_GrandJackpotEffect.SetActive(true);
        GetComponent<SetRenderQDynamic>().FixedRQueue();

        StartCoroutine(_DoAudioPlay());

        if (_JackpotBar != null)
        {
            _JackpotBar.DoGetGrandJackpot(m_MegaData.Award, 1, 1);
        }

        m_IsCanClick = false;
        m_IsButtonShowing = false;
        CollectButton.gameObject.SetActive(true);
        // The collect button takes the place of the first user control button, which stays hidden
        // until Hide.
        CollectButton.transform.position = m_LowerPartUI.userControlButtons[0].transform.position;
        m_LowerPartUI.userControlButtons[0].gameObject.SetActive(false);

        m_AwardCounter.SetNumberNow(0);
        if (m_AwardWidget != null)
            m_AwardWidget.alpha = 0;

        // The counter runs for ShowTime from the data while counting from 0 up to the award.
        m_AwardCounter.totalAnimationTime = m_MegaData.ShowTime;
        if (m_MegaData != null)
            m_AwardCounter.SetTargetNumberAnimation(m_MegaData.Award, true);

        // The pending data is consumed here, so later reads of m_JpData find null while this
        // object keeps its own reference.
        GameData.Instance.m_JpData = null;

        // Both coroutines end in _ShowSkipButton, and m_IsButtonShowing makes the later call do
        // nothing.
        StartCoroutine(_DoWaitCounterOver());
        StartCoroutine(_DoWaitToShowSkipButton());
    }

    public void Hide()
    {
        m_AudioManager.StopBGM();
        m_GrandJackpotEffect.SetActive(false);

        // The spin button comes back only when auto play is not active.
        if (!(AutoPlayHandler.Instance != null && AutoPlayHandler.Instance.OnAutoPlayMode == true))
        {
            m_LowerPartUI.userControlButtons[0].gameObject.SetActive(true);
        }
        m_LowerPartUI.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;

        // Also stops the audio sequence and any wait that has not finished.
        StopAllCoroutines();
        SystemMessageControl.SystemMsgHide(true);
    }

    public void OnClickToExit()
    {
        if (m_IsCanClick)
        {
            float _WaitTime = 1.2f;
            // If the counter was still running, the hide waits 1.2 s instead of 0.5 s after it
            // snaps to the full award.
            if (m_AwardCounter.IsFinishAnim) _WaitTime = 0.5f;

            m_AwardCounter.IsFinishAnim = true;
            m_AwardCounter.SetNumberNow(m_MegaData.Award);
            
            // Clearing the flag makes later clicks do nothing, so the payout below runs once per
            // Show.
            m_IsCanClick = false;
            CollectButton.SetState(UIButtonColor.State.Disabled, false);

            if (_JackpotBar != null)
            {
                _JackpotBar.DoClearGrandJackpot(m_MegaData.JackpotNewPool);
                _JackpotBar.IsCanSendGetState = true;
            }
            BarManager.Instance.UpdateAddMoneyNum(m_MegaData.Award);
            // The balance is replaced with the value carried in the data, not increased by the
            // award.
            PlayerData.Instance.m_dMoneyNum = m_MegaData.PlayerBalance;
            
            Invoke("Hide", _WaitTime);
        }
    }

    void Start()
    {
        _InitFormStart();
    }

    private void _InitFormStart()
    {
        m_AudioManager.InitSoundPool(3, 2, 20);
        
        m_GrandJackpotEffect.SetActive(false);

        if (BarManager.Instance != null)
        {
            _JackpotBar = BarManager.Instance.GetTopBarControl().m_JackpotObject.GetComponentInChildren<JackpotInSlot>();
        }

        if (_JackpotBar != null)
        {
            _JackpotBar.IsCanSendGetState = false;
        }

        m_LowerPartUI = FindObjectOfType(typeof(MainGameUIAgent)) as MainGameUIAgent;
        m_LowerPartUI.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        // The lower panel is switched from automatic to a fixed starting render queue; Hide
        // switches it back to Automatic.
        m_LowerPartUI.GetComponent<UIPanel>().startingRenderQueue = 3200;

        InputHandler _InputHandler = FindObjectOfType(typeof(InputHandler)) as InputHandler;

        BaseFunc.SetButtonEnble(CollectButton, false, 0.15f);
        CollectButton.SetState(UIButtonColor.State.Disabled, false);
        // When world scales differ from the first user control button, the collect button takes
        // the spin scale from the input handler.
        if (CollectButton.transform.lossyScale != m_LowerPartUI.userControlButtons[0].transform.lossyScale)
        {
            CollectButton.transform.localScale = _InputHandler.GetSpinScale();
        }
        CollectButton.isEnabled = false;
        CollectButton.gameObject.SetActive(false);

        if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlaySpecialWinSound();
        }

        // Show runs one second after this setup finishes.
        Invoke("Show", 1.0f);
    }

    private void _ShowSkipButton()
    {
        if (m_IsButtonShowing)
            return;

        BaseFunc.SetButtonEnble(CollectButton, true, 0.15f);
        CollectButton.SetState(UIButtonColor.State.Normal, false);
        m_IsCanClick = true;
        m_IsButtonShowing = true;
    }

    private IEnumerator _DoWaitCounterOver()
    {
        while (!m_AwardCounter.IsFinishAnim)
        {
            yield return new WaitForEndOfFrame();
        }

        _ShowSkipButton();
    }

    private IEnumerator _DoWaitToShowSkipButton()
    {
        // Delay comes from ArgsCtrl, so the button can appear before the counter ends.
        yield return new WaitForSeconds(ArgsCtrl.Instance.m_fGrandJackportSkipTime);

        _ShowSkipButton();
    }

    private IEnumerator _DoAudioPlay()
    {
        m_AudioManager.PlaySound("PurseDrop", false, 0, 1);
        yield return new WaitForSeconds(0.5f);

        m_AudioManager.PlaySound("PurseDown", false, 0, 1);
        yield return new WaitForSeconds(0.62f);

        m_AudioManager.PlaySound("GirlVoice", false, 0, 1);
        m_AudioManager.PlayPoolSound("GrandWord", false, 0, 1);
        // The BGM starts only after the playing sounds have stopped.
        while (m_AudioManager.IsSoundPlaying())
        {
            yield return new WaitForEndOfFrame();
        }

        m_AudioManager.PlayBGM("BGM", true, 0, 1);
    }
}

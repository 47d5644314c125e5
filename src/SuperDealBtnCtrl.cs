/*
 * Drives a flash-sale lobby button that shows a countdown and, in a rush-sale layout, a stock
 * count. SetContent picks the layout: a positive total_number selects SHOWLEFT and the rush
 * objects, otherwise the plain button is shown. Update refreshes the countdown about once per
 * second, and Init hides everything when time runs out. In SHOWLEFT it also alternates the rush
 * time and count displays every m_fAnimCirleTime seconds. ResetLeftNum plays a shake-and-explosion
 * coroutine that updates the count label after delays and posts notices, while PlayShinyBgAnim
 * picks the background animation and colour from the remaining count.
 */
using UnityEngine;
using System;
using System.Collections;

public class SuperDealBtnCtrl : MonoBehaviour
{
    enum Mode
    {
        NONE,
        SHOWLEFT,
    }

    public GameObject ButtonObj;
	public TweenScale LeftNumObj;
    public UILabel LeftNumLabel;
    public UILabel LeftTimeLabel;

    public GameObject RushObj;
    public GameObject LeftNumObj_Rush;
    public UILabel LeftNumLabel_Rush;
    public UILabel LeftTimeLabel_Rush;
    public Animator RushAnim;
    public Animator	BGShinyAnim;
    public AudioSource RushSound;
    public ParticleSystem BuyExplosion;
    public UISprite RushSaleBG;
    public UISprite RushSaleShinyBG;
    public GameObject RushSaleTxt;
    public GameObject RushSaleTimeObj;

    /// <summary>
    /// Local clock time when the sale ends, set in SetContent from the server's left_time.
    /// </summary>
    private DateTime m_CountDownDt;
    private Timer m_LeftTimeTimer = new Timer();
    private Timer m_AnimTimer = new Timer();
    private Timer m_RushNoBuyTimer = new Timer();
    private int m_iRushSaleLeftNumber;
    public float m_fAnimCirleTime = 3.0f;
    /// <summary>
    /// Starts true so no countdown runs until SetContent is called.
    /// </summary>
    private bool m_bIsTimeEnd = true;

    private bool m_bIsRushSaleShow = false;
    private Mode m_showMode = Mode.NONE;
    public float ShakeWaitSec;
    public float ExplosionWaitSec = 0.5f;

	void Awake ()
    {
		// Hides the rush children first, then activates their parent, so only the parent is
		// visible until SetContent.
		RushObjActive(false);
		RushObj.SetActive (true);
	}

	void Start ()
	{
	}

    void Update()
    {
        // While time remains, the label is refreshed roughly once per second.
        if (m_LeftTimeTimer.IsAbove(1f, true) && m_bIsTimeEnd == false)
            UpdateTimeLabel();


        // Only the rush layout alternates between time and count.
        if (m_AnimTimer.IsAbove(m_fAnimCirleTime, true) && m_showMode == Mode.SHOWLEFT) {
            PlayAnimation();
        }
    }

    void UpdateTimeLabel()
    {
        int hours = 0;
        int minutes = 0;
        int seconds = 0;
        // For example, 3725 seconds left gives 1 h 2 min 5 s, shown as 01:02:05.
        TimeSpan timespan = m_CountDownDt.Subtract(DateTime.Now);
        if (timespan.TotalSeconds > 0) {
             hours = timespan.Hours;
             minutes = timespan.Minutes;
             seconds = timespan.Seconds;

            LeftTimeLabel.text = hours.ToString().PadLeft(2, '0') + ":" + minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
            LeftTimeLabel_Rush.text = hours.ToString().PadLeft(2, '0') + ":" + minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
			// Writes the remaining seconds back into the shared BuyCtrl.s_FlashSaleInfo so other
			// code reading it sees a current value.
			BuyCtrl.s_FlashSaleInfo.left_time = (float)timespan.TotalSeconds;
        } 
		else {
            // Expiry stops further refreshes and tears the display down through Init.
            m_bIsTimeEnd = true;
            LeftTimeLabel.text = "00:00:00";
            LeftTimeLabel_Rush.text = "00:00:00";
            Init();
        }

        //RushSale
        if (m_showMode == Mode.SHOWLEFT && m_RushNoBuyTimer.IsAbove(ArgsCtrl.Instance.m_fRushSale_NoBuy_Timeout, true) && m_bIsRushSaleShow) {
            // Posts the no-purchase notice when the rush layout is showing and the stock count has
            // not changed within the configured timeout. ResetLeftNum and Init restart that timer.
            NotifyBar.Instance.InsertContentRealtime(MultLang.GetText(Txt.RUSHSALE_NOTIFY_NOBUY_TXT));
        }
        PlayShinyBgAnim();
    }

	private void RushObjActive(bool active)
    {
		m_bIsRushSaleShow = active;
		RushSaleBG.gameObject.SetActive(active);
		RushSaleShinyBG.gameObject.SetActive(active);
		// TigerCtrl also receives the shiny background with the same active flag.
		TigerCtrl.ShowGameObject(RushSaleShinyBG.gameObject, active, 10000);

		LeftNumLabel_Rush.gameObject.SetActive(active);
		RushSaleTxt.SetActive(active);
		RushSaleTimeObj.SetActive(active);
	}

	public bool CheckHaveFlashSale()
	{
		// Reports true while either the rush layout or the plain button is visible.
		return (m_bIsRushSaleShow || ButtonObj.activeSelf);
	}

    public void Init()
    {
        ButtonObj.SetActive(false);
        LeftNumObj.gameObject.SetActive(false);
		// Zero scale makes the count tween grow in from nothing when it is next played.
		LeftNumObj.gameObject.transform.localScale = Vector3.zero;
		RushObjActive(false);
		LeftTimeLabel_Rush.gameObject.SetActive(false);
		LeftNumLabel_Rush.gameObject.transform.localPosition = MultLang.GetWidgetPos(MultLangSet._Lobby, MultLang.WidgetType.Label, 745);
		ChangeRushSaleBgColor(Color.white);
		m_RushNoBuyTimer.Reset();
    }

    public void SetContent(FlashSaleInfo _flashSaleInfo)
    {
        m_bIsTimeEnd = false;
        if (_flashSaleInfo.total_number > 0)
			m_showMode = Mode.SHOWLEFT;
        else
            m_showMode = Mode.NONE;

        // In SHOWLEFT the count starts from total_number, otherwise from left_number.
        int left_num = (m_showMode == Mode.SHOWLEFT) ? _flashSaleInfo.total_number : _flashSaleInfo.left_number;
        string lnumber = left_num.ToString();

        // Converts the server's remaining seconds into an absolute end time, so later ticks
        // subtract the current time from it.
        m_CountDownDt = DateTime.Now.AddSeconds(_flashSaleInfo.left_time);
        int hours = 0;
        int minutes = 0;
        int seconds = 0;
        TimeSpan timespan = m_CountDownDt.Subtract(DateTime.Now);

        hours = timespan.Hours;
        minutes = timespan.Minutes;
        seconds = timespan.Seconds;
        LeftTimeLabel.text = hours.ToString().PadLeft(2, '0') + ":" + minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
        LeftNumLabel.text = string.Format(MultLang.GetText(Txt.SUPER_DEAL_BTN_LEFT), lnumber);

        //RushSale
        LeftTimeLabel_Rush.text = hours.ToString().PadLeft(2, '0') + ":" + minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
        LeftNumLabel_Rush.text = lnumber;

		if (m_showMode == Mode.SHOWLEFT)
			RushObjActive(true);
		else
            ButtonObj.SetActive(true);

		m_iRushSaleLeftNumber = left_num;
        PlayShinyBgAnim();
    }

    public void ResetLeftNum(int number) 
    {
        m_iRushSaleLeftNumber = number;
        // The animation runs only when the shown count differs from the new number.
        if (LeftNumLabel_Rush.text != number.ToString()) {
            ShowLeftNumLabel_Rush();
            m_AnimTimer.Reset();
            // The label is rewritten inside the coroutine after the shake and explosion, not here.
            StartCoroutine(RushAnimation(number));
            m_RushNoBuyTimer.Reset();
        }
    }

    void PlayShinyBgAnim() 
    {
        if (!BGShinyAnim.gameObject.activeSelf)
            BGShinyAnim.gameObject.SetActive(true);
        // Below the first gate the fast heartbeat animation plays, and below the last gate the
        // background also turns red. For example, with gates 20 and 5, a count of 10 gives fast
        // and white, 3 gives fast and red, and 30 gives slow and white.
        if (m_iRushSaleLeftNumber < ArgsCtrl.Instance.m_iRushSale_first_gate) {
            Debug.Log("PlayShinyBgAnim isPlaying HappHour_Effect = "+ BGShinyAnim.GetCurrentAnimatorStateInfo(0).IsTag("heart_beat"), Debug.PrintLevel.all);
            // The state-tag check avoids restarting an animation that is already playing.
            if (!BGShinyAnim.GetCurrentAnimatorStateInfo(0).IsTag("heart_beat"))
                BGShinyAnim.Play("HappyHour_Effect");
            ChangeRushSaleBgColor(Color.white);
            if (m_iRushSaleLeftNumber < ArgsCtrl.Instance.m_iRushSale_last_gate) {
                ChangeRushSaleBgColor(Color.red);
            }
        }
        else {
            Debug.Log("PlayShinyBgAnim isPlaying HappyHour_Effect_Slow = " + BGShinyAnim.GetCurrentAnimatorStateInfo(0).IsTag("slow"), Debug.PrintLevel.all);
            if (!BGShinyAnim.GetCurrentAnimatorStateInfo(0).IsTag("slow"))
                BGShinyAnim.Play("HappyHour_Effect_Slow");
            ChangeRushSaleBgColor(Color.white);
        }
    }

    private void ChangeRushSaleBgColor(Color color)
    {
        RushSaleBG.color = color;
        RushSaleShinyBG.color = color;
    }

    IEnumerator RushAnimation(int number)
    {
        RushAnim.Play("RushSaleShake");
        // The ShakeWaitSec pause applies only when the sound actually plays.
        if (RushSound != null && GameManager.Instance.m_bIsSoundOn) {
            RushSound.Play();
            yield return new WaitForSeconds(ShakeWaitSec);
        }

        BuyExplosion.Play();
        yield return new WaitForSeconds(ExplosionWaitSec);

        LeftNumLabel_Rush.text = number.ToString();

        yield return new WaitForSeconds(0.5f);

        if (NotifyBar.Instance != null && number > 0) {
			// Counts under the last gate use the last-items wording.
			if (number < ArgsCtrl.Instance.m_iRushSale_last_gate)
                NotifyBar.Instance.InsertContentRealtime(string.Format(MultLang.GetText(Txt.RUSHSALE_NOTIFY_LAST_BUY_TXT), number.ToString()));
            else
                NotifyBar.Instance.InsertContentRealtime(string.Format(MultLang.GetText(Txt.RUSHSALE_NOTIFY_BUY_TXT), number.ToString()));
        }

        // At zero stock the rush layout is hidden one second after the notice step.
        if (number <= 0)
        {
            yield return new WaitForSeconds(1f);
            RushObjActive(false);
        }
    }

    void PlayAnimation()
    {
        // Alternates the displays: time becomes count, count becomes time, and if neither is
        // showing the time is shown.
        if (LeftTimeLabel_Rush.gameObject.activeSelf) {
            ShowLeftNumLabel_Rush();
        }
        else if (LeftNumObj_Rush.gameObject.activeSelf) {
            ShowLeftTimeLabel_Rush();
        }
        else if (!LeftTimeLabel_Rush.gameObject.activeSelf && !LeftNumObj_Rush.gameObject.activeSelf) {
            ShowLeftTimeLabel_Rush();
        }
    }

    void ShowLeftNumLabel()
    {
        LeftTimeLabel.gameObject.SetActive(false);
		LeftNumObj.gameObject.SetActive(true);
        // Restarts the scale tween from its beginning each time the count is shown.
        LeftNumObj.ResetToBeginning();
        LeftNumObj.PlayForward();
    }

	void ShowLeftTimeLabel()
	{
		LeftNumObj.gameObject.transform.localScale = Vector3.zero;
		LeftNumObj.gameObject.SetActive(false);
	}

	void ShowLeftNumLabel_Rush()
	{
		LeftTimeLabel_Rush.gameObject.SetActive(false);
		LeftNumObj_Rush.gameObject.SetActive(true);
	}

	void ShowLeftTimeLabel_Rush()
	{
		LeftTimeLabel_Rush.gameObject.SetActive(true);
		LeftNumObj_Rush.gameObject.SetActive(false);
	}
}

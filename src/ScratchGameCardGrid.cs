/*
 * Runs one cell of a scratch card: its cover, the coin and ticket amounts under it, an optional
 * bonus letter and a fire effect for a super win. Setup loads the values. The public calls Cover,
 * ScratchButNotOpen, Scratch and Open only change the status. Each frame, updateStatus runs a
 * status's start-up work the first time it sees that status, then checks the status timer and
 * tweeners to move on. The usual order is Closed, an optional ShinClosedSprite, ShowHitEffect,
 * PlayScratchAnim, ScalingForward, ScalingBackward, then either Opened or the three bonus states
 * ending in Opened. Results are reported through BonusFloatCompleteEvt and JumpOver.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using System.Collections.Generic;

public class ScratchGameCardGrid : MonoBehaviour
{
#region Status
    /// <summary>
    /// Cell states, listed in the order a full reveal passes through them. None is the starting
    /// value, and updateStatus has no case for it, so nothing happens until a public call sets
    /// another status.
    /// </summary>
    public enum Status
    {
        None = 0,
        Closed,
        ShinClosedSprite,
        ShowHitEffect,
        PlayScratchAnim,
        ScalingForward,
        ScalingBackward,
        HighlightBonus,
        BonusMoveToPos1,
        BonusMoveToPos2,
        Opened,
    };

    /// <summary>
    /// Reset whenever updateStatus sees a new status. GetTime is then compared with durations in
    /// seconds to decide when to leave a state.
    /// </summary>
    private Timer _statusTimer = new Timer();

    /// <summary>
    /// _nowStatus is the status asked for. _lastStatus is the one before it and changes only when
    /// the status really changes.
    /// </summary>
    private Status _nowStatus;
    private Status _lastStatus;
    /// <summary>
    /// The status updateStatus last acted on. When it differs from _nowStatus, the start-up branch
    /// of the new state runs once.
    /// </summary>
    private Status _statusTmp;

    public Status NowStatus
    {
        get { return _nowStatus; }
    }

    public Status LastStatus
    {
        get { return _lastStatus; }
    }

#endregion

#region Front Widget
    public UISpriteAnimationPlus ScratchAnim;
    /// <summary>
    /// Sprite names set on ScratchAnim's UISprite when the animation is not playing: the first
    /// frame while covered, the last frame once revealed.
    /// </summary>
    public string ScratchAnimFirstFrame = "000";
    public string ScratchAnimLastFrame = "999";

    public UIWidget CoverSprite;
    
    public UIWidget CoverSpriteLight;
    public Animation CoverSpriteColoring;
    public AnimationClip CoverSpriteColoringClip;
#endregion

#region Background Widget
    public UISprite BackSprite;

    /// <summary>
    /// Back sprite names: style 1 when the cell has no bonus letter, style 2 when it has one (see
    /// Setup).
    /// </summary>
    private string _backSpriteStyle1 = "Hot_gift_card01";
    private string _backSpriteStyle2 = "Hot_gift_card02";
#endregion

#region Coin Widget
    public UILabelPlus CoinLabel;
    public UISprite CoinSprite;
    public int Coin;

    /// <summary>
    /// Depth 2 values and the Z values draw the coin above nearby widgets while it is scaled up in
    /// ScalingForward. ScalingBackward puts the depth back to depth 1.
    /// </summary>
    private int _coinSpriteZ2 = -1;
    private int _coinLabelZ2 = -10;
    private int _coinSpriteDepth1 = 7;
    private int _coinSpriteDepth2 = 25;

    /// <summary>
    /// Replaced in Start with the colours the widgets were built with. The Multiply methods scale
    /// these, so before Start they work from white.
    /// </summary>
    private Color _coinLabelOriginalColor = Color.white;
    private Color _coinSpriteOriginalColor = Color.white;
#endregion

#region Ticket Widget
    public UILabelPlus TicketLabel;
    public UISprite TicketSprite;
    public int Ticket;

    private int _ticketLabelZ1 = -1;
    private int _ticketLabelZ2 = -10;
    private int _ticketSpriteZ1 = -1;
    private int _ticketSpriteZ2 = -10;
    /// <summary>
    /// Ticket depth 2 is used during ScalingForward and depth 1 after ScalingBackward, in the same
    /// way as the coin values.
    /// </summary>
    private int _ticketSpriteDepth1 = 9;
    private int _ticketSpriteDepth2 = 25;

    private Color _ticketLabelOriginalColor = Color.white;
    private Color _ticketSpriteOriginalColor = Color.white;
#endregion

#region Bonus Widget
    public UISprite BonusLetterSpriteDark;
    public UISprite BonusLetterSpriteLight;
    public TweenAlpha BonusLetterSpriteLightAlphaer;

    /// <summary>
    /// Light letter depth: depth 1 while hidden or idle, depth 2 while it is highlighted and
    /// floating, so it draws above the rest of the cell.
    /// </summary>
    private int _bonusLetterSpriteLightDepth1 = 6;
    private int _bonusLetterSpriteLightDepth2 = 30;

    private Color _bonusLetterSpriteDarkOriginalColor = Color.white;
    private Color _bonusLetterSpriteLightOriginalColor = Color.white;

    /// <summary>
    /// Not saved in the scene. Setup sets it, and it chooses the sound in ScalingForward and
    /// whether the fire effect runs.
    /// </summary>
    [System.NonSerialized]
    public bool IsSuperWin = false;
#endregion

#region Animation Widget
    public UIButton ClickRegionBtn;
    public ParticleSystem ParticleOpening;
    public ParticleSystem ParticleFlying;
#endregion

#region Bonus Float Widget
    /// <summary>
    /// An empty string means the cell has no bonus letter. Any value other than b, o, n, u or s (in
    /// either case) falls back to the B sprites and the B goal.
    /// </summary>
    public string BonusLetter = string.Empty;
    public TweenPosition BonusLetterMover;
    public Transform BonusLetterPosStart;
    public Transform BonusLetterPosGoal1;
    public Transform BonusLetterPosGoalB;
    public Transform BonusLetterPosGoalO;
    public Transform BonusLetterPosGoalN;
    public Transform BonusLetterPosGoalU;
    public Transform BonusLetterPosGoalS;
    public TweenScale BonusLetterScaler;

    /// <summary>
    /// Captured from BonusLetterScaler's transform in Start, so the two goal scales below follow
    /// the scale the letter was built with.
    /// </summary>
    private Vector3 _bonusLetterScaleStart = Vector3.one;
    /// <summary>
    /// Worked from the start scale on every read. A start of (2,2,1) gives (3,3,1) here and
    /// (0.7,0.7,1) for goal 2, with z kept as it is.
    /// </summary>
    private Vector3 _bonusLetterScaleGoal1
    {
        get
        {
            return new Vector3(_bonusLetterScaleStart.x * 1.5f, _bonusLetterScaleStart.y * 1.5f, _bonusLetterScaleStart.z);
        }
    }
    private Vector3 _bonusLetterScaleGoal2
    {
        get
        {
            return new Vector3(_bonusLetterScaleStart.x * 0.35f, _bonusLetterScaleStart.y * 0.35f, _bonusLetterScaleStart.z);
        }
    }

    public delegate void BonusFloatComplete(string letter);
    /// <summary>
    /// Raised once with the letter at the end of BonusMoveToPos2, after the status has already been
    /// set to Opened.
    /// </summary>
    public event BonusFloatComplete BonusFloatCompleteEvt;
#endregion

#region Management
    public TweenScale CoinScaler;
    public TweenScale TicketScaler;

    public SymbolLabel CoinAlignment;
    public SymbolLabel TicketAlignment;
    public int CoinAlignGap = 15;
    public int TicketAlignGap = 30;

    public TweenAlpha BackSpriteFader;
    public GameObject BackSpriteFireRoot;
    public ParticleSystem BackSpriteFireShot;
    public ParticleSystem[] BackSpriteFireCircle;
    public Animation BackSpriteFireCircleAnim;

    /// <summary>
    /// True after Setup and false again once the Closed state runs unSetup. The reveal calls only
    /// log a warning when it is false; they still go ahead.
    /// </summary>
    private bool _isSetted = false;
    public bool IsSetted 
    {
        get { return _isSetted; }
    }

    /// <summary>
    /// Invoked with this grid 1 second after the fire circle lights, so it only fires on a super
    /// win.
    /// </summary>
    public GridEvent JumpOver = new GridEvent();
    public class GridEvent : UnityEvent<ScratchGameCardGrid> { }
#endregion

#region Audio
    public TicketAudioManager AudioCtrl;
#endregion

    /// <summary>
    /// Stores the cell's values and shows only the non-zero amounts and the dark letter. Entering
    /// Closed runs unSetup, which wipes these values, so call Setup only after a Cover call has
    /// been handled by Update. Each call with a listener adds it again; unSetup does not remove
    /// listeners.
    /// </summary>
    public void Setup(int coin, int ticket, string bonusLetter, bool issuperwin, UnityEngine.Events.UnityAction<ScratchGameCardGrid> overevent)
    {
        Coin = coin;
        Ticket = ticket;
        BonusLetter = bonusLetter;
        IsSuperWin = issuperwin;
        if (overevent != null)
        {
            JumpOver.AddListener(overevent);
        }

        bool coinisShow = Coin > 0 ? true : false;
        showCoinWidgets(coinisShow);

        bool ticketisShow = Ticket > 0 ? true : false;
        showTicketWidgets(ticketisShow);

        // Any non-empty letter counts as a bonus, even one outside b, o, n, u and s.
        bool bonusLetterisShow = BonusLetter != string.Empty ? true : false;
        showBonusLetterDarkWidget(bonusLetterisShow);

        // letter 是 super bonus
        if (bonusLetterisShow)
        {
            BackSprite.spriteName = _backSpriteStyle2;
        }
        else
        {
            BackSprite.spriteName = _backSpriteStyle1;
        }

        _isSetted = true;
    }

    /// <summary>
    /// Turns the super-win fire on or off. When on, the spark starts after delay, and the circle
    /// and the fade both start 0.3 s later if followStep is set, or at the same moment if it is
    /// not. For example, from ScalingForward (delay 0.5, followStep true) the spark starts at 0.5 s
    /// and the circle and fade at 0.8 s, and JumpOver then fires at 1.8 s.
    /// </summary>
    private void switchBackSpriteFire(bool isOn, float delay, bool followStep)
    {
        // Negative delays are clamped so the waits below never get a negative time.
        if (delay < 0f) {
            delay = 0f;
        }

        if (isOn)
        {
            float sparkDelay = 0.2f;
            float lightDelay = sparkDelay + 0.1f;
            if (!followStep) {
                sparkDelay = lightDelay = 0f;
            }

            BackSpriteFireRoot.SetActive(true);
            StartCoroutine("delayToSparkFire", delay);
            StartCoroutine("delayToLitFire", delay + sparkDelay);
            StartCoroutine("delayToMeltBackSprite", delay + lightDelay);
        }
        else 
        {
            // These string-name stops match the coroutines started by name above, so delays
            // already pending are cancelled when the effect is switched off.
            StopCoroutine("delayToSparkFire");
            StopCoroutine("delayToLitFire");
            StopCoroutine("delayToMeltBackSprite");

            BackSpriteFireShot.enableEmission = false;
            BackSpriteFireShot.Clear();
            BackSpriteFireShot.Stop();

            for (int i = 0; i < BackSpriteFireCircle.Length; ++i)
            {
                if (BackSpriteFireCircle[i] == null) continue;

                BackSpriteFireCircle[i].enableEmission = false;
                BackSpriteFireCircle[i].Clear();
                BackSpriteFireCircle[i].Stop();
            }

            BackSpriteFireCircleAnim.Stop();

            // Turning off also undoes the fade. The alpha is set back to 1 and the sprite is
            // updated at once, so the back sprite is fully visible again in the same frame.
            BackSpriteFader.Reset();
            BackSpriteFader.enabled = false;

            BackSprite.alpha = 1f;
            BackSprite.OnUpdateNow();
            BackSprite.Update();

            // The root's active flag is what the Opened state checks to tell whether the fire is
            // already running.
            BackSpriteFireRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the spark once. Clear removes particles left from an earlier run before playing.
    /// </summary>
    private IEnumerator delayToSparkFire(float delay)
    {
        yield return new WaitForSeconds(delay);

        BackSpriteFireShot.enableEmission = true;
        BackSpriteFireShot.Clear();
        BackSpriteFireShot.loop = false;
        BackSpriteFireShot.Play();
    }

    /// <summary>
    /// Lights the looping circle particles and their animation, and shows the scratch sprite's last
    /// frame with its sprite hidden. One second later it tells JumpOver listeners.
    /// </summary>
    private IEnumerator delayToLitFire(float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < BackSpriteFireCircle.Length; ++i)
        {
            if (BackSpriteFireCircle[i] == null) continue;

            BackSpriteFireCircle[i].enableEmission = true;
            BackSpriteFireCircle[i].Clear();
            BackSpriteFireCircle[i].loop = true;
            BackSpriteFireCircle[i].Play();
        }

        BackSpriteFireCircleAnim.Play();

        switchScratchAnim(false, true, false);

        yield return new WaitForSeconds(1f);

        JumpOver.Invoke(this);
    }

    /// <summary>
    /// Fades the back sprite linearly from alpha 1 to 0 over 1.5 s, playing once. Reset makes the
    /// fade start again from 1 even if it ran before.
    /// </summary>
    private IEnumerator delayToMeltBackSprite(float delay)
    {
        yield return new WaitForSeconds(delay);

        BackSpriteFader.duration = 1.5f;
        BackSpriteFader.method = UITweener.Method.Linear;
        BackSpriteFader.style = UITweener.Style.Once;
        BackSpriteFader.from = 1f;
        BackSpriteFader.to = 0f;

        BackSpriteFader.Reset();
        BackSpriteFader.Play(true);
    }

    /// <summary>
    /// Scales the label down as the number gets longer. For example, 12345 gives 25, 999 gives 45
    /// and 100000 gives 20; the z scale stays 1.
    /// </summary>
    private void setFontSize(UILabelPlus label, int val)
    {
        if (val >= 100000) {
            label.transform.localScale = new Vector3(20f, 20f, 1f);
        }
        else if (val >= 10000) {
            label.transform.localScale = new Vector3(25f, 25f, 1f);
        }
        else if (val >= 1000) {
            label.transform.localScale = new Vector3(35f, 35f, 1f);
        }
        else {
            label.transform.localScale = new Vector3(45f, 45f, 1f);
        }
    }

    /// <summary>
    /// Clears the values, hides every value widget and turns the fire off, so a covered cell shows
    /// nothing from the last round.
    /// </summary>
    private void unSetup()
    {
        Coin = 0;
        showCoinWidgets(false);

        Ticket = 0;
        showTicketWidgets(false);

        BonusLetter = string.Empty;
        showBonusLetterDarkWidget(false);
        showBonusLetterLightWidget(false, _bonusLetterSpriteLightDepth1);

        switchBackSpriteFire(false, 0f, false);

        _isSetted = false;
    }

    /// <summary>
    /// Accepted only in Closed. It moves to ShinClosedSprite, which lights the cover and plays its
    /// colouring animation, and returns false otherwise, so repeated calls during a reveal are
    /// ignored.
    /// </summary>
    public bool ScratchButNotOpen()
    {
        if (_nowStatus != Status.Closed) {
            return false;
        }

        if (!_isSetted) {
            Debug.LogWarning("[ScratchGameCardGrid] [ScratchButNotOpen] grid data has not be setup");
        }

        setStatus(Status.ShinClosedSprite);
        return true;
    }

    /// <summary>
    /// Starts the reveal from Closed or ShinClosedSprite only. In any other state it returns false
    /// and changes nothing.
    /// </summary>
    public bool Scratch()
    {
        if (_nowStatus != Status.Closed && _nowStatus != Status.ShinClosedSprite) {
            return false;
        }

        if (!_isSetted) {
            Debug.LogWarning("[ScratchGameCardGrid] [Scratch] grid data has not be setup");
        }

        setStatus(Status.ShowHitEffect);
        return true;
    }

    /// <summary>
    /// Jumps straight to Opened from any state, skipping the scratch, scaling and bonus steps. The
    /// Opened branch then shows the final look, including the fire on a super win.
    /// </summary>
    public void Open()
    {
        if (!_isSetted) {
            Debug.LogWarning("[ScratchGameCardGrid] [Open] grid data has not be setup");
        }

        setStatus(Status.Opened);
    }

    /// <summary>
    /// If the status is already Closed, setStatus makes no change and the Closed start-up work
    /// (including unSetup) does not run again.
    /// </summary>
    public void Cover()
    {
        setStatus(Status.Closed);
    }

    /// <summary>
    /// Multiplies the RGB of the captured colours by m and keeps their alpha. For example, m = 0.5
    /// turns white into mid grey with the same alpha, and m = 1 puts back the original colour.
    /// </summary>
    public void MultiplyCoinColor(float m)
    {
        Color c = _coinLabelOriginalColor * m;
        c.a = _coinLabelOriginalColor.a;
        CoinLabel.color = c;

        c = _coinSpriteOriginalColor * m;
        c.a = _coinSpriteOriginalColor.a;
        CoinSprite.color = c;
    }

    public void MultiplyTicketColor(float m)
    {
        Color c = _ticketLabelOriginalColor * m;
        c.a = _ticketLabelOriginalColor.a;
        TicketLabel.color = c;

        c = _ticketSpriteOriginalColor * m;
        c.a = _ticketSpriteOriginalColor.a;
        TicketSprite.color = c;
    }

    public void MultiplyBonusLetterDarkColor(float m)
    {
        Color c = _bonusLetterSpriteDarkOriginalColor * m;
        c.a = _bonusLetterSpriteDarkOriginalColor.a;

        BonusLetterSpriteDark.color = c;
    }

    public void MultiplyBonusLetterLightColor(float m)
    {
        Color c = _bonusLetterSpriteLightOriginalColor * m;
        c.a = _bonusLetterSpriteLightOriginalColor.a;

        BonusLetterSpriteLight.color = c;
    }

    /// <summary>
    /// The text is always updated from Coin, even when the widgets are hidden.
    /// </summary>
    private void showCoinWidgets(bool isShow)
    {
        string coinString = ChangeThousandToK.CheckMoney(Coin, true);
        CoinLabel.text = coinString;
        CoinLabel.enabled = isShow;
        CoinSprite.enabled = isShow;
    }

    private void showTicketWidgets(bool isShow)
    {
        TicketLabel.text = ParseNumberToStringWithComma.Parse(Ticket);
        TicketLabel.enabled = isShow;
        TicketSprite.enabled = isShow;
    }

    private void showBonusLetterDarkWidget(bool isShow)
    {
        BonusLetterSpriteDark.spriteName = parseBonusLetterToSpriteName_Dark();
        BonusLetterSpriteDark.enabled = isShow;
    }

    private void showBonusLetterLightWidget(bool isShowSprite, int depth)
    {
        BonusLetterSpriteLight.spriteName = parseBonusLetterToSpriteName_Light();
        BonusLetterSpriteLight.enabled = isShowSprite;
        BonusLetterSpriteLight.depth = depth;
    }

    /// <summary>
    /// Matches the letter in either case. An empty or unknown letter keeps the default B_b, and the
    /// light version below does the same with L_b.
    /// </summary>
    private string parseBonusLetterToSpriteName_Dark()
    {
        string name = "B_b";
        string letter = BonusLetter.ToLower();
        switch(letter)
        {
        case "b":
            name = "B_b";
            break;
        case "o":
            name = "B_o";
            break;
        case "n":
            name = "B_n";
            break;
        case "u":
            name = "B_u";
            break;
        case "s":
            name = "B_s";
            break;
        }
        return name;
    }

    private string parseBonusLetterToSpriteName_Light()
    {
        string name = "L_b";
        string letter = BonusLetter.ToLower();
        switch(letter)
        {
        case "b":
            name = "L_b";
            break;
        case "o":
            name = "L_o";
            break;
        case "n":
            name = "L_n";
            break;
        case "u":
            name = "L_u";
            break;
        case "s":
            name = "L_s";
            break;
        }
        return name;
    }

    /// <summary>
    /// Changing the status only here lets updateStatus detect a change by comparing with
    /// _statusTmp. When called from inside updateStatus, the new state's start-up branch runs on
    /// the next frame.
    /// </summary>
    private void setStatus(Status s)
    {
        if (_nowStatus != s) {
            _lastStatus = _nowStatus;
            _nowStatus = s;
        }
    }

    /// <summary>
    /// Picks the goal transform for the letter's final slot, matching the letter in either case.
    /// Any other letter falls back to the B goal.
    /// </summary>
    private Transform getFinalGoal(string letter)
    {
        Transform pos = BonusLetterPosGoalB;
        letter = letter.ToLower();
        switch(letter)
        {
        case "b":
            pos = BonusLetterPosGoalB;
            break;
        case "o":
            pos = BonusLetterPosGoalO;
            break;
        case "n":
            pos = BonusLetterPosGoalN;
            break;
        case "u":
            pos = BonusLetterPosGoalU;
            break;
        case "s":
            pos = BonusLetterPosGoalS;
            break;
        }
        return pos;
    }

    private void switchCoverSprite(bool isShow)
    {
        switchSprite(CoverSprite, isShow);
    }

    /// <summary>
    /// Shows or hides the lit cover and plays or stops its colouring animation separately, so the
    /// light can be hidden while the animation keeps playing, or the reverse.
    /// </summary>
    private void switchCoverSpriteLight(bool isShow, bool isPlayAnim)
    {
        switchSprite(CoverSpriteLight, isShow);
        switchAnim(CoverSpriteColoring, isPlayAnim);
    }

    // don't pass ui sprite animation
    private void switchSprite(UIWidget sp, bool isShow)
    {
        if (sp == null) {
            return;
        }

        sp.enabled = isShow;
    }

    /// <summary>
    /// A missing Animation is skipped, as with switchSprite.
    /// </summary>
    private void switchAnim(Animation ani, bool play)
    {
        if (ani == null) {
            return;
        }
        
        if (play) {
            ani.Play();
        }
        else {
            ani.Stop();
        }
    }

    /// <summary>
    /// When the sprite is shown, the tween's colour is put back to its from colour first. The tween
    /// either restarts from the beginning or is disabled, which leaves the colour where it was set.
    /// </summary>
    private void switchSpriteAndTweenColor(UIWidget sp, TweenColor tc, bool isShow, bool isTweenColor)
    {
        sp.enabled = isShow;
        if (isShow) {
            tc.color = tc.from;
        }
        if (isTweenColor) {
            tc.Reset();
            tc.Play(true);
        }
        else {
            tc.enabled = false;
        }
    }

    /// <summary>
    /// Run every frame from Update. For each status, the isNewStatus branch does the one-time
    /// setup, and the other branch waits for a timer or a tweener to finish before calling
    /// setStatus.
    /// </summary>
    void updateStatus()
    {
        //update status timer for once
        bool isNewStatus = false;
        if (_nowStatus != _statusTmp)
        {
            isNewStatus = true;
            _statusTimer.Reset();
            _statusTmp = _nowStatus;
        }

        //update status
        switch(_nowStatus)
        {

        case Status.Closed:
            
            // Resets the cell to its covered look and calls unSetup, which clears the Setup data.
            if (isNewStatus)
            {
                switchScratchAnim(false, false, false);
                switchCoverSprite(true);
                switchCoverSpriteLight(false, false);
                unSetup();
            }

            break;

        case Status.ShinClosedSprite:

            if (isNewStatus)
            {
                switchCoverSpriteLight(true, true);
                // The fire is switched off here so a lit cover never shows fire left over from an
                // earlier reveal.
                switchBackSpriteFire(false, 0f, false);
            }
            
            break;

        case Status.ShowHitEffect:
            
            if (isNewStatus)
            {
                switchCoverSprite(true);
                switchCoverSpriteLight(false, false);
                AudioCtrl.PlaySound("ClickGrid");
            }
            else
            {
                // The hit effect is held for 0.15 s before the scratch animation starts.
                if (_statusTimer.GetTime() >= 0.15f)
                {
                    ParticleOpening.Stop();
                    setStatus(Status.PlayScratchAnim);
                }
            }

            break;

        case Status.PlayScratchAnim:

            if (isNewStatus)
            {
                showBonusLetterLightWidget(false, _bonusLetterSpriteLightDepth1);
                switchCoverSprite(false);
                switchCoverSpriteLight(false, false);
                switchScratchAnim(true, false, true);

                AudioCtrl.PlaySound("ScratchGrid");
            }
            else
            {
                bool isFinish = false;
                // The animation component being disabled is taken to mean the run has ended. Then
                // the last frame is shown and the amounts start scaling.
                isFinish = ScratchAnim.enabled;
                if (!isFinish)
                {
                    switchScratchAnim(true, true, false);
                    setStatus(Status.ScalingForward);
                }
            }

            break;

        case Status.ScalingForward:

            // The coin and the ticket scale from 1 to 1.5 over 0.5 s. A value of 0 or below is not
            // scaled, and its depth and Z stay as they were.
            float forwardTime = 0.5f;

            //init
            Vector3 forwardScaleFrom = new Vector3(1f, 1f, 1f);
            Vector3 forwardScaleTarget = new Vector3(1.5f, 1.5f, 1f);

            if (isNewStatus)
            {

                //coin
                if (Coin > 0)
                {
                    CoinSprite.depth = _coinSpriteDepth2;
                    CoinLabel.depth = _coinSpriteDepth2;
                    CoinSprite.transform.localPosition = new Vector3(CoinSprite.transform.localPosition.x, CoinSprite.transform.localPosition.y, _coinSpriteZ2);
                    CoinLabel.transform.localPosition = new Vector3(CoinLabel.transform.localPosition.x, CoinLabel.transform.localPosition.y, _coinLabelZ2);

                    CoinScaler.duration = forwardTime;
                    CoinScaler.from = forwardScaleFrom;
                    CoinScaler.to = forwardScaleTarget;
                    CoinScaler.Reset();
                    CoinScaler.Play(true);
                }

                //ticket
                if (Ticket > 0)
                {
                    TicketSprite.depth = _ticketSpriteDepth2;
                    TicketLabel.depth = _ticketSpriteDepth2;
                    TicketSprite.transform.localPosition = new Vector3(TicketSprite.transform.localPosition.x, TicketSprite.transform.localPosition.y, _ticketSpriteZ2);
                    TicketLabel.transform.localPosition = new Vector3(TicketLabel.transform.localPosition.x, TicketLabel.transform.localPosition.y, _ticketLabelZ2);

                    TicketScaler.duration = forwardTime;
                    TicketScaler.from = forwardScaleFrom;
                    TicketScaler.to = forwardScaleTarget;
                    TicketScaler.Reset();
                    TicketScaler.Play(true);
                }

                if (IsSuperWin)
                {
                    AudioCtrl.PlaySound("ShowAwardResult2");
                }
                else
                {
                    AudioCtrl.PlaySound("ShowAwardResult1");
                }

                // super bonus
                if (_isSetted && IsSuperWin)
                {
                    switchBackSpriteFire(true, forwardTime, true);
                }
            }
            else
            {
                // It moves on only after 0.5 s have passed and both scalers report disabled,
                // whichever comes later.
                if (_statusTimer.GetTime() > forwardTime)
                {
                    if (!CoinScaler.enabled && !TicketScaler.enabled)
                    {
                        setStatus(Status.ScalingBackward);
                    }

                }
            }

            break;

        case Status.ScalingBackward:

            // Both scalers run back from 1.5 to 1 over 0.5 s, even for a value that was not scaled
            // up.
            float backwardTime = 0.5f;
                
            //init
            Vector3 backwardScaleFrom = new Vector3(1.5f, 1.5f, 1f);
            Vector3 backwardScaleTarget = new Vector3(1f, 1f, 1f);

            if (isNewStatus)
            {
                CoinScaler.duration = backwardTime;
                CoinScaler.from = backwardScaleFrom;
                CoinScaler.to = backwardScaleTarget;
                CoinScaler.Reset();
                CoinScaler.Play(true);

                TicketScaler.duration = backwardTime;
                TicketScaler.from = backwardScaleFrom;
                TicketScaler.to = backwardScaleTarget;
                TicketScaler.Reset();
                TicketScaler.Play(true);
            }
            else
            {
                if (_statusTimer.GetTime() > backwardTime)
                {
                    if (!CoinScaler.enabled && !TicketScaler.enabled)
                    {
                        CoinSprite.depth = _coinSpriteDepth1;
                        CoinLabel.depth = _coinSpriteDepth1;
                        TicketSprite.depth = _ticketSpriteDepth1;
                        TicketLabel.depth = _ticketSpriteDepth1;

                        // Cells with no letter finish here. Cells with a letter go on to the
                        // highlight and the float.
                        if (BonusLetter != string.Empty)
                        {
                            setStatus(Status.HighlightBonus);
                        }
                        else
                        {
                            setStatus(Status.Opened);
                        }
                    }

                }
            }

            break;

        case Status.HighlightBonus:

            float aTime = 0.5f;

            if (isNewStatus)
            {
                // Only cells with a letter reach this state, so isShow is true here. The light
                // letter is raised to depth 2 and faded in over 0.5 s.
                bool isShow = BonusLetter != string.Empty ? true : false;
                showBonusLetterDarkWidget(isShow);
                showBonusLetterLightWidget(isShow, _bonusLetterSpriteLightDepth2);

                if (isShow)
                {
                    BonusLetterSpriteLightAlphaer.duration = aTime;
                    BonusLetterSpriteLightAlphaer.Reset();
                    BonusLetterSpriteLightAlphaer.Play(true);
                }
            }
            else
            {
                //bonus
                if (_statusTimer.GetTime() > aTime)
                {
                    if (!BonusLetterSpriteLightAlphaer.enabled)
                    {
                        showBonusLetterDarkWidget(true);
                        setStatus(Status.BonusMoveToPos1);
                    }

                }
            }

            break;

        case Status.BonusMoveToPos1:

            // The letter moves linearly to goal 1 over 1 s while growing to 1.5 times its start
            // scale. The state ends after 1.0025 s, without waiting for the tweeners.
            float bTime1 = 1f;
            float bTime2 = 0.0025f;

            if (isNewStatus)
            {
                BonusLetterMover.method = UITweener.Method.Linear;
                BonusLetterMover.from = BonusLetterPosStart.localPosition;
                BonusLetterMover.from.z = -80f;
                // Each goal is offset by this grid's own local position, and z is fixed at -80 so
                // the floating letter draws in front.
                BonusLetterMover.to = BonusLetterPosGoal1.localPosition - transform.localPosition;
                BonusLetterMover.to.z = -80f;
                BonusLetterMover.Reset();
                BonusLetterMover.duration = bTime1;
                BonusLetterMover.Play(true);

                BonusLetterScaler.method = UITweener.Method.Linear;
                BonusLetterScaler.from = _bonusLetterScaleStart;
                BonusLetterScaler.to = _bonusLetterScaleGoal1;
                BonusLetterScaler.Reset();
                BonusLetterScaler.duration = bTime1;
                BonusLetterScaler.Play(true);

                AudioCtrl.PlaySound("BonusLetterFloating");
            }
            else
            {
                if (_statusTimer.GetTime() > bTime1 + bTime2)
                {
                    setStatus(Status.BonusMoveToPos2);
                }
            }

            break;

        case Status.BonusMoveToPos2:

            // The letter moves from goal 1 to its letter's slot over 0.25 s while shrinking to
            // 0.35 times its start scale. The state ends after 0.375 s.
            float cTime1 = 0.25f;
            float cTime2 = 0.125f;

            if (isNewStatus)
            {
                BonusLetterMover.method = UITweener.Method.Linear;
                BonusLetterMover.from = BonusLetterPosGoal1.localPosition - transform.localPosition;
                BonusLetterMover.from.z = -80f;
                BonusLetterMover.to = getFinalGoal(BonusLetter).localPosition - transform.localPosition;
                BonusLetterMover.to.z = -80f;
                BonusLetterMover.Reset();
                BonusLetterMover.duration = cTime1;
                BonusLetterMover.Play(true);

                BonusLetterScaler.method = UITweener.Method.Linear;
                BonusLetterScaler.from = _bonusLetterScaleGoal1;
                BonusLetterScaler.to = _bonusLetterScaleGoal2;
                BonusLetterScaler.Reset();
                BonusLetterScaler.duration = cTime1;
                BonusLetterScaler.Play(true);
            }
            else
            {
                if (_statusTimer.GetTime() > cTime1 + cTime2)
                {
                    ParticleFlying.Stop();
                    showBonusLetterLightWidget(false, _bonusLetterSpriteLightDepth1);
                    setStatus(Status.Opened);

                    // Handlers run with NowStatus already set to Opened and get the letter, in the
                    // case given to Setup.
                    if (BonusFloatCompleteEvt != null)
                    {
                        BonusFloatCompleteEvt(BonusLetter);
                    }
                }
            }

            break;

        case Status.Opened:

            if (isNewStatus)
            {
                // The mover and scaler are put back to the start position and scale, so the letter
                // is back in its slot for the next float.
                BonusLetterMover.position = BonusLetterPosStart.localPosition;
                BonusLetterScaler.scale = _bonusLetterScaleStart;

                // The final look is rebuilt from the current values, so Open() reaches the same
                // result as a full reveal.
                bool coinisShow = Coin > 0 ? true : false;
                showCoinWidgets(coinisShow);

                bool ticketisShow = Ticket > 0 ? true : false;
                showTicketWidgets(ticketisShow);

                bool bonusLetterisShow = BonusLetter != string.Empty ? true : false;
                showBonusLetterDarkWidget(bonusLetterisShow);
                showBonusLetterLightWidget(false, _bonusLetterSpriteLightDepth1);

                switchCoverSprite(false);
                switchCoverSpriteLight(false, false);

                if (IsSuperWin)
                {
                    // The fire effect may already have been started from ScalingForward, so it
                    // only starts here when its root is not yet active, such as after a direct
                    // Open() call. In that case it starts with no delay and without the stepped
                    // spark and light timing.
                    if (!BackSpriteFireRoot.activeSelf)
                    {
                        switchScratchAnim(false, true, false);
                        switchBackSpriteFire(true, 0f, false);
                    }
                }
                else
                {
                    // Without a super win, the scratch sprite stays visible on its last frame.
                    // With one, it is hidden and the fire shows instead.
                    switchScratchAnim(true, true, false);
                }
            }

            break;

        }
    }

    /// <summary>
    /// The UISprite on the animation object shows the first or last frame name and is resized to
    /// that sprite. The animation component is enabled only while it plays, which PlayScratchAnim
    /// reads as its end signal.
    /// </summary>
    private void switchScratchAnim(bool showAnimSprite, bool showLastSprite, bool playAnim)
    {
        UISprite anim = ScratchAnim.gameObject.GetComponent<UISprite>();
        anim.enabled = showAnimSprite;
        if (showLastSprite) {
            anim.spriteName = ScratchAnimLastFrame;
        }
        else {
            anim.spriteName = ScratchAnimFirstFrame;
        }
        anim.MakePixelPerfect();

        ScratchAnim.enabled = playAnim;
        if (playAnim) {
            ScratchAnim.ResetSpriteAnim();
            ScratchAnim.style = UITweener.Style.Once;
            ScratchAnim.PlaySpriteAnim();
        }
    }

    /// <summary>
    /// Sets up the covered look, stops the particles and removes all JumpOver listeners. It also
    /// records the original colours, alignment gaps and letter start scale that later code relies
    /// on.
    /// </summary>
    void Start()
    {
        _statusTimer.Reset();

        switchScratchAnim(false, false, false);
        CoverSprite.enabled = true;

        //init coverSpriteColoring
        CoverSpriteColoring.clip = CoverSpriteColoringClip;
        CoverSpriteColoring.playAutomatically = false;

        ParticleOpening.Stop();
        ParticleFlying.Stop();
        JumpOver.RemoveAllListeners();

        //change grid font
        GameObject fontObj = GameObject.Find("SetLabelMultLang1");
        if (fontObj != null) {
            UIFont font = fontObj.GetComponent<UIFont>();
            if (font != null) {
                if (CoinLabel.font == null) {
                    CoinLabel.font = font;
                }
                if (TicketLabel.font == null) {
                    TicketLabel.font = font;
                }
            }
        }

        _coinLabelOriginalColor = CoinLabel.color;
        _coinSpriteOriginalColor = CoinSprite.color;

        _ticketLabelOriginalColor = TicketLabel.color;
        _ticketSpriteOriginalColor = TicketSprite.color;

        _bonusLetterSpriteDarkOriginalColor = BonusLetterSpriteDark.color;
        _bonusLetterSpriteLightOriginalColor = BonusLetterSpriteLight.color;

        // align
        CoinAlignment.m_iGap = CoinAlignGap;
        TicketAlignment.m_iGap = TicketAlignGap;

        _bonusLetterScaleStart = BonusLetterScaler.transform.localScale;

        switchCoverSprite(true);
        switchCoverSpriteLight(false, false);
        switchBackSpriteFire(false, 0f, false);
    }

    void Update()
    {
        // All state changes and animation steps run here, once per frame.
        updateStatus();
    }

    void Destroy()
    {
        JumpOver.RemoveAllListeners();
    }

}

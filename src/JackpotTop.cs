/*
 * Shows the jackpot pool number in a light or dark style depending on whether the minimum bet is
 * reached. The number counts through a NumberCount component when the label has one, and the pool
 * pulses with iTween during a grand jackpot. IsJackpotState holds the last state passed to
 * ChangeJackpotState, so the effect and sounds react only to changes, and IsStopAnimation ends the
 * pulse loops. CounterTimer keeps the last positive duration passed to ChangeJackpotPool.
 */
using UnityEngine;
using System.Collections;

public class JackpotTop : MonoBehaviour
{
    [System.Serializable]
    public class JpAwardModel
    {
        public UIFont AwardFont;

        public GameObject Background;

        public bool IsActive
        {
            get { return Background.gameObject.activeSelf; }
        }

        public void SetActive(bool _Active)
        {
            Background.SetActive(_Active);
        }
    }

    [SerializeField] UILabelPlus m_AwardLabel;
    [SerializeField] GameObject m_TopEffect;

    [SerializeField] JpAwardModel m_LightAward;
    [SerializeField] JpAwardModel m_DarkAward;

    [SerializeField] AudioManager m_AudioManager;

    [System.NonSerialized] public bool IsJackpotState;
    [System.NonSerialized] public bool IsStopAnimation;

    private float CounterTimer = 1;

    public void ChangeJackpotState(bool IsLight)
    {
        m_AwardLabel.bitmapFont = IsLight ? m_LightAward.AwardFont : m_DarkAward.AwardFont;
        m_LightAward.SetActive(IsLight);
        m_DarkAward.SetActive(!IsLight);
        // Going from dark to light turns on the effect and plays the fill sound. Going to dark
        // plays the leave sound only if the display was light, and always turns the effect off.
        if (!IsJackpotState && IsLight)
        {
            m_TopEffect.SetActive(true);
            if (m_AudioManager != null)
            {
                m_AudioManager.PlaySound((int)AudioManager.Sound.Sound_JPFillMin);
            }
        }
        else if(!IsLight)
        {
            if (IsJackpotState && m_AudioManager != null)
            {
                m_AudioManager.PlaySound((int)AudioManager.Sound.Sound_JPLeaveMin);
            }
            m_TopEffect.SetActive(false);
        }
        IsJackpotState = IsLight;
    }

    public void ChangeJackpotPool(double Value, bool IsCounter = true, float Timer = -1)
    {
        // A non-positive Timer keeps the previous duration, which starts at 1 second.
        if (Timer > 0)
        {
            CounterTimer = Timer;
        }

        SetCounter(Value, -1, IsCounter);
    }

    /// <summary>
    /// A CValue above -1 sets the starting number before counting; -1 keeps the current number.
    /// Without NumberCount, the text is set directly with commas and no animation.
    /// </summary>
    public void SetCounter(double Value, double CValue = -1, bool IsDoCounter = false)
    {
        string _str = string.Empty;

        if (m_AwardLabel == null)
        {
            return;
        }
        NumberCount _component = m_AwardLabel.GetComponent<NumberCount>();
        if (_component == null)
        {
            m_AwardLabel.text = ParseNumberToStringWithComma.Parse(Value);
        }
        else
        {
            _component.totalAnimationTime = CounterTimer;
            if (IsDoCounter)
            {
                if(CValue > -1)
                {
                    _component.currentNumber = CValue;
                }
                _component.SetTargetNumberAnimation(Value);
            }
            else
            {
                _component.SetNumberNow(Value);
            }
        }
    }

    public void DoHeartJackpotPool(float DelayTime = 0.0f)
    {
        IsStopAnimation = false;
        StartCoroutine(_DoHeartJump(m_AwardLabel.gameObject, DelayTime));
        StartCoroutine(_DoHeartJump(m_LightAward.Background, DelayTime));
    }

    /// <summary>
    /// True after the last ChangeJackpotState(true), because only that call activates the light
    /// background.
    /// </summary>
    public bool IsArriveMiniBet()
    {
        return m_LightAward.IsActive;
    }

    public double GetPoolCurrentNumber()
    {
        // The label must hold a number whose only separators are commas, for example "1,234,567"
        // becomes 1234567.
        return double.Parse(m_AwardLabel.text.Replace(",", string.Empty));
    }

    #region Unity Method
    // Use this for initialization
    void Start()
    {
        _InitWhenStarted();
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Normal Method
    void _InitWhenStarted()
    {
        // The display starts dark with the pulse stopped, so the first light state is treated as a
        // change.
        m_TopEffect.SetActive(false);
        IsStopAnimation = true;
        IsJackpotState = false;
    }

    /// <summary>
    /// Each beat scales up to 1.1 in 0.4 seconds and back to 1.0 in 0.6 seconds. IsStopAnimation is
    /// checked only between beats, so stopping lets the current beat finish.
    /// </summary>
    IEnumerator _DoHeartJump(GameObject Target, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        float _JumpTime = 0.4f;
        float _BackTime = 0.6f;
        while (!IsStopAnimation)
        {
            iTween.ScaleTo(Target, iTween.Hash("x", 1.1f, "y", 1.1f, "time", _JumpTime, "easetype", iTween.EaseType.easeInCubic));
            yield return new WaitForSeconds(_JumpTime);
            iTween.ScaleTo(Target, iTween.Hash("x", 1.0f, "y", 1.0f, "time", _BackTime, "easetype", iTween.EaseType.easeOutCubic));
            yield return new WaitForSeconds(_BackTime);
        }
    }
    #endregion
}

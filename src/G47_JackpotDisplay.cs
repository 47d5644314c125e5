/*
 * Drives one jackpot pool widget: a number label that snaps or counts to a value, and a dimming
 * mask with a fade, a particle object and two sounds. Init, InitInHelpPage and outside callers all
 * end in SetAndPlayHighestAward. SetMaskActive and its InactiveMask finish handler switch the
 * mask.
 */
using UnityEngine;

public class G47_JackpotDisplay : MonoBehaviour
{
    public UILabel m_HighestLabel;
    public GameObject m_Mask;
    public GameObject m_Particle;
    public AudioManager m_AudioManager;
    public void Init(double Award)
    {
        // Snaps the label 1000–9999 below the award, then counts up to it, so the first display
        // animates.
        double baseAward = Award - Random.Range(1000, 10000);
        SetAndPlayHighestAward(baseAward, false);
        SetAndPlayHighestAward(Award);
    }
    public void InitInHelpPage(double Award)
    {
        SetAndPlayHighestAward(Award, false);
    }
    public void SetAndPlayHighestAward(double Award, bool IsDoCounter = true, float AnimaTime = 10)
    {
        if (null == m_HighestLabel || object.ReferenceEquals(m_HighestLabel, null))
            return;

        m_HighestLabel.gameObject.SetActive(true);

        NumberCount _NC = m_HighestLabel.GetComponent<NumberCount>();

        if (null == _NC)
        {
            m_HighestLabel.text = ParseNumberToStringWithComma.Parse(Award);
            return;
        }
        _NC.totalAnimationTime = AnimaTime;

        // Only increases are animated. A lower or equal value, or IsDoCounter false, is set at
        // once. Without a NumberCount, the label just gets the comma-formatted text.
        if (IsDoCounter && _NC.currentNumber < Award)
        {
            _NC.SetTargetNumberAnimation(Award);
        }
        else
        {
            _NC.SetNumberNow(Award);
        }
    }
    bool m_bMaskIsClose = false;
    public void SetMaskActive(bool _active)
    {
        TweenAlpha _ta = m_Mask.GetComponent<TweenAlpha>();
        if (_active)
        {
            _ta.enabled = false;
            _ta.Reset();
            // Clearing onFinished drops a pending InactiveMask from a close fade that is still
            // running, so it cannot hide the mask after it reopens.
            _ta.onFinished.Clear();
            m_Particle.SetActive(false);
            _ta.from = 0f;
            _ta.to = 0.6f;
            _ta.duration = 0.3f;
            _ta.enabled = true;
            m_Mask.SetActive(true);
            m_bMaskIsClose = false;
            m_AudioManager.PlaySound(0);
        }
        else
        {
            // m_bMaskIsClose stops repeated close requests from restarting the fade-out.
            // InactiveMask clears it when the fade ends.
            if (!m_bMaskIsClose)
            {
                _ta.enabled = false;
                _ta.Reset();
                _ta.onFinished.Clear();
                m_Particle.SetActive(false);
                _ta.from = 0.6f;
                _ta.to = 0f;
                _ta.duration = 0.3f;
                _ta.enabled = true;
                _ta.AddOnFinished(InactiveMask);
                m_bMaskIsClose = true;
                m_AudioManager.PlaySound(1);
            }
        }
    }
    void InactiveMask()
    {
        m_Mask.SetActive(false);
        m_Particle.SetActive(true);
        m_bMaskIsClose = false;
    
    }

}

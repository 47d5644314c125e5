/*
 * Plays a knife flight. PlayFlyAnim restarts the knife sprite animation and the object's position
 * tween. Update then plays the object's AudioSource once the tween's start delay has passed, if
 * sound is on.
 */
using UnityEngine;

public class G34_Knifes : MonoBehaviour
{
    public GameObject          _KnifeAnim;

    private UISprite           m_Sprite;
    private UISpriteAnimationPlus   m_Anim;
    private TweenPosition      m_Twp;

    private bool               m_bStartFly;
    private float              m_fDelayTime;
    private float              m_fLastTime;

    void Awake ()
    {
        m_Sprite = _KnifeAnim.GetComponent <UISprite>();
        m_Anim = _KnifeAnim.GetComponent <UISpriteAnimationPlus>();
        m_Twp = gameObject.GetComponent <TweenPosition>();
    }

    void Update ()
    {
        if (!m_bStartFly)
        {
            return;
        }

        // Needs a positive tween delay. For example, with delay 0.3 the sound plays on the first
        // frame more than 0.3 s after PlayFlyAnim, and the check then stops.
        if (m_fDelayTime > 0 && Time.time - m_fLastTime > m_fDelayTime)
        {
            m_bStartFly = false;
            if (GameManager.Instance.m_bIsSoundOn)
            {
                GetComponent <AudioSource>().Play ();
            }
        }
    }

    public void PlayFlyAnim ()
    {
            m_Sprite.enabled = true;

            // Disabling, resetting and re-enabling restarts each component from its beginning, so
            // repeated calls replay the whole flight.
            m_Anim.enabled = false;
            m_Anim.Reset ();
            m_Anim.enabled = true;

            m_Twp.enabled = false;
            m_Twp.Reset ();
            m_Twp.enabled = true;

            m_fLastTime = Time.time;
            m_fDelayTime = m_Twp.delay;
            m_bStartFly = true;
    }
}

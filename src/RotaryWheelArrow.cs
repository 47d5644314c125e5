/*
 * Animates the wheel's pointer and plays its tick sounds. Update reads the wheel's state and
 * speed: a speed below 100 counts as drag, and outside the rotating state the pointer eases back
 * to zero. Trigger contacts with the pegs raise the pointer's z angle, capped at MAX_ANGLE: by a
 * fixed kick at high speed, or by a speed-based step on each contact frame at low speed.
 * countSound alternates between two AudioSources and changes to a melody as the wheel slows.
 */
using UnityEngine;
public class RotaryWheelArrow : MonoBehaviour
{
    private enum SoundList
    {
        HIT_FIRST,
        HIT_1,
        HIT_2,
        HIT_3,
        HIT_4,
        HIT_5,
        HIT_6,
        HIT_7,
        HIT_8,
        HIT_9,
        HIT_10,
        HIT_11
    }
    /// <summary>
    /// All angles are the z value of localEulerAngles, in degrees.
    /// </summary>
    private const float MAX_ANGLE = 35;
    private const float ANGLE_SPRING = 16;
    private const float ANGLE_LIMIT = 3;
    private const float ANGLE_GRAVITY = 0.8f;

    public float CHECK_DRAG_UP_BOUND = 50f;
    public float CHECK_DRAG_DOWN_BOUND = 0.2f;
    
    public float DRAG_HIGH_SPEED = 2.5f;
    public float DRAG_LOW_SPEED = 1.5f;
    public float DRAG_MOST_LOW_SPEED = 0.5f;

    private const int MELOY_TOTAL = 4;

    public int m_iAudioStartStage = 1;
    public float m_fAudioStartTime = 0.5f;
    private bool m_isCheckUpdate = false;
    private bool m_isAngleZero = true;

    private bool m_isDrag = false;
    private int m_AudioSourceIndex = 0;
    /// <summary>
    /// Starts at -1, so the first melody clip used is m_AudioClips[0].
    /// </summary>
    private int m_melodyIndex = -1;

    private string m_touchTarget = null;
    private string m_lastTarget = null;

    public AudioSource[] m_AudioSources;
    public AudioClip[] m_AudioClips;
    public MultiAudioSourcePlayOneShot m_AudioPlayer;

    // Use this for initialization
    void Start()
    {

    }

    public void setAngleIsUpdate(bool isUpdate)
    {
        m_isCheckUpdate = isUpdate;
    }

    public void setIsDrag(bool isDrag)
    {
        m_isDrag = isDrag;
    }

    public bool getIsDrag()
    {
        return m_isDrag;
    }
    void Update()
    {
        // Peg contacts count only while the wheel is rotating. In the RESULT and END states they
        // are ignored and the pointer settles.
        if (RotaryWheelCtrl.Instance.GetWheelState() == RotaryWheelCtrl.WheelState.ROTATING)
        {
            m_isCheckUpdate = true;
        }
        else if (RotaryWheelCtrl.Instance.GetWheelState() == RotaryWheelCtrl.WheelState.RESULT ||
            RotaryWheelCtrl.Instance.GetWheelState() == RotaryWheelCtrl.WheelState.END)
        {
            m_isCheckUpdate = false;
            if (!m_isAngleZero)
            {
                reduceTheAngle();
            }
        }

        if (RotaryWheelCtrl.Instance.GetCurrectSpeed() < 100)
        {

            setIsDrag(true);

        }
        else
        {
            setIsDrag(false);
        }

        // In drag mode the angle is held while a peg is touching; otherwise it decays each frame
        // until it reaches zero.
        if (m_isCheckUpdate || !m_isAngleZero)
        {
            if (m_isDrag)
            {
                if (m_touchTarget == null || !m_isCheckUpdate)
                {
                    reduceTheAngle();
                }
            }
            else
            {
                reduceTheAngle();
            }

        }
        else if (!m_isAngleZero)
        {
            reduceTheAngle();
        }
    }
    /// <summary>
    /// Above 3° the angle is multiplied by 0.8, for example 35 to 28 to 22.4. At or below 3° it
    /// snaps to zero. The method leaves a z of exactly 0 unchanged.
    /// </summary>
    private void reduceTheAngle()
    {

        Vector3 vAngle = gameObject.transform.localEulerAngles;
        if (vAngle.z > 0)
        {
            if (vAngle.z > ANGLE_LIMIT)
            {
                transform.localEulerAngles = new Vector3(vAngle.x, vAngle.y, vAngle.z * ANGLE_GRAVITY);
                m_isAngleZero = false;
            }
            else
            {
                transform.localEulerAngles = new Vector3(vAngle.x, vAngle.y, 0);
                m_isAngleZero = true;
            }
        }
    }
    void OnTriggerEnter(Collider collision)
    {

        if (!m_isCheckUpdate)
        {
            return;
        }

        // At low speed a tick plays only when the peg's name differs from the last one. At high
        // speed each contact kicks the pointer by 16°, capped at 35.
        if (m_isDrag)
        {
            m_touchTarget = collision.gameObject.name;
            if (m_touchTarget != m_lastTarget)
            {
                countSound();
            }
            m_lastTarget = m_touchTarget;
        }
        else
        {
            Vector3 vAngle = gameObject.transform.localEulerAngles;
            float angle = vAngle.z + ANGLE_SPRING;
            if (angle >= MAX_ANGLE)
            {
                angle = MAX_ANGLE;
            }
            m_isAngleZero = false;
            gameObject.transform.localEulerAngles = new Vector3(vAngle.x, vAngle.y, angle);
            countSound();
        }

    }
    void OnTriggerExit()
    {
        m_touchTarget = null;
    }

    void OnTriggerStay()
    {

        if (!m_isDrag || !m_isCheckUpdate)
        {
            return;
        }

        Vector3 vAngle = gameObject.transform.localEulerAngles;
        // Example: a speed of 60 gives 0.3, which falls between the default bounds of 0.2 and 50,
        // so the angle grows by 1.5° per contact frame.
        float speed = RotaryWheelCtrl.Instance.GetCurrectSpeed() / 200;
        float angle = 0f;
        if (speed > CHECK_DRAG_UP_BOUND)
        {
            angle = vAngle.z + DRAG_HIGH_SPEED;
        }
        else if (speed > CHECK_DRAG_DOWN_BOUND)
        {
            angle = vAngle.z + DRAG_LOW_SPEED;
        }
        else
        {
            angle = vAngle.z + DRAG_MOST_LOW_SPEED;
        }
        m_isAngleZero = false;
        if (angle >= MAX_ANGLE)
        {
            angle = MAX_ANGLE;
        }
        gameObject.transform.localEulerAngles = new Vector3(vAngle.x, vAngle.y, angle);

    }

    private void countSound()
    {
        if (GameManager.Instance.m_bIsSoundOn == false)
        {
            return;
        }

        // The melody counter wraps from 4 to 0, so after the first melody tick the clips cycle
        // through indices 1 to 4.
        if (m_melodyIndex == MELOY_TOTAL)
        {
            m_melodyIndex = 0;
        }

        // Consecutive ticks alternate between two sources, so a new tick does not stop the
        // previous one; m_AudioSources needs at least two entries.
        if (m_AudioSourceIndex == 0)
        {
            m_AudioSourceIndex = 1;
        }
        else
        {
            m_AudioSourceIndex = 0;
        }

        if (RotaryWheelCtrl.Instance.GetWheelState() == RotaryWheelCtrl.WheelState.STOPING)
        {

            // The melody starts once the slow-down stage passes m_iAudioStartStage, or at that
            // stage once its remaining decrease time drops below m_fAudioStartTime.
            if (RotaryWheelCtrl.Instance.GetSlowDownStage() > m_iAudioStartStage ||
                (RotaryWheelCtrl.Instance.GetSlowDownStage() == m_iAudioStartStage && RotaryWheelCtrl.Instance.GetCurrentStageDecreaseTime() < m_fAudioStartTime))
            {
                m_AudioSources[m_AudioSourceIndex].clip = m_AudioClips[1 + m_melodyIndex];
                m_melodyIndex++;
            }
            else
            {
                m_AudioSources[m_AudioSourceIndex].clip = m_AudioClips[(int)SoundList.HIT_FIRST];
            }

        }
        else
        {
            m_AudioSources[m_AudioSourceIndex].clip = m_AudioClips[(int)SoundList.HIT_FIRST];
        }
        m_AudioSources[m_AudioSourceIndex].Play();
    }

}

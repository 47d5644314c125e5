/*
 * Drives a heartbeat effect on the main card whose tempo rises with an intensity type from 2 to 4.
 * DoHeartEffect(int) first cancels any running beat, stores the type, raises the music pitch and
 * schedules DoHeartEffect3 by name with InvokeRepeating. Each scheduled call plays the card-jump
 * animation for that type along with the HEART1 sound. StopHeartEffect sets the type to -1 and
 * cancels that schedule, so later beats and the type switches do nothing; the pitch goes back only
 * through ResetMusicPitch. The parameterless DoHeartEffect restarts the four tweens from their
 * start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TicketDUEnumType;

public class TicketDUHeartEffect : MonoBehaviour
{
    public TweenScale m_TsDown;
    public TweenAlpha m_TaDown;
    public TweenScale m_TsUp;
    public TweenAlpha m_TaUp;
    public AudioManager _AudioManager;
    /// <summary>
    /// Current intensity read by every switch in this class; 2, 3 and 4 select a beat, while -1
    /// (set by StopHeartEffect) or any other value makes those switches do nothing.
    /// </summary>
    int m_iHeartEffectType;

    public GameObject m_ObjMainPoker;
    public AudioSource m_Music;

    public void DoHeartEffect()
    {
        // Each tween is reset before being enabled, so a repeated call replays the pulse from the
        // beginning rather than resuming it.
        m_TsDown.Reset();
        m_TaDown.Reset();
        m_TaUp.Reset();
        m_TsUp.Reset();

        m_TaDown.enabled = true;
        m_TsDown.enabled = true;
        m_TaUp.enabled = true;
        m_TsUp.enabled = true;
    }

    public void DoHeartEffect2()
    {
        switch (m_iHeartEffectType)
        {
            case 2:
                _AudioManager.PlaySound((int)EnumAudioList.HEART1, true, 1);
                m_ObjMainPoker.GetComponent<Animation>().Play("CardJump01_Animation");
                break;
            case 3:
                m_ObjMainPoker.GetComponent<Animation>().Play("CardJump02_Animation");
                break;
            case 4:
                m_ObjMainPoker.GetComponent<Animation>().Play("CardJump03_Animation");
                break;
        }
    }

    void DoHeartEffect3()
    {
        switch (m_iHeartEffectType)
        {
            case 2:
                m_ObjMainPoker.GetComponent<Animation>().Play("CardJump01_Animation");
                _AudioManager.PlaySound((int)EnumAudioList.HEART1,false,1);
                break;
            case 3:
                m_ObjMainPoker.GetComponent<Animation>().Play("CardJump02_Animation");
                _AudioManager.PlaySound((int)EnumAudioList.HEART1, false, 1);
                break;
            case 4:
                m_ObjMainPoker.GetComponent<Animation>().Play("CardJump03_Animation");
                _AudioManager.PlaySound((int)EnumAudioList.HEART1, false, 1);
                break;
        }
        
    }

    public void ChangeMusicPitch(float _fPitch)
    {
        m_Music.pitch = _fPitch;
    }

    public void DoHeartEffect(int _type)
    {
        // Cancelling first keeps only one repeating schedule alive; without it a second call would
        // stack beats at both intervals.
        StopHeartEffect();

       
        m_iHeartEffectType = _type;
        switch (_type)
        {
            case 2:
                ChangeMusicPitch(1.25f);
                // The first beat fires at once (delay 0), then once a second; type 3 uses 0.75 s
                // and type 4 uses 0.5 s, so type 4 beats twice a second.
                InvokeRepeating("DoHeartEffect3", 0, 1f);
                break;
            case 3:
                ChangeMusicPitch(1.5f);
                InvokeRepeating("DoHeartEffect3", 0, 0.75f);
                break;
            case 4:
                ChangeMusicPitch(1.5f);
                InvokeRepeating("DoHeartEffect3", 0, 0.5f);
                break;
        }
        
    }

    public void StopHeartEffect()
    {
        m_iHeartEffectType = -1;
        // The string must match the method name exactly, or the schedule started in
        // DoHeartEffect(int) keeps running.
        CancelInvoke("DoHeartEffect3");
    }

    public void ResetMusicPitch()
    {
        m_Music.pitch = 1;
    }
    void PlayHeartEffectRepeat()
    {
        switch(m_iHeartEffectType)
        {
            case 2:
                // The sound is started only when it is not already playing, so overlapping calls
                // don't layer copies of it.
                if(!_AudioManager.IsSoundPlaying((int)EnumAudioList.HEART1))
                {
                    _AudioManager.PlaySound((int)EnumAudioList.HEART1);
                    StartCoroutine(PlayHeartEffectSound(0));
                }
                break;
            case 3:
                if(!_AudioManager.IsSoundPlaying((int)EnumAudioList.HEART2))
                {
                    _AudioManager.PlaySound((int)EnumAudioList.HEART2);
                    StartCoroutine(PlayHeartEffectSound(0));
                }
                break;

            case 4:
                if (!_AudioManager.IsSoundPlaying((int)EnumAudioList.HEART3))
                {
                    _AudioManager.PlaySound((int)EnumAudioList.HEART3);
                    StartCoroutine(PlayHeartEffectSound(0));
                }
                break;
        }
    }

    IEnumerator PlayHeartEffectSound(float _fDelay)
    {
        // Even a zero delay suspends until a later frame, so DoHeartEffect2 runs afterwards and
        // reads the type as it is then, which may have changed.
        yield return new WaitForSeconds(_fDelay);

        switch (m_iHeartEffectType)
        {
            case 2:
                DoHeartEffect2();
                break;
            case 3:
                DoHeartEffect2();
                break;
            case 4:
                DoHeartEffect2();
                break;
        }
    }
}

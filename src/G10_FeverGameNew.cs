using UnityEngine;

/// <summary>
/// G10 fever game as its clock faces see it: the scene's instance and its sound effects, one
/// AudioSource per G10_FEAVER_SOUND entry (m_Sounds, in enum order).
/// </summary>
public class G10_FeverGameNew : MonoBehaviour
{
    public enum G10_FEAVER_SOUND
    {
        _SOUND_CLOCK_APPEAR = 0,
        _SOUND_CLOCK_HIT = 1,
    }

    public static G10_FeverGameNew Instance { get; private set; }

    public AudioSource[] m_Sounds;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void PlayAudio(G10_FEAVER_SOUND eSound)
    {
        int idx = (int)eSound;
        if (m_Sounds == null || idx < 0 || idx >= m_Sounds.Length || m_Sounds[idx] == null)
            return;
        if (GameManager.Instance != null && !GameManager.Instance.m_bIsSoundOn)
            return;
        m_Sounds[idx].Play();
    }
}

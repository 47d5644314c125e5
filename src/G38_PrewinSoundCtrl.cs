/*
 * Plays AudioManager sound 3 whenever this object is enabled and stops that sound again when it is
 * disabled.
 */
using UnityEngine;

public class G38_PrewinSoundCtrl : MonoBehaviour {

    public AudioManager m_SpecailReelsAudio;
    
    void Start () 
    {
    }

    void OnEnable()
    {
        m_SpecailReelsAudio.PlaySound(3);
    }

    void OnDisable()
    {
        m_SpecailReelsAudio.StopSound(3);
    }
}

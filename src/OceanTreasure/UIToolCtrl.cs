/*
 * Shows or hides a slash icon over the sound button from mute flags read on AudioManager's
 * instance, once in Start and again on each sound or voice click; it never changes those flags
 * itself.
 */
namespace OceanTreasure
{
    using ValriZo;
    using UnityEngine;
    using UnityEngine.UI;
    public class UIToolCtrl: MonoBehaviour {

        AudioManager m_AudioManager;

        [SerializeField]
        private GameObject m_SoundSlash;

        void Start()
        {
            m_AudioManager = AudioManager.Instance;
            m_SoundSlash.SetActive(m_AudioManager.m_bVoiceIsMute);
        }

        public void OnClickSoundBtn()
        {
            m_SoundSlash.SetActive(m_AudioManager.m_bSoundIsMute);
        }

        public void OnClickBGMBtn()
        {
        }

        public void OnClickVoiceBtn()
        {
            m_SoundSlash.SetActive(m_AudioManager.m_bVoiceIsMute);
        }
    }
}

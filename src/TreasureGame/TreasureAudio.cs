using System.Collections.Generic;
using UnityEngine;

namespace TreasureGame
{
    /// <summary>
    /// The treasure game's sounds, by clip name. A sound plays once or loops from its delay and is
    /// cut off after its longest time; a pool sound is one per name, replaced when played again and
    /// stopped by name.
    /// </summary>
    public class TreasureAudio : MonoSingleton<TreasureAudio>
    {
        [SerializeField] private AudioClip[] m_Clips;

        private Dictionary<string, AudioSource> m_PoolSounds = new Dictionary<string, AudioSource>();

        public void PlaySound(string Name, bool IsLoop, float Delay, float MaxTime)
        {
            Play(Name, IsLoop, Delay, MaxTime);
        }

        public void PlayPoolSound(string Name, bool IsLoop, float Delay, float MaxTime)
        {
            StopPoolSound(Name);
            AudioSource _Source = Play(Name, IsLoop, Delay, MaxTime);
            if (_Source != null)
            {
                m_PoolSounds[Name] = _Source;
            }
        }

        public void StopPoolSound(string Name)
        {
            AudioSource _Source;
            if (m_PoolSounds.TryGetValue(Name, out _Source))
            {
                m_PoolSounds.Remove(Name);
                if (_Source != null)
                {
                    _Source.Stop();
                    Destroy(_Source);
                }
            }
        }

        private AudioSource Play(string Name, bool IsLoop, float Delay, float MaxTime)
        {
            if (!GameManager.Instance.m_bIsSoundOn || m_Clips == null)
            {
                return null;
            }

            foreach (AudioClip _Clip in m_Clips)
            {
                if (_Clip != null && _Clip.name == Name)
                {
                    AudioSource _Source = gameObject.AddComponent<AudioSource>();
                    _Source.clip = _Clip;
                    _Source.loop = IsLoop;
                    _Source.PlayDelayed(Delay);
                    Destroy(_Source, Delay + MaxTime);
                    return _Source;
                }
            }
            Debug.LogError("TreasureAudio: no sound " + Name);
            return null;
        }
    }
}

/*
 * Turns the clip tables filled in the inspector into playable AudioSources when Init runs. Each
 * table gets its own child GameObject carrying one AudioSource per clip, keyed by the same name,
 * and AudioManager reads the two resulting maps through the getters after calling Init. Before
 * Init the getters return empty maps, and calling Init again adds a second pair of child objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OceanTreasure
{
    public class AudioStocker : MonoBehaviour
    {
        private GameObject m_SoundSourceObj;
        private GameObject m_BGMSourceObj;
        public AudioClipDictionary m_SoundClips = new AudioClipDictionary();
        public AudioClipDictionary m_BGMClips = new AudioClipDictionary();

        private SortedDictionary<string, AudioSource> m_SoundSource = new SortedDictionary<string, AudioSource>();
        private SortedDictionary<string, AudioSource> m_BGMSource = new SortedDictionary<string, AudioSource>();

        public void Init()
        {
            m_SoundSourceObj = new GameObject();
            m_SoundSourceObj.name = "SoundSourceObj";
            m_BGMSourceObj = new GameObject();
            m_BGMSourceObj.name = "BGMSourceObj";

            m_SoundSourceObj.transform.parent = this.gameObject.transform;
            foreach (var body in m_SoundClips)
            {
                AudioSource source = m_SoundSourceObj.AddComponent<AudioSource>();
                source.clip = body.Value;
                // Indexer assignment overwrites an existing key instead of throwing as Add would.
                m_SoundSource[body.Key] = source;
            }

            m_BGMSourceObj.transform.parent = this.gameObject.transform;
            foreach (var body in m_BGMClips)
            {
                AudioSource source = m_BGMSourceObj.AddComponent<AudioSource>();
                source.clip = body.Value;
                m_BGMSource[body.Key] = source;
            }
        }

        /// <summary>
        /// Returns the live map itself, so AudioManager and this component share one instance.
        /// </summary>
        public SortedDictionary<string, AudioSource> GetSoundSource()
        {
            return m_SoundSource;
        }
        public SortedDictionary<string, AudioSource> GetBGMSource()
        {
            return m_BGMSource;
        }

        void OnDestroy()
        {
            Destroy(this);
        }
    } 
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace SoundDataGenerator
{
    /// <summary>
    /// One sound of a scene's sound table: its id, clip and play settings, and the source it
    /// last played on.
    /// </summary>
    [Serializable]
    public class SoundData
    {
        public string m_soundID;
        public AudioClip m_audioClip;
        public float m_volume = 1f;
        public float m_panBy2DSound = 0f;
        public float m_pitch = 1f;
        public bool m_isLoop = false;

        [NonSerialized]
        public AudioSource m_audioSource;
    }

    /// <summary>The sound table of a scene, as the inspector fills it.</summary>
    [Serializable]
    public class SoundDataEditor
    {
        public List<SoundData> m_soundDataList = new List<SoundData>();

        /// <summary>The first sound with this id, or null.</summary>
        public SoundData GetAudioParamByID(string sID)
        {
            return m_soundDataList.Find(data => data != null && data.m_soundID == sID);
        }
    }

    /// <summary>A sound to be played a number of times, one after another.</summary>
    public class PlayTimesCounter
    {
        public string m_soundId;
        public int m_playTimesAll;
        public int m_playTimesNow = 0;

        public PlayTimesCounter(string sSoundId, int iPlayTimes)
        {
            m_soundId = sSoundId;
            m_playTimesAll = iPlayTimes;
        }
    }
}

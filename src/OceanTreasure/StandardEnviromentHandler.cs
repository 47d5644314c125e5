/*
 * Handles the table's backgrounds and ambient sound. Each child object is registered as a
 * background under the integer parsed from its name. Init and OnJoinTable reset to background
 * 2002, and OnChangeBG switches from the current background to the requested one through
 * base-class helpers. Update plays a wave sound at random intervals of 63 to 80 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OceanTreasure
{
    /// <summary>
    /// 標準環境處理器 by 被統一過的美術資源
    /// </summary>
    public class StandardEnviromentHandler : IEnviromentHandler
    {
        private const float m_RandomWaveMinTime = 63;
        private const float m_RandomWaveMaxTime = 80;


        [SerializeField]
        private Dictionary<int, GameObject> m_BG = new Dictionary<int, GameObject>();

        private int m_CurrentBG;
        private float m_PlayWaveSoundTimer;//計數器
       
        void Awake()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                // Every child name must parse as an int and be unique; otherwise int.Parse or
                // Dictionary.Add throws in Awake.
                m_BG.Add(int.Parse(transform.GetChild(i).name), transform.GetChild(i).gameObject);
            }
        }

        public override void Init()
        {
            InitBG();
        }

        // Update is called once per frame
        void Update()
        {
            // The timer counts down only while positive and fires once it drops below zero. A
            // timer of exactly zero, as before InitBG first runs, stays idle.
            if (m_PlayWaveSoundTimer > 0)
            {
                m_PlayWaveSoundTimer -= Time.deltaTime;
            }
           
            if (m_PlayWaveSoundTimer < 0)
            {
                m_PlayWaveSoundTimer = Random.Range(m_RandomWaveMinTime, m_RandomWaveMaxTime);
                if (AudioManager.Instance != null)
                {
                    AudioManager.Instance.PlayOneShot("32_wave", 1.0f);
                }
            }
           
        }
        public override void OnOceanKingEnter()
        {


        }
        public override void OnChangeBG(int bgname)
        {
            if (bgname == m_CurrentBG)
            {
                return;
            }
            // Both the requested key and the current key must exist in m_BG, or the lookup throws.
            SwitchBackGround(m_BG[bgname], 2.0f, m_BG[m_CurrentBG], 2.0f);

            m_CurrentBG = bgname;
        }

        public override void OnOceanKingLeave()
        {
        }

        public override void OnJoinTable()
        {
            InitBG();
        }

        private void InitBG()
        {
            // Requires children named 2002 and 2001. Recording 2002 as current makes a later
            // OnChangeBG(2002) return without switching.
            SwitchBackGroundImmediately(m_BG[2002], m_BG[2001], "09_bg1");
            m_CurrentBG = 2002;
            m_PlayWaveSoundTimer = Random.Range(m_RandomWaveMinTime, m_RandomWaveMaxTime);
        }


    }
}

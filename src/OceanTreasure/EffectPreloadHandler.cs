/*
 * Requests preloads for three configured lists of asset names from SourceManager when the
 * component starts, and counts every completion callback. Once the callback count reaches the
 * combined size of all three lists, it raises OnPreloadFinish. Callbacks are counted whether they
 * report success or failure, so the event marks completion, not success.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OceanTreasure{
    public class EffectPreloadHandler : MonoBehaviour
    {
        [SerializeField]
        private List<string> m_PreloadEffect = new List<string>();

        [SerializeField]
        private List<string> m_PreloadTrigger = new List<string>();

        [SerializeField]
        private List<string> m_PreloadFish = new List<string>();

        public System.Action OnPreloadFinish;

        private int m_PreloadCount;

        private int m_DownloadCount;

        private void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            m_PreloadCount = m_PreloadEffect.Count + m_PreloadTrigger.Count + m_PreloadFish.Count;
            for (int i = 0; i < m_PreloadEffect.Count; i++)
            {
                SourceManager.Instance.EffectPreLoad(m_PreloadEffect[i], Responder);
            }

            for (int i = 0; i < m_PreloadTrigger.Count; i++)
            {
                SourceManager.Instance.TriggerTitlePreLoad(m_PreloadTrigger[i], Responder);
            }

            for (int i = 0; i < m_PreloadFish.Count; i++)
            {
                SourceManager.Instance.FishPreLoad(m_PreloadFish[i], Responder, true);
            }

        }

        private void Responder(bool res)
        {
            m_DownloadCount++;
            // If all three lists are empty, the total is zero and no callback ever arrives, so
            // OnPreloadFinish is never raised.
            if (m_DownloadCount == m_PreloadCount && OnPreloadFinish != null)
                OnPreloadFinish();
        }
    }
}

/*
 * Shows speech bubbles beside fish. The child objects of this transform form a fixed set of bubble
 * slots, and the arrays m_Fishs and m_Showtimes use the same index as m_Dailogues. ShowDialogue
 * claims the first hidden slot, subject to a random chance, for a fish whose type has a text key.
 * Each frame, Update moves every visible bubble to its fish's overlay position and closes it after
 * five seconds. Start allocates the arrays, so ShowDialogue and Update depend on it having run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    public class DialogueManager : MonoBehaviour
    {
        /// <summary>
        /// Seconds a bubble stays up, compared against Time.time in Update.
        /// </summary>
        private const int showTime = 5;

        private List<GameObject> m_Dailogues = new List<GameObject>();
        private List<Text> m_DailoguesText = new List<Text>();
        private GameObject[] m_Fishs;
        private float[] m_Showtimes;
        private Camera _CanvasCamera;
        string m_Language      = "CHT";
        private Dictionary<string, string> m_FishTypeDict = new Dictionary<string, string>();

        void Start()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                m_Dailogues.Add(transform.GetChild(i  ).gameObject);
                m_DailoguesText.Add(m_Dailogues[i].GetComponentInChildren<Text>());
            }

            m_Showtimes = new float[m_Dailogues.Count];
            m_Fishs = new GameObject[m_Dailogues.Count];

            _CanvasCamera = GameObject.FindGameObjectWithTag("CanvasCamera").GetComponent<Camera>();

            m_Language = LanguageManager.Instance.GetLanguage();

            InitFishTypeDict();
        }

        void Update()
        {
            for (int i = 0; i < m_Dailogues.Count; ++i)
            {
                if (m_Dailogues[i].activeSelf == true)
                {
                    // Converts the fish's world position to canvas space, then offsets the bubble
                    // up and to the right of the fish.
                    m_Dailogues[i].transform.position = m_Fishs[i].transform.position.WorldToOverlayPosition(_CanvasCamera) + new Vector3(150, 100, 0);
                    if (Time.time - m_Showtimes[i] > showTime)
                    {
                        CloseDialogue(m_Fishs[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the fish type's enum name to the suffix of its text key; Dictionary.Add throws on a
        /// repeated key, so this must run only once.
        /// </summary>
        void InitFishTypeDict()
        {
            m_FishTypeDict.Add("enumType_SeaTurtle","SEA_TURTLE");
            m_FishTypeDict.Add("enumType_SawtoothShark","SAWTOOTH_SHARK");
            m_FishTypeDict.Add("enumType_MantaRay","MANTARAY");
            m_FishTypeDict.Add("enumType_GiantNemo","GIANT_NEMO");
            m_FishTypeDict.Add("enumType_GiantButterfly","GIANT_BUTTERFLY");
            m_FishTypeDict.Add("enumType_GiantPufferFish","GIANT_PUFFER_FISH");
            m_FishTypeDict.Add("enumType_Shark","SHARK");
            m_FishTypeDict.Add("enumType_GoldenShark","GOLDEN_SHARK");
            m_FishTypeDict.Add("enumType_GoldenKillerWhale","GOLDEN_KILLER_WHALE");
        }

        public  bool ShowDialogue(GameObject Fish ,string Type ,int gate)
        {
            // Random.Range with ints returns 0 to 99. A gate of 30 lets 31 of the 100 values
            // through, a gate of 99 or more always passes, and a negative gate never does.
            int number = Random.Range(0, 100);
            if (number > gate) {
                return false;
            }
            
            for (int i = 0; i < m_Dailogues.Count; ++i)
            {
                // Takes only the first hidden slot. If the fish's type has no entry, the slot
                // stays hidden but the method still returns true.
                if (false == m_Dailogues[i].activeSelf)
                {
                    string strFishtype;
                    Fish2D fishtype = Fish.GetComponent<Fish2D>();
                    if (m_FishTypeDict.TryGetValue(fishtype.type.ToString(), out strFishtype))
                    {
                        m_Fishs[i] = Fish;
                        m_Showtimes[i] = Time.time;
                        // The text key is the caller's Type prefix joined directly to the mapped
                        // type name.
                        m_DailoguesText[i].text = LanguageManager.Instance.GetStaticString(Type + strFishtype);
                        m_Dailogues[i].transform.position = m_Fishs[i].transform.position.WorldToOverlayPosition(_CanvasCamera) + new Vector3(150, 100, 0);
                        m_Dailogues[i].SetActive(true);
                    }

                    return true;
                }
            }

            // Every slot is busy.
            return false;
        }

        public void CloseDialogue(GameObject Fish)
        {
            // Compares by reference and frees only the first slot that holds this fish.
            for (int i = 0; i < m_Fishs.Length; ++i)
            {
                if (m_Fishs[i] == Fish)
                {
                    m_Fishs[i] = null;
                    m_Dailogues[i].SetActive(false);
                    break;
                }
            }
        }

        void OnDestroy()
        {
            m_Dailogues.Clear();
            System.Array.Clear(m_Fishs, 0, m_Fishs.Length);
        }
    }
}

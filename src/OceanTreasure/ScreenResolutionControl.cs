/*
 * Keeps one instance of this component alive across scene loads. A later copy destroys its own
 * GameObject in Awake, so only the first survives loading. Start logs the screen's current
 * resolution.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OceanTreasure
{
    public class ScreenResolutionControl : MonoBehaviour
    {
        private static ScreenResolutionControl m_Instance = null;
        public List<Vector2> ResolutionList;


        void Awake()
        {
            //防止重复启动
            if (m_Instance != null && m_Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            if (m_Instance == this)
            {
                // The static slot is cleared only when the surviving instance is destroyed, so a
                // discarded duplicate cannot erase it.
                m_Instance = null;
            }
        }



        // Use this for initialization
        void Start()
        {
            Debug.Log(Screen.currentResolution);
        }
    }

}

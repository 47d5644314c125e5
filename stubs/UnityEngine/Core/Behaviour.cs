// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled (OnEnable/OnDisable follow).
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Runtime.Lifecycle.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy && !destroyed; } }
    }
}

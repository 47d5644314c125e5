// Stand-in for the Unity engine: LayerMask and the layer names (Unity's built-in ones; a project's own names get the free layers 8-31 as they are first asked for).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];
        static LayerMask()
        {
            s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI";
        }

        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_names)
            {
                int free = -1;
                for (int i = 0; i < 32; i++)
                {
                    if (s_names[i] == layerName) return i;
                    if (free < 0 && i >= 8 && s_names[i] == null) free = i;
                }
                if (free >= 0) s_names[free] = layerName;
                return free;
            }
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}

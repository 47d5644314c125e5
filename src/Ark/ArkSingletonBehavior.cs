/*
 * Gives each component type T one lazily created instance, added as a component to the shared
 * ArkObject root. The static field is separate for every closed type, so ArkUtility, ArkDebugMover
 * and the web view monitor each keep their own instance on the same GameObject.
 */
using UnityEngine;

namespace Ark
{
    public class ArkSingletonBehavior<T> : MonoBehaviour where T : Component
    {
        private static T inst;
        public static T Inst
        {
            get
            {
                if (inst == null)
                {
                    inst = ArkObject.AddComponent<T>();
                }
                return inst;
            }
        }

        /// <summary>
        /// Returns false when it has just created the instance and true when one already existed.
        /// </summary>
        public static bool EnsureExist()
        {
            if (inst == null)
            {
                inst = ArkObject.AddComponent<T>();
                return false;
            }
            return true;
        }
    }
}

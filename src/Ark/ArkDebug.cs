/*
 * Sends warnings and errors to the Unity console with a bracketed level tag, so LogWarning("low
 * memory") prints "[ArkDebug.Warning] low memory". It also holds the on-screen GUIText used for
 * debug output, along with its start position and font size, which ArkDebugMover reads and changes
 * through touch gestures.
 */
using UnityEngine;

namespace Ark
{
    public static class ArkDebug
    {
        private static GameObject textGameObj;
        /// <summary>
        /// Messages are built as prefix + level tag + text. ArkException writes the error tag as a
        /// single literal, so a change to these strings must be matched there.
        /// </summary>
        private static string prefixStr = "[ArkDebug.";
        private static string infoStr = "Info] ";
        private static string warningStr = "Warning] ";
        private static string errorStr = "Error] ";

        public static GUIText GuiText;
        /// <summary>
        /// ArkDebugMover copies PosX, PosY and FontSize into its reset values when that component
        /// is created, so later changes to these fields do not move the reset target.
        /// </summary>
        public static float PosX = 0.2f;
        public static float PosY = 1.0f;
        public static int FontSize = 12;

        private static void ensureTextGameObjExist()
        {
            if (textGameObj == null || GuiText == null)
            {
                textGameObj = new GameObject("DebugObject", typeof(GUIText));
                textGameObj.transform.localPosition = new Vector3(PosX, PosY, 0);
                GameObject.DontDestroyOnLoad(textGameObj);
                GuiText = textGameObj.GetComponent<GUIText>();
                GuiText.fontSize = FontSize;
                GuiText.enabled = false;
                ArkObject.AddGameObject(textGameObj);
                ArkSingletonBehavior<ArkDebugMover>.EnsureExist();
            }
        }

        public static void Log(string msg)
        {
        }

        public static void LogWarning(string msg)
        {
            UnityEngine.Debug.LogWarning(prefixStr + warningStr + msg);
        }

        public static void LogError(string msg)
        {
            UnityEngine.Debug.LogError(prefixStr + errorStr + msg);
        }
    }
}

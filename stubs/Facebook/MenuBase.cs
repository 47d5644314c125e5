// Stand-in for the base class of the Facebook SDK example menus (Facebook.Unity.Example), written
// from the two examples in src/Facebook/Unity/Example: a component whose OnGUI draws the menu
// with GetGui, immediate-mode buttons, and HandleResult, which keeps and logs the last answer.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        protected string LastResponse { get; private set; }

        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            LastResponse = result == null ? "Null Response" : !string.IsNullOrEmpty(result.Error) ? "Error: " + result.Error : result.RawResult;
            Debug.Log(LastResponse);
        }
    }

    public static class Constants
    {
        public static bool IsMobile
        {
            get { return Application.isMobilePlatform; }
        }
    }
}

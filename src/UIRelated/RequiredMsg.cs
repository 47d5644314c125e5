using UnityEngine;

namespace UIRelated
{
/// <summary>
/// Base of the dialogs that ask the player to answer (yes or no) before anything goes on.
/// </summary>
public class RequiredMsg : MonoBehaviour
{
    /// <summary>
    /// The button sound of the dialog's buttons.
    /// </summary>
    protected void OnButtonSound()
    {
        MainGameAudioManager.Instance.PlayDoUISound(true);
    }
}
}

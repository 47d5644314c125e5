using UnityEngine;

/// <summary>
/// Marks how the text of the input field on its object is checked; the lobby's field is left
/// unchecked.
/// </summary>
public class CheckInput : MonoBehaviour
{
    public enum CheckType
    {
        unCheck,
    }

    public CheckType checkType = CheckType.unCheck;
}

using UnityEngine;

/// <summary>
/// A label whose font follows the language: the text goes to the label beside it.
/// </summary>
public class UIMultiFont : MonoBehaviour
{
    public UILabel label;

    public string text
    {
        get { return label != null ? label.text : string.Empty; }
        set { label.text = value; }
    }
}

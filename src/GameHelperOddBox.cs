/*
 * One cell of an odds table, with a label for the value text and a sprite; OddIndex selects the
 * odds entry, and -1 means choose by position.
 */
using UnityEngine;

public class GameHelperOddBox : MonoBehaviour {

    public UILabel ValueLabel;
    public UISprite Symbol;

    public int OddIndex = -1;
    [System.NonSerialized]
    public int BoxID;

    // Use this for initialization
    void Awake()
    {
        BoxID = 0;

        // Unassigned references fall back to the first matching component found in this object or
        // its children.
        if (ValueLabel == null) ValueLabel = GetComponentInChildren<UILabel>();
        if (Symbol == null) Symbol = GetComponentInChildren<UISprite>();
    }

    public void SetValue(string Text)
    {
        ValueLabel.text = Text;
    }
}

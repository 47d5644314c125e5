using UnityEngine;

/// <summary>
/// G18 bonus: the button of the start or result table; a press tells the bonus game which table's it is.
/// </summary>
public class Heroines_BG_PageComment : MonoBehaviour
{
    public delegate void TableBtnClickEventHandler(object sender, Heroines_BG_TableBtnClickArgs args);
    public static event TableBtnClickEventHandler TableBtnClick;

    public Heroines_BG_TableType Type;

    void OnPress(bool isDown)
    {
        if (isDown)
            TableBtnClick(this, new Heroines_BG_TableBtnClickArgs(Type));
    }
}

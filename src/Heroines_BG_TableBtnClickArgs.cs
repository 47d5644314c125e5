using System;

/// <summary>
/// G18 bonus: the table whose button was pressed.
/// </summary>
public class Heroines_BG_TableBtnClickArgs : EventArgs
{
    public Heroines_BG_TableType Type;

    public Heroines_BG_TableBtnClickArgs(Heroines_BG_TableType type)
    {
        Type = type;
    }
}

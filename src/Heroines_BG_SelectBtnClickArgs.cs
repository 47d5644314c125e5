using System;

/// <summary>
/// G18 bonus: the heroine or attack button pressed.
/// </summary>
public class Heroines_BG_SelectBtnClickArgs : EventArgs
{
    public int Index;

    public Heroines_BG_SelectBtnClickArgs(int index)
    {
        Index = index;
    }
}

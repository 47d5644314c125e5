using System;

/// <summary>
/// G16 bonus: the direction the player chose for this round's hit.
/// </summary>
public class Baseball_BG_FlyDirectionButtonClickArgs : EventArgs
{
    public Baseball_BG_FlyDirection Direction;

    public Baseball_BG_FlyDirectionButtonClickArgs(Baseball_BG_FlyDirection direction)
    {
        Direction = direction;
    }
}

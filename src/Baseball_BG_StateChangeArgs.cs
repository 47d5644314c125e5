using System;

/// <summary>
/// G16 bonus: the bonus game's new state and the one it left.
/// </summary>
public class Baseball_BG_StateChangeArgs : EventArgs
{
    public BaseballBonusGame.GameState NowState;
    public BaseballBonusGame.GameState LastState;

    public Baseball_BG_StateChangeArgs(BaseballBonusGame.GameState nowState, BaseballBonusGame.GameState lastState)
    {
        NowState = nowState;
        LastState = lastState;
    }
}

using System;

/// <summary>
/// G16 bonus: the bonus game's new state.
/// </summary>
public class Baseball_BG_StateChangeArgs : EventArgs
{
    public BaseballBonusGame.GameState NowState;

    public Baseball_BG_StateChangeArgs(BaseballBonusGame.GameState nowState, BaseballBonusGame.GameState lastState)
    {
        NowState = nowState;
    }
}

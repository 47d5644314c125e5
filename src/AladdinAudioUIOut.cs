/// <summary>
/// G21 bonus: indices of the chest-pick sounds in the scene's AudioManager clip list.
/// </summary>
public enum AladdinAudioUIOut
{
    ChestCoin = 0,
    ChestWinScore = 1,
    ChestWinTakeAll = 2,
}

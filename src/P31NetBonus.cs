/// <summary>
/// G04 bonus protocol: the ids of the bonus host's messages and of their parameters (the same
/// numbering the other pick bonus games use: 1 one opened item, 2 all items, 3 recovery, 4 result),
/// and of the pick the client sends (one int, the item index).
/// </summary>
public static class P31NetBonus
{
    public enum RecPrtID
    {
        none = 0,
        openone = 1,
        openall = 2,
        recovery = 3,
        result = 4,
    }

    public enum RecParamID
    {
        openone = 0,
        openall = 0,
    }

    public enum RecResultID
    {
        totalWin = 0,
        content = 1,
        perLineBet = 2,
    }

    public enum RecRecoveryID
    {
        playerCurrentWinPoints = 0,
        totalOpportunity = 1,
        stage = 2,
        playerLictCurrentAward = 3,
    }

    public enum SendParaID
    {
        selectID = 0,
    }

    public enum SendParaType
    {
        selectID = (int)NetData.Param.INT,
    }
}

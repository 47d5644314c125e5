using System.Collections.Generic;

/// <summary>The table games the server offers (GET_TABLE_GAMES_INFO), for the table-game lobby.</summary>
public class TableGameData
{
    private static TableGameData _instance = new TableGameData();
    public static TableGameData Instance
    {
        get { return _instance; }
    }

    public List<GameInfo> TableGameInfoList = new List<GameInfo>();
}

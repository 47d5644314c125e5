/// <summary>
/// A room of a tournament (GameData.m_RoomDataList): the tournament, its machine, its entry fee, the
/// time it has left and its players.
/// </summary>
public class TournamentRoomData
{
    public string m_sTourID = string.Empty;
    public int m_iGameID;
    public double m_dEntryFee;
    public double m_dTimeLeft;
    public int m_iPlayers;
    public int m_iMaxPlayers;
}

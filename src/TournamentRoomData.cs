/// <summary>
/// A room of a tournament (GameData.m_RoomDataList).
/// </summary>
public class TournamentRoomData
{
}

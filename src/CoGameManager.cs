/// <summary>
/// The game's states under the names the sale pages read: INIT is the lobby, where the gift box that a closed
/// sale flies back to stands.
/// </summary>
public static class CoGameManager
{
    public static class GameStates
    {
        public const GameManager.State INIT = GameManager.State.Lobby;
    }
}

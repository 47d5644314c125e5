/// <summary>The app's steps as the back key tells them apart (GameManager.Step).</summary>
public static class Define
{
    public enum eStep
    {
        NONE,
        GAME_LOBBY,
        GAME_MAIN,
        GAME_TICKET,
        GAME_TICKET_CENTER,
        GAME_TOURNAMENT,
    }
}

namespace App
{
    /// <summary>The game's log as the fish game's files name it (App.Debug.Log).</summary>
    public class Debug : com.dalverex.logutil.Debug
    {
    }
}

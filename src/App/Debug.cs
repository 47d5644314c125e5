namespace App
{
    /// <summary>The game's log (com.dalverex.logutil.Debug) in the App namespace.</summary>
    public class Debug : com.dalverex.logutil.Debug
    {
    }
}

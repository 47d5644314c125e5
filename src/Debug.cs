/// <summary>The game's log (com.dalverex.logutil.Debug) under its short name.</summary>
public class Debug : com.dalverex.logutil.Debug
{
}

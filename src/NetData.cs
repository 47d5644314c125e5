/// <summary>
/// One parameter of a bonus-game step sent to the server (bonus_map {key, type, value}).
/// </summary>
public class NetData
{
    public enum Param
    {
        INT = 1,
        BOOL,
        FLOAT,
        INTS,
        FLOATS,
    }

    /// <summary>A Param value.</summary>
    public int Type;
    public object Data;
}

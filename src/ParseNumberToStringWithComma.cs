using System.Globalization;

/// <summary>
/// Amounts as the game shows them: whole numbers with a comma between thousands, e.g. 1234567
/// becomes "1,234,567".
/// </summary>
public static class ParseNumberToStringWithComma
{
    public static string Parse(double value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }
}

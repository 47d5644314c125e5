/// <summary>
/// The fish game's fixed sizes: the ocean the fish swim in, in ocean units (one unit a screen pixel
/// of the 1920 x 1080 design; the server's percentages map into its middle, ValriZo.FishSystem).
/// </summary>
public static class OceanKingGameData
{
    public const float conOceanWidth = 1920f;
    public const float conOceanHeight = 1080f;
}

/// <summary>
/// G21 AladdinGod's rules (the default reels, 5x3, 50 lines, AladdinFeverCore's line count): the regular
/// symbols 10 to 19 (10 pays most), the wild (1), the fever symbol (2, AladdinFeverCore.FeverSymbolID) on reels 0,
/// 2 and 4 where the fever's scatter boxes stand, the bonus symbol (3) for the chest bonus, and the lamp (4) on the
/// middle reel (AladdinFeatureCore looks for it there). A lamp turns cells into a symbol's lamp form (its code
/// plus 10: 20 to 29) and a free spin's card into its card form (plus 20: 30 to 39); those only show.
/// </summary>
public class G21_DataSet : SlotDataSet
{
    static readonly int[,] iBingoSymbol = Lines(50);

    static readonly int[] m_SymbolIndex = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 4, 3, 2, 1, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39 };

    // AllReelData[WheelAmout, OneReelTotalReelData]: 75 stops a reel
    static readonly byte[,] AllReelData =
    {
        {
             2, 14, 19, 15, 16, 15, 19, 18, 14, 13, 11, 10, 17,  3, 16, 14, 17, 15,  2, 15, 18, 11, 19, 18, 10,
            16, 17, 18, 12,  2, 18, 19, 16, 14, 17, 19, 17, 11, 19, 16, 10, 16, 14, 17, 15, 19, 15, 12, 18, 17,
            10, 16, 18, 16, 19, 18, 10, 17, 13, 19,  3, 12, 10, 13, 17, 19, 15, 11, 17, 14, 16,  3, 10, 17, 15
        },
        {
            15, 16, 11, 18, 17, 19, 13, 19,  1, 16, 19, 11, 15, 18, 17,  1, 18, 17, 12, 17, 18, 15, 13, 19, 16,
            12, 18, 16, 18, 16, 17, 16, 12, 16, 18, 11, 17, 14, 18, 15, 16, 19, 17, 16, 15, 18, 19, 18, 14, 15,
            19, 11, 14, 11, 14, 18, 11, 18, 12, 19, 17, 18, 17, 18, 14, 18, 16, 13, 15,  1, 15, 16, 14, 15, 16
        },
        {
            11,  1, 15, 17, 12, 18,  4, 11, 19,  4, 14, 19, 16, 15, 11,  4, 16, 18, 15, 16, 19, 15, 19,  2, 12,
            18,  3, 18, 16, 11, 19, 15, 19, 16, 11,  1, 19, 18, 14, 12, 10, 18, 11, 12, 19, 13, 19,  1, 15, 17,
            13,  3, 18, 15, 13, 19, 11, 18,  2, 13, 14, 19, 17, 12, 18, 15,  4, 17, 14,  2, 13, 14,  3, 16, 18
        },
        {
            17, 13,  1, 19, 18, 17, 18, 10, 16, 13, 19, 18, 19,  1, 18, 19, 18, 15, 14, 17, 13, 17, 12, 16, 11,
            18, 17, 15, 13, 17, 18, 19, 13, 12, 13, 19, 11, 15, 18,  1, 18, 11, 15, 10, 17, 12, 14, 11, 15, 16,
            15, 18, 17, 16, 17, 19, 18, 15, 16, 18, 17, 16, 17, 14, 18, 15, 13, 11, 14, 19, 13, 16, 11, 16, 15
        },
        {
            11, 16, 13, 12, 15,  2, 11, 18, 19, 13, 19, 16, 13, 17, 16, 19,  1, 15, 10, 18, 14,  2, 10, 19, 17,
            18, 19, 15, 11, 15, 19, 15, 18, 13, 15,  2, 14, 17,  3, 19, 14, 19, 18, 19,  3, 15, 13, 12, 11, 19,
            17,  1, 17, 16, 18,  1, 18, 14, 13,  3, 12, 15, 14, 12, 18, 11, 14, 18, 12, 19, 16, 19, 15, 19, 17
        },
    };

    G21_DataSet() : base(GameData.MainGameAgentType.Default, 5, iBingoSymbol, m_SymbolIndex, 10, AllReelData)
    {
    }
}

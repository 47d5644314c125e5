/// <summary>
/// G28 Easter's rules (the default reels, 5x3, 40 lines, Easter_FeverGame's line count): the regular
/// symbols 10 to 19 (10 pays most; Easter_SymbolSoundController plays 10 to 12), the wild (1), the scatter (2,
/// Easter_FeverGame's cons_nScatterID) on reels 0, 2 and 4 for the free game, and the fever symbol (4, for
/// Easter_FeverGame.FeverSymbolID; the symbol Easter_SymbolSoundController keeps silent): on two reels in rows 1
/// to 3 it starts the lock-reel fever.
/// </summary>
public class G28_DataSet : SlotDataSet
{
    static readonly int[,] iBingoSymbol = Lines(40);

    static readonly int[] m_SymbolIndex = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 4, 2, 1 };

    // AllReelData[WheelAmout, OneReelTotalReelData]: 75 stops a reel
    static readonly byte[,] AllReelData =
    {
        {
            15, 16, 17,  2, 17, 18, 17, 18,  4, 18, 17, 13, 10, 17,  4, 19, 10, 17, 19, 14, 19, 12, 15, 14, 15,
            18, 15, 16, 19, 16, 18, 14, 16, 18,  2, 10, 17, 19, 16, 17, 13, 18, 17, 13, 14, 12, 19,  4, 15, 18,
            17, 15, 17, 19, 13, 16, 10, 12, 14, 15, 13, 17, 19, 18, 16, 18, 19, 15, 13, 14, 17, 15, 16,  2, 13
        },
        {
            16, 11, 18, 16, 19, 14, 18, 15, 11, 13, 19, 16, 17, 11, 18, 19, 17, 19, 12, 14, 18, 16, 11, 12, 18,
            13, 17, 19,  4, 11, 18, 14, 13, 10, 19, 12, 15,  4, 10, 13,  1, 19, 10, 18, 15, 18, 19, 18, 17,  1,
            18, 15, 12, 10, 15, 17, 18, 19, 18, 19, 10, 19, 10, 16, 12, 18, 10, 15, 19, 18, 15,  4, 13, 19,  1
        },
        {
            18,  4, 15, 14, 13, 19, 16, 15, 11, 15, 17, 15, 16, 18, 19, 16, 14, 19, 17, 10,  2, 10, 16, 19, 18,
            13, 17, 15, 19, 14, 18, 11, 18, 12, 17, 19, 15,  1, 18, 17,  2, 14, 16, 10, 13, 19, 16, 19,  2, 17,
            18, 19,  4, 14, 19, 16, 18, 16, 18, 15, 12, 17,  1, 18, 16, 13,  4, 16, 15, 19,  1, 16, 15, 18, 10
        },
        {
             4, 10, 11, 15, 10,  1, 18, 17, 14, 15, 14, 12,  1, 16, 17, 15, 11, 18, 19, 15, 17, 12, 14, 15, 12,
            17, 18, 15, 18, 16, 19, 12, 14, 18, 14, 12, 15, 16,  4, 17, 15, 17, 18, 19, 14, 11, 16, 18, 13, 18,
            12, 17,  4, 17, 16, 17, 16, 18, 17, 18, 16, 12, 15, 11, 15, 17, 18, 16, 18, 15,  1, 13, 17, 16, 19
        },
        {
            16, 13, 19, 17, 18, 15, 14, 13, 19, 17, 16,  1, 17, 16, 15, 17,  1, 16, 18,  4, 13, 17, 14, 17, 10,
            18, 17, 14, 16, 17, 16, 19,  2, 18, 17, 18, 12,  2, 19, 13,  4, 15, 19, 16,  2, 16, 11, 17, 19, 18,
            15, 19, 11, 16, 19, 13, 14, 13, 12, 19, 17, 16, 18, 17, 14, 18,  4, 13, 11,  1, 17, 13, 12, 16, 18
        },
    };

    G28_DataSet() : base(GameData.MainGameAgentType.Default, 5, iBingoSymbol, m_SymbolIndex, 10, AllReelData)
    {
    }
}

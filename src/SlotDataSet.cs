using UnityEngine;

/// <summary>
/// What the DataSets of G06, G14, G19, G21, G28, G29, G30, G31, G34, G36, G42 and G47 share:
/// when the scene wakes it loads the title's pay lines, pay table, symbol order and reel strips
/// into the shared scene data, as G01_DataSet does, and for a Ver2
/// title first sets the reel framework's sizes, as G32_DataSet does. Each title's class holds its
/// tables under the names the other DataSets use (iBingoSymbol, m_SymbolIndex, AllReelData); its
/// symbol order lists the regular symbols first, from the one that pays most.
/// </summary>
public class SlotDataSet : MonoBehaviour
{
    protected GameSceneData _sceneData;
    protected GameData _gameData = GameData.Instance;

    //特殊符號要在 Line上 才算獎
    bool m_bSpecialSymbolNeedOnLine = true;

    int m_iModuleType;
    int m_iSymbolAmount;            // codes a reel holds: 5, or 6 on the Ver2 5x4 titles
    int[,] m_BingoLines;            // [line, reel] -> row
    int[] m_Symbols;
    int m_iRegulars;                // the first m_iRegulars symbols pay by rank
    byte[,] m_Reels;                // [reel, stop]

    protected SlotDataSet(int moduleType, int symbolAmount, int[,] bingoLines, int[] symbols, int regulars, byte[,] reels)
    {
        m_iModuleType = moduleType;
        m_iSymbolAmount = symbolAmount;
        m_BingoLines = bingoLines;
        m_Symbols = symbols;
        m_iRegulars = regulars;
        m_Reels = reels;
    }

    // The odds of 1 to 5 on a line: of the wild, the scatter and the bonus symbol (as G01_DataSet
    // has them), and of the regular symbols by rank.
    static readonly int[] s_WildOdds = { 0, 5, 90, 900, 9000 };
    static readonly int[] s_ScatterOdds = { 0, 0, 5, 10, 20 };
    static readonly int[] s_BonusOdds = { 0, 0, 1, 5, 20 };
    static readonly int[,] s_RegularOdds =
    {
        {0,5,150,600,3000},{0,4,100,400,1500},{0,4,50,250,750},{0,3,40,200,400},{0,2,30,150,300},
        {0,2,25,100,200},{0,0,20,75,150},{0,0,15,50,100},{0,0,10,40,90},{0,0,10,30,80},
        {0,0,5,20,60},{0,0,5,15,50},{0,0,3,15,40},{0,0,3,10,30},{0,0,2,10,25},
    };

    /// <summary>
    /// The first count lines of a 5x3 machine (rows 1 to 3 of five codes a reel); the first three
    /// are the straight rows.
    /// </summary>
    protected static int[,] Lines(int count)
    {
        int[,] lines = new int[count, 5];
        for (int i = 0; i < count; i++)
            for (int j = 0; j < 5; j++)
                lines[i, j] = s_Lines3Rows[i, j] + 1;
        return lines;
    }

    static readonly int[,] s_Lines3Rows =
    {
        {1,1,1,1,1},{0,0,0,0,0},{2,2,2,2,2},{0,1,2,1,0},{2,1,0,1,2},
        {0,0,1,2,2},{2,2,1,0,0},{1,2,0,2,1},{1,0,2,0,1},{0,1,0,1,0},
        {2,1,2,1,2},{1,0,1,2,1},{1,2,1,0,1},{0,1,1,1,0},{2,1,1,1,2},
        {1,0,0,0,1},{1,2,2,2,1},{0,2,2,2,0},{2,0,0,0,2},{0,0,2,0,0},
        {2,2,0,2,2},{1,1,0,1,1},{1,1,2,1,1},{0,2,0,2,0},{2,0,2,0,2},
        {2,0,1,2,0},{0,2,1,0,2},{0,2,1,2,0},{2,0,1,0,2},{2,1,0,0,1},
        {0,1,2,2,1},{0,1,0,1,2},{2,1,2,1,0},{1,0,2,1,2},{1,2,0,1,0},
        {2,2,0,0,0},{0,0,2,2,2},{0,0,1,1,2},{2,2,1,1,0},{0,1,1,2,2},
        {2,1,1,0,0},{2,1,0,0,0},{0,1,2,2,2},{1,0,0,1,1},{1,2,2,1,1},
        {1,1,0,0,1},{1,1,2,2,1},{2,1,0,0,2},{0,1,2,2,0},{0,1,1,1,2},
    };

    void Awake()
    {
        if (m_iModuleType == GameData.MainGameAgentType.Ver2)
        {
            // The Ver2 reels read these when they start: five reels of m_iSymbolAmount codes, the
            // middle ones in view, and the lines' rows counted from the first of them.
            _gameData.moduleType = m_iModuleType;
            _gameData.WheelAmount = 5;
            _gameData.SymbolAmount = m_iSymbolAmount;
            _gameData.symbolAmount = m_iSymbolAmount - 2;
            _gameData.BingoLineStart = 1;
            _gameData.BingoLineEnd = m_iSymbolAmount - 2;
            _gameData.OutScreenBuffer = 1;
        }
        SetInit();
    }

    void OnDestroy()
    {
        // Back to the default reels' module and five codes a reel for the next machine.
        _gameData.moduleType = GameData.MainGameAgentType.Default;
        _gameData.SymbolAmount = 5;
    }

    void SetInit()
    {
        _sceneData = _gameData.sceneData;
        // The bonus symbol is the special one; it counts only on a line.
        _sceneData.SpecailSymbolID = _sceneData.SymbolBonusID;
        _sceneData.SpecialSymbolNeedOnLine = m_bSpecialSymbolNeedOnLine;

        SetBingoLineTable();
        SetPayTable();
        SetSymbolIndex();
        SetClientReelData();
    }

    protected void SetBingoLineTable()  //設定連線表
    {
        _sceneData.BingoLineTable = (int[,])m_BingoLines.Clone();
    }

    /// <summary>
    /// One entry a paying symbol: the regular ones, then the wild, scatter and bonus symbols the title
    /// has. Its other symbols (a fever symbol, a feature's forms) pay nothing on a line.
    /// </summary>
    protected void SetPayTable()  //設定賠率表
    {
        var pays = new System.Collections.Generic.List<GameData.PAY_TALBE>();
        for (int i = 0; i < m_Symbols.Length; i++)
        {
            int id = m_Symbols[i];
            int[] odds = null;
            if (i < m_iRegulars)
            {
                odds = new int[5];
                for (int j = 0; j < 5; j++)
                    odds[j] = s_RegularOdds[i, j];
            }
            else if (id == _sceneData.SymbolWildID) odds = s_WildOdds;
            else if (id == _sceneData.SymbolScatterID) odds = s_ScatterOdds;
            else if (id == _sceneData.SymbolBonusID) odds = s_BonusOdds;
            if (odds == null)
                continue;
            GameData.PAY_TALBE pay = new GameData.PAY_TALBE();
            pay.iID = id;
            pay.iOdds = (int[])odds.Clone();
            pays.Add(pay);
        }
        _sceneData.PayTable = pays.ToArray();
    }

    protected void SetSymbolIndex()  //設定符號索引表
    {
        _sceneData.SymbolIndexTable = (int[])m_Symbols.Clone();
    }

    protected void SetClientReelData() //設定輪帶紙
    {
        _sceneData.ReelDataMax = m_Reels.GetLength(1);
        _sceneData.AllReelDataTable = m_Reels;
    }
}

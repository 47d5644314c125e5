using UnityEngine;

/// <summary>
/// A still copy of one reel's symbols laid over it, where the symbol animations play: it takes the
/// reel's result when the reel stops (counted from the lowest symbol up, as the reel's own
/// positions are) and stays hidden except for the symbols that animate.
/// </summary>
public class SymbolAnimCover : MonoBehaviour
{
    public Symbol[] Symbols = new Symbol[0];

    private Symbol[] m_Sorted;

    void Start()
    {
        for (int i = 0; i < Symbols.Length; i++)
        {
            Symbols[i].Hide();
        }
    }

    /// <summary>
    /// The symbols from the lowest to the highest.
    /// </summary>
    private Symbol[] Sorted
    {
        get
        {
            if (m_Sorted == null || m_Sorted.Length != Symbols.Length)
            {
                m_Sorted = (Symbol[])Symbols.Clone();
                System.Array.Sort(m_Sorted, (a, b) => a.transform.localPosition.y.CompareTo(b.transform.localPosition.y));
            }
            return m_Sorted;
        }
    }

    public void ChangeSymbol(Symbol.Infomation[] infos)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            ChangeOneSymbol(infos[i], i);
        }
    }

    public void ChangeOneSymbol(Symbol.Infomation info, int index)
    {
        Symbol[] sorted = Sorted;
        if (index < 0 || index >= sorted.Length)
        {
            return;
        }
        sorted[index].ChangeSymbol(info);
        sorted[index].Hide();
    }

    public void PlayAllSymbolsAnim()
    {
        for (int i = 0; i < Symbols.Length; i++)
        {
            PlaySymbolsAnim(i);
        }
    }

    /// <summary>
    /// Plays the animation of the symbol at this position (from the lowest); false when it has none.
    /// </summary>
    public bool PlaySymbolsAnim(int index)
    {
        Symbol[] sorted = Sorted;
        if (index < 0 || index >= sorted.Length || sorted[index].Info.Type == Symbol.Types.Normal || sorted[index].Info.Type == Symbol.Types.Empty)
        {
            return false;
        }
        sorted[index].PlayAnim();
        return true;
    }

    public void StopSymbolsAnim()
    {
        for (int i = 0; i < Symbols.Length; i++)
        {
            StopSymbolsAnim(i);
        }
    }

    public void StopSymbolsAnim(int index)
    {
        Symbol[] sorted = Sorted;
        if (index >= 0 && index < sorted.Length)
        {
            sorted[index].Hide();
        }
    }

    /// <summary>
    /// Back to blank normal symbols.
    /// </summary>
    public void ResetSymbolInfo()
    {
        for (int i = 0; i < Symbols.Length; i++)
        {
            Symbols[i].ChangeSymbol(new Symbol.Infomation(Symbol.Types.Normal, 0));
            Symbols[i].Hide();
        }
    }
}

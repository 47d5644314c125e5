using UnityEngine;

/// <summary>
/// The big-prize amount on a lucky wheel slice, written with the wheel's short money form.
/// </summary>
public class LuckyBigAwardWord : MonoBehaviour
{
    public UILabelPlus m_Word;

    public void setDisplayWord(int Money)
    {
        m_Word.text = ChangeThousandToK.CheckMoney(Money, false);
    }
}

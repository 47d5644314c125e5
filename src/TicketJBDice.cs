using UnityEngine;

/// <summary>
/// The die: while m_isTurn is set its face changes every frame; DoAction stops on the number the server rolled
/// (sprites "dice_1" to "dice_6").
/// </summary>
public class TicketJBDice : MonoBehaviour
{
    public bool m_isTurn = false;
    public UISprite m_Sprite;
    public string m_sFacePrefix = "dice_";
    public int m_iNumber = 1;

    void Update()
    {
        if (m_isTurn) ShowFace(Random.Range(1, 7));
    }

    public void DoAction(int iNumber)
    {
        m_isTurn = false;
        ShowFace(iNumber);
    }

    void ShowFace(int iNumber)
    {
        m_iNumber = iNumber;
        m_Sprite.spriteName = m_sFacePrefix + iNumber;
    }
}

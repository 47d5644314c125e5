using UnityEngine;

/// <summary>The roll button's look: lit while a roll may be made, grey while the dice and the jack are busy.</summary>
public class TicketJBRollBtn : MonoBehaviour
{
    public UISprite m_Sprite;
    public string m_sOnSprite = "btn_roll";
    public string m_sOffSprite = "btn_roll_gray";

    public void DoAction(bool bIsOn)
    {
        m_Sprite.spriteName = bIsOn ? m_sOnSprite : m_sOffSprite;
    }
}

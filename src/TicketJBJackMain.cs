using System.Collections;
using UnityEngine;

/// <summary>
/// The jack on one square of the board: its sprite is shown only where the jack stands, and each action plays the
/// sprite frames named after it ("idle", "jump", "yeah", "handUp"). When a jump has played, the board's control
/// takes the jack's next step (TicketJBMainControl.JackActionCheck).
/// </summary>
public class TicketJBJackMain : MonoBehaviour
{
    public UISprite m_Sprite;
    public UISpriteAnimation m_SpriteAnimation;
    public TicketJBMainControl m_MainControl;
    public float m_fJumpTime = 0.5f;

    /// <summary>Shows or hides the jack on this square.</summary>
    public void UISpriteControl(bool bShow)
    {
        m_Sprite.enabled = bShow;
        m_SpriteAnimation.enabled = bShow;
    }

    /// <summary>Plays the named action from its first frame; only the jump runs once, the others loop.</summary>
    public void DoAction(string sAction)
    {
        m_SpriteAnimation.namePrefix = sAction;
        m_SpriteAnimation.loop = sAction != "jump";
        m_SpriteAnimation.RebuildSpriteList();
        m_SpriteAnimation.ResetToBeginning();
        if (sAction == "jump")
            StartCoroutine(JumpEnd());
    }

    IEnumerator JumpEnd()
    {
        yield return new WaitForSeconds(m_fJumpTime);
        m_MainControl.SendMessage("JackActionCheck");
    }
}

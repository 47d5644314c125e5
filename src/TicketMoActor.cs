using UnityEngine;

/// <summary>
/// The figure behind a vampire-game tile (lady, vampire, cat woman): shown in full on the tile the player opened,
/// reduced (dimmed) on tiles only revealed, hidden while the tile is face down.
/// </summary>
public class TicketMoActor : MonoBehaviour
{
    public string[] m_ActorSprites = { "actor_lady", "actor_vampire", "actor_catwoman" };
    public float m_fReducedAlpha = 0.5f;
    private UISprite m_Sprite;

    UISprite Sprite
    {
        get
        {
            if (m_Sprite == null) m_Sprite = GetComponent<UISprite>();
            return m_Sprite;
        }
    }

    public void Hide()
    {
        Sprite.enabled = false;
    }

    public void Show(int nActorType)
    {
        Show(nActorType, 1f);
    }

    public void ReduceShow(int nActorType)
    {
        Show(nActorType, m_fReducedAlpha);
    }

    void Show(int nActorType, float fAlpha)
    {
        Sprite.enabled = true;
        Sprite.alpha = fAlpha;
        if (nActorType >= 0 && nActorType < m_ActorSprites.Length) Sprite.spriteName = m_ActorSprites[nActorType];
    }
}

using UnityEngine;

/// <summary>
/// G08 final bonus: a treasure chest. SetChestBonus gives it its points and treasure type (0 the
/// highest, 4 the lowest, 2 the others; the sprite in m_TreasureSprites by type); a press picks it
/// (LostMain.OnTouchChest with its place in the chest list) and, once the server has answered,
/// opens it (LostFinalBonus.GetTouchChest).
/// </summary>
public class LostChest : MonoBehaviour
{
    public UILabel _BonusLabel;
    public UISprite _Treasure;
    public string[] m_TreasureSprites = new string[5];

    private int m_nBonus;
    private int m_nType;

    public void SetChestBonus(int nBonus, int nType)
    {
        m_nBonus = nBonus;
        m_nType = nType;
        if (_BonusLabel != null)
            _BonusLabel.text = m_nBonus.ToString();
        if (_Treasure != null && m_nType >= 0 && m_nType < m_TreasureSprites.Length && !string.IsNullOrEmpty(m_TreasureSprites[m_nType]))
            _Treasure.spriteName = m_TreasureSprites[m_nType];
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
            return;
        Collider col = GetComponent<Collider>();
        if (col != null && !col.enabled)
            return;
        LostFinalBonus final = GetComponentInParent<LostFinalBonus>();
        int index = final != null ? final._TreasureChests.IndexOf(this) : -1;
        if (index >= 0)
        {
            LostMain.Instance.OnTouchChest(index);
            InvokeRepeating("OpenWhenChosen", 0.1f, 0.1f);
        }
    }

    /// <summary>Once the server's answer has set the chest chosen, the final bonus plays its opening.</summary>
    void OpenWhenChosen()
    {
        LostFinalBonus final = GetComponentInParent<LostFinalBonus>();
        final.GetTouchChest();
        if (final.GetComponent<UITimeLine>().enabled)
            CancelInvoke("OpenWhenChosen");
    }
}

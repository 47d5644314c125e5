using UnityEngine;

/// <summary>
/// G02 bonus: the hint text of the stage (a sprite per stage).
/// </summary>
public class OceanHint : MonoBehaviour
{
    public UISprite m_Sprite;
    public string[] m_StageSpriteNames = new string[0];

    public void Change(int nStage)
    {
        if (nStage >= 0 && nStage < m_StageSpriteNames.Length)
            m_Sprite.spriteName = m_StageSpriteNames[nStage];
    }
}

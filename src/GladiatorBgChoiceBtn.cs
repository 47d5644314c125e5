using UnityEngine;

/// <summary>
/// G27 bonus: one pick button (touchable until opened). Its kind (-1 end, 0 points, 1 next stage) and score are set before
/// it opens: OnSelectChoice for the player's pick, OpenAll for the reveal at the end of a stage.
/// </summary>
public class GladiatorBgChoiceBtn : MonoBehaviour
{
    public int m_iChoiceNum;
    public int m_iScore;
    public int m_iKind;
    public bool m_bIsOpen = false;
    public bool m_isTouchable = true;

    public UISprite m_BtnSprite;
    public string m_NormalSprite;
    public string m_GraySprite;
    public UILabel m_ScoreLabel;
    public GameObject[] m_KindObjs = new GameObject[3];    // by kind + 1
    public Color m_OpenAllColor = new Color(0.6f, 0.6f, 0.6f, 1f);

    public void Init()
    {
        m_bIsOpen = false;
        m_isTouchable = true;
        for (int i = 0; i < m_KindObjs.Length; i++)
        {
            m_KindObjs[i].SetActive(false);
        }
        m_ScoreLabel.gameObject.SetActive(false);
        SpriteChangeGrayOrNormal(false);
    }

    public void OnSelectChoice()
    {
        Open(Color.white);
    }

    /// <summary>A resumed round: a button opened before shows what it gave.</summary>
    public void RecoveryOpen()
    {
        Open(Color.white);
    }

    public void OpenAll()
    {
        if (!m_bIsOpen)
            Open(m_OpenAllColor);
    }

    public void SpriteChangeGrayOrNormal(bool bGray)
    {
        m_BtnSprite.spriteName = bGray ? m_GraySprite : m_NormalSprite;
        GetComponent<Collider>().enabled = !bGray && !m_bIsOpen;
    }

    private void Open(Color color)
    {
        m_bIsOpen = true;
        m_isTouchable = false;
        for (int i = 0; i < m_KindObjs.Length; i++)
        {
            m_KindObjs[i].SetActive(i == m_iKind + 1);
        }
        m_ScoreLabel.gameObject.SetActive(m_iKind == 0);
        m_ScoreLabel.text = m_iScore.ToString();
        m_ScoreLabel.color = color;
        GetComponent<Collider>().enabled = false;
    }
}

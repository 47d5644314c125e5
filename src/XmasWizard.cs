using UnityEngine;

/// <summary>
/// G24 fever: a wizard standing on a reel cell (wheelPos 0-4, rowPos 0-2 from the top). Each spin
/// it jumps one reel to the left; on reel 0 it plays with the ice and the row's gift pays.
/// </summary>
public class XmasWizard : MonoBehaviour
{
    public int wheelPos;
    public int rowPos;

    public Vector3 m_FirstCellPos = new Vector3(-400f, 150f, 0f);  // local position of reel 0, row 0
    public float m_fWheelWidth = 200f;
    public float m_fRowHeight = 150f;
    public UISpriteAnimationPlus m_Anim;
    public string m_StandbyPrefix = "Wizard_Standby_";
    public string m_JumpPrefix = "Wizard_Jump_";
    public string m_PlayIcePrefix = "Wizard_PlayIce_";

    public void SetInitPosIndex(int iWheelIndex, int iRowIndex)
    {
        wheelPos = iWheelIndex;
        rowPos = iRowIndex;
        transform.localPosition = CellPos(wheelPos, rowPos);
    }

    public void Standby()
    {
        PlayAnim(m_StandbyPrefix, UITweener.Style.Loop);
    }

    public void JumpToNext()
    {
        if (wheelPos > 0)
            wheelPos--;
        PlayAnim(m_JumpPrefix, UITweener.Style.Once);
        TweenPosition.Begin(gameObject, 0.5f, CellPos(wheelPos, rowPos));
    }

    public void PlayIce()
    {
        PlayAnim(m_PlayIcePrefix, UITweener.Style.Once);
    }

    private Vector3 CellPos(int iWheel, int iRow)
    {
        return m_FirstCellPos + new Vector3(iWheel * m_fWheelWidth, -iRow * m_fRowHeight, 0f);
    }

    private void PlayAnim(string sPrefix, UITweener.Style style)
    {
        m_Anim.namePrefix = sPrefix;
        m_Anim.style = style;
        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim(true);
    }
}

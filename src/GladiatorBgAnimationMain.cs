using UnityEngine;

/// <summary>
/// G27 bonus: the arena's animations: the gladiator (idle, weapon by pick, stop) and the stage's
/// animal attacking him, and the arena background of each stage. When one is over it tells the
/// main control (DoNext; after a strike, OutSideShowScore first), as the clips' events do.
/// </summary>
public class GladiatorBgAnimationMain : MonoBehaviour
{
    public UISpriteAnimationPlus m_RoleAnim;
    public string m_RoleIdlePrefix = "BG_Role_Idle_";
    public string[] m_RoleWeaponPrefixes = new string[0];     // by weapon
    public UISpriteAnimationPlus[] m_AnimalAnims = new UISpriteAnimationPlus[0];   // by stage
    public string m_AnimalIdlePrefix = "BG_Animal_Idle_";
    public string m_AnimalAttackPrefix = "BG_Animal_Atk_";
    public GameObject[] m_StageBackgrounds = new GameObject[0];
    public float m_fActTime = 1f;   // how long a strike, an attack or a stage change plays

    public void IdleAll()
    {
        Play(m_RoleAnim, m_RoleIdlePrefix, UITweener.Style.Loop);
        foreach (UISpriteAnimationPlus a in m_AnimalAnims)
            Play(a, m_AnimalIdlePrefix, UITweener.Style.Loop);
    }

    public void RoleStopAni()
    {
        m_RoleAnim.PauseSpriteAnim();
    }

    public void JumpStage(int iStage)
    {
        for (int i = 0; i < m_StageBackgrounds.Length; i++)
        {
            if (m_StageBackgrounds[i] != null)
                m_StageBackgrounds[i].SetActive(i == iStage);
        }
    }

    public void StageChange(int iStage)
    {
        JumpStage(iStage);
        IdleAll();
        Invoke("OnActEnd", m_fActTime);
    }

    public void AnimalAtkRole(int iStage)
    {
        if (iStage >= 0 && iStage < m_AnimalAnims.Length)
            Play(m_AnimalAnims[iStage], m_AnimalAttackPrefix, UITweener.Style.Once);
        Invoke("OnActEnd", m_fActTime);
    }

    public void ChangeWeapon(int iWeapon)
    {
        if (iWeapon >= 0 && iWeapon < m_RoleWeaponPrefixes.Length)
            Play(m_RoleAnim, m_RoleWeaponPrefixes[iWeapon], UITweener.Style.Once);
        Invoke("OnStrikeEnd", m_fActTime);
    }

    /// <summary>The role's strike is over: its win pops up, and the round goes on.</summary>
    private void OnStrikeEnd()
    {
        GladiatorBgMainControl.Instance.OutSideShowScore();
        OnActEnd();
    }

    private void OnActEnd()
    {
        GladiatorBgMainControl.Instance.DoNext();
    }

    private static void Play(UISpriteAnimationPlus anim, string sPrefix, UITweener.Style style)
    {
        anim.namePrefix = sPrefix;
        anim.style = style;
        anim.ResetSpriteAnim();
        anim.PlaySpriteAnim(true);
    }
}

/// <summary>
/// G18 fever: the parts of the information panel (Heroines_MG_FeveInforController.m_InforObjs
/// order).
/// </summary>
public enum Heroines_MG_FeveInforControllerType
{
    BACK_GROUND = 0,
    INFOR,
    INFOR_TWN,
    EFFECT,
    EFFECT_LIGHT_TO_SCORE,
}

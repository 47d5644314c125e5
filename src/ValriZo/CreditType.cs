namespace ValriZo
{
    /// <summary>Why a balance changes: the kind of shot or skill hit a pending coin change belongs to.</summary>
    public enum CreditType
    {
        None,
        shoot,
        lockShoot,
        blast,
        skWind,
        skDrillHit,
        SkillElectricGun,
    }
}

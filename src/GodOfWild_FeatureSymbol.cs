using UnityEngine;

/// <summary>
/// G12 fever: marks a locked-cell fever symbol object; GodOfWild_FeverGame collects these from
/// its fever symbol list.
/// </summary>
public class GodOfWild_FeatureSymbol : MonoBehaviour
{
}

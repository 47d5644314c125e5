using UnityEngine;

/// <summary>
/// G42 free spins: the multiplier number wheel beside the wild reels; G42_NumWheelParticleCtrl
/// finds it among its children.
/// </summary>
public class G42_FSNumWheelCtrl : MonoBehaviour
{
}

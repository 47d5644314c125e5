using UnityEngine;

/// <summary>
/// G02 bonus: marks the fish sprite inside a treasure; TreasureBox finds it to hide it and set its
/// depth.
/// </summary>
public class OceanFish : MonoBehaviour
{
}

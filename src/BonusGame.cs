using UnityEngine;

/// <summary>
/// The bonus game scene's root, on the object of its core: alive while a bonus round is shown, so the back key acts on
/// the bonus then.
/// </summary>
public class BonusGame : MonoBehaviour
{
    public static BonusGame Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}

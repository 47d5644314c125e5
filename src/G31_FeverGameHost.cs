using UnityEngine;

/// <summary>
/// G31 fever host as the mine-car feature sees it: the scene's instance, whether the feature is
/// running inside a fever round, and the flag the feature sets when it has finished there.
/// </summary>
public class G31_FeverGameHost : MonoBehaviour
{
    public static G31_FeverGameHost Instance { get; private set; }

    public bool m_bIsFeatureInFefer = false;   // the feature was started by the fever round
    public bool m_bIsFeatureEnd = false;       // set by G31_FeatureGameHost when it ends in fever

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}

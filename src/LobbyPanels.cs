using UnityEngine;

/// <summary>The watch-and-earn panel of the lobby, while it is open.</summary>
public class WatchAndEarnUI : MonoBehaviour
{
    public static WatchAndEarnUI Instance = null;

    void Awake() { Instance = this; }
    void OnDestroy() { if (Instance == this) Instance = null; }
}

/// <summary>The lobby's challenge panel; the back key leaves an open challenge.</summary>
public class ChallengeUI : MonoBehaviour
{
    public static ChallengeUI Instance = null;

    public bool IsOpen;

    void Awake() { Instance = this; }
    void OnDestroy() { if (Instance == this) Instance = null; }

    public void ExitChallenge()
    {
        IsOpen = false;
        gameObject.SetActive(false);
    }
}

/// <summary>The challenge's bonus result, while it is shown (the back key waits for it).</summary>
public class ChallengeResultMainBonus : MonoBehaviour
{
    public static ChallengeResultMainBonus Instance = null;

    void Awake() { Instance = this; }
    void OnDestroy() { if (Instance == this) Instance = null; }
}

/// <summary>The lobby's guided order of first steps; the back key waits while its tutorial runs.</summary>
public class LobbyOrder : MonoBehaviour
{
    public static LobbyOrder Instance = null;

    public bool TutorialRunning;

    void Awake() { Instance = this; }
    void OnDestroy() { if (Instance == this) Instance = null; }
}

using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty callbacks.
/// </summary>
public class TestBackToLobby : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {
    }

    void OnGUI()
    {
    }
}

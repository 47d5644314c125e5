using UnityEngine;

/// <summary>
/// Awake is empty, so this component does nothing when loaded.
/// </summary>
public class TableChecker : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
}

using UnityEngine;

/// <summary>
/// Wired to the help button OnClick, it opens the linked pay table.
/// </summary>
public class RainBowLuckPayTableButton : MonoBehaviour {
	public RainBowLuckPayTableManager	PayTable;

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// Triger the help button OnClick to load the file. [Note:drag this file onto the function GameHelpShowSwitch() of OnClick]
	void GameHelpShowSwitch()
	{
		PayTable.OpenPayTable();
	}
}

/*
 * Button handler that opens the pay table through its assigned manager.
 */
using UnityEngine;

public class AladdinPayTableButton : MonoBehaviour
{
	public AladdinPayTableManager PayTable;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	void GameHelpShowSwitch()
	{
		
        PayTable.OpenPayTable();
	}
}

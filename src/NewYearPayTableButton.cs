using UnityEngine;

public class NewYearPayTableButton : MonoBehaviour
{
	
	public NewYearPayTableManager PayTable;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void GameHelpShowSwitch()
	{
		PayTable.OpenPayTable();
		
	}
}

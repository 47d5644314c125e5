/*
 * Sends _CallFunctionName to _Main through SendMessage on each press down; release is ignored.
 */
using UnityEngine;

public class Ticket_GOW_BetButton : MonoBehaviour 
{
	public GameObject _Main;
	public string _CallFunctionName;
	
	void OnPress(bool isDown)
	{
		if (!isDown) return;

		_Main.SendMessage(_CallFunctionName);
	}
}

/*
 * Sets the text of the GUIText on the object named GUIPrint.
 */
using UnityEngine;
 
public class TelephonyInfoButton : MonoBehaviour
{
	void GUIMessageText( string str ) 
	{
		GameObject.Find("GUIPrint").GetComponent<GUIText>().GetComponent<GUIText>().text = str;
	}
}

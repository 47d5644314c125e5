/*
 * Base component holding layout values for the shows; JumpLength exposes the fixed per-jump x step
 * of 168 to subclasses.
 */
using UnityEngine;

public class G10_FeverBase : MonoBehaviour
{
	public enum SHOW_LINE
	{
		_UNSET = 0,
		_UP,
		_CENTER,
		_BOTTOM,
	}

	public int iDownLine;
	private int iJumpLength = 168;
	public int iUpLine = 300;
	public int iCenterLine = 150;
	public string Number1SpName = "G10_FG_x1_01";
	public string Number2SpName = "G10_FG_x2_001";
	public string Number3SpName = "G10_FG_x3_01";

	public int JumpLength{
		get{ return iJumpLength;}
	}
}

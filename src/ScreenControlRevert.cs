/*
 * Each frame, if the world scale is non-uniform, sets local scale to (1, x/y, x/y) and disables
 * itself; e.g. world (0.9, 1, 1) gives (1, 0.9, 0.9).
 */
using UnityEngine;

public class ScreenControlRevert : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		ResetScale ();
	}

	void ResetScale()
	{
		Vector3 lossyScale = transform.lossyScale;

		if (lossyScale.x == 0 || lossyScale.y == 0)
			return;

		if (lossyScale.x != lossyScale.y || lossyScale.x != lossyScale.z)
		{
			float fRevertScale = lossyScale.x / lossyScale.y;
			Vector3 RevertScale = new Vector3(1,fRevertScale,fRevertScale);
			transform.localScale = RevertScale;
			enabled = false;
		}
	}
}

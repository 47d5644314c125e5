using UnityEngine;

public class LuckyWheelNeedle : MonoBehaviour {

	public enum NeedleType 
	{
		NONE = -1,
		CENTER,
		SIDE
	}

	/// <summary>
	/// Set in the Inspector; NONE (-1) marks an untagged needle.
	/// </summary>
	public NeedleType m_type;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}

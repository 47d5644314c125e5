using UnityEngine;

public class LuckyTicketAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Empty; nothing shown calls it, so removing or filling it changes no current behaviour.
	/// </summary>
	private void wordAnimationLater()
	{
	}
}

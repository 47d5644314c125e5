using UnityEngine;

/// <summary>
/// Scales this object to 0.9 on tablet-scale screens or on the Nokia N1 model; both checks apply
/// the same scale, so a match on both sets it only once in effect.
/// </summary>
public class UniformScreenControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
        if (BaseFunc.IsPadScale)
        {
            this.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        if (SystemInfo.deviceModel == "Nokia N1") 
        {
            Debug.Log("This is Nokia N1", Debug.PrintLevel.all);
            this.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}

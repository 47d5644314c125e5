using UnityEngine;

public class ScreenControl : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		Debug.Log("Get Height of Screen ---"+Screen.height.ToString());
		Debug.Log("Get width of Screen ---"+Screen.width.ToString());
        float fScale = 1f;
        // Tablets and the Nokia N1 are squeezed to 90% width only; height stays the same.
        if (BaseFunc.IsPadScale)
            fScale = 0.9f;

        if (SystemInfo.deviceModel == "Nokia N1")
        {
            Debug.Log("This is Nokia N1");
            // disable resolution force scale down 
            fScale = 0.9f;
        }

         gameObject.transform.localScale = new Vector3(fScale, 1, 1);
         
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

public class ScreenControlShrink : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        float fScale = 1f;
        if (BaseFunc.IsPadScale)
            fScale = 0.9f;

        if (SystemInfo.deviceModel == "Nokia N1")
        {
            Debug.Log("This is Nokia N1");
            // disable resolution force scale down 
            fScale = 0.9f;
        }

        // Unlike ScreenControl, all three axes shrink together here, which keeps the aspect ratio.
        gameObject.transform.localScale = new Vector3(fScale, fScale, fScale);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}

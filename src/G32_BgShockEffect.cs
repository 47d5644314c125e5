/*
 * Jitters the attached transform while IsShocking is true: every ShockFreq seconds Update moves it
 * to a random local offset, and Reset puts it back at the local origin.
 */
using UnityEngine;

public class G32_BgShockEffect : MonoBehaviour
{
    public bool IsShocking;

    public float ShockValueX;
    public float ShockValueY;

    public float ShockFreq;
    private float m_LastTime;

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!IsShocking)
            return;

        // A ShockFreq of zero or less stops the jitter entirely.
        if (ShockFreq > 0 && (Time.time - m_LastTime) > ShockFreq)
        {
            m_LastTime = Time.time;
            ShockMovement();
        }
    }

    private void ShockMovement()
    {
        var x = Random.Range(-ShockValueX, ShockValueX);
        var y = Random.Range(-ShockValueY, ShockValueY);

        transform.localPosition = new Vector3(x, y, 0);
    }

    public void Reset()
    {
        transform.localPosition = new Vector3(0, 0, 0);
    }
}

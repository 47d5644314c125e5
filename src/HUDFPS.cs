/*
 * Shows a frame rate on a label, averaged over each updateInterval window and colored red, yellow
 * or green by speed.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public UILabelPlus label;

	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	
	void Start()
	{
		timeleft = updateInterval;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Sums per-frame rates scaled by timeScale; 30 frames of 1/60 s at timeScale 1 average to
		// 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 ) 
		{
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			label.text = format;
			if(fps < 10)
			{
				label.material.color = Color.red;
			}			
			else if(fps < 30)
			{
				label.material.color = Color.yellow;
			}
			else
			{
				label.material.color = Color.green;  
			}
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}

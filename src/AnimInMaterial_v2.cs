/*
 * Plays the same UV sprite-sheet animation for a set number of passes, with a hidden delay before
 * each one. A times of -1 loops forever, a positive value counts the passes left, and any other
 * value hides the sprite by zeroing the texture scale; PlayFromBegin sets that count and restarts
 * the timers.
 */
using UnityEngine;

public class AnimInMaterial_v2 : MonoBehaviour {

	// Passed to PlayFromBegin as the pass count: BuyIconManager plays its light once per repeat.
	public enum CurveType { Rotation = 1 }

	private int index=0;
	private float count=0;
	public int uvAnimationTileX = 24;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10f;
	public float delay = 0;
	public int times = -1;
	float time = 0;
	float delayTime = 0;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
		Init ();
		// Keeps the sprite hidden until Update first sets a real scale.
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", Vector2.zero);
	}
	
	// Update is called once per frame
	void Update () {
		// Length of one pass in seconds: 24 tiles at 10 fps gives 2.4.
		float D = uvAnimationTileX * uvAnimationTileY / framesPerSecond;
		if (times > 0 || times == -1) {
			if(this.gameObject.activeSelf==false)
				return;
			if (delayTime < delay) {
				delayTime += Time.deltaTime;
				// A zero scale hides the sprite during the delay, which runs again before every
				// pass because delayTime is cleared at the end of each pass.
				GetComponent<Renderer>().material.SetTextureScale("_MainTex", Vector2.zero);
				return;
			}

			count += Time.deltaTime;
			index = (int)(count * framesPerSecond);
			index = index % (uvAnimationTileX * uvAnimationTileY);
			Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
			float u = index % uvAnimationTileX;
	        	float v = index / uvAnimationTileX;
			Vector2 offset = new Vector2 (u * size.x, 1 - size.y - v * size.y);
			time += Time.deltaTime;
			// count is not reset here, so after the delay the frames continue from the running
			// time rather than from frame 0. With times 2 and delay 1, the sprite is hidden for 1
			// s, plays 2.4 s, times drops to 1, this repeats, and at 0 it stays hidden.
			if (time > D && times > 0) {
				time = 0;
				times--;
				delayTime = 0;
			} else if (time > D && times == -1) {
				time = 0;
				delayTime = 0;
			}
				GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", offset);
				GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", size);

		} else {
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", Vector2.zero);
		}
	}

	public void PlayFromBegin(int _times=-1){
		times= _times;
		count=0;
		time=0;
		this.gameObject.SetActive(true);
	}

	public void StopAndGoToBegin(){
		count=0;
		this.gameObject.SetActive(false);
	}
	public void Init(){
		index=0;
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		float u = index % uvAnimationTileX;
        float v = index / uvAnimationTileX;
		Vector2 offset = new Vector2(u * size.x, 1 - size.y - v * size.y); 
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
}

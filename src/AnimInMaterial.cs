/*
 * Plays a sprite-sheet animation by moving and scaling the main texture's UV window, looping for
 * as long as the object is active. Update works out the frame from accumulated time; PlayFromBegin
 * and StopAndGoToBegin reset that time and toggle the object, and Init draws frame 0 at once.
 */
using UnityEngine;

public class AnimInMaterial : MonoBehaviour {

	private int index=0;
	private float count=0;
	public int uvAnimationTileX = 24;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10f;

	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
		if(this.gameObject.activeSelf==false)
			return;
		count+=Time.deltaTime;
		// The frame comes from total elapsed time: at 10 fps after 2.5 s, count 2.5 gives index
		// 25, which wraps to 1 on a 24x1 sheet, so the offset is (1/24, 0).
		index=(int)(count*framesPerSecond);
		index=index%(uvAnimationTileX*uvAnimationTileY);
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		float u = index % uvAnimationTileX;
        float v = index / uvAnimationTileX;
		// Rows are counted downward from the top of the texture, hence 1 - size.y - v*size.y.
		Vector2 offset = new Vector2(u * size.x, 1 - size.y - v * size.y);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}

	public void PlayFromBegin(){
		count=0;
		this.gameObject.SetActive(true);
	}
	//注: 當動畫設定非loop,播放完執行StopAndGoToBegin()後，如要在重新啟動動畫必須下列方式操作
	//範例:
	//	batFire.SetActive(true);
	//	batFire.GetComponent<AnimInMaterial>().Init();
	//	batFire.GetComponent<AnimInMaterial>().PlayFromBegin();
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

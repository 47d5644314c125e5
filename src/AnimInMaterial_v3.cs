/*
 * Plays a UV sprite-sheet animation driven by FixedUpdate ticks instead of elapsed time. Init
 * turns FirstDelay, LoopDelay and DuringTime into tick counts through FrameSet. On each tick the
 * code either spends one delay tick with the sprite hidden or draws the frame interpolated from
 * FrameCnt over NeedFrame. When no passes remain it keeps drawing the current frame instead of
 * hiding it. PlayFromBegin runs Init again, so the first delay applies again.
 */
using UnityEngine;

public class AnimInMaterial_v3 : MonoBehaviour {

	private int index=0;
	private float count=0;
	public int uvAnimationTileX = 24;
	public int uvAnimationTileY = 1;
	/// <summary>
	/// -1 loops, a positive value counts the passes left, and 0 holds the current frame visible.
	/// </summary>
	public int times = -1;
	public int FrameSet = 50;
	public float DuringTime = 1.0f;
	float time = 0;

	public float FirstDelay = 0;
	public float LoopDelay = 0;
	private int DelayNeedFrame = 0;
	private int DelayFrameCnt = 0;
	private int LoopDelayNeedFrame = 0;
	private int FrameCnt = 0;
	private float NeedFrame = 0;

	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		Init ();
	}
	
	void FixedUpdate () {
		if (times > 0 || times == -1) {
			if(this.gameObject.activeSelf==false)
				return;
			if (DelayFrameCnt < DelayNeedFrame) {
				DelayFrameCnt++;
				GetComponent<Renderer>().material.SetTextureScale("_MainTex", Vector2.zero);

				return;
			}


			// With 24 tiles and NeedFrame 50, FrameCnt 25 gives index 12, and FrameCnt 50 gives
			// 24, which wraps to frame 0.
			index = CalculateIndex (NeedFrame, 0.0f, FrameCnt, 0.0f, uvAnimationTileX * uvAnimationTileY);
			Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
			float u = index % uvAnimationTileX;
			float v = index / uvAnimationTileX;
			Vector2 offset = new Vector2 (u * size.x, 1 - size.y - v * size.y);

				FrameCnt++;

				// The increment comes after the index is computed, so a pass draws FrameCnt 0
				// through NeedFrame, one tick more than NeedFrame. It then resets and loads the
				// loop delay.
				if (FrameCnt > NeedFrame && times > 0) {
					times--;
					FrameCnt = 0;

					DelayFrameCnt = 0;
					DelayNeedFrame = LoopDelayNeedFrame;
				} else if (FrameCnt > NeedFrame && times == -1) {
					FrameCnt = 0;

					DelayFrameCnt = 0;
					DelayNeedFrame = LoopDelayNeedFrame;
				}
				GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", offset);
				GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", size);

		} else {
			index = CalculateIndex (NeedFrame, 0.0f, FrameCnt, 0.0f, uvAnimationTileX * uvAnimationTileY);
			Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
			float u = index % uvAnimationTileX;
			float v = index / uvAnimationTileX;
			Vector2 offset = new Vector2 (u * size.x, 1 - size.y - v * size.y);
			GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", offset);
			GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", size);
		}
	}

	int CalculateIndex(float needFrame , float startFrame,float nowFrame , float startIndex, float totalIndex){
		int _index = (int)((startIndex + (totalIndex - startIndex) * (nowFrame - startFrame) / (needFrame - startFrame)) % totalIndex);
		return _index;
	}

	public void PlayFromBegin(int _times=-1){
		Init ();
		times= _times;
		FrameCnt=0;
		this.gameObject.SetActive(true);
	}
	//注: 當動畫設定非loop,播放完執行StopAndGoToBegin()後，如要在重新啟動動畫必須下列方式操作
	//範例:
	//	batFire.SetActive(true);
	//	batFire.GetComponent<AnimInMaterial>().Init();
	//	batFire.GetComponent<AnimInMaterial>().PlayFromBegin();
	public void StopAndGoToBegin(bool active = true){
		Init();
		FrameCnt=0;
		// A times of 0 makes FixedUpdate keep showing frame 0, so with active true the sprite
		// stays visible and frozen.
		times = 0;
		this.gameObject.SetActive(active);
	}
	public void Init(){
		index=0;
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		float u = index % uvAnimationTileX;
        float v = index / uvAnimationTileX;
		Vector2 offset = new Vector2(u * size.x, 1 - size.y - v * size.y); 
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);

		// Seconds become ticks only when FrameSet equals the fixed steps per second, which is 50
		// at Unity's default 0.02 s timestep; a FirstDelay of 0.5 then gives 25 hidden ticks.
		DelayNeedFrame = (int)(FirstDelay * FrameSet);
		LoopDelayNeedFrame = (int)(LoopDelay * FrameSet);
		NeedFrame = DuringTime * FrameSet;
		FrameCnt = 0;
		DelayFrameCnt = 0;
	}
}

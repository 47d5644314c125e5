/*
 * Replays the sprite animations on a list of objects at a fixed interval a set number of times,
 * then deactivates its own GameObject. Start activates everything and plays the first flash;
 * Update replays after each FlashDelayTime and stops once the counter reaches FlashCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyGame_FlashController : MonoBehaviour {

	public int FlashCount;
	public float FlashDelayTime;
	public List<GameObject> _FlashObj = new List<GameObject>();

	private int m_nCountNow;
	private float m_fLastTime;
	private float m_fDelayTime;

	// Use this for initialization
	void Start () {
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);

		foreach(GameObject Obj in _FlashObj)
		{
			if(!Obj.activeSelf)
				Obj.SetActive(true);
		}

		m_nCountNow = 0;
		m_fDelayTime = FlashDelayTime;
		m_fLastTime = Time.time;
		PlayFlashAnim();
	}
	
	// Update is called once per frame
	void Update () {
		// A positive delay marks the sequence as running. With FlashDelayTime at zero or below,
		// only the flash from Start plays and the object stays active.
		if(m_fDelayTime > 0 && Time.time - m_fLastTime > m_fDelayTime)
		{
			PlayFlashAnim();
			// The check follows the play, so with FlashCount 2 the animation plays four times:
			// once in Start, then on three ticks, the last one also deactivating.
			if(m_nCountNow >= FlashCount)
			{
				// A negative delay halts the loop; Start does not run again on reactivation, so
				// the sequence stays stopped.
				m_fDelayTime = -1f;
				SwitchFlashObject(false);
			}
			m_fLastTime = Time.time;
			m_nCountNow++;
		}
	}

	void PlayFlashAnim()
	{
		foreach(GameObject Obj in _FlashObj)
		{
			// Each flash object must carry UISpriteAnimationPlus, or this throws a
			// NullReferenceException.
			UISpriteAnimationPlus SpriteAnim = Obj.GetComponent<UISpriteAnimationPlus>();
			SpriteAnim.ResetSpriteAnim();
			SpriteAnim.PlaySpriteAnim();
		}
	}

	void SwitchFlashObject(bool bEnable)
	{
		gameObject.SetActive(bEnable);
	}
}

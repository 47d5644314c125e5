/*
 * Loops a hint finger through the animation clips in turn, queuing the next clip whenever the
 * current one stops; the finger is reset to a fixed position on enable, and its animation is
 * stopped on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirFighter_ControlTip : MonoBehaviour 
{
	public List<AnimationClip> _TipClip = new List<AnimationClip>();
	public GameObject _TipFinger;
	
	private int _nAnimIndex;
	
	void OnEnable()
	{
		_TipFinger.transform.localPosition = new Vector3(21, 10, 0);
	}
	
	void Update()
	{
		if (_TipFinger.GetComponent<Animation>().isPlaying == true)
			return;
		
		_nAnimIndex ++;
		// Needs at least one clip, because an empty list makes the modulo divide by zero. The
		// index is not reset on enable, so the cycle resumes where it stopped.
		_nAnimIndex %= _TipClip.Count;
		
		_TipFinger.GetComponent<Animation>().clip = _TipClip[_nAnimIndex];
		_TipFinger.GetComponent<Animation>().Play(AnimationPlayMode.Queue);
	}
	
	
	void OnDisable()
	{
		_TipFinger.GetComponent<Animation>().Stop();
	}	
}

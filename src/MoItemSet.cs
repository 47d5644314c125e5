/*
 * Owns a stage's items and optional wheel. It generates score lists, from a table or at random,
 * and pushes them to each MoItem and to the wheel. It spins and stops the wheel together with
 * attached animations, and lets items be revealed together. When the wheel stops, OnWheelStop
 * plays the score animation, and Update calls MoGameCore.OnTouchResult once that animation ends.
 * Item order in _AllItemObj matches the indexes in Score, ItemType and MoItem.Index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MoItemSet : MonoBehaviour 
{
	public List<int> Score;
	public List<int> ItemType;
	public List<string> AllType;
	public List<GameObject> _AllItemObj;
	public MoTrigger Trigger;
	public MoAnimation ScoreAnimation;
	public MoWheel Wheel;
	public GameObject AngleObj;
	public List<GameObject> AttachList;
	public List<int> AttachMode;
	
	bool _bWheelEffect;
	bool _bScoreEffect;
	/// <summary>
	/// Mode 0 fills the scores at random. Any other mode uses the built-in stage tables in
	/// GenerateScore.
	/// </summary>
	public int GenerateMode = 1;	//0 full random, 1: have define

	#region Inspector
	void Awake()
	{
		// When the list is empty, children named Actor1, Actor2 and onward are collected up to the
		// first missing name, with a maximum of 100. Only children that have a MoItem get a
		// sequential Index.
		if(_AllItemObj.Count > 0)
			return;
		
		for(int i = 1; i <= 100; i ++) {
			Transform t = transform.Find("Actor"+i);
			if(t == null)
				break;

			_AllItemObj.Add(t.gameObject);
		}
		
		int nIndex = 0;
		foreach (GameObject o in _AllItemObj) {
			MoItem item = o.GetComponent<MoItem>();
			if(item != null)
				item.Index = nIndex++;
		}
	} 
	#endregion
	
	#region Work
	void Update()
	{
		// The trigger gets the wheel angle every frame. The angle comes from AngleObj when it is
		// set, otherwise from this object.
		float fAngle = AngleObj ? AngleObj.transform.eulerAngles.z : gameObject.transform.eulerAngles.z;
		if(Trigger != null)
			Trigger.SetAngle(fAngle);
		
		// After an animated stop, the wheel angle keeps syncing until this object's Animation
		// finishes. Without an Animation component the sync keeps running.
		if(Trigger != null && _bWheelEffect) {
			Animation anim = GetComponent<Animation>();
			if(anim != null && !anim.isPlaying)
				_bWheelEffect = false;
			
			if(Wheel != null)
				Wheel.SyncAngle();
		}

		// Reports the result only once, on the first frame after the score animation started by
		// OnWheelStop has ended.
		if(_bScoreEffect && !ScoreAnimation.IsPlaying()) {
			_bScoreEffect = false;
			MoGameCore.Instance.OnTouchResult();
		}
	}
	
	/// <summary>
	/// Last stage-0 table row used. Reset without an explicit sub-stage takes the next row, so rows
	/// advance 0, 1, 2 and so on across Resets.
	/// </summary>
	int _nSubStage = -1;
	public void Reset(int nStage, bool bGenScore = false, int nSubStage = -1)
	{
		if(bGenScore == true)
			GenerateScore(GenerateMode, nStage, nSubStage >= 0 ? nSubStage : _nSubStage + 1);
	
		int nIndex = 0;
		foreach (GameObject o in _AllItemObj) {
			// Items beyond the Score list get 0 points.
			SetScore(nIndex, nIndex < Score.Count ? Score[nIndex] : 0, nStage);
			MoItem item = o.GetComponent<MoItem>();
			if(item != null) {
				item.HideScore();
				item.Show();
			}
			
			nIndex ++;
		}
		
		if(Wheel != null) {
			Wheel.SetScore(Score);
			Wheel.Reset(ItemType);
		}
		
		if(ScoreAnimation != null)
			ScoreAnimation.Stop();
	}
	
	public void Show(int nIndex)
	{
		if(nIndex < _AllItemObj.Count)
			if(_AllItemObj[nIndex].GetComponent<MoItem>() == null)
				_AllItemObj[nIndex].GetComponent<UISprite>().enabled = true;
	}
	
	public void HideAll()
	{
		foreach (GameObject o in _AllItemObj) {
			MoItem item = o.GetComponent<MoItem>();
			if(item != null)
				item.Hide();
			else
				o.GetComponent<UISprite>().enabled = false;
		}
	}
	
	public int StartWheel()
	{
		StartWheel(-1);
		if(Wheel != null)
			Wheel.Target = -1;
		return Wheel != null ? Wheel.Target : -1;
	}

	public int StartWheel(int nIndex)
	{
		// Spinning uses the wheel when there is one, otherwise this object's animation clip.
		// Attachments with mode 0 animate while spinning and the others are stopped.
		if(Wheel != null || GetComponent<Animation>() != null) {
			AudioManager.Instance.PlaySound((int)AudioManager.KEY.WHEELREAD, true);
			if(Wheel != null)
				Wheel.StartWheel(nIndex);
			else
				GetComponent<Animation>().Play("Wheel01_Animation", PlayMode.StopAll);
			_bWheelEffect = false;
		}
		
		for(int i = 0; i < AttachList.Count; i ++) {
			GameObject o = AttachList[i];
			if(o == null)
				continue;
	
			UISpriteAnimationPlus pl = o.GetComponent<UISpriteAnimationPlus>();
			if(pl != null) {
				pl.enabled = false;
				pl.Reset();
				
				if(i < AttachMode.Count && AttachMode[i] == 0)
					pl.enabled = true;
			} else {
				Animation l = o.GetComponent<Animation>();
				if(l != null && i < AttachMode.Count)
					if(AttachMode[i] == 0)
						l.Play();
					else
						l.Stop();
			}
			
		}
		
		// Returns the wheel's chosen target, or -1 when there is no wheel.
		return Wheel != null ? Wheel.Target : -1;
	}
	
	public void StopWheel()
	{
		StopWheel(true);
	}
	
	public void StopWheel(bool bAnimation)
	{
		Animation anim = GetComponent<Animation>();
		if(Wheel != null || anim != null) {
			if(Wheel != null)
				Wheel.StopWheel();
			else
				anim.Stop();
			
			// Only an animated stop arms the wheel-angle sync in Update, swaps the sounds and
			// highlights the item under the trigger angle. Trigger must be set on this path.
			if(bAnimation == true) {
				_bWheelEffect = true;
				
				AudioManager.Instance.StopSound((int)AudioManager.KEY.WHEELREAD);
				AudioManager.Instance.PlaySound((int)AudioManager.KEY.WHEELSTART);
				// Plays the stop effect when this object has an Animation component.
				if(anim != null)
					anim.Play("Wheel03_Animation", PlayMode.StopAll);
				
				float fAngle = AngleObj ? AngleObj.transform.eulerAngles.z : gameObject.transform.eulerAngles.z;
				Show(Trigger.RotateIndex(fAngle));
			}	
		}
		
		for(int i = 0; i < AttachList.Count; i ++) {
			GameObject o = AttachList[i];
			if(o == null)
				continue;

			UISpriteAnimationPlus pl = o.GetComponent<UISpriteAnimationPlus>();
			if(pl != null) {
				pl.enabled = false;
				pl.Reset();
				
				// This mirrors StartWheel: attachments with a mode above 0 animate only after an
				// animated stop, and mode 0 attachments are stopped.
				if(i < AttachMode.Count && AttachMode[i] > 0 && bAnimation == true)
					pl.enabled = true;
			} else {
				anim = o.GetComponent<Animation>();
				if(anim != null && i < AttachMode.Count)
					if(AttachMode[i] == 0)
						anim.Stop();
					else
						anim.Play();
			}
		}
	}
	
	public void EnableTouch(bool bEnable)
	{
		foreach (GameObject o in _AllItemObj) {
			MoItem item = o.GetComponent<MoItem>();
			if(item != null)
				item.EnableTouch(bEnable);
		}
		
		if(Trigger != null) {
			Trigger.EnableTouch(bEnable);
		}
	}
	
	public void EnableShowResult(int nIndex)
	{
		if(nIndex < _AllItemObj.Count) {
			MoItem item = _AllItemObj[nIndex].GetComponent<MoItem>();
			if(item != null)
				item.EnableShowResult();
		}
	}
	
	public void OpenAll(bool bKeepScore)
	{
		EnableTouch(false);
		
		foreach (GameObject o in _AllItemObj) {
			MoItem item = o.GetComponent<MoItem>();
			// Only unopened items are revealed here, which keeps the touched item's own result
			// display.
			if(item != null && item.Opened == false)
				item.ShowResult(bKeepScore ? 2 : 1);
		}		
	}
	
	public int GetOrder(int nIndex)
	{
		// Rank of an item's score in a sorted copy. Duplicates share the first index. For example,
		// scores {10, 5, 10} give ranks 1, 0 and 1.
		if(nIndex < 0 || nIndex >= Score.Count)
			return -1;
		
		int nScore = Score[nIndex];
		List<int> newScore = Score.GetRange(0, Score.Count);
		newScore.Sort();
		return newScore.IndexOf(nScore);
	}
	
	public void SetScore(int nIndex, int nPoint, int nStage)
	{
		if(nIndex >= 0 && nIndex < _AllItemObj.Count)
		{
			MoItem item = _AllItemObj[nIndex].GetComponent<MoItem>();
			// The order is computed before Score[nIndex] is written, so it reflects the list as it
			// stood before this call.
			if(item)
			{
				item.SetScore(nPoint);
				item.Order = GetOrder(nIndex);
			}
		}
		
		if(nIndex >= 0 && nIndex < Score.Count)
			Score[nIndex] = nPoint;
		
		if(Wheel != null)
		{
			// A negative index leaves items and Score unchanged and sets only the wheel target
			// type.
			if(nIndex >= 0)
				Wheel.SetScore(nIndex, nPoint);
			else
				Wheel.SetTargetType(nPoint);
		}
	}
	
	public void SetScore(int[] nAllPoint, int nStage)
	{
		for(int i = 0; i < nAllPoint.Length; i ++)
			SetScore(i, nAllPoint[i], nStage);
		for(int i = 0; i < nAllPoint.Length && i < Score.Count; i ++)
			Score[i] = nAllPoint[i];

		// Orders are recomputed after every score is written, because those set inside the first
		// loop were ranked against a partly updated list.
		for(int i = 0; i < nAllPoint.Length && i < _AllItemObj.Count; i ++) {
			MoItem item = _AllItemObj[i].GetComponent<MoItem>();
			if(item != null)
				item.Order = GetOrder(i);
		}
	}
	
	public void GenerateScore(int nMode, int nStage, int nSubStage)
	{
		if(nMode == 0) {
			for(int i = 0; i < Score.Count; i ++)
				Score[i] = UnityEngine.Random.Range(1, 100);
			
			if(Score.Count > 0)
				Score[0] = -1;
				
		} else if(nStage == 0) {
			int[,] s = new int[,] {{1, 2, 1, 3, 1, 3, 1, 4, 1, 2, 3, 2},
				{-1, 1, 3, 1, 2, 2, 1, 2, 4, 2, 3, 2}, 
				{-1, 1, 1, 3, 3, 2, -1, 5, 1, 1, 4, 2}, 
				{-1, 3, -2, -1, 3, 4, -1, 5, -1, 3, -2, 4}, 
				{-2, -1, -2, 5, -1, 6, -2, -2, 5, -1, -1, 6}, 
				{-2, -1, -2, -2, -1, -1, -2, -1, -2, -1, -2, -1}};
			// Rows outside the table fall back to row 0, so a sub-stage of 6 restarts at the first
			// row.
			if(nSubStage < 0 || nSubStage >= s.GetLength(0))
				nSubStage = 0;
			_nSubStage = nSubStage;
			for(int i = 0; i < s.GetLength(1); i ++) {
				int n = s[nSubStage, i];
				if(i < Score.Count)
					Score[i] = n > 0 ? n * 5 : n;
				if(i < ItemType.Count)
					ItemType[i] = (n <= 0 ? n + 2 : n + 1);
			}
				
			s = null;
		} else {
			int[] s = new int[]{1, 2, 3};
			for(int i = 0; i < s.GetLength(0); i ++) {
				if(i >= Score.Count)
					break;
				Score[i] = s[i];
			}
			s = null;
		}

		// Each slot swaps with a random slot. On stage 0 ItemType is swapped in step, so each type
		// stays with its score. ItemType must then be at least as long as Score.
		for(int i = 0; i < Score.Count; i ++) {
			int t = UnityEngine.Random.Range(0, Score.Count);
			int tmp = Score[i];
			Score[i] = Score[t];
			Score[t] = tmp;
			
			if(nStage == 0) {
				int n = ItemType[i];
				ItemType[i] = ItemType[t];
				ItemType[t] = n;
			}
		}
	}
	
	public MoAnimation.AniMode GetMode(int nScore)
	{
		// Scores of 0 or more map to HOLD, -1 to EXIT and any other negative to NORMAL. MoGameCore
		// uses this mode to end, replay or advance stage 0.
		MoAnimation.AniMode nMode = nScore >= 0 ? MoAnimation.AniMode.HOLD : MoAnimation.AniMode.NORMAL;
		if(nScore == -1)
			nMode = MoAnimation.AniMode.EXIT;
		
		return nMode;
	}
	
	public void OnWheelStop(int nTarget)
	{
		if(Wheel == null || ScoreAnimation == null)
			return;
		
		StopWheel();
		
		int nScore = Wheel.GetScore(nTarget);
		// AllType maps the wheel's item type at the target to the animation name.
		ScoreAnimation.Play(AllType[Wheel.GetItemType(nTarget)], nScore, GetMode(nScore));
		_bScoreEffect = true;		
	}
	#endregion
}

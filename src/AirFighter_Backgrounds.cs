/*
 * Cycles every background sprite through ImageNames in order, switching all of them together each
 * time the timer passes ChangeTime while IsChangeImage is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirFighter_Backgrounds : MonoBehaviour 
{
	public bool IsChangeImage;
	private int _nImageIndex;

	public List<string> ImageNames = new List<string>();
	public List<UISprite> Backgrounds = new List<UISprite>();
	public float ChangeTime = 1.0f;

	private Timer _timer = new Timer();

	void Start()
	{
		_timer.Reset();
	}

	void Update()
	{
		if(IsChangeImage == false)
			return;

		if(_timer.IsAbove(ChangeTime, true))
			_nImageIndex = ChangeBackground(_nImageIndex);
	}

	void OnDestroy()
	{
		_timer = null;
		ImageNames = null;
		Backgrounds = null;
	}

	private int ChangeBackground(int index)
	{
		//sequence order
		for(int i=0; i<Backgrounds.Count; i++)
			Backgrounds[i].spriteName = ImageNames[index];

		// Example: with three names, index 2 shows the third name and wraps the next index back to
		// 0.
		index++;
		if(index >= ImageNames.Count)
			index = 0;

		return index;
	}
}

using UnityEngine;

/// <summary>
/// G03 bonus: the cover over one dish. A press flashes it and asks FoodMain for the dish; once the host's answer has
/// set the dish (EnableShowResult) the cover lifts when the flash ends and the dish's points count.
/// </summary>
public class Cover : MonoBehaviour
{
	/// <summary>
	/// ADD lifts the picked cover and reports its points; when the stage's other covers are revealed, KEEP_QUIET
	/// only shows their dishes and ADD_QUIET also adds their points.
	/// </summary>
	public enum ScoreMode
	{
		ADD = 0,
		KEEP_QUIET,
		ADD_QUIET
	}

	public bool Opened = false;
	public int Index = 0;
	public Food_Score _Score;
	public Item _Item;
	public float FlashTime = 0.15f;

	private float _fFlashTime = 0f;
	private float _fLastTime = -1f;
	private bool _bShowResult = false;

	void Update()
	{
		if (_bShowResult && _fFlashTime > 0f && Time.time - _fLastTime >= _fFlashTime)
		{
			_fFlashTime = 0f;
			_bShowResult = false;
			ShowResult(ScoreMode.ADD);
		}
	}

	public void EnableTouch(bool b)
	{
		GetComponent<Collider>().enabled = b && !Opened;
	}

	/// <summary>
	/// The dish is known: the flash ends with three more blinks and the cover lifts.
	/// </summary>
	public void EnableShowResult()
	{
		_bShowResult = true;
		Flash(FlashTime, 3);
	}

	public void Show()
	{
		GetComponent<TweenAlpha>().enabled = false;
		UISprite sprite = GetComponent<UISprite>();
		sprite.enabled = true;
		sprite.alpha = 1f;
		GetComponent<Collider>().enabled = true;
		Opened = false;
	}

	public void Show(string strName)
	{
		GetComponent<UISprite>().spriteName = strName;
		Show();
	}

	public void Flash(float fDuration)
	{
		Flash(fDuration, 0);
	}

	public void Flash(float fDuration, int nCount)
	{
		_fLastTime = Time.time;
		// Two tween legs per blink; a count of 0 blinks until the dish is known.
		_fFlashTime = fDuration * nCount * 2;
		GetComponent<UISprite>().enabled = true;
		TweenAlpha alpha = GetComponent<TweenAlpha>();
		alpha.style = UITweener.Style.PingPong;
		alpha.duration = fDuration;
		alpha.from = 1f;
		alpha.to = nCount > 0 ? 0f : 0.5f;
		alpha.enabled = true;
	}

	public void ShowResult(ScoreMode nMode)
	{
		GetComponent<TweenAlpha>().enabled = false;
		GetComponent<UISprite>().enabled = false;
		GetComponent<Collider>().enabled = false;
		_Item.Show(0);
		_Score.Show(nMode != ScoreMode.ADD);
		if (nMode == ScoreMode.ADD)
			FoodMain.Instance.AddTotalWin(_Score.Point);
		else if (nMode == ScoreMode.ADD_QUIET && _Score.Point > 0)
			FoodMain.Instance._TotalWin.AddPoints(_Score.Point);
	}

	void OnPress(bool isDown)
	{
		if (!isDown || !GetComponent<Collider>().enabled)
			return;
		Opened = true;
		FoodMain.Instance.OnTouchItem(Index);
		Flash(FlashTime);
	}
}

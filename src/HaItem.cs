using UnityEngine;

/// <summary>
/// A tappable grid tile. A press starts a flash, then the tile reveals its HaScore and reports the
/// point to HaGameCore once the flash time has run out.
/// </summary>
public class HaItem : MonoBehaviour
{
    public bool 	Opened;
    public int		Index;
	public HaClip	Clip;
	public HaScore	_Score;
	
    public GameObject	_ItemObj = null; // Grid (Sprite) object

    public GameObject	_SelectObj = null; // Big Light effect object.
	
	float	_fFlashTime = 0; // Are we flashing now?
	float	_fLastTime	= -1;
	bool	_bShowResult = true;

	void Awake()
	{
		if (_ItemObj && !_ItemObj.GetComponent<TweenAlpha>()) {
			TweenAlpha ta = _ItemObj.AddComponent<TweenAlpha>();
			ta.enabled = false;
		}
	}
	
	void FixedUpdate() {
		// _fFlashTime also marks a pending result. It is zeroed before reporting, so each flash
		// reports only once.
		if (_bShowResult && _fFlashTime > 0.0f && Time.time - _fLastTime >= _fFlashTime) {
			// Flashing is over
			_fFlashTime = 0;
			ShowResult();
			
			HaGameCore.Instance.OnTouchResult(_Score.Point);
		}
	}
	
	public void	EnableShowResult() {
		EnableShowResult(1);
	}
	
	public void	EnableShowResult(int nMode) {
		_bShowResult = (nMode > 0);
		
		if (_bShowResult && _fFlashTime <= 0) { // In case flashing animation is not ended.
			// Index 0, 1, 2 give 1, 2, 3 and Index 3, 4 give 1, 2. With nMode 2 and Index 4 the
			// delay is 0.7 + 0.3 * 2 = 1.3 s, counted from the last Flash() start.
			int nDist = (Index > 2) ? Index - 2 : Index + 1;
			_fFlashTime = (nMode == 1) ? 0.3f : 0.7f + 0.3f * nDist;
		}
	}
	
    public void EnableTouch(bool b)
    {
		GetComponent<Collider>().enabled = b;
        if (b)
        {
            Opened = false;
        }
    }

	/// <summary>
	/// Show this item (Grid).
	/// </summary>
	public void Show() {
		Show(0); // NORMAL
	}
	
	public void Show(int nType) { // nType : 0 - NORMAL, 1 - REWARD
		GetComponent<Collider>().enabled = true;
		_ItemObj.GetComponent<TweenAlpha>().enabled = false;
		
		bool	bNormal = (nType == 0);
		
		UISprite	sp = _ItemObj.GetComponent<UISprite>();
	    sp.alpha = 1.0f;
	    sp.enabled = bNormal;
	
		UISprite spLight = _SelectObj.GetComponent<UISprite>();
		spLight.enabled = !bNormal;
		UISpriteAnimationPlus spAni = _SelectObj.GetComponent<UISpriteAnimationPlus>();
		// Restart the light animation from its first frame on every reveal.
		if (spLight.enabled && spAni) {
			spAni.enabled = false;
			spAni.Reset();
			spAni.enabled = true;
		}
		
		if (Clip && bNormal) {
			Clip.Show();
		}
	}

	/// <summary>
	/// Hide this item (Grid).
	/// </summary>
    public void Hide()
    {
		_ItemObj.GetComponent<TweenAlpha>().enabled = false;
        _ItemObj.GetComponent<UISprite>().enabled = false;
		GetComponent<Collider>().enabled = false;
    }

	/// <summary>
	/// Simple flashing animation.
	/// </summary>
    public void Flash(float fDuration)
    {
		Flash(fDuration, 0);
    }

	public void Flash(float fDuration, int nCount) {
		_fLastTime	= Time.time; // Need this for a normal case.
		// Each PingPong cycle fades out and back, hence the factor 2. For example 0.15 s x 3 gives
		// 0.9 s. With nCount 0 nothing is reported until EnableShowResult sets a time.
		_fFlashTime = fDuration * nCount * 2.0f;

	    _ItemObj.GetComponent<UISprite>().enabled = true;
		TweenAlpha ta = _ItemObj.GetComponent<TweenAlpha>();
		ta.enabled = false;
		ta.Reset();
		ta.style = UITweener.Style.PingPong;
		ta.duration = fDuration;
		ta.from = 1.0f;
		ta.to = 0.0f;
		ta.enabled = true;
	}
	
    public void ShowResult()
    {
		// Opened tiles reveal as REWARD and unopened ones as a dimmed score.
		ShowResult((Opened) ?  0 : 1);
    }
	
	/// <summary>
	/// Display result.
	/// </summary>
	public void ShowResult(int nType) { // 0 - NORMAL, 1 - REWARD, 2 - KEEP SCORE
		if (nType == 0) { // NORMAL
			Show(1); // REWARD
			// This is actually needed when EnableShowResult() is called by other devices.
			GetComponent<Collider>().enabled = false;
		}
		
		_Score.SetDark(nType == 1);
		_Score.Show();
	}

	public void SetScore(int nPoint) {
		_Score.Point = nPoint;
	}

	public void ShowScore() {
		_Score.Show();
	}

	public void HideScore() {
		_Score.Hide();
	}
	
	void OnPress(bool isDown)
	{
		if (!isDown) return;
		if (!GetComponent<Collider>().enabled) return;
        // The collider goes off before reporting, so repeated presses count once.
        GetComponent<Collider>().enabled = false;

        Opened = true;

        _bShowResult = HaGameCore.Instance.OnTouchItem(Index);
		Flash(0.15f, (_bShowResult) ? 3 : 0);
		
		if (Clip) {
			Clip.Hide();
		}
    }
}

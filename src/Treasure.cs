/*
 * One pickable treasure: a press disables its collider, marks it opened and flashes it, and when a
 * counted flash ends, Update reveals it and reports its point to OceanMain.AddTotalWin. Negative
 * points reveal the fish sprite and others the score label, both dimmed grey except in the bright
 * modes. TreasureBox drives Show, Hide, Flash and ShowResult across the whole set.
 */
using UnityEngine;

public class Treasure : MonoBehaviour
{
	public bool Opened = false;
	public int Index = 0;
	public OceanScore _Score;
    public GameObject _FishObj;
	public GameObject _BubbleObj;
	
	float _fFlashTime = 0f;
	float _fLastTime = -1f;
	bool _bShowResult = true;
	
	// Update is called once per frame
	void Update()
	{
		// 黑鯊以外的亮燈控制
		if (_fFlashTime > 0f)
		{
			// Flash(0.15f, 3) gives 0.15 × 3 × 2 = 0.9 s, one fade out and back per count. A zero
			// count gives zero time, so this block never fires and the pulse runs until the next
			// Flash.
			if (Time.time - _fLastTime >= _fFlashTime)
			{
				_fFlashTime = 0f;
				GetComponent<TweenAlpha>().enabled = false;
				GetComponent<UISprite>().enabled = true;
				ResetAlpha();
				if (_bShowResult)
				{
					ShowResult();
					OceanMain.Instance.AddTotalWin(_Score.Point);
				}
			}
		}
	}
	
	public void EnableTouch(bool b)
	{
		GetComponent<Collider>().enabled = b;
		// Re-enabling touch also clears Opened, so reset boxes count as unopened.
		if (b) Opened = false;
	}
	
	public void ResetAlpha()
	{
		GetComponent<UISprite>().alpha = 1f;
	}
	
	public void Show()
	{
		GetComponent<TweenAlpha>().enabled = false;
		GetComponent<UISprite>().enabled = true;
		ResetAlpha();
		GetComponent<Collider>().enabled = true;	
	}
	
	public void Show(string strName)
	{
		UISprite sprite = GetComponent<UISprite>();
		sprite.enabled = false;
		sprite.spriteName = strName;
		sprite.MakePixelPerfect();
		Show();
	}
	
	public void Hide()
	{
		GetComponent<TweenAlpha>().enabled = false;
		GetComponent<UISprite>().enabled = false;
		GetComponent<Collider>().enabled = false;
	}
	
	public void Flash(float fDuration)
	{
		Flash(fDuration, 0);
	}
	
	public void Flash(float fDuration, int nCount)
	{
		_fLastTime = Time.time;
		_fFlashTime = fDuration * nCount * 2;
		GetComponent<UISprite>().enabled = true;
		TweenAlpha alpha = GetComponent<TweenAlpha>();
		alpha.style = UITweener.Style.PingPong;
		alpha.duration = fDuration;
		alpha.from = 1f;
		// A counted flash fades fully out; an endless pulse only dips to half alpha.
		alpha.to = nCount > 0 ? 0f : 0.5f;
		alpha.enabled = true;
	}
	
	public void ShowResult()
	{
		// The opened box shows bright (mode 0); the others show dimmed (mode 1).
		ShowResult( Opened ? 0 : 1 );
	}
	
    public void ShowResult(int nMode)
    {
        Hide();

	    if (_Score.Point < 0)
	    {
	        _FishObj.GetComponent<UISprite>().enabled = true;
	        _FishObj.GetComponent<UISprite>().color = nMode == 0 ? new Color32(255, 255, 255, 255) : new Color32(110, 110, 110, 255);
	        TweenAlpha alpha = _FishObj.GetComponent<TweenAlpha>();
	        if (alpha)
	        {
		        alpha.enabled = false;
		        alpha.Reset();
		        alpha.from = 0f;
		        alpha.to = 1f;
		        alpha.duration = 0.5f;
		        alpha.enabled = true;
	        }
	        if (Opened)
	        {
				// Raising depth draws the picked fish above the others, which Reset sets to the
				// same base depth; a -2 plays sound 3, other negatives sound 4.
				_FishObj.GetComponent<UISprite>().depth++;
		        AudioManager.Instance.PlaySound( _Score.Point == -2 ? 3 : 4 );
	        }
		    if( nMode == 0 && _Score.Point == -2 )
    			ShowEffect();
	    }
	    else
	    {
		    _Score.Show();
			// Modes 0 and 2 show the label white; mode 1 shows it grey.
			_Score.GetComponent<UILabel>().color = nMode == 0 || nMode == 2 ? new Color32(255, 255, 255, 255) : new Color32(110, 110, 110, 255);
		    if (Opened)
			    AudioManager.Instance.PlaySound( 2 );
			if( nMode == 2 )
				ShowEffect();
	    }
    }
	
	public void ShowBubble()
	{
		if (_BubbleObj)
			_BubbleObj.GetComponent<ParticleSystem>().Play();
	}
	
	public void ShowEffect()
	{
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>();

		if (ps)
			ps.Play();
	}
	
	void OnPress(bool isDown)
	{
		// 按下時才有反應
		if (!isDown) return;
		
		// 防止重複摸
		if (!GetComponent<Collider>().enabled) return;
		
		// 摸完以後立即關閉
		GetComponent<Collider>().enabled = false;
		Opened = true;
		_bShowResult = true;
		
		AudioManager.Instance.PlaySound(5);
		// A true result from OnTouchItem means local resolution: three flashes, then reveal and
		// score.
		Flash(0.15f, OceanMain.Instance.OnTouchItem(Index) ? 3 : 0);
	}
}

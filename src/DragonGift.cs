/*
 * Drives one selectable gift box. On press-down, when its collider is enabled, it disables that
 * collider and reports its index to DragonGiftSet. The set then makes the chosen gift jump, or
 * shows the others opened and darkened. showOpened swaps the closed and opened objects and replays
 * fade, rise and scale tweens on the score label.
 */
using UnityEngine;

public class DragonGift : MonoBehaviour {

	public GameObject m_standGift;
	public GameObject m_openedGift;
	public GameObject m_score;
	private Vector3 m_score_scale;
	private Vector3 m_score_loc;
	public UISprite[] m_openedSprite;

	private int m_index;
	private DragonGiftSet m_giftSet;
	private static float EFFECT_FADE_OUT_TIME = 1.0f;

	// Use this for initialization
	void Start () {
		// Caches the score label's starting scale and position as tween targets; if showOpened ran
		// before Start, these would still be zero vectors.
		m_score_scale = new Vector3(m_score.transform.localScale.x, m_score.transform.localScale.y, m_score.transform.localScale.z);
		m_score_loc = new Vector3(m_score.transform.localPosition.x, m_score.transform.localPosition.y, m_score.transform.localPosition.z);
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Tints the unchosen gifts dark grey and dims the score label; false restores full colour.
	/// </summary>
	public void setOpenedGiftDrak(bool isDrak)
	{
		foreach(UISprite sp in m_openedSprite)
		{
			if(isDrak)
				sp.color = new Color32(70,70,70,255);
			else
				sp.color = new Color32(255,255,255,255);
		}

		if(isDrak)
			m_score.GetComponent<UILabelPlus>().color = new Color32(86,78,12,255);
		else
			m_score.GetComponent<UILabelPlus>().color = new Color32(255,233,32,255);
	}

	public int index{
		get{return m_index;}
		set{m_index = value;}
	}

	public DragonGiftSet giftSet{
		set{m_giftSet = value;}
	}

	public void setClickEnable(bool isEnable)
	{
		this.GetComponent<Collider>().enabled = isEnable;
	}

	/// <summary>
	/// Acts only on press-down, and disabling the collider stops a second report from the same
	/// gift.
	/// </summary>
	void OnPress(bool isDown)
	{
		if(!isDown)
			return;

		if(!this.GetComponent<Collider>().enabled)
			return;

		AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.UI_CLICK_01);
		this.GetComponent<Collider>().enabled = false;
		m_giftSet.clickGift(m_index);
	}

	void showOpened()
	{
		m_standGift.SetActive(false);
		m_openedGift.SetActive(true);

		//update effect
		TweenAlpha _tAlpha = m_score.GetComponent<TweenAlpha>();
		if(_tAlpha != null)
			Destroy(_tAlpha);

		TweenPosition _tPos = m_score.GetComponent<TweenPosition>();
		if(_tPos != null)
			Destroy(_tPos);
		
		TweenScale _tScale = m_score.GetComponent<TweenScale>();
		if(_tScale != null)
			Destroy(_tScale);
		
		_tAlpha = m_score.AddComponent<TweenAlpha>();
		_tAlpha.enabled = false;
		_tAlpha.duration = EFFECT_FADE_OUT_TIME;
		_tAlpha.from = 0;
		_tAlpha.to = 1;
		_tAlpha.style = UITweener.Style.Once;
		_tAlpha.enabled = true;
		_tAlpha.Play(true);
		
		_tPos = m_score.AddComponent<TweenPosition>();
		_tPos.enabled = false;
		_tPos.duration = EFFECT_FADE_OUT_TIME;
		// Over 1 s the label rises 80 units into its cached place while fading in and scaling from
		// 1 to its cached scale.
		_tPos.from = new Vector3(m_score_loc.x, m_score_loc.y-80, m_score_loc.z);
		_tPos.to = m_score_loc;
		_tPos.style = UITweener.Style.Once;
		_tPos.enabled = true;
		_tPos.Play(true);
		
		_tScale = m_score.AddComponent<TweenScale>();
		_tScale.enabled = false;
		_tScale.duration = EFFECT_FADE_OUT_TIME;
		_tScale.method = UITweener.Method.EaseOut;
		_tScale.from = new Vector3(1f, 1f, 1f);
		_tScale.to = m_score_scale;
		_tScale.style = UITweener.Style.Once;
		_tScale.enabled = true;
		_tScale.Play(true);
	}

	/// <summary>
	/// Opens the box with the opening sound; toDisplayClicked(true) only starts the jump animation
	/// and its sound.
	/// </summary>
	public void giftJumpLater()
	{
		AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.GIFT_OPEN);
		showOpened();
	}

	public void toDisplayClicked(bool isJump)
	{
		if(isJump)
		{
			Animation ani = gameObject.GetComponent<Animation>();
			ani.Stop();
			ani.wrapMode = WrapMode.Once;
			ani.Play();
			AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.GIFT_JUMP);
		}else{
			showOpened();
		}
	}

	public void toDisplayNormal()
	{
		m_standGift.SetActive(true);
		m_openedGift.SetActive(false);
	}

	public void setScore(int score)
	{
		m_score.GetComponent<UILabelPlus>().text = score.ToString();
	}
}

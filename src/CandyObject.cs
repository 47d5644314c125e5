/*
 * Runs one falling candy from setup to catch. setInit picks a random icon sprite, shrinks it,
 * sizes the box collider to match and marks the candy INIT; a caller then moves it with fall and
 * tests overlap with getCandyBounds. playGetCandyEffect hides the icon, plays a rising, fading-in
 * score label with the get and star effects, and sets SHOW_SCORE. The get effect's callback,
 * registered in setInit, later sets END. setInit must run before playGetCandyEffect so the label's
 * start position and that callback exist.
 */
using UnityEngine;

public class CandyObject : MonoBehaviour {
	
	public enum CandyState
	{
		NONE = -1,
		INIT = 0,
		FALL,
		SHOW_SCORE,
		END
	}
	
	/// <summary>
	/// Fall rate per unit of the time passed to fall; for example, time 0.02 moves the candy down
	/// 2.5.
	/// </summary>
	private static float SPEED = 125;
	
	public NGUISpriteChange m_candyIcon;
	public UILabelPlus m_candyScore;
	public CandyGetEffect m_getEffect;
	public UISpriteAnimationPlus m_starEffect;
	
	private CandyState m_candyState = CandyState.NONE;
	
	private int m_score;
	
	/// <summary>
	/// The score label's local position, captured in initSet; each score tween starts here and
	/// rises 100, so a replay starts from this point rather than from where the last tween stopped.
	/// </summary>
	private Vector3 m_scoreFirstPost;
	
	public CandyState state{
		get {return m_candyState;}
	}
	
	
	public void setInit(){
		initSet();
		int index = Random.Range(0 , m_candyIcon.SpriteTotalNum);
		m_candyIcon.ChangeSprite(index);
		// The scale read below is taken after this call, so the shrink is applied to the
		// pixel-perfect size.
		m_candyIcon.gameObject.GetComponent<UISprite>().MakePixelPerfect();
		//調整面積(candy起始縮小，產生的時候在放大)
		//強制按照固定比例修改
		Vector3 candy_scale = m_candyIcon.gameObject.transform.localScale;
		
		// Both axes are scaled by the square root of 2/3, so the area becomes 2/3 of the original;
		// for example, 90x90 (8100) becomes about 73.5x73.5 (5400).
		const float effect_times = 2.0f / 3.0f;
		float effect_times_sqrt = Mathf.Sqrt(effect_times);
		candy_scale = new Vector3(candy_scale.x*effect_times_sqrt, candy_scale.y*effect_times_sqrt, candy_scale.z);
		
		m_candyIcon.gameObject.transform.localScale = candy_scale;	
		m_candyScore.gameObject.SetActive(false);
		m_getEffect.gameObject.SetActive(false);
		m_candyIcon.gameObject.SetActive(true);
		
		//sprite沒錯求出碰撞範圍改這樣
		BoxCollider coll = gameObject.GetComponent<BoxCollider>();
		// The collider size comes from the icon's scale, with a z of 0; getCandyBounds reads this
		// size back for overlap tests.
		coll.size = new Vector3(candy_scale.x, candy_scale.y, 0);
		
		m_getEffect.gameObject.SetActive(false);
		
		m_starEffect.gameObject.SetActive(false);
		
		m_candyState = CandyObject.CandyState.INIT;
	}
	
	public void changeState(CandyObject.CandyState state){
		m_candyState = state;	
	}
	
	public int score{
		get{ return m_score; }
		set{ m_score = value; 
			m_candyScore.text = ""+m_score; 
		}
	}
	
	public void clearScore(){
		m_candyScore.text = "";	
	}
	
	public void display(){
		m_candyIcon.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 取得範圍
	/// </summary>
	/// <returns></returns>
	public Bounds getCandyBounds(){
		BoxCollider coll = gameObject.GetComponent<BoxCollider>();
		Vector3 selfPos = gameObject.transform.localPosition;
		Vector3 collpos = new Vector3(selfPos.x+coll.center.x, selfPos.y+coll.center.y, 0);
		Bounds bound = new Bounds(collpos, new Vector3(coll.size.x, coll.size.y, 0));	
		return bound;
	}
	
	public void playGetCandyEffect(){
		m_candyState = CandyState.SHOW_SCORE;
		m_candyIcon.gameObject.SetActive(false);
		
		//飛天分數
		TweenAlpha tweenAlpha = m_candyScore.gameObject.GetComponent<TweenAlpha>();
		// Any earlier tween is destroyed and a fresh one is added, so each catch starts from these
		// settings.
		if(tweenAlpha != null){
			Destroy(tweenAlpha);	
		}
		
		tweenAlpha = m_candyScore.gameObject.AddComponent<TweenAlpha>();
		
		tweenAlpha.Reset();
		tweenAlpha.duration = 0.8f;
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.style = UITweener.Style.Once;
		tweenAlpha.enabled = true;
		tweenAlpha.Play(true);
		
		TweenPosition tweenPos = m_candyScore.gameObject.GetComponent<TweenPosition>();
		if(tweenPos != null){
			Destroy(tweenPos);	
		}
		tweenPos = m_candyScore.gameObject.AddComponent<TweenPosition>();
		tweenPos.Reset();
		tweenPos.duration = 0.8f;
		tweenPos.from = m_scoreFirstPost;
		// The label rises 100 units above its captured start over the 0.8 seconds.
		tweenPos.to = new Vector3(m_scoreFirstPost.x, m_scoreFirstPost.y+100, m_scoreFirstPost.z);
		tweenPos.style = UITweener.Style.Once;
		tweenPos.enabled = true;
		tweenPos.Play(true);
			
		m_candyScore.gameObject.SetActive(true);
		m_getEffect.gameObject.SetActive(true);
		m_getEffect.playEffect();
		
		m_starEffect.gameObject.SetActive(true);
		m_starEffect.enabled = false;
		m_starEffect.Reset();
		m_starEffect.enabled = true;
	}
	
	/// <summary>
	/// Moves the candy down by SPEED*time and returns the new local y; for example, from y 300 with
	/// time 0.1 it returns 287.5.
	/// </summary>
	public float fall(float time){
		Vector3 pos = gameObject.transform.localPosition;
		float y = pos.y-SPEED*time;
		gameObject.transform.localPosition = new Vector3(pos.x, y, pos.z);
		return y;
	}
	
	private void initSet(){
		Vector3 pos = m_candyScore.gameObject.transform.localPosition;
		m_scoreFirstPost = new Vector3(pos.x,pos.y,pos.z);	
		
		// effectEnd runs when the get effect calls this action, which moves the candy to END.
		m_getEffect.effectLaterAction = new CandyGetEffect.ActionEffectLater(effectEnd);
	}
	
	private void effectEnd(){
		m_candyState = CandyState.END;	
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

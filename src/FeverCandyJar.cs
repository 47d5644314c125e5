/*
 * Holds one jar's reward record and drives a candy jar's reward reveal in the fever game.
 * FeverCandyInfo keeps a reward type, a value and two grid indices. On FeverCandyJar,
 * playOpenJarEffect fills and colors the two labels for the reward type and restarts the jar's
 * Animation. disappearLater then tweens the fly candy from the jar toward an x target chosen by
 * reward type, moveFlyCandyOver starts a fade and calls twinkStarLater, which hides the candy and
 * tells CandyShopFeverGame the effect is done. m_rewardType carries the type from
 * playOpenJarEffect to disappearLater, so playOpenJarEffect must run first; setInitStatus returns
 * a jar to its hidden starting look.
 */
using UnityEngine;

/// <summary>
/// All four values are set once in the constructor and are only read afterwards through the
/// getters.
/// </summary>
public class FeverCandyInfo
{
	// 奖励种类
	private CandyShopFeverGame.FeverJarGet m_getType;
	// 奖励值
	private double m_dGetValue;
	// 第几行
	private int m_candyLine;
	// 第几列
	private int m_candyRow;

	public FeverCandyInfo( CandyShopFeverGame.FeverJarGet getType, double dGetValue, int line, int row )
	{
		m_getType   = getType;
		m_dGetValue = dGetValue;
		m_candyLine = line;
		m_candyRow  = row;
	}
	/// <summary>
	/// 奖励种类
	/// </summary>
	public CandyShopFeverGame.FeverJarGet getType()
	{
		return m_getType;
	}
	/// <summary>
	/// 奖励
	/// </summary>
	public double getValue()
	{
		return m_dGetValue;
	}
	/// <summary>
	/// クッキーの列を取得
	/// </summary>
	public int getLine()
	{
		return m_candyLine;
	}
	/// <summary>
	/// クッキーの行を取得
	/// </summary>
	public int getRow()
	{
		return m_candyRow;
	}
}

/// <summary>
///	糖果罐
/// </summary>
public class FeverCandyJar : MonoBehaviour
{
	private static Color32 COLOR_WORD_MULTIPLIER = new Color32( 115, 209, 241, 255 );
	private static Color32 COLOR_WORD_SPINS = new Color32( 67, 207, 97, 255 );
	private static Color32 COLOR_WORD_TOTAL = new Color32( 254, 218, 23, 255 );
	private static float FLY_TO_MULTIPLIER_SEC = 0.9f;
	private static float FLY_TO_SPINS_SEC = 0.9f;
	private static float FLY_TO_TOTAL_WIN_SEC = 0.9f;
	/// <summary>
	/// Shared destination y for every reward type; only the x target differs, taken from the three
	/// m_flyTo*_posX fields.
	/// </summary>
	public float m_FlyY = -260;
	/*************************************************************************/
	public GameObject m_candyPassOff;
	public GameObject m_candyFly;

	public UILabelPlus m_getNumerLabel;
	public UILabelPlus m_getTypeLabel;
	public GameObject m_twinkStar;
	public GameObject m_dialog;

	// 奖励种类
	private CandyShopFeverGame.FeverJarGet m_rewardType;
	// 方向
	public float m_flyToMultiplier_posX;
	public float m_flyToSpins_posX;
	public float m_flyToTotalWin_posX;
	/// <summary>
	/// 动画的种类
	/// </summary>
	public enum ANIMATION_CODE
	{
		DISAPPEAR,
		MU_EFFECT,
		SP_EFFECT,
		TOTAL_WIN_EFFECT
	}
	/// <summary>
	/// 动画的进程Code
	/// </summary>
	private enum ANIMATION_PROGRESS
	{
		START,
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	/// 开始点亮
	/// </summary>
	public void playOpenJarEffect(CandyShopFeverGame.FeverJarGet rewardType, string addContext)
	{
		// Stored for disappearLater, which picks the flight target and the candy sprite from it.
		m_rewardType = rewardType;
		// 显示获得的数值
		m_getNumerLabel.text = addContext;

		// A reward type outside these three cases leaves the number label showing addContext as
		// given, with both colors and the type word unchanged from before.
		switch( rewardType )
		{
			// Only the multiplier text gets an x prefix, so addContext "3" shows as x3; the other
			// two types show addContext unchanged.
			case CandyShopFeverGame.FeverJarGet.JAR_GET_RATE:

				// 设定颜色
				m_getNumerLabel.color = COLOR_WORD_MULTIPLIER;
				m_getTypeLabel.color = COLOR_WORD_MULTIPLIER;

				// 替换类型词语
				m_getNumerLabel.text = "x" + addContext;	// 倍率需要添加"x"
				// The type word comes from the _Candy_Shop localisation set, entry 30, 31 or 32
				// depending on the case.
				m_getTypeLabel.text = MultLang.GetText( MultLangSet._Candy_Shop, 30 );
				break;

			case CandyShopFeverGame.FeverJarGet.JAR_GET_FREE_SPIN:

				// 设定颜色
				m_getNumerLabel.color = COLOR_WORD_SPINS;
				m_getTypeLabel.color = COLOR_WORD_SPINS;

				// 替换类型词语
				m_getTypeLabel.text = MultLang.GetText( MultLangSet._Candy_Shop, 31 );
				break;

			case CandyShopFeverGame.FeverJarGet.JAR_GET_TOTAL_WIN:

				// 设定颜色
				m_getNumerLabel.color = COLOR_WORD_TOTAL;
				m_getTypeLabel.color = COLOR_WORD_TOTAL;

				// 替换类型词语
				m_getTypeLabel.text = MultLang.GetText( MultLangSet._Candy_Shop, 32 );
				break;
		}

		// The DISAPPEAR code leaves twinkStar off; see playAnimation.
		this.playAnimation( ANIMATION_CODE.DISAPPEAR );
	}
	/// <summary>
	/// 点亮罐子
	/// </summary>
	public void playAnimation(ANIMATION_CODE code)
	{
		// 输出点亮特效
		if (code != ANIMATION_CODE.DISAPPEAR)
		{
			// Only the non-DISAPPEAR codes light twinkStar, and this class never deactivates it.
			this.m_twinkStar.SetActive(true);
		}

		// 调用动画
		Animation anim = this.gameObject.GetComponent<Animation>();
		// Stopping before Play makes the default clip restart from its first frame even if it is
		// mid-play; the code value does not choose a clip.
		anim.Stop();
		anim.enabled = true;
		anim.wrapMode = WrapMode.Once;
		anim.Play();
	}
	/// <summary>
	/// 糖果飞行播放开始
	/// </summary>
	public void disappearLater()
	{
		float xMove = 0;
		float yMove = 0;

		float toZ = m_candyFly.transform.position.z;

		float dur = 0;

		// 确认飞行目的地
		switch( m_rewardType )
		{
			case CandyShopFeverGame.FeverJarGet.JAR_GET_RATE:
				xMove = m_flyToMultiplier_posX;
				yMove = m_FlyY;
				break;
			case CandyShopFeverGame.FeverJarGet.JAR_GET_FREE_SPIN:
				xMove = m_flyToSpins_posX;
				yMove = m_FlyY;
				break;
			case CandyShopFeverGame.FeverJarGet.JAR_GET_TOTAL_WIN:
				xMove = m_flyToTotalWin_posX;
				yMove = m_FlyY;
				break;
		}

		m_candyFly.SetActive( true );

		// 如果有残留的Tween，删除它
		TweenAlpha oldTween = m_candyFly.GetComponent<TweenAlpha>();
		// Removes the fade left by moveFlyCandyOver and restores opaque white, otherwise a reused
		// candy would start transparent.
		if( oldTween != null ) Destroy( oldTween );
		m_candyFly.GetComponent<UISprite>().color = new Color32( 255, 255, 255, 255 );

		// The sprite index is the reward enum's integer value minus one, so a type whose value is
		// 1 picks sprite 0.
		m_candyFly.GetComponent<NGUISpriteChange>().ChangeSprite( (int)m_rewardType - 1 );

		// 置换为倍率的起点为starting point
		xMove -=  this.transform.localPosition.x;
		yMove -=  this.transform.localPosition.y;

		// Distance is measured from the jar's local position to the offset point, and duration is
		// distance × 0.001, i.e. 1000 units per second. Example: jar at (100, 50, 0) with target x
		// 300 and m_FlyY -260 gives offset (200, -310), distance √(100²+360²) ≈ 373.6 and about
		// 0.37 s.
		float luoji = Vector3.Distance( this.transform.localPosition, new Vector2(xMove, yMove));

		// 确认飞行一个1000单位需要的时间
		dur = Mathf.Abs( luoji * 0.001f );

		// 如果有残留的Tween，删除它
		TweenPosition oldTween2 = m_candyFly.GetComponent<TweenPosition>();
		// An old TweenPosition is removed before a new one is added, so each flight gets a freshly
		// configured tween.
		if( oldTween2 != null ) Destroy( oldTween2 );

		TweenPosition myTween = m_candyFly.AddComponent<TweenPosition>();
		// Kept disabled while its fields are set, then enabled and played.
		myTween.enabled = false;

		// 初始设定
		myTween.style = UITweener.Style.Once;
		myTween.from = new Vector3( 0, 0, -1 );
		myTween.to = new Vector3( xMove, yMove, -1 );
		myTween.duration = dur;

		// 开始执行Tweener
		myTween.enabled = true;
		// When the move finishes, NGUI messages this object's moveFlyCandyOver, which continues
		// the chain.
		myTween.eventReceiver = this.gameObject;
		myTween.callWhenFinished = "moveFlyCandyOver";
		myTween.Play (true);
	}
	/// <summary>
	/// 飞行的情况消灭
	/// </summary>
	public void moveFlyCandyOver()
	{
		// 渐消
		TweenAlpha myTween2 = m_candyFly.AddComponent<TweenAlpha>();
		// Quarter-second ease-in fade from full to zero alpha; disappearLater removes this
		// component before the next flight.
		myTween2.method = UITweener.Method.EaseIn;
		myTween2.enabled = false;

		// 初始设定
		myTween2.style = UITweener.Style.Once;
		myTween2.from = 1.0f;
		myTween2.to = 0.0f;
		myTween2.duration = 0.25f;

		myTween2.enabled = true;
		// twinkStarLater runs in this same call right after the fade starts, so m_candyFly is
		// deactivated at once.
		myTween2.Play (true);

		// 发光开始
		twinkStarLater();
	}
	/// <summary>
	/// 展示获得的分数
	/// </summary>
	public void showSpinGetScore()
	{
		// Plays the reward sound, then restarts the jar animation with twinkStar lit.
		CandyShopFeverGame.Instance.PlaySound(CandyShopFeverGame.CandyFeverSoundType.SHOW_GET_REWARD, false);

		// 输出点亮特效
		playAnimation(  ANIMATION_CODE.TOTAL_WIN_EFFECT );
	}
	/// <summary>
	/// 设置为初期状态
	/// </summary>
	public void setInitStatus()
	{
		// Alpha 0 hides the pass-off sprite, and the zero x/y scale collapses the dialog until
		// something scales it back up.
		this.m_candyPassOff.GetComponent<UISprite>().color = new Color32( 255, 255, 255, 0 );
		this.m_candyFly.SetActive(false);
		this.m_dialog.gameObject.transform.localScale = new Vector3( 0, 0, 1 );

		// 如果有残留的Tweener，删除它
		TweenAlpha musicFrame = m_dialog.GetComponent<TweenAlpha>();
		if( musicFrame != null ) Destroy( musicFrame );

		// Replaces any leftover tween with a fresh 0.1 s fade-in of the dialog from zero to full
		// alpha.
		musicFrame = m_dialog.AddComponent<TweenAlpha>();
		musicFrame.enabled = false;

		// 初始设定
		musicFrame.style = UITweener.Style.Once;
		musicFrame.from = 0.0f;
		musicFrame.to = 1.0f;
		musicFrame.duration = 0.1f;

		// 开始执行Tweener
		musicFrame.enabled = true;
		musicFrame.Play (true);

	}
	/// <summary>
	/// 发光完毕
	/// </summary>
	public void twinkStarLater()
	{
		m_candyFly.SetActive( false );
		// Reports the finished candy effect back to the game singleton.
		CandyShopFeverGame.Instance.candyEffectLater();
	}
}

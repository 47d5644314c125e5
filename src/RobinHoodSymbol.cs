/*
 * Places one wheel symbol on a vertical grid by position index, drops it to a lower index with a
 * TweenPosition, and fades it out with a TweenAlpha. Both tweens report back by name to this
 * object. FallEnd commits the new index and tells the owning RobinHoodWheelControl through
 * CheckFallEnd. FadeOutEnd hands the symbol to FadeOutEndFromSymbol, so SetWheelControl must be
 * called before either animation ends. A timer started in FallToPoint forces FallEnd if the tween
 * callback has not arrived in time.
 */
using UnityEngine;


public class RobinHoodSymbol : MonoBehaviour {
	/// <summary>
	/// Index 0 sits at y -450 and each step adds 150, so index 3 is at y 0 and index 5 is at y 300.
	/// </summary>
	private const int m_iYPadding = 150;
	private const int m_iYStart = -450;
	private const float m_ifallSpeedOneGrid = 0.1f;

	public RobinHoodWheelControl m_wheelControl = null;
	public NGUISpriteChange m_spriteChange = null;

	private int m_currentPosIndex = 0;
	private int m_nextPosIndex = 0;
	

	// clock control
	private Timer m_FallDownTimer = new Timer();
	private float m_fTimeOut = 3f; 
	private bool m_bIsTimeCount = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!m_bIsTimeCount) {
			return;
		}

		// Once m_FallDownTimer.IsAbove reports the limit passed, FallEnd is forced, so the wheel
		// still counts this symbol as landed.
		if (m_FallDownTimer.IsAbove(m_fTimeOut, true)) {
			Debug.LogError("[stand] RobinHoodSymbol: Trigger Fall Down Timer");
			FallEnd();
		}
	}

	public void SetWheelControl(RobinHoodWheelControl control) {
		m_wheelControl = control;
	}

	public void Location(Transform parentTransform) {
		transform.parent = parentTransform;
		transform.localScale = Vector3.one;
	}

	public void SetSymbol(int iSymbol) {
		// The id is first mapped through GameData to a sprite index. MakePixelPerfect then resizes
		// the sprite to the new image.
		int index = GameData.Instance.convertToSymbolIndex(iSymbol);
		m_spriteChange.ChangeSprite(index);
		m_spriteChange.gameObject.GetComponent<UISprite>().MakePixelPerfect();
	}

	public void SetCurrentPosIndex(int iIndex) {
		m_currentPosIndex = iIndex;
		AdjustPos();
	}

	public int GetCurrentPosIndex() {
		return m_currentPosIndex;
	}

	private void AdjustPos() {
		this.gameObject.transform.localPosition = new Vector3(0, m_iYStart + m_iYPadding * m_currentPosIndex, 0);
	}

	public void FadeOutSymbol() {
		TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
		if (tweenAlpha != null) {
			Destroy(tweenAlpha);
		}

		tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.enabled = false;
		tweenAlpha.duration = 0.5f;
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0.001f;
		tweenAlpha.style = UITweener.Style.Once;
		tweenAlpha.eventReceiver = gameObject;
		tweenAlpha.callWhenFinished = "FadeOutEnd";

		tweenAlpha.enabled = true;
		tweenAlpha.Play(true);
	}

	private void FadeOutEnd() {
		m_wheelControl.FadeOutEndFromSymbol(this);
	}

	// pass current to next point
	public void FallToPoint(int m_iNextIndex) {
		m_nextPosIndex = m_iNextIndex;

		// Any earlier tween is destroyed and a fresh one is added, so old from and to values and
		// callbacks do not carry over.
		TweenPosition tweenPos = gameObject.GetComponent<TweenPosition>();
		if (tweenPos != null) {
			Destroy(tweenPos);
		}
		
		tweenPos = gameObject.AddComponent<TweenPosition>();
		tweenPos.enabled = false;
		// Each grid step takes 0.1 s, so a fall from index 3 to index 1 takes 0.2 s.
		tweenPos.duration = (m_currentPosIndex - m_nextPosIndex) * m_ifallSpeedOneGrid;
		Debug.Log("current:" + m_currentPosIndex, Debug.PrintLevel.all);
		Debug.Log("next:" + m_nextPosIndex, Debug.PrintLevel.all);		
		tweenPos.from = new Vector3(0, m_iYStart + m_iYPadding * m_currentPosIndex, 0);
		tweenPos.to = new Vector3(0, m_iYStart + m_iYPadding * m_nextPosIndex, 0);
		tweenPos.style = UITweener.Style.Once;
		tweenPos.eventReceiver = gameObject;
		tweenPos.callWhenFinished = "FallEnd";
		tweenPos.enabled = true;
		tweenPos.Play(true);

		// The limit grows by each fall's duration. The first fall of 0.2 s gives 3 + 0.2 = 3.2 s.
		m_fTimeOut = tweenPos.duration + m_fTimeOut;
		m_FallDownTimer.Reset();
		m_bIsTimeCount = true;
	}

	private void FallEnd() {
		// The index is committed only here, so GetCurrentPosIndex reports the old slot until the
		// fall ends.
		m_currentPosIndex = m_nextPosIndex;
		m_wheelControl.CheckFallEnd();
		m_bIsTimeCount = false;
	}
}

/*
 * Runs the sequence that merges a woman wild and a man wild into one big wild between them.
 * PlayCombiAnim places both wilds, computes the board scale and starts a status machine that
 * FixedUpdate advances through CombiProcess. After a one-second wait both boards scale, then the
 * machine waits until EndScaleBoard has counted down the scale calls. Flash, love effect and big
 * wild then appear at the midpoint and the small wilds are hidden; two seconds later
 * _FeatureRemote.FinishAnimCombi is called and the big wild's animations start. HideCombiAnim
 * fades the big wild out afterwards.
 */
using UnityEngine;

/// <summary>
/// Wedding_CombiAnim
/// </summary>
public class Wedding_CombiAnim : MonoBehaviour
{
	private const float cons_fLoveEffectTime = 0.5f;
	private const float cons_fWildScaleTime = 0.5f;
	private const float cons_fFlashTime = 0.5f;
	private const float cons_fWildTime = 2.0f;
	private const float cons_fHIdeWildTime = 0.4f;

	public Wedding_FeatureRemote _FeatureRemote;

	public Wedding_FeatureWild _ManWild;
	public Wedding_FeatureWild _WomanWild;
	public Wedding_BigWild _BigWild;
	public GameObject _Flash;
	public GameObject _LoveEffect;


	// 特征数据
	private Wedding_FeatureData m_featureData;
	private CombiAnimStatus m_status;
	private CombiAnimStatus m_nextStatus;
	private Timer m_statusTimer = new Timer();
	private float m_fDelayTime;
	private float m_fTime;
	private int m_scaleCount;
	private int m_bigWildType;
	private Vector3 m_scaleSize = Vector3.zero;
	private Vector3 m_effectMoveDis = Vector3.zero;
	private TweenAlpha m_aFlash;

	//--------------------------------------------------------------------------
	private enum CombiAnimStatus : int
	{
		/// <summary>
		/// NONE is 0, the default, so CombiProcess does nothing until PlayCombiAnim sets
		/// WILD_SCALE, and END returns it to NONE.
		/// </summary>
		NONE = 0,
		WILD_SCALE, WILD_COMBI, WILD_CHANGE, BIG_WILD_SHOW, WAIT_ANIM, END
	}

	//----------------
	// Methods
	//----------------
	private void Awake()
	{
		m_aFlash = _Flash.GetComponent<TweenAlpha>();


	}

	// Use this for initialization
	private void Start()
	{
		m_featureData = MonoSingleton<Wedding_FeatureData>.Instance;
	}

	// Update is called once per frame
	private void FixedUpdate()
	{
		CombiProcess();
	}

	/// <summary>
	/// Combiアニメーション処理
	/// </summary>
	private void CombiProcess()
	{
		switch (m_status)
		{
			//.bigwild
			case CombiAnimStatus.WILD_SCALE:
				if (m_statusTimer.IsAbove(1.0f, true))
				{
					// Scale
					ScaleWildBoard(_WomanWild, m_scaleSize, cons_fWildScaleTime);
					ScaleWildBoard(_ManWild, m_scaleSize, cons_fWildScaleTime);

					// WIld出現
					MonoSingleton<BgmManager>.Instance.PlayBgm("WILD_FeatureMove");
					// WAIT_ANIM has no exit of its own; only EndScaleBoard moves on to WILD_COMBI,
					// once m_scaleCount is back to zero.
					m_status = CombiAnimStatus.WAIT_ANIM;
				}
				break;

			//.BigWild
			case CombiAnimStatus.WILD_COMBI:
				// ビッグWIld画像を表示させる
				_LoveEffect.transform.localPosition =
					new Vector3(_WomanWild.transform.localPosition.x + m_scaleSize.x, 0.0f, 0.0f);
				// Woman x plus the half-gap is the midpoint: woman at -200 and man at 200 give a
				// half-gap of 200 and x 0 for the effect, flash and big wild.
				_LoveEffect.SetActive(true);
				_Flash.transform.localPosition =
					new Vector3(_WomanWild.transform.localPosition.x + m_scaleSize.x, 0.0f, 0.0f);
				SetFlashSize(m_bigWildType);
				// The flash fades in over 1 s after a 0.2 s delay; this state runs once and hands
				// over to WILD_CHANGE in the same step.
				SetFlashFade(0.0f, 1.0f, 1.0f, 0.2f);
				_BigWild.transform.localPosition =
					new Vector3(_WomanWild.transform.localPosition.x + m_scaleSize.x, 0.0f, 0.0f);
				_BigWild.SetBigWildType(m_bigWildType);

				m_statusTimer.Reset();
				m_fDelayTime = cons_fFlashTime;
				m_status = CombiAnimStatus.WILD_CHANGE;
				break;

			//.変貌
			case CombiAnimStatus.WILD_CHANGE:
				// Delays chain from here: 0.5 s to hide the wild effects, 0.5 s more to show the
				// big wild, then 2 s to finish, about 3 s after WILD_COMBI.
				if (m_statusTimer.IsAbove(m_fDelayTime, true))
				{
					_WomanWild.HideEffect();
					_ManWild.HideEffect();
					m_statusTimer.Reset();
					m_fDelayTime = cons_fLoveEffectTime;
					m_status = CombiAnimStatus.BIG_WILD_SHOW;
				}
				break;

			//.大男処理
			case CombiAnimStatus.BIG_WILD_SHOW:
				if (m_statusTimer.IsAbove(m_fDelayTime, true))
				{
					// Flash
					SetFlashFade(1.0f, 0.0f, cons_fFlashTime, 0.0f);

					// hideEffetが始まったらから表示
					_LoveEffect.SetActive(false);

					// BigWild
					_BigWild.SetDisplay(true);
					// The big wild fades in over the same 0.5 s the flash fades out, and the small
					// wild symbols are hidden in the same step.
					_BigWild.SetFadeInOut(0.0f, 1.0f, cons_fFlashTime);

					// もともとのWil削除
					_ManWild.SetDisplaySymbol(false);
					_WomanWild.SetDisplaySymbol(false);

					m_statusTimer.Reset();
					m_fDelayTime = cons_fWildTime;
					m_status = CombiAnimStatus.END;
				}
				break;

			//.演出終了
			case CombiAnimStatus.END:
				if (m_statusTimer.IsAbove(m_fDelayTime, true))
				{
					_FeatureRemote.FinishAnimCombi();
					_BigWild.PlayPortaritAnim();
					_BigWild.PlayWIldAnim();
					m_status = CombiAnimStatus.NONE;
				}
				break;

			// 動いている
			case CombiAnimStatus.WAIT_ANIM:
				break;
		}
	}

	/// <summary>
	/// Positions are local; m_featureData must already be set by Start, because GetWildBoardScale
	/// reads it.
	/// </summary>
	public void PlayCombiAnim(Vector3 pWoman, Vector3 pMan, int nBigWildType)
	{
		_WomanWild.transform.localPosition = pWoman;
		_ManWild.transform.localPosition = pMan;
		m_bigWildType = nBigWildType;

		// SymbolDisplayメインにして裏画像を見えなくする
		_WomanWild.SetDisplaySymbol(true);
		_ManWild.SetDisplaySymbol(true);

		// WildBoardの拡張率を求める
		GetWildBoardScale();

		m_status = CombiAnimStatus.WILD_SCALE;
	}

	public void HideCombiAnim()
	{
		// Fades over 0.4 s and resets the word to its first frame; m_status is not changed.
		_BigWild.SetFadeInOut(1.0f, 0.0f, cons_fHIdeWildTime);
		_BigWild.StopPortaritAnim();
		_BigWild.StopWildAnim();
	}

	private void SetFlashFade(float fFrom, float fTo, float fTime, float fDelayTime)
	{
		// 初期設定
		m_aFlash.enabled = false;
		// Reset before setting the fields so each call restarts the flash fade, with fDelayTime
		// waited before it begins.
		m_aFlash.Reset();
		m_aFlash.delay = fDelayTime;
		m_aFlash.duration = fTime;
		m_aFlash.from = fFrom;
		m_aFlash.to = fTo;
		m_aFlash.enabled = true;
	}

	/// <summary>
	/// 光らせるあたり大きさ変更
	/// </summary>
	/// <param name="nType"></param>
	private void SetFlashSize(int nType)
	{
		// nType indexes FLASH_SCALE, the same type index SetBigWildType uses for the big wild
		// layout arrays.
		_Flash.transform.localScale = m_featureData.FLASH_SCALE[nType];
	}

	/// <summary>
	/// WildBoard拡縮
	/// </summary>
	private void ScaleWildBoard(Wedding_FeatureWild obj, Vector3 toScale, float fTime)
	{
		// The board grows to toScale over fTime and the effects move toward each other, the
		// woman's by +x and the man's by -x, so a half-gap of 200 shifts them 200 each way; each
		// call adds one to m_scaleCount, which EndScaleBoard must match.
		obj.ScaleBoard(toScale, fTime);

		// 移動する
		if (obj._Type == Wedding_FeatureWild.WildType.Woman)
		{
			obj.MoveEffect(Vector3.zero, new Vector3(toScale.x, 0.0f, 0.0f), fTime);
		}
		else if (obj._Type == Wedding_FeatureWild.WildType.Man)
		{
			obj.MoveEffect(Vector3.zero, new Vector3(-toScale.x, 0.0f, 0.0f), fTime);
		}

		//.Effect
		m_scaleCount++;
	}
	/// <summary>
	/// WildBoardの拡縮する大きさ計算、
	/// 女性男性の差分だけ足して半分にする、ボードが四つある分を加味
	/// 移動距離も求める
	/// </summary>
	private void GetWildBoardScale()
	{
		// Half the man-minus-woman x gap becomes the board's x scale, with y and z from
		// SYMBOL_DEF_SCALE; woman at -200 and man at 200 give (200, y, z), and a man left of the
		// woman gives a negative x.
		float fDif = _ManWild.transform.localPosition.x - _WomanWild.transform.localPosition.x;
		fDif *= 0.5f;

		m_scaleSize = new Vector3(fDif, m_featureData.SYMBOL_DEF_SCALE.y, m_featureData.SYMBOL_DEF_SCALE.z);
		m_effectMoveDis = new Vector3(fDif, 0.0f, 0.0f);
	}

	/// <summary>
	/// アニメーション終了のお知らせを適正な数を呼んでいなかったら表示しない
	/// </summary>
	private void EndScaleBoard()
	{
		// Each end notice cancels one ScaleWildBoard call; only the one bringing the count to zero
		// advances the state, so with two boards it is the second notice.
		m_scaleCount--;
		if (m_scaleCount == 0)
		{
			m_status = CombiAnimStatus.WILD_COMBI;
		}
	}

}

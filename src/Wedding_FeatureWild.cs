/*
 * Drives the tweens of one wedding wild symbol: fading the symbol, fading its background, widening
 * its board and sliding an effect between two points. Awake caches the tween components from this
 * object and its children. Start fetches the shared Wedding_FeatureData, so the methods that read
 * SYMBOL_DEF_SCALE need Start to have run. Each tween method follows the same order: disable,
 * Reset, set the duration and endpoints, then enable, which restarts the tween from its new start
 * value.
 */
using UnityEngine;

public class Wedding_FeatureWild : MonoBehaviour
{
    public enum WildType
    {
        Woman,
        Man
    }

    public WildType _Type;

    public GameObject _____________ = null;

    public GameObject _WeddingCombi = null;
    public GameObject _Board = null;
    public GameObject _Background = null;
    public GameObject _Portrait = null;

    public GameObject _Effect = null;

    private Wedding_FeatureData m_featureData = null;
    private TweenAlpha m_aWildSymbol = null;
    private TweenWidth m_wBoard = null;
    private TweenAlpha m_aBG = null;
    private TweenPosition m_pEffect = null;

    /// <summary>
    /// Needs _Board, _Background and _Effect assigned and carrying the matching tween components,
    /// plus a TweenAlpha on this object.
    /// </summary>
    private void Awake()
    {
        m_aWildSymbol = this.GetComponent<TweenAlpha>();
        m_wBoard = _Board.GetComponent<TweenWidth>();
        m_aBG = _Background.GetComponent<TweenAlpha>();
        m_pEffect = _Effect.GetComponent<TweenPosition>();
    }

    // Use this for initialization
    void Start()
    {
        m_featureData = Wedding_FeatureData.Instance;
    }

    public void ScaleBoard(Vector3 toScale, float fTime)
    {
        m_wBoard.enabled = false;
        m_wBoard.Reset();
        // When the width tween ends, it calls EndScaleBoard on _WeddingCombi. The width runs from
        // SYMBOL_DEF_SCALE.x to toScale.x, both truncated to int, so 120.8 becomes 120.
        m_wBoard.eventReceiver = _WeddingCombi;
        m_wBoard.callWhenFinished = "EndScaleBoard";
        m_wBoard.duration = fTime;
        m_wBoard.from = (int)m_featureData.SYMBOL_DEF_SCALE.x;
        m_wBoard.to = (int)toScale.x;
        m_wBoard.enabled = true;
    }

    public void SetBgFade(float fFrom, float fTo, float fTime)
    {
        m_aBG.enabled = false;
        m_aBG.Reset();
        m_aBG.duration = fTime;
        m_aBG.from = fFrom;
        m_aBG.to = fTo;
        m_aBG.enabled = true;
    }

    public void SetDisplaySymbol(bool bEnable)
    {
        _Background.SetActive(bEnable);
        _Portrait.SetActive(bEnable);
        _Board.SetActive(bEnable);

        // Showing the symbol also sets the board back to the default size, which undoes any width
        // left over from ScaleBoard.
        if (bEnable == true)
        {
            var widget = _Board.GetComponent<UIWidget>();
            widget.width = (int)m_featureData.SYMBOL_DEF_SCALE.x;
            widget.height = (int)m_featureData.SYMBOL_DEF_SCALE.y;
        }
    }

    public void FadeOut(float fTime)
    {
        m_aWildSymbol.enabled = false;
        m_aWildSymbol.Reset();
        m_aWildSymbol.duration = fTime;
        m_aWildSymbol.from = 1;
        m_aWildSymbol.to = 0;
        m_aWildSymbol.enabled = true;
    }

    public void FadeIn(float fTime)
    {
        m_aWildSymbol.enabled = false;
        m_aWildSymbol.Reset();
        m_aWildSymbol.duration = fTime;
        m_aWildSymbol.from = 0;
        m_aWildSymbol.to = 1;
        m_aWildSymbol.enabled = true;
    }

    public void MoveEffect(Vector3 vBegin, Vector3 vEnd, float fTime)
    {
        // The effect is shown before it moves, and CloseEffect is called on this object when the
        // move ends.
        _Effect.SetActive(true);
        m_pEffect.enabled = false;
        m_pEffect.Reset();
        m_pEffect.eventReceiver = gameObject;
        m_pEffect.callWhenFinished = "CloseEffect";
        m_pEffect.duration = fTime;
        m_pEffect.from = vBegin;
        m_pEffect.to = vEnd;
        m_pEffect.enabled = true;
    }

    public void HideEffect()
    {
        _Effect.SetActive(false);
    }
}

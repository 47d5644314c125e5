/*
 * Shows the high-value prop for an item: a prop sprite with a score label, plus a prewarm effect
 * and a separate loop effect that both start inactive. ShowUpAnim reveals it, plays its Animation,
 * reports a bonus to the core and plays its sound when sound is on. Recovery shows the same state
 * without the bonus or sound. PlayDarkenAnim tints the prop and score, and the score tween calls
 * OpenNextObj on the owning item when it ends.
 */
using UnityEngine;

public class HalloWin_BG_SpecialProp : MonoBehaviour {

    public HalloWin_BG_SelectItem   _SelectNode;

    public GameObject _PrewarmEffect;
    public GameObject _LoopEffect;

    public UILabel  _Score;
    public UISprite _Prop;

    TweenColor      m_twcScore;
    TweenColor      m_twcProp;

	// Use this for initialization
	void Awake () {
        Display(false);

        m_twcScore  = _Score.GetComponent<TweenColor>();
        m_twcProp   = _Prop.GetComponent<TweenColor>();

        _PrewarmEffect.SetActive(false);
        _LoopEffect.SetActive(false);
    }

    public void SetPropScore(int nPoint)
    {
        _Score.text = nPoint.ToString();
    }

    public void Recovery()
    {
        Display(true);
        _PrewarmEffect.SetActive(true);

        GetComponent<Animation>().Play();
    }

    public void ShowUpAnim()
    {
        Display(true);
        _PrewarmEffect.SetActive(true);

        GetComponent<Animation>().Play();
        HalloWin_BG_BonusGameCore.Instance.OnAddBonus();

        if(GameManager.Instance.m_bIsSoundOn)
            GetComponent<AudioSource>().Play();
    }

    public void PlayDarkenAnim()
    {
        Display(true);

        GetComponent<Animation>().Play();

        // Only the score tween carries the finish callback, so the owning item is told once.
        m_twcScore.eventReceiver = _SelectNode.gameObject;
        m_twcScore.callWhenFinished = "OpenNextObj";

        m_twcScore.GetComponent<TweenColor>().enabled = true;
        m_twcProp.GetComponent<TweenColor>().enabled = true;
    }

    public void EnableLoopEffect()
    {
        _LoopEffect.SetActive(true);
    }

    public void DisableLoopEffect()
    {
        _LoopEffect.SetActive(false);
    }

    void Display(bool bEnable)
    {
        _Score.enabled = bEnable;
        _Prop.enabled = bEnable;
    }
}

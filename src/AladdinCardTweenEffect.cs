/*
 * Plays a card's fly-in animation. Awake caches the position and scale tweens on the same object,
 * and each setting method resets its tween, sets a 1.3 second duration and enables it.
 */
using UnityEngine;

public class AladdinCardTweenEffect : MonoBehaviour {

    public NGUISpriteChange m_SpCardSymbol;
    
    private TweenPosition m_TweenPosition;
    private TweenScale m_TweenScale;


    // Use this for initialization
    void Awake () {
        this.m_TweenPosition = this.GetComponent<TweenPosition>();
        this.m_TweenScale = this.GetComponent<TweenScale>();
        // Disabled here so neither tween runs on its own; only the two setting methods start them.
        this.m_TweenPosition.enabled = false;
        this.m_TweenScale.enabled = false;
    }

    void Start() {
    }

    // Update is called once per frame
    void Update () {
    }

    public void TweenScaleSetting()
    {
        this.m_TweenScale.Reset();
        this.m_TweenScale.duration = 1.3f;
        this.m_TweenScale.enabled = true;
    }

    public void TweenPositionSetting()
    {
        this.m_TweenPosition.Reset();
        this.m_TweenPosition.duration = 1.3f;
        this.m_TweenPosition.enabled = true;
    }
}

/*
 * Plays one cell's lamp-to-symbol chain. The lamp sprite animation runs first, then the first half
 * of a smoke animation, then the second half, during which the symbol, frame and wild animation
 * appear. Each stage names the next handler as a string in callWhenFinished, with this object as
 * receiver, so those method names must match the strings. After the last stage, a 1.5 second wait
 * calls PlayFinished if a listener is set. PlayFeatureSmoke enters at the smoke stage, and
 * TweenForSecondFeatureSmoke fades the lamp in and passes control to
 * AladdinFeatureCore.SecondFeatureSetAndShow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AladdinFeatureLampSymbol : MonoBehaviour {

    public delegate void LampSymbolAnimationFinished();

    public NGUISpriteChange m_SpChangeSymbolOnly;
    public NGUISpriteChange m_SpChangeSymbolWithFrame;
    public UISpriteAnimationPlus m_SymbolLampAnim;
    public UISpriteAnimationPlus m_SymbolSmokeAnim;
    public UISpriteAnimationPlus m_SymbolWildAnim;
    public UISpriteAnimationPlus m_SymbolSmokeFirstHalfAnim;
    public UISprite m_Frame;
    /// <summary>
    /// AladdinFeatureCore.Start sets this for the lamps in its list; when it is null the chain
    /// stops after the smoke.
    /// </summary>
    public LampSymbolAnimationFinished PlayFinished;

    /// <summary>
    /// Sprite index shown when the second smoke half starts; set by Play or PlayFeatureSmoke.
    /// </summary>
    public int m_iSpriteID;
    public GameObject m_SymbolLampEffectObj;
    public AladdinFeatureCore m_AladdinFeatureCore;

	// Use this for initialization
	void Start () {
        ResetAllSymbolState();
        // The smoke callback names are set again before each play in the stage methods below.
        this.m_SymbolSmokeAnim.callWhenFinished = "OnSmokeAnimPlayFinished";
        this.m_SymbolLampAnim.callWhenFinished = "OnLampAnimPlayFinished";
        this.m_SymbolSmokeFirstHalfAnim.callWhenFinished = "OnSmokeAnimFirstHalfPlayFinished";
        this.m_SymbolLampAnim.eventReceiver = this.gameObject;
        this.m_SymbolSmokeAnim.eventReceiver = this.gameObject;
        this.m_SymbolSmokeFirstHalfAnim.eventReceiver = this.gameObject;
    }

    /// <summary>
    /// Stores the symbol for the later swap, then restarts the lamp animation from its first frame;
    /// its finish calls OnLampAnimPlayFinished.
    /// </summary>
    public void Play(int Index)
    {
        this.m_iSpriteID = Index;
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(17);
        }
        if (m_SymbolLampEffectObj != null)
        {
            m_SymbolLampEffectObj.SetActive(true);
        }
        this.m_SymbolLampAnim.gameObject.SetActive(true);
        this.m_SymbolLampAnim.ResetSpriteAnim();
        this.m_SymbolLampAnim.PlaySpriteAnim();
    }

    public void PlayFeatureSmoke(int Index)
    {
        this.m_iSpriteID = Index;
        this.PlayTheRestFeatureSmoke();
    }

    private void PlayTheRestFeatureSmoke()
    {
        AudioManager.Instance.PlaySound(13);
        // Same as the stage after the lamp but without the lamp's two sounds, so smoke-only cells
        // go straight to the first smoke half.
        this.m_SymbolSmokeFirstHalfAnim.namePrefix = "MG_Smoke_A";
        this.m_SymbolSmokeFirstHalfAnim.callWhenFinished = "OnSmokeAnimFirstHalfPlayFinished";
        this.m_SymbolSmokeFirstHalfAnim.gameObject.SetActive(true);
        this.m_SymbolSmokeFirstHalfAnim.ResetSpriteAnim();
        this.m_SymbolSmokeFirstHalfAnim.PlaySpriteAnim();
    }

    private void OnLampAnimPlayFinished()
    {
        AudioManager.Instance.PlaySound(11);
        AudioManager.Instance.PlaySound(12);
        this.m_SymbolSmokeFirstHalfAnim.namePrefix = "MG_Smoke_A";
        this.m_SymbolSmokeFirstHalfAnim.callWhenFinished = "OnSmokeAnimFirstHalfPlayFinished";
        this.m_SymbolSmokeFirstHalfAnim.gameObject.SetActive(true);
        this.m_SymbolSmokeFirstHalfAnim.ResetSpriteAnim();
        this.m_SymbolSmokeFirstHalfAnim.PlaySpriteAnim();
    }

    private void OnSmokeAnimFirstHalfPlayFinished()
    {
        this.m_SymbolSmokeAnim.namePrefix = "MG_Smoke_B";
        this.m_SymbolSmokeAnim.callWhenFinished = "OnSmokeAnimPlayFinished";
        this.m_SymbolSmokeAnim.ResetSpriteAnim();
        this.m_SymbolSmokeAnim.PlaySpriteAnim();
        // The new symbol appears as soon as the first smoke half ends, while the second half is
        // still playing.
        this.ChangeSymbolAndShow(m_iSpriteID);
    }

    private void OnSmokeAnimPlayFinished()
    {
        // The coroutine starts only when a listener is set, so objects without one stop here.
        this.m_SymbolSmokeAnim.gameObject.SetActive(false);
        if (this.PlayFinished != null)
        {
            StartCoroutine(WaitForExpectFeeling());
        }
    }

    IEnumerator WaitForExpectFeeling()
    {
        // The 1.5 second pause comes before PlayFinished, so the core's smoke and swap steps start
        // after it.
        yield return new WaitForSeconds(1.5f);
        PlayFinished();
    }


    private void ChangeSymbolAndShow(int Index)
    {
        // Hides the lamp and its effect so only the frame, wild animation and new symbol stay
        // visible.
        this.m_SymbolLampAnim.gameObject.SetActive(false);
        if (m_SymbolLampEffectObj != null)
        {
            m_SymbolLampEffectObj.SetActive(false);
        }
        this.m_Frame.gameObject.SetActive(true);
        this.m_SymbolWildAnim.gameObject.SetActive(true);
        this.m_SpChangeSymbolOnly.gameObject.SetActive(true);
        this.m_SpChangeSymbolOnly.ChangeSprite(Index);
        this.m_SpChangeSymbolOnly.gameObject.GetComponent<UISprite>().MakePixelPerfect();
    }

    public void ResetAllSymbolState()
    {
        this.m_SymbolSmokeAnim.gameObject.SetActive(false);
        this.m_SymbolLampAnim.gameObject.SetActive(false);
        if (m_SymbolLampEffectObj != null)
        {
            m_SymbolLampEffectObj.SetActive(false);
        }
        this.m_SymbolWildAnim.gameObject.SetActive(false);
        this.m_Frame.gameObject.SetActive(false);
        this.m_SpChangeSymbolOnly.gameObject.SetActive(false);
        this.m_SpChangeSymbolWithFrame.gameObject.SetActive(false);
    }

    public void TweenForSecondFeatureSmoke()
    {
       // The lamp object must carry a TweenAlpha; it fades from 0.01 to 1 over one second.
       TweenAlpha tempAlpha = this.m_SymbolLampAnim.gameObject.GetComponent<TweenAlpha>();
       tempAlpha.Reset();
       tempAlpha.from = 0.01f;
       tempAlpha.to = 1f;
       tempAlpha.duration = 1f;
       // The finish callback goes to the core's object by name, so it reaches
       // SecondFeatureSetAndShow there and not a method on this lamp.
       tempAlpha.eventReceiver = m_AladdinFeatureCore.gameObject;
       tempAlpha.callWhenFinished = "SecondFeatureSetAndShow";
       tempAlpha.enabled = true;
       // ChangeSymbolAndShow hid the lamp object in the first pass, so it is shown again for the
       // fade.
       this.m_SymbolLampAnim.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update () {
	}
}

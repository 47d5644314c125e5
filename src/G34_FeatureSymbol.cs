/*
 * Plays a scripted animal-symbol sequence. A caller starts it with a type, and the animal shows a
 * fear clip, settles into a loop and waits. A later knife throw sets off blood, a wild overlay and
 * a final still sprite. Update drives a small state machine in m_nMode, and Delay parks it in
 * DELAY until a timer runs out, then switches to m_nNextMode. The expected order is
 * StartFeatureSymbol, then PlayKnifeFlyAnim once the mode is WAIT, then polling IsAnimEnd;
 * EndFeatureSymbol hides the knife and overlay afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class G34_FeatureSymbol : MonoBehaviour {

	/// <summary>
	/// States of the sequence: NONE is the initial value and DELAY is the timed wait between steps.
	/// </summary>
	enum FeatureMode
	{
        NONE = -1,
        FEAR,
		WAIT,
		FLY,
		BLOOD,
		WILD,
		DEATH,
		END,
        DELAY,
	}

    /// <summary>
    /// Selects sprites, offsets and sounds. Types 20 to 24 have offsets and sound slots, and values
    /// at or below zero skip the fear and loop clips.
    /// </summary>
    public int _AnimalType;
    public GameObject _AnimalObj;
    public GameObject _KnifeObj;
    public GameObject _BloodEffect;
    public GameObject _WildObj;
    public AudioSource _KnifeHitAudio;

    private UISprite m_AnimalSprite;
    private UISpriteAnimationPlus m_AnimalAnim;

    private TweenPosition m_KnifeTWP;
    private UISprite m_KnifeSprite;
    private UISprite m_BloodSprite;

    private UISprite m_WildSprite;
	private UISpriteAnimationPlus m_KnifeAnim;
	private UISpriteAnimationPlus m_BloodAnim;
	private UISpriteAnimationPlus m_WildAnim;
    private TweenAlpha m_WildTWA;

    /// <summary>
    /// Indexed 0 to 4 for types 20 to 24, so each list needs at least five clips once those types
    /// are used.
    /// </summary>
    public List<AudioClip> _YellSounds = new List<AudioClip>();
    public List<AudioClip> _HitSounds = new List<AudioClip>();

    private FeatureMode m_nMode = FeatureMode.NONE;
    /// <summary>
    /// Mode to enter when the DELAY timer runs out.
    /// </summary>
    private FeatureMode m_nNextMode = FeatureMode.NONE;

    private float m_fLastTime;
    /// <summary>
    /// -1 means no timer has been set yet, so Update does nothing until the first Delay call.
    /// </summary>
    private float m_fDelayTime = -1f;

    private bool m_bIsFeatureAnimEnd;

    /// <summary>
    /// Becomes true once the sequence reaches END.
    /// </summary>
    public bool IsAnimEnd { get { return m_bIsFeatureAnimEnd; } }

	void Awake () 
	{
		m_AnimalSprite = _AnimalObj.GetComponent<UISprite>();
		m_AnimalAnim = _AnimalObj.GetComponent<UISpriteAnimationPlus>();

		m_KnifeSprite = _KnifeObj.GetComponent<UISprite>();
		m_KnifeTWP = _KnifeObj.GetComponent<TweenPosition>();
        m_KnifeAnim = _KnifeObj.GetComponent<UISpriteAnimationPlus>();

        m_BloodSprite = _BloodEffect.GetComponent<UISprite>();
        m_BloodAnim = _BloodEffect.GetComponent<UISpriteAnimationPlus>();

		m_WildSprite = _WildObj.GetComponent<UISprite>();
        m_WildTWA = _WildObj.GetComponent<TweenAlpha>();
		m_WildAnim = _WildObj.GetComponent<UISpriteAnimationPlus>();
        m_WildSprite.enabled = false;

        // Hidden at load, so Update only runs once a caller activates the object.
        gameObject.SetActive(false);
	}

	void Start () 
	{

	}

	void Update ()
	{
        // m_fDelayTime is kept after a DELAY finishes, so the mode entered then runs on the next
        // frame while elapsed time still exceeds it. Example: after Delay(1f, FEAR) at t=5, the
        // first frame past t=6 switches to FEAR, and the following frame plays the loop and enters
        // WAIT.
        if (m_fDelayTime > -1f && (Time.time - m_fLastTime) > m_fDelayTime)
        {
            switch (m_nMode)
            {
                case FeatureMode.FEAR:
                    PlayAnimalLoopAnim();
                    SetFeatureMode(FeatureMode.WAIT);
                    break;

                case FeatureMode.FLY:
                    break;

                case FeatureMode.BLOOD:
                    PlayKnifeHitSound(_AnimalType);
                    PlayBloodEffectAnim();
                    Delay(0.2f, FeatureMode.WILD);
                    break;

                case FeatureMode.WILD:
                    PlayWildObjAnim();
                    Delay(0.1f, FeatureMode.DEATH);
                    break;

                // DEATH sets the final symbol once and moves to END, which marks IsAnimEnd.
                case FeatureMode.DEATH:
                    SetAnimalDeath();
                    SetFeatureMode(FeatureMode.END);
                    break;

                case FeatureMode.END:
                    m_bIsFeatureAnimEnd = true;
                    break;

                // Only this case consumes the timer; the other timed steps reach it by calling
                // Delay.
                case FeatureMode.DELAY:
                    SetFeatureMode(m_nNextMode);
                    break;

                // Holds until PlayKnifeFlyAnim is called from outside.
                case FeatureMode.WAIT:
                    break;
            }
        }
	}

    /// <summary>
    /// Timestamp and duration are both overwritten, so a new Delay replaces any pending one.
    /// </summary>
    private void Delay(float fTime, FeatureMode nMode)
    {
        m_nMode = FeatureMode.DELAY;

        m_nNextMode = nMode;
        m_fLastTime = Time.time;
        m_fDelayTime = fTime;
    }

    private void SetFeatureMode(FeatureMode nMode)
    {
        m_nMode = nMode;
    }

    /// <summary>
    /// The type must be stored first because the fear clip, offsets and yell sound all read it.
    /// Example: nType 21 loads sprite prefix MG_Symbol_021_Fear_, the offsets for 21 and
    /// _YellSounds[1], then waits 1 second before FEAR.
    /// </summary>
    public void StartFeatureSymbol(int nType)
    {
        _AnimalType = nType;

        PlayAnimalFearAnim();

        SetAnimalPosition(_AnimalType);
        SetWildPosition(_AnimalType);

        PlayAnimalYellSound(_AnimalType);

        Delay(1f, FeatureMode.FEAR);
    }

    public void PlayKnifeFlyAnim()
    {
        // The animation and tween are disabled, reset and re-enabled so a repeated throw starts
        // again from the first frame and the from point.
        m_KnifeAnim.enabled = false;
        m_KnifeAnim.Reset();

        m_KnifeTWP.enabled = false;
        m_KnifeTWP.Reset();

        m_KnifeTWP.from = new Vector3(267, 460, -5);
        m_KnifeTWP.to = new Vector3(4, -2, -5);

        m_KnifeAnim.enabled = true;
        m_KnifeTWP.enabled = true;
        m_KnifeSprite.enabled = true;

        if (GameManager.Instance.m_bIsSoundOn)
        {
            _KnifeObj.GetComponent<AudioSource>().Play();
        }

        // Blood starts at 80% of the tween, before the knife reaches its end point. With a 0.5
        // second duration it fires after 0.4 seconds.
        Delay(m_KnifeTWP.duration * 0.8f, FeatureMode.BLOOD);
    }

    /// <summary>
    /// Leaves the animal sprite and the mode untouched; only the overlay and the knife are hidden.
    /// </summary>
    public void EndFeatureSymbol()
    {
        m_WildSprite.enabled = false;
        HideKnife();
    }

    private void PlayAnimalFearAnim()
    {
        if (_AnimalType <= 0)
            return;

        // Shows frame 000 at once, then the animation takes over with the same prefix at 30 frames
        // per second, playing once.
        m_AnimalSprite.spriteName = "MG_Symbol_0" + _AnimalType + "_Fear_000";

        m_AnimalAnim.enabled = false;
        m_AnimalAnim.Reset();
        m_AnimalAnim.namePrefix = "MG_Symbol_0" + _AnimalType + "_Fear_";
        m_AnimalAnim.framesPerSecond = 30;
        m_AnimalAnim.style = UITweener.Style.Once;
        m_AnimalAnim.enabled = true;
    }

    private void PlayAnimalLoopAnim()
    {
        if (_AnimalType <= 0)
            return;

        // Same steps as the fear clip, but with the Loop prefix and the looping style.
        m_AnimalSprite.spriteName = "MG_Symbol_0" + _AnimalType + "_Loop_000";

        m_AnimalAnim.enabled = false;
        m_AnimalAnim.Reset();
        m_AnimalAnim.namePrefix = "MG_Symbol_0" + _AnimalType + "_Loop_";
        m_AnimalAnim.framesPerSecond = 30;
        m_AnimalAnim.style = UITweener.Style.Loop;
        m_AnimalAnim.enabled = true;
    }

    private void SetAnimalDeath()
    {
        // Stops the animation so it cannot overwrite the still sprite. For example, type 21 ends
        // on MG_Symbol_021, resized by MakePixelPerfect.
        m_AnimalAnim.enabled = false;

        m_AnimalSprite.spriteName = "MG_Symbol_0" + _AnimalType;
        m_AnimalSprite.MakePixelPerfect();
	}

	void SetKnifeEndPos ()
	{

		
	}

	void PlayKnifeHitAnim ()
	{
		
	}

	void HideKnife ()
	{
		m_KnifeSprite.enabled = false;
		// Parks the knife at a fixed local position while it is hidden.
		_KnifeObj.transform.localPosition = new Vector3 (150, 505, 0);
	}

	void PlayBloodEffectAnim ()
	{
		// Disabling, resetting and re-enabling the animation restarts the blood clip on each call.
		m_BloodSprite.enabled = true;

        m_BloodAnim.enabled = false;
        m_BloodAnim.Reset();

        m_BloodAnim.enabled = true;
	}

    /// <summary>
    /// The frame animation and the alpha tween are restarted together so both begin on the same
    /// frame.
    /// </summary>
    private void PlayWildObjAnim()
    {
        m_WildAnim.enabled = false;
        m_WildAnim.Reset();

        m_WildTWA.enabled = false;
        m_WildTWA.Reset();

		m_WildSprite.enabled = true;

        m_WildTWA.enabled = true;
        m_WildAnim.enabled = true;
    }

    /// <summary>
    /// Types outside 20 to 24 leave the previous position in place.
    /// </summary>
    private void SetAnimalPosition(int nType)
    {
        switch (nType)
        {
            case 20:
                _AnimalObj.transform.localPosition = new Vector3(-2, 1, 0);
                break;

            case 21:
                _AnimalObj.transform.localPosition = new Vector3(0, 3, 0);
                break;

            case 22:
                _AnimalObj.transform.localPosition = new Vector3(2, 0, 0);
                break;

            case 23:
                _AnimalObj.transform.localPosition = new Vector3(0, 1, 0);
                break;

            case 24:
                _AnimalObj.transform.localPosition = new Vector3(2, -4, 0);
                break;
        }
    }

    /// <summary>
    /// Overlay offsets for each type, using the same 20 to 24 range as SetAnimalPosition.
    /// </summary>
    private void SetWildPosition(int nType)
    {
        switch (nType)
        {
            case 20:
                _WildObj.transform.localPosition = new Vector3(-1, -42, -6);
                break;

            case 21:
                _WildObj.transform.localPosition = new Vector3(0, -40, -6);
                break;

            case 22:
                _WildObj.transform.localPosition = new Vector3(2, -44, -6);
                break;

            case 23:
                _WildObj.transform.localPosition = new Vector3(0, -43, -6);
                break;

            case 24:
                _WildObj.transform.localPosition = new Vector3(2, -48, -6);
                break;
        }
    }

    private void PlayAnimalYellSound(int nType)
    {
        // Stops whatever the shared AudioSource is playing before the clip is swapped. Types
        // outside 20 to 24 keep the previous clip.
        GetComponent<AudioSource>().Stop();

        switch (nType)
        {
            case 20:
                GetComponent<AudioSource>().clip = _YellSounds[0];
                break;

            case 21:
                GetComponent<AudioSource>().clip = _YellSounds[1];
                break;

            case 22:
                GetComponent<AudioSource>().clip = _YellSounds[2];
                break;

            case 23:
                GetComponent<AudioSource>().clip = _YellSounds[3];
                break;

            case 24:
                GetComponent<AudioSource>().clip = _YellSounds[4];
                break;
        }

        // Play is not called here. With playOnAwake set, Unity starts the looping clip the next
        // time the AudioSource is enabled or its object is activated.
        if (GameManager.Instance.m_bIsSoundOn)
        {
            GetComponent<AudioSource>().playOnAwake = true;
            GetComponent<AudioSource>().loop = true;
        }
    }

    private void PlayKnifeHitSound(int nType)
    {
        // Clears the looping yell settings so the hit clip plays only once.
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().playOnAwake = false;
        GetComponent<AudioSource>().loop = false;

        switch (nType)
        {
            case 20:
                GetComponent<AudioSource>().clip = _HitSounds[0];
                break;

            case 21:
                GetComponent<AudioSource>().clip = _HitSounds[1];
                break;

            case 22:
                GetComponent<AudioSource>().clip = _HitSounds[2];
                break;

            case 23:
                GetComponent<AudioSource>().clip = _HitSounds[3];
                break;

            case 24:
                GetComponent<AudioSource>().clip = _HitSounds[4];
                break;
        }

        // The per-type hit clip and the separate _KnifeHitAudio sound both play only when the
        // global sound flag is on.
        if (GameManager.Instance.m_bIsSoundOn)
        {
            GetComponent<AudioSource>().Play();
            _KnifeHitAudio.Play();
        }
    }
}

/*
 * Runs a one-shot fever reel animation as a state machine advanced in Update, started by PlayAnim.
 * Each action state runs for a single frame, restarts a tween or sprite animation, and then calls
 * Delay. Delay parks the machine in DELAY until the wait passes, then moves it to the next state.
 * The order is Fall 0.45 s, DOWN 0.6 s, OPEN 0.6 s, VOICE 1.6 s, CLOSE 0.6 s and EXIT 1 s, then
 * END: about 4.85 s in total, plus a frame per step.
 */
using UnityEngine;

public class G35_MG_FeverReel : MonoBehaviour {
	
	public GameObject _Reel;
	public GameObject _Effect;

	private enum AnimState
	{
		NONE = -1,
		Fall = 0,
		DOWN,
		OPEN,
		VOICE,
		CLOSE,
		EXIT,
		END,
		DELAY,
	}

	private UISprite m_uReel;
	private UISprite m_uEffect;
	private UISpriteAnimationPlus m_ReelAnim;
	private UISpriteAnimationPlus m_EffectAnim;

	private AnimState m_State = AnimState.NONE;
	private AnimState m_NextState = AnimState.NONE;
	
	private float m_fDelay;
	private float m_fLastTime;
	
	private TweenPosition m_twp;
	private TweenScale m_tws;
	
	private bool m_bIsRotate;
	
	private void Awake()
	{
		m_twp = GetComponent<TweenPosition>();
		m_tws = GetComponent<TweenScale>();
		
		m_uReel = _Reel.GetComponent<UISprite>();
		m_uEffect = _Effect.GetComponent<UISprite>();
		// The smoke sprite is hidden until Down shows it.
		m_uEffect.enabled = false;
		
		m_ReelAnim = _Reel.GetComponent<UISpriteAnimationPlus>();
		m_EffectAnim = _Effect.GetComponent<UISpriteAnimationPlus>();
	}

	// Use this for initialization
	void Start () 
	{
		Reset();
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch( m_State )
		{
		case AnimState.Fall:
			Fall(0.5f);
			BgmManager.Instance.PlayBgm( "feverReel" );

			// DOWN begins at 0.45 s, slightly before the 0.5 s drop tween finishes.
			Delay( 0.45f, AnimState.DOWN );
			break;
		case AnimState.DOWN:
			Down();
			Delay( 0.6f, AnimState.OPEN );
			break;
		case AnimState.OPEN:
			Open();
			Delay( 0.6f, AnimState.VOICE );
			break;
		case AnimState.VOICE:
			BgmManager.Instance.PlayBgm( "feverVoice" );
			Delay( 1.6f, AnimState.CLOSE );
			break;
		case AnimState.CLOSE:
			Close();			
			Delay( 0.6f, AnimState.EXIT );
			break;
		case AnimState.EXIT:
			Exit( 1f );
			m_bIsRotate = true;	
			// The object spins while EXIT's move and scale tweens run. At -360 degrees per second,
			// the 1 s wait gives about one clockwise turn.
			Delay( 1f, AnimState.END );
			break;
		// END leaves m_State unchanged, so Reset runs again every frame until PlayAnim is called.
		case AnimState.END:
			m_bIsRotate = false;
			Reset();
			break;
		case AnimState.DELAY:
			// m_fLastTime is also refreshed here, but every action state calls Delay, which sets
			// it again.
			if( Time.time - m_fLastTime > m_fDelay )
			{
				m_State = m_NextState;
				m_fLastTime = Time.time;
			}
			break;
		}
		
		if( m_bIsRotate )
			transform.Rotate( 0f, 0f, -360f * Time.deltaTime );
	}
	
	private void Delay( float fTime, AnimState nState )
	{
		m_fLastTime = Time.time;
		m_fDelay = fTime;
		m_State = AnimState.DELAY;
		m_NextState = nState;
	}
	
	/// <summary>
	/// Restarts the sequence from Fall, even if a run is already in progress.
	/// </summary>
	public void PlayAnim()
	{
		m_State = AnimState.Fall;
	}

	private void Reset()
	{
		// This is the same point that Fall's tween starts from, so the reel waits off its drop
		// path between runs.
		transform.localPosition = new Vector3( 240f, 800f, -10f );
		transform.localScale = new Vector3( 1f, 1f, 1f );
		transform.localRotation = Quaternion.identity;
	}
	
	private void Fall( float fTime )
	{
		// Disabling, resetting, setting values and then re-enabling restarts the tween from the
		// new from value.
		m_twp.enabled = false;
		m_twp.Reset();
		
		m_twp.from = new Vector3( 240f, 800f, -10f );
		m_twp.to = new Vector3( 240f, 20f, -10f );
		m_twp.duration = fTime;
		
		m_twp.enabled = true;
	}
	
	private void Down()
	{
		m_ReelAnim.enabled = false;
		m_ReelAnim.Reset();
		
		m_ReelAnim.namePrefix = "fg_reel_fall_";
		m_ReelAnim.framesPerSecond = 10;
		
		m_ReelAnim.enabled = true;
		
		//Effect
		m_EffectAnim.enabled = false;
		m_EffectAnim.Reset();
		
		m_EffectAnim.namePrefix = "fg_smoke_";
		m_EffectAnim.framesPerSecond = 10;
		
		m_EffectAnim.enabled = true;
	
		m_uEffect.enabled = true;		
	}
	
	private void Open()
	{
		m_ReelAnim.enabled = false;
		m_ReelAnim.Reset();
		
		m_ReelAnim.namePrefix = "fg_reel_open_";
		m_ReelAnim.framesPerSecond = 12;
		
		m_ReelAnim.enabled = true;
	}
	
	private void Close()
	{
		m_ReelAnim.enabled = false;
		m_ReelAnim.Reset();
		
		m_ReelAnim.namePrefix = "fg_reel_close_";
		m_ReelAnim.framesPerSecond = 12;
		
		m_ReelAnim.enabled = true;
	}
	
	private void Exit( float fTime )
	{
		m_twp.enabled = false;
		m_twp.Reset();
		
		m_twp.from = new Vector3( 240f, 20f, -10f );
		m_twp.to = new Vector3( -700f, 380f, -10f );
		m_twp.duration = fTime;
		
		m_twp.enabled = true;
		
		// Only the duration is set here, so the start and end scales are whatever the TweenScale
		// component already holds.
		m_tws.enabled = false;
		m_tws.Reset();
		m_tws.duration = fTime;
		m_tws.enabled = true;
	}
	

}

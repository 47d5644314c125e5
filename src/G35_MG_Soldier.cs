/*
 * Drives one background soldier's sprite animation, smoke and bob tween, in either an idle mode or
 * a faster run mode. Both public methods stop and reset all three components, set values by _Type,
 * then re-enable them so each animation restarts. Awake caches the components from the _Soldier
 * and _Smoke child objects, and Start begins in idle.
 */
using UnityEngine;

public class G35_MG_Soldier : MonoBehaviour {
	
	public enum type
	{
		/// <summary>
		/// Starts at 1, so the enum's default value of 0 matches no case in the switches below.
		/// </summary>
		FLAG = 1,
		GUNS,
	}
	
	public type _Type;
	
	public GameObject _Soldier;
	public GameObject _Smoke;
	
	private UISprite m_soldierSprite;
	private UISpriteAnimationPlus m_soldierAnim;
	private UISpriteAnimationPlus m_smokeAnim;
	private TweenPosition m_twnPosition;
	
	
	private void Awake()
	{
		m_soldierSprite = _Soldier.GetComponent<UISprite>();
		m_soldierAnim = _Soldier.GetComponent<UISpriteAnimationPlus>();
		m_twnPosition = _Soldier.GetComponent<TweenPosition>();
		m_smokeAnim = _Smoke.GetComponent<UISpriteAnimationPlus>();
	}
	
	void Start () 
	{
		PlayNormalAnim();

	}
	
	void Update () 
	{
	}
	
	public void PlayNormalAnim()
	{
		m_soldierAnim.enabled = false;
		m_soldierAnim.Reset();
		m_smokeAnim.enabled = false;
		m_smokeAnim.Reset();
		m_twnPosition.enabled = false;
		m_twnPosition.Reset();
		
		// A _Type that matches neither case keeps the previous prefix and frame rate.
		switch( _Type)
		{
		case type.FLAG:
			m_soldierAnim.namePrefix = "Flag_";
			m_soldierAnim.framesPerSecond = 5;
			break;
		case type.GUNS:
			m_soldierAnim.namePrefix = "Gun_";
			m_soldierAnim.framesPerSecond = 2;
			break;
		}
		
		// The smoke runs at 10 frames per second when idle and 30 when running.
		m_smokeAnim.framesPerSecond = 10;
		
		// The 4-unit downward tween takes 0.5 s here and 0.25 s in PlayRunAnim, so running moves
		// faster.
		m_twnPosition.from = new Vector3( 0f, 0f, 0f );
		m_twnPosition.to = new Vector3( 0f, -4f, 0f );
		m_twnPosition.duration = 0.5f;
		
		m_soldierAnim.enabled = true;
		m_smokeAnim.enabled = true;
		m_twnPosition.enabled = true;
		
		
	}
	
	public void PlayRunAnim()
	{
		m_soldierAnim.enabled = false;
		m_soldierAnim.Reset();
		m_smokeAnim.enabled = false;
		m_smokeAnim.Reset();
		m_twnPosition.enabled = false;
		m_twnPosition.Reset();
		
		switch( _Type)
		{
		case type.FLAG:
			// The run frame rates are 10 for the flag and 6 for the gun, against idle rates of 5
			// and 2.
			m_soldierAnim.namePrefix = "FlagRun_";
			m_soldierAnim.framesPerSecond = 10;
			break;
		case type.GUNS:
			m_soldierAnim.namePrefix = "GunRun_";
			m_soldierAnim.framesPerSecond = 6;
			break;
		}
		
		m_smokeAnim.framesPerSecond = 30;
		
		m_twnPosition.from = new Vector3( 0f, 0f, 0f );
		m_twnPosition.to = new Vector3( 0f, -4f, 0f );
		m_twnPosition.duration = 0.25f;
		
		m_soldierAnim.enabled = true;
		m_smokeAnim.enabled = true;
		m_twnPosition.enabled = true;
		
		
	}
}

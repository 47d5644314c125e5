/*
 * Plays looping wait animations or one-shot defense animations on a player sprite. Awake caches
 * the sprite and animation components before Start deactivates the object, so the object starts
 * hidden while its references are already set.
 */
using UnityEngine;

public class FIFA_BG_Enemy : MonoBehaviour {
    private const string cons_MoveAnimation = "";

    public GameObject _Player = null;
    private UISprite m_uSprite = null;
    private UISpriteAnimationPlus m_uAnimPlus = null;
	// Use this for initialization
	void Awake () {
        m_uSprite = _Player.GetComponent<UISprite>();
        m_uAnimPlus = _Player.GetComponent<UISpriteAnimationPlus>();
	}

	void Start()
	{
		gameObject.SetActive(false);
	}
	

    public void PlayWaitAnim()
    {
        // Each play method sets the first frame, then disables, resets and re-enables the
        // animation, so it restarts from the beginning with the new prefix, rate and style.
        m_uSprite.spriteName = "E_Wait_00";
        m_uAnimPlus.enabled = false;
        m_uAnimPlus.Reset();
        m_uAnimPlus.namePrefix = "E_Wait_0";
        m_uAnimPlus.framesPerSecond = 10;
        m_uAnimPlus.style = UITweener.Style.Loop;
        m_uAnimPlus.enabled = true;
    }

    public void PlayShortDefenseAnim()
    {
        m_uSprite.spriteName = "E_small_14";
        m_uAnimPlus.enabled = false;
        m_uAnimPlus.Reset();
        m_uAnimPlus.namePrefix = "E_small_";
        m_uAnimPlus.framesPerSecond = 6;
        m_uAnimPlus.style = UITweener.Style.Once;
        m_uAnimPlus.enabled = true;
    }

    public void PlayLongDefenseAnim()
    {
        m_uSprite.spriteName = "E_small_14";
        m_uAnimPlus.enabled = false;
        m_uAnimPlus.Reset();
        m_uAnimPlus.namePrefix = "E_small_";
        m_uAnimPlus.framesPerSecond = 6;
        m_uAnimPlus.style = UITweener.Style.Once;
        m_uAnimPlus.enabled = true;
    }
}

/*
 * Shows and animates one fever cell's symbol sprite, using the sprite and sprite-animation
 * components on the same object. Awake caches both, hides the sprite and stops any running
 * animation. PlayStartAnimation stops the current animation, picks the atlas, frame rate and frame
 * names by symbol ID and plays it looping. Display only toggles visibility, and StopAnimation
 * hides the sprite and also stops the animation.
 */
using UnityEngine;
using SlotGame;

public class G35_FeverSymbol : MonoBehaviour
{
	public UIAtlas _AnimAtals01;
	public UIAtlas _AnimAtals02;
	public UIAtlas _AnimAtals03;
    public int AnimLoopSpeed;

    private UISprite m_feverSprite;
    private UISpriteAnimationPlus m_feverAnim;

    private void Awake()
    {
        m_feverSprite = gameObject.GetComponent<UISprite>();
        m_feverAnim = gameObject.GetComponent<UISpriteAnimationPlus>();
        m_feverSprite.enabled = false;
        m_feverAnim.StopAllCoroutines();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    #region - Play -
    /// <summary>
    /// Playing does not make the sprite visible; the caller shows it with Display.
    /// </summary>
    public void PlayStartAnimation(int symbolID)
    {
        m_feverAnim.StopAllCoroutines();
        SetStartAnim(symbolID);
        m_feverAnim.PlaySpriteAnim(true);
    }
    #endregion

    #region - Stop -
    public void StopAnimation()
    {
        m_feverAnim.StopAllCoroutines();
        m_feverSprite.enabled = false;
    }   
    #endregion

    #region - Appear & Disappear -
	public void Display(bool bEnable)
    {
		m_feverSprite.enabled = bEnable;
    }    
    #endregion

	#region - Animation -

	/// <summary>
	/// Only IDs 10 to 17 have a setup; any other ID keeps the previous atlas, rate and names, with
	/// only the loop style set. Each case also sets the starting frame name on the object's sprite.
	/// </summary>
	private void SetStartAnim(int symbolID)
	{
        m_feverAnim.style = UITweener.Style.Loop;
        switch (symbolID)
        {
            case 10:
            m_feverSprite.atlas = _AnimAtals03;
            m_feverAnim.framesPerSecond = 46;
			m_feverAnim.namePrefix = "symbol_01";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "Msymbol_01_0001";
			break;
		case 11:
			m_feverSprite.atlas = _AnimAtals01;
			m_feverAnim.framesPerSecond = 18;
			m_feverAnim.namePrefix = "symbol_02_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_02_0001";
			break;
		case 12:
			m_feverSprite.atlas = _AnimAtals01;
			m_feverAnim.framesPerSecond = 18;
			m_feverAnim.namePrefix = "symbol_03_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_03_0001";
			break;
		case 13:
			m_feverSprite.atlas = _AnimAtals01;
			m_feverAnim.framesPerSecond = 23;
			m_feverAnim.namePrefix = "symbol_04_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_04_0001";
			break;
		case 14:
			m_feverSprite.atlas = _AnimAtals02;
			m_feverAnim.framesPerSecond = 18;
			m_feverAnim.namePrefix = "symbol_05_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_5_0001";
			break;
		case 15:
			m_feverSprite.atlas = _AnimAtals01;
			m_feverAnim.framesPerSecond = 30;
			m_feverAnim.namePrefix = "symbol_06_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_06_0001";
			break;
		case 16:
			m_feverSprite.atlas = _AnimAtals01;
			m_feverAnim.framesPerSecond = 30;
			m_feverAnim.namePrefix = "symbol_07_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_07_0001";
			break;
		case 17:
			m_feverSprite.atlas = _AnimAtals01;
			m_feverAnim.framesPerSecond = 30;
			m_feverAnim.namePrefix = "symbol_08_";
			m_feverAnim.gameObject.GetComponent<UISprite>().spriteName = "symbol_08_0001";
			break;
        }
	}
	#endregion
}

/*
 * Runs one dice-platform button. ID chooses its sprite set, and a press disables its collider,
 * tells the platform and passes the ID to LostMain.OnTouchItem. Reset re-arms it, while ShowNumber
 * and Darken display a step value with a fade-in. Awake starts it with its collider off, so
 * presses register only after Reset or EnableTouch.
 */
using UnityEngine;

public class LostMoveButton : MonoBehaviour {

    public int      ID;
    /// <summary>
    /// Set on a press and cleared only by Reset.
    /// </summary>
    private bool    _bIsClick = false;
    public GameObject       _Image;
    public GameObject       _Label;

    public LostButtonPlatform     _Platform;


    public UIFont   _DarkFont;
    public UIFont   _NormalFont;

    private UISprite        _uImage;
    private UILabel         _uLabel;
    private TweenAlpha _twa;

    public bool IsClick {
        get { return _bIsClick; }
    }

    void Awake()
    {
        _uImage     = _Image.GetComponentInChildren<UISprite>();
        _uLabel     = _Label.GetComponentInChildren<UILabel>();
        // The label fade is held off until a number is shown.
        _twa        = _Label.GetComponent<TweenAlpha>();
        _twa.enabled = false;

        GetComponent<Collider>().enabled = false;
    }

    public void ShowNumber(int move)
    {
        _uLabel.font = _NormalFont;

        _uLabel.text = move.ToString();
        AlphaFidaIn();
    }

    /// <summary>
    /// Darken uses one shared sprite and the dark font, whatever the ID.
    /// </summary>
    public void Darken(int move)
    {
        _uImage.spriteName = "G08_BG_Button_013";
        _uLabel.font = _DarkFont;
        _uLabel.text = move.ToString();
        AlphaFidaIn();
    }

    public void EnableTouch()
    {
        GetComponent<Collider>().enabled = true;
    }

    public void DisableTouch()
    {
        GetComponent<Collider>().enabled = false;
    }

    public void NumberDisapper()
    {
        _uLabel.enabled = false;
    }

    /// <summary>
    /// Restores the idle sprite for IDs 0 to 2, leaving other IDs' sprites unchanged, then enables
    /// touch and hides the number.
    /// </summary>
    public void Reset()
    {
        switch (ID) {
            case 0:
                _uImage.spriteName = "G08_BG_Button_007";
                break;
            case 1:
                _uImage.spriteName = "G08_BG_Button_009";
                break;
            case 2:
                _uImage.spriteName = "G08_BG_Button_011";
                break;
        }
        
        EnableTouch();
        NumberDisapper();
        _bIsClick = false;
    }

	void AlphaFidaIn()
    {
        // The tween is reset and disabled before its range changes, so re-enabling restarts it
        // from the new start value.
        _uLabel.enabled = true;
        _twa.Reset();
        _twa.enabled = false;
        _twa.from = 0.0f;
        _twa.to = 1.0f;
        _twa.enabled = true;
    }

    public void AlphaFideOut()
    {
        _uLabel.enabled = true;
        _twa.Reset();
        _twa.enabled = false;
        _twa.from = 1.0f;
        _twa.to = 0.0f;
        _twa.enabled = true;
    }
    
    private void OnPress(bool isDown)
    {
        if (!isDown) return;
        // Presses while the collider is off are ignored; disabling it first keeps one press from
        // counting twice.
        if (!GetComponent<Collider>().enabled) return;
		    
        GetComponent<Collider>().enabled = false;
        
        // The platform is told before the sprite changes and before LostMain switches to SUSPEND.
        _Platform.OnClicked();

        switch (ID) {
            case 0:
                _uImage.spriteName = "G08_BG_Button_008";
                break;
            case 1:
                _uImage.spriteName = "G08_BG_Button_010";
                break;
            case 2:
                _uImage.spriteName = "G08_BG_Button_012";
                break;
        }

        _bIsClick = true;
        AudioManager.Instance.PlaySound(1);
		LostMain.Instance.OnTouchItem(ID);
    }
}

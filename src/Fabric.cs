/*
 * Runs one card cover on the board. A press asks Main whether the touch counts and then flashes.
 * When it counts, the cover fades away after the flash and ShowScore reveals the hidden points or
 * ghost. Canvas also drives it: FabricTransparent half-fades it during the board reveal, SetFabri
 * shows the result instantly on reconnect, and FabricOpen marks it done. IsOpen blocks repeated
 * reveals and presses.
 */
using UnityEngine;

public class Fabric : MonoBehaviour {
    public bool ShowResult = true;
    public Canvas _Canvas;
    public Score _Score;
    public Ghost _Ghost;
    public GameObject _Flash;
    public int _IndexID;
    public float FlashFreq = 0.4f;
    private bool _isOpenFabric;
    public bool IsOpen {
        get { return _isOpenFabric; }
    }
    public float FlashStrength;
    /// <summary>
    /// Length in seconds of the pending flash; 0 means no disappear is waiting.
    /// </summary>
    private float _fFlashTime;

    private TweenAlpha _twa;
    private TweenColor _twc;
    /// <summary>
    /// Time.time when the last flash started, which Update measures from.
    /// </summary>
    private float _fLastTime = -1;

    void Awake() {
        _twa = GetComponent<TweenAlpha>();
        _twa.duration = 1;
        _twc = GetComponent<TweenColor>();
        _twc.enabled = false;
        _isOpenFabric = false;
    }

    void Start() {
    }

    void Update() {
        // Fires once per flash, because the time is zeroed before FabricDisappear, so later frames
        // skip it.
        if (_fFlashTime > 0 && Time.time - _fLastTime >= _fFlashTime) {
            _fFlashTime = 0;
            if(ShowResult) FabricDisappear();     
        }
    }

    public void ShowScore() {
        Debug.Log("Fabric.ShowScore ============== : " + _Score.Point);
        // Zero or negative points count as a ghost card.
        if (_Score.Point > 0) {
            AudioManager.Instance.PlaySound(2);
            _Score.ShowPoint(false);
            _Ghost.HideGhost();
        } else {
            AudioManager.Instance.PlaySound(3);
            _Ghost.ShowGhost(false);
            _Score.HidePoint();
        }
    }

    public void SetFabri () {
        if (IsOpen) return;
        //開啟積分或鬼臉
        if (_Score.Point > 0) {
            _Score.ShowPoint(true);
            _Ghost.HideGhost();
        } else {
            _Ghost.ShowGhost(true);
            _Score.HidePoint();
        }

        FabricOpen();
        GetComponent<UISprite>().enabled = false;
    }

    public void FabricDisappear() {
        if (IsOpen) return;
        if(!ShowResult) return;
            
        _isOpenFabric = true;
        _twc.enabled = false;
        _twa.Reset();
        _twa.enabled =  false;
        _twa.eventReceiver = gameObject;
   		// ShowScore runs by name on this object when the one-second fade to zero ends.
   		_twa.callWhenFinished = "ShowScore";
        _twa.style = UITweener.Style.Once;
		_twa.from = 1F;
		_twa.to = 0F;
        _twa.duration = 1;
        _twa.enabled = true;
        AudioManager.Instance.PlaySound(1);
    }

    public void FabricTransparent() {
        // Its finish calls Canvas.OpenNextFabric, which marks this fabric open and moves the
        // reveal on.
        _twa.eventReceiver = _Canvas.gameObject;
   		_twa.callWhenFinished = "OpenNextFabric";
		_twa.from = 1f;
		_twa.to = 0.5f;
        _twa.duration = 1;
        _twa.enabled = true;
    }

    public void FabricOpen() {
        _isOpenFabric = true;
    }

    public void Flash(float fDuration) {
        Flash(fDuration, 0);
    }

    public void Flash(float fDuration , int nCount) {
        _fLastTime = Time.time;
        // Two half-periods per count, e.g. FlashFreq 0.4 with count 2 gives 1.6 s; a count of 0
        // gives 0, so no disappear follows.
        _fFlashTime = fDuration * nCount * 2;
        GetComponent<UISprite>().enabled = true;
        TweenAlpha twa = _Flash.GetComponent<TweenAlpha>();
        twa.style = UITweener.Style.PingPong;
        twa.duration = fDuration;
        twa.from = 1f;
        // A count of 0 flashes down to 0.5 alpha; otherwise it goes down to FlashStrength.
        twa.to = (nCount > 0) ? FlashStrength : 0.5f;
        twa.enabled = true;
    }

	void OnPress(bool isDown) {
        if (IsOpen) return;
		if (!isDown) return;
        if(!GetComponent<Collider>().enabled) return;
        // Presses are ignored while Main reports no presses left.
        if (Main.Instance.PressNumber <= 0) return;
        _twc.enabled = true;
        AudioManager.Instance.PlaySound(4);
        // Blocks further presses on this card until Canvas.EnableTouch turns the collider back on.
        GetComponent<Collider>().enabled = false;
        // A true result from Main gives a two-count flash followed by the disappear; false only
        // flashes.
        Flash(FlashFreq, Main.Instance.OnTouchItem(_IndexID) ? 2 : 0);
    }
}

/*
 * Shows the bonus game's four pop-up events (start, star, bad end, happy end) and sets up which
 * star event appears on the board. SetStarEvent picks matching sprites for the star icon and its
 * end image and records the choice in StarEventID. LostMain reads StarEventID to decide when
 * reaching position 10 triggers the star event. PlayEvent activates the chosen event object,
 * starts its scale tween and remembers the id. OnEventEnd starts the fade-out tween of whichever
 * event PlayEvent last started, so it relies on PlayEvent having run first.
 */
using UnityEngine;

public class LostEvents : MonoBehaviour {

    public NGUISpriteChange	_StarIcon;
    public NGUISpriteChange	_StarImage;
    public UISprite 		_StarPlace, _AirPlane, _AirBallon;

    public GameObject _START, _STAR, _BADEND, _HAPPYEND;

    /// <summary>
    /// Id of the last event started by PlayEvent; OnEventEnd uses it to pick the object to fade. It
    /// defaults to 0, which is the start event.
    /// </summary>
    private int _nPlayEventID;
    /// <summary>
    /// Stays -1 until SetStarEvent runs; LostMain treats values above 0 as "a star event waits at
    /// position 10".
    /// </summary>
    public int StarEventID = -1;

    private TweenScale _tws;

    #region ---- << Initial Method >> ----
    /// <summary>
    /// Id 0 hides the star place, but both sprites are still switched to index 0. Id 1 places the
    /// icon at x=160 and shows the balloon; any other id uses x=104.
    /// </summary>
    public void SetStarEvent(int nStarID)
    {
        // if Star event is not happened, then disable Star place icon
        if (nStarID == 0)		_StarPlace.enabled = false;

        // choose Star event 
        _StarIcon.ChangeSprite(nStarID); 
        // MakePixelPerfect follows ChangeSprite so the sprite is resized to the newly chosen
        // image.
        _StarIcon.gameObject.GetComponent<UISprite>().MakePixelPerfect();
        if (nStarID == 1)       // ballon
        {
            _StarIcon.transform.localPosition = new Vector3(160f, 72f, 0);
            _AirBallon.enabled = true;	
        }
        else _StarIcon.transform.localPosition = new Vector3(104f, 72f, 0);
        
        // choose Star event end image
        _StarImage.ChangeSprite(nStarID);
        // The end image is prepared now but stays hidden until the star event plays.
        _StarImage.gameObject.SetActive(false);
        _StarImage.GetComponent<UISprite>().MakePixelPerfect();

        StarEventID = nStarID;
    }
    #endregion

    #region ---- << Event Method >> ----
    public void PlayEvent(int nEvent)
    {
        Debug.Log("EVENT_ID : " + nEvent.ToString(), Debug.PrintLevel.all);
        
        // Negative ids return before _nPlayEventID is touched, so a later OnEventEnd still fades
        // the previous event.
        if (nEvent < 0) {
            Debug.Log("Events is not happened!!", Debug.PrintLevel.all);
            return;
        }
        _nPlayEventID = nEvent;
        // Ids above 3 are stored but show nothing.
        switch (nEvent) 
        {
            case 0:				// Start event
			    _START.SetActiveRecursively(true);
                _START.GetComponent<TweenScale>().enabled = true;
                break;
            case 1:				// Star event
                _STAR.SetActiveRecursively(true);
                _STAR.GetComponent<TweenScale>().enabled = true;
                break;
            case 2:				// BadEnd
                _BADEND.SetActiveRecursively(true);
                // The bad-end tween sits on a child object, hence GetComponentInChildren here and
                // in OnEventEnd.
                _BADEND.GetComponentInChildren<TweenScale>().enabled = true;
                break;
            case 3:				// HappyEnd
                _HAPPYEND.SetActiveRecursively(true);
                _HAPPYEND.GetComponent<TweenScale>().enabled = true;
                break;
        }       
    }

    private void OnEventEnd() 
    {
        Debug.Log("Start Event ending", Debug.PrintLevel.all);
        switch (_nPlayEventID) {
            case 0:                     // Start
                _START.GetComponent<TweenAlphaTo>().enabled = true;
                break;
            case 1:                     // Star
                _STAR.GetComponent<TweenAlphaTo>().enabled = true;
                break;
            case 2:                     // Bad end
                _BADEND.GetComponentInChildren<TweenAlphaTo>().enabled = true;
                break;
            case 3:                     // Happy end
                _HAPPYEND.GetComponent<TweenAlphaTo>().enabled = true;
                break;
        }
    }
    #endregion

}

/*
 * Moves a coin along a named iTween path over Times seconds, scales it toward ZoomSize, and
 * destroys it once that time has passed. The receptor given to SetReceptor is told of the arrival
 * from OnDisable, which runs when the object is destroyed.
 */
using UnityEngine;

public class CoinFly : MonoBehaviour
{
    public string PathName;
    public float Times;
    public float RotateSpeed;
    public iTween.EaseType TweenType;
    public Vector3 ZoomSize = Vector3.one;

    private float _fTimer;
    private CoinReceptor _cReceptor;
    private bool _bZoomIn = true;

    void Start()
    {
        //rotate speed
        UISpriteAnimationPlus sprite = gameObject.GetComponentInChildren<UISpriteAnimationPlus>();
        sprite.framesPerSecond = (int)(sprite.framesPerSecond * RotateSpeed);

        //path
        iTween.MoveTo(gameObject, iTween.Hash(
            "path", iTweenPath.GetPath(PathName),
            "time", Times,
            "easetype", TweenType));

        _fTimer = 0;
    }

    void FixedUpdate()
    {
        if (_fTimer > Times)
        {
            Destroy(this.gameObject);
            return;
        }

        if (_bZoomIn)
        {
            // True only while under a tenth of Times has elapsed, so the zoom starts on the first
            // tick and spans the whole flight, e.g. with Times 2 the check is 2 > 1.8 at timer 0.
            if (Times - _fTimer > Times * 0.9f)
            {
                PlayZoomSize(ZoomSize, Times - _fTimer);
                _bZoomIn = false;
            }
        }

        _fTimer += Time.deltaTime;
    }

    void OnDisable()
    {
        if (_cReceptor != null)
        {
            _cReceptor.GetCoin();
        }
    }

    private void PlayZoomSize(Vector3 size, float fZoomTime)
    {
        TweenScale tws = this.gameObject.GetComponent<TweenScale>();
        if (tws == null)
        {
            this.gameObject.AddComponent<TweenScale>();
            tws = this.GetComponent<TweenScale>();
            tws.style = UITweener.Style.Once;
        }
        // Turning the tween off and on again restarts it with the new endpoints.
        tws.enabled = false;
        tws.from = transform.localScale;
        tws.to = size;
        tws.duration = fZoomTime;
        tws.enabled = true;
    }

    public void SetReceptor(GameObject obj)
    {
        _cReceptor = obj.GetComponent<CoinReceptor>();
    }
}

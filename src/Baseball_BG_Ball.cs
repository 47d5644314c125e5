/*
 * Drives a ball sprite through three NGUI tweens and an optional trail. Each Play method writes
 * the tween's ends, duration and easing and then enables the tween to start it. Reset rewinds one
 * tween or all of them.
 */
using UnityEngine;

public class Baseball_BG_Ball : MonoBehaviour
{
    public enum ResetType
    {
        ALL = 0,
        SCALE = 1,
        POSITION = 2,
        ROTATIONZ = 3,
        TRAIL = 4,
    }

    public TweenScale m_twnScale;
    public TweenPosition m_twnPosition;
    public TweenRotationZ m_twnRotationZ;

    public TrailRenderer m_trail;

    /// <summary>
    /// Only x and y of the scale ends are written; z keeps whatever value the tween already had.
    /// </summary>
    public void PlayTweenScale(float _fromX, float _fromY, float _toX, float _toY, float _duration, UITweener.Method method = UITweener.Method.EaseInOut)
    {
        m_twnScale.from.x = _fromX;
        m_twnScale.from.y = _fromY;

        m_twnScale.to.x = _toX;
        m_twnScale.to.y = _toY;

        m_twnScale.duration = _duration;
        m_twnScale.enabled = true;
        m_twnScale.method = method;
    }

    /// <summary>
    /// Copies the ball's current local z into both ends so the move stays in its present plane.
    /// </summary>
    public void PlayTweenPosition(float _fromX, float _fromY, float _toX, float _toY, float _duration, UITweener.Method method = UITweener.Method.EaseInOut)
    {
        m_twnPosition.from.x = _fromX;
        m_twnPosition.from.y = _fromY;
        m_twnPosition.from.z = transform.localPosition.z;

        m_twnPosition.to.x = _toX;
        m_twnPosition.to.y = _toY;
        m_twnPosition.to.z = transform.localPosition.z;

        m_twnPosition.duration = _duration;
        m_twnPosition.enabled = true;
        m_twnPosition.method = method;
    }

    public void PlayTweenPosition( float _fromX, float _fromY, float _fromZ, float _toX, float _toY, float _toZ, float _duration, UITweener.Method method = UITweener.Method.EaseInOut )
    {
        m_twnPosition.from.x = _fromX;
        m_twnPosition.from.y = _fromY;
        m_twnPosition.from.z = _fromZ;

        m_twnPosition.to.x = _toX;
        m_twnPosition.to.y = _toY;
        m_twnPosition.to.z = _toZ;

        m_twnPosition.duration = _duration;
        m_twnPosition.enabled = true;
        m_twnPosition.method = method;
    }

    /// <summary>
    /// The style decides whether the spin plays once, loops or ping-pongs.
    /// </summary>
    public void PlayTweenRotationZ(float _from, float _to, UITweener.Style _style, float _duration)
    {
        m_twnRotationZ.from = _from;
        m_twnRotationZ.to = _to;
        m_twnRotationZ.style = _style;
        m_twnRotationZ.duration = _duration;
        m_twnRotationZ.enabled = true;
    }

    /// <summary>
    /// ALL rewinds every tween and hides the trail. The trail is optional, so it is null-checked in
    /// both ALL and TRAIL.
    /// </summary>
    public void Reset(ResetType _type)
    {
        switch (_type)
        {
            case ResetType.ALL:
                m_twnScale.Reset();
                m_twnPosition.Reset();
                m_twnRotationZ.Reset();
                if (m_trail != null)
                    m_trail.enabled = false;
                break;
            case ResetType.SCALE:
                m_twnScale.Reset();
                break;
            case ResetType.POSITION:
                m_twnPosition.Reset();
                break;
            case ResetType.ROTATIONZ:
                m_twnRotationZ.Reset();
                break;
            case ResetType.TRAIL:
                if (m_trail != null)
                    m_trail.enabled = false;
                break;
        }
    }

    public void SetPos(Vector3 vec)
    {
        transform.localPosition = vec;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/*
 * Drives a hit-frame UI element. A show timeline runs its ready, approach and exit states, and an
 * HP fill sprite eases toward a target. Colour tweens are chosen by group, child shakers shake it,
 * and a jump timeline plays the explosion. Awake caches the transform, the starting fill, the
 * colour tweens and the shakers, and the later calls rely on those caches. SetHp records an origin
 * and a target and resets a progress factor, which Update advances over m_damageTime through the
 * chosen easing method. ResetAll returns to ready, forgets the colour group and restores the
 * shakers.
 */
using UnityEngine;


[AddComponentMenu( "NGUI/Interaction/Hunter/Hit Frame" )]
public class HunterUIHitFrame : MonoBehaviour
{
    public TimeLineShowBehavior m_wholeHitFrameShow;
    public GameObject m_chageColorPart;
    public GameObject m_normalHitFramePart;
    public GameObject m_shakingPart;
    public TimeLineJumpBehavior m_exploreHitrameJump;
    public UIFilledSprite m_hpFillSprite;
    public float m_damageTime = 0;
    public UITweener.Method m_hpTweenMethod = UITweener.Method.Linear;
    [SerializeField]
    private float m_pixelSize;

    private Transform m_trans;
    private float m_tarHpPercent;
    private float m_oriHpPercent;

    private TweenColorAllTo[] m_tweenColorTos;
    void Awake()
    {
        m_trans = transform;
        // Origin and target both start at the sprite's current fill, so Update does nothing until
        // SetHp changes the target.
        m_tarHpPercent = m_oriHpPercent = m_hpFillSprite.fillAmount;
        m_tweenColorTos = m_chageColorPart.GetComponentsInChildren<TweenColorAllTo>( true );
        m_shakings = m_shakingPart.GetComponentsInChildren<NGUIShaking>( true );
    }

    void Start()
    {
        foreach( var _shaking in m_shakings )
        {
            _shaking.ResuemDirect();
        }
    }

    /// <summary>
    /// Tween progress from 0 to 1 since the last SetHp. It is set to 1 at once when m_damageTime is
    /// zero or negative.
    /// </summary>
    private float m_factor = 0;
    void Update()
    {
        if( m_hpFillSprite.fillAmount != m_tarHpPercent )
        {
            if( m_damageTime > 0 )
            {
                m_factor += Time.deltaTime / m_damageTime;
                m_factor = Mathf.Clamp01( m_factor );
            }
            else
            {
                m_factor = 1;
            }

            var _finalFactor = TweenMethod.Tween( m_factor, m_hpTweenMethod );
            // Linear blend from origin to target. For example, origin 0.8, target 0.4 and an eased
            // factor of 0.25 give 0.8×0.75 + 0.4×0.25 = 0.7.
            m_hpFillSprite.fillAmount = m_oriHpPercent * ( 1 - _finalFactor ) + m_tarHpPercent * _finalFactor;
        }
    }

    public void Apporach()
    {
        m_wholeHitFrameShow.ShowReady();
        m_wholeHitFrameShow.ShowApproach();
    }

    public bool IsApproach()
    {
        return m_wholeHitFrameShow.State > 0;
    }

    public void CanExit()
    {
        m_wholeHitFrameShow.ShowCanExit();
    }

    public void SetPostion( Vector3 _pos )
    {
        // Keeps the frame's own depth, so callers only move it in x and y.
        _pos.z = m_trans.localPosition.z;
        m_trans.localPosition = _pos;
    }

    public void SetScale( Vector3 _sca )
    {
        _sca.z = m_trans.localScale.z;
        m_trans.localScale = _sca;
    }

    public void SetScalePixel( float _pixel )
    {
        // Converts a desired pixel size into a uniform scale. For example, m_pixelSize 64 and a
        // request of 32 give 0.5. A non-positive m_pixelSize leaves the scale at 1.
        var _sca = m_pixelSize > 0 ? _pixel / m_pixelSize : 1;
        SetScale( new Vector3( _sca, _sca, 1 ) );
    }

    public void SetHp( float _hpPercent, bool _direct )
    {
        if( m_hpFillSprite == null )
        {
            return;
        }

        _hpPercent = Mathf.Clamp01( _hpPercent );
        if( m_tarHpPercent == _hpPercent )
        {
            return;
        }

        if( _direct )
        {
            m_hpFillSprite.fillAmount = m_oriHpPercent = m_tarHpPercent = _hpPercent;
        }
        else
        {
            // Snaps the fill to the previous target, so a tween still in progress ends at once and
            // the new tween starts from there.
            m_oriHpPercent = m_hpFillSprite.fillAmount = m_tarHpPercent;
            m_tarHpPercent = _hpPercent;
            m_factor = 0;
        }
    }

    public void SetHp( float _hpPercent )
    {
        SetHp( _hpPercent, false );
    }

    /// <summary>
    /// -1 matches no group, so the first call after a reset always applies.
    /// </summary>
    private int m_colorChangeGroup = -1;
    public void ChangeHitframeColor( int _tweenGroup )
    {
        if( m_tweenColorTos == null || m_colorChangeGroup == _tweenGroup )
        {
            return;
        }

        m_colorChangeGroup = _tweenGroup;
        foreach( var _tweenColorTo in m_tweenColorTos )
        {
            _tweenColorTo.Reset();
            // Reset restarts every tween, and then only tweens in the requested group stay
            // enabled.
            _tweenColorTo.enabled = _tweenColorTo.tweenGroup == _tweenGroup;
        }
    }

    public void Explore()
    {
        // The explosion jump plays only while the frame is shown but not yet in its can-exit
        // state.
        if( m_wholeHitFrameShow.State > 0 && m_wholeHitFrameShow.State < TimeLineShowBehavior.ShowState.CAN_EXIT )
        {
            m_exploreHitrameJump.JumpOther( 0 );
        }
    }
    
    NGUIShaking[] m_shakings;
    public void Shake()
    {
        foreach( var _shaking in m_shakings )
        {
            _shaking.Shake();
        }
    }

    public void ResetAll()
    {
        m_colorChangeGroup = -1;
        m_wholeHitFrameShow.ShowReady();
        foreach( var _shaking in m_shakings )
        {
            _shaking.ResuemDirect();
        }
    }
}

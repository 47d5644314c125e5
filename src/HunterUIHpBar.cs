/*
 * Shows health as two filled sprites. The HP bar jumps to the new value at once, while a damage
 * bar trails from the old value to the new one over m_damageTime with easing. A loss also sets the
 * shakers' strength from the size of the drop. Update also switches a danger timeline when HP
 * crosses m_dangerPoint.
 */
using UnityEngine;

[AddComponentMenu( "NGUI/Interaction/Hunter/HP Bar" )]
public class HunterUIHpBar : MonoBehaviour
{
    public UITweener.Method m_tweenMethod = UITweener.Method.Linear;
    public UIFilledSprite m_hpBar;
    public UIFilledSprite m_damageBar;
    public GameObject m_shakingPart;

    public UITimeLine m_dangerTimeline;
    public FloatRange m_shakingDegree;

    private bool m_isDanger = false;

    public float m_damageTime = 1;
    private float m_factor = 0;
    /// <summary>
    /// With m_IgnoreTimeScale set, the delta comes from Time.realtimeSinceStartup differences tracked by hand
    /// instead of Time.deltaTime.
    /// </summary>
    public bool m_IgnoreTimeScale = true; private float m_lastTime;

    public float m_dangerPoint = .2f;
    private float m_nowHPpercent = 1;
    private float m_lastHPpercent = 1;

    NGUIShaking[] m_shakings = new NGUIShaking[0];
    void Awake()
    {
        m_damageBar.fillAmount = m_lastHPpercent = m_nowHPpercent = m_hpBar.fillAmount;
        if( m_shakingPart != null )
        {
            m_shakings = m_shakingPart.GetComponents<NGUIShaking>();
        }
    }

    void OnEnable()
    {
        // Resets the real-time reference, so the first frame after enabling does not count the
        // time spent disabled.
        m_lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // Real time keeps the trail moving even when the time scale is zero.
        var _delta = m_IgnoreTimeScale ? Time.realtimeSinceStartup - m_lastTime : Time.deltaTime;
        m_lastTime = Time.realtimeSinceStartup;
        if( m_hpBar.fillAmount != m_damageBar.fillAmount )
        {
            if( m_damageTime > 0 )
            {
                // Progress grows by elapsed time over duration. For example, with m_damageTime 1,
                // a 0.25 s frame adds 0.25.
                m_factor += _delta / m_damageTime;
                m_factor = Mathf.Clamp01( m_factor );
            }
            else
            {
                m_factor = 1;
            }

            var _finalFactor = TweenMethod.Tween( m_factor, m_tweenMethod );
            // The damage bar slides from m_lastHPpercent toward m_nowHPpercent and stops updating
            // once it matches the HP bar.
            m_damageBar.fillAmount = m_lastHPpercent * ( 1 - _finalFactor ) + m_nowHPpercent * _finalFactor;
        }


        if( m_dangerTimeline != null )
        {
            // This fires only when the danger state changes. For example, with m_dangerPoint 0.2,
            // a drop from 0.25 to 0.15 starts the timeline at frame 2 once, and a rise back above
            // 0.2 plays from frame 10.
            if( m_isDanger != ( m_nowHPpercent <= m_dangerPoint ) )
            {
                m_isDanger = !m_isDanger;
                if( m_isDanger )
                {
                    m_dangerTimeline.GotoAndPlayFrame( 2 );
                }
                else
                {
                    m_dangerTimeline.GotoAndPlayFrame( 10 );
                }
            }
        }
    }

    public void SetHP( float _hpPercent, bool _direct )
    {
        _hpPercent = Mathf.Clamp01( _hpPercent );
        if( m_nowHPpercent != _hpPercent )
        {
            if( !_direct )
            {
                if( m_nowHPpercent > _hpPercent )
                {
                    // The size of the drop is clamped into the shaking range and then turned into
                    // a degree, so bigger hits shake harder. Increases do not shake.
                    var _degree = m_shakingDegree.ClampValue( m_nowHPpercent - _hpPercent );
                    _degree = m_shakingDegree.GetValueDegree( _degree );
                    foreach( var _shaking in m_shakings )
                    {
                        _shaking.Degree = _degree;
                        _shaking.enabled = true;
                    }
                }

                // Restarting the factor makes the trail begin at the value that was current before
                // this call.
                m_factor = 0;
                m_lastHPpercent = m_nowHPpercent;
                m_nowHPpercent = _hpPercent;
            }
            else
            {
                // A direct set makes both values equal, so no trail is drawn.
                m_lastHPpercent = m_nowHPpercent = _hpPercent;
            }

            // For example, going from 0.8 to 0.5 puts the HP bar at 0.5 and the damage bar at 0.8,
            // and Update then slides the damage bar down.
            m_hpBar.fillAmount = m_nowHPpercent;
            m_damageBar.fillAmount = m_lastHPpercent;
        }
    }

    public void SetHP( float _hpPercent )
    {
        SetHP( _hpPercent, false );
    }
}

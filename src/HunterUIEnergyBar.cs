/*
 * Shows an energy meter spread over a row of single-bar components, with one whole energy unit per
 * bar. The level decides how many bars are visible, and the energy value is clamped to the range 0
 * to level. SetLV clamps the level to 1 through the bar count, updates the number display, pulls
 * energy down to the new level at once if it is over, and shows or hides the bars. SetEnergy gives
 * each bar its own fraction. Start pushes both initial values.
 */
using UnityEngine;

[AddComponentMenu( "NGUI/Interaction/Hunter/Energy Bar" )]
public class HunterUIEnergyBar : MonoBehaviour
{
    public NGUINumberAssign m_lvNum;
    public HunterUISingleEnergyBar[] m_bars = new HunterUISingleEnergyBar[0];

    private int m_LV = 3;
    public int LV
    {
        get
        {
            return m_LV;
        }
    }

    private float m_energyPercent = 3;
    public float EnergyPercent
    {
        get
        {
            return m_energyPercent;
        }
    }

    void Start()
    {
        SetLV( m_LV );
        SetEnergy( m_energyPercent );
    }

    public void SetLV( int _lv )
    {
        _lv = Mathf.Clamp( _lv, 1, m_bars.Length );
        if( m_lvNum.Number != _lv )
        {
            m_LV = _lv;
            m_lvNum.AssignNumber( _lv );
            // Lowering the level can leave energy above the new cap, so energy is cut straight
            // down to the cap without animation.
            float _percent = Mathf.Clamp( m_energyPercent, 0, _lv );
            if( m_energyPercent != _percent )
            {
                SetEnergy( _percent, true );
            }

            for( int i = 0, imax = m_bars.Length; i < imax; i++ )
            {
                if( i < _lv )
                {
                    m_bars[i].gameObject.SetActiveRecursively( true );
                }
                else
                {
                    m_bars[i].gameObject.SetActiveRecursively( false );
                }
            }
        }
    }

    public void SetEnergy( float _percent, bool _direct )
    {
        _percent = Mathf.Clamp( _percent, 0, m_LV );
        if( m_energyPercent != _percent )
        {
            m_energyPercent = _percent;
            for( int i = 0, imax = m_bars.Length; i < imax; i++ )
            {
                // Bar i shows whatever energy is left past i whole units. For example, 2.4 energy
                // gives bars 1, 1, 0.4 and 0.
                float _subPercent = m_energyPercent - i;
                _subPercent = Mathf.Clamp01( _subPercent );
                m_bars[i].SetEnergy( _subPercent, _direct );
            }
        }
    }

    public void SetEnergy( float _percent )
    {
        SetEnergy( _percent, false );
    }
}

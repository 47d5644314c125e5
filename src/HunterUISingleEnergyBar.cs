/*
 * Plays a glow when the bar's fill reaches full and its exit when the fill drops below full,
 * checked each frame.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Hunter/Single Energy Bar")]
public class HunterUISingleEnergyBar : MonoBehaviour
{
	#region Public Member
	public UIFilledSprite m_bar;
	public TimeLineShowBehavior m_glow;
	#endregion

	bool m_isFull = true;

	void OnEnable()
	{
		// Starting from the opposite state makes the first Update play the glow for the current
		// fill.
		m_isFull = !(m_bar.fillAmount >= 1.0f); 
	}

	void Update()
	{
		if (m_isFull != (m_bar.fillAmount >= 1.0f))		// 防止精度误差
		{
			m_isFull = !m_isFull;
			if (m_isFull)
			{
				m_glow.ShowReady();
				m_glow.ShowApproach();
			}
			else
			{
				m_glow.ShowCanExit();
			}
		}
	}

	// Public Method
	// Direct: 设置完立刻禁用光效
	public void SetEnergy(float _energyPercent, bool _direct)
	{
		m_bar.fillAmount = Mathf.Clamp01(_energyPercent);
        // A direct drop below full flips the state here with only ShowReady, so Update plays no
        // exit.
        if (_direct && m_isFull && _energyPercent < 1.0f)
        {
            m_isFull = !m_isFull;
            m_glow.ShowReady();
        }
	}

	public void SetEnergy(float _energyPercent)
	{		
		SetEnergy(_energyPercent, false);
	}
}

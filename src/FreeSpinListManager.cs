using UnityEngine;

/// <summary>
/// G37 bonus: the ladder of free spins beside the wheel; each rung shows the free spins it is worth.
/// </summary>
public class FreeSpinListManager : MonoBehaviour
{
	public static FreeSpinListManager Instance;

	public UILabelPlus[] m_spinTimes = new UILabelPlus[0];

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void setSpinTimes(int index, int times)
	{
		if (index < m_spinTimes.Length)
			m_spinTimes[index].text = times.ToString();
	}
}

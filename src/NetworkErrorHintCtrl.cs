using System.Collections.Generic;

/// <summary>
/// Shows the network-error hint while a command that must be answered (a spin, a next level)
/// waits longer than ArgsCtrl's hint timeout, and hides it once every such command is answered.
/// </summary>
public class NetworkErrorHintCtrl : MonoSingleton<NetworkErrorHintCtrl>
{
	private Dictionary<string, Timer> m_WaitingDic = new Dictionary<string, Timer>();

	public void StartTimer(string sSN)
	{
		m_WaitingDic[sSN] = new Timer();
	}

	public void StopTimer(string sSN)
	{
		m_WaitingDic.Remove(sSN);
		if (m_WaitingDic.Count == 0)
		{
			SystemMessageControl.HideNetworkErrorHint();
		}
	}

	public void Reset()
	{
		m_WaitingDic.Clear();
		SystemMessageControl.HideNetworkErrorHint();
	}

	void Update()
	{
		foreach (Timer timer in m_WaitingDic.Values)
		{
			if (timer.IsAbove(ArgsCtrl.Instance.m_fNetworkErrorHintTimeout))
			{
				SystemMessageControl.ShowNetworkErrorHint(null);
				return;
			}
		}
	}
}

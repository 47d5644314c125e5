/*
 * Once both labels are assigned, fills their {0} placeholders a single time with the current
 * machine's min and max bet.
 */
using UnityEngine;

public class LoadingShowInfo : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_TargetLabel;
	[SerializeField]
	private UILabel m_TargetMaxLabel;

	private bool m_IsChangeLabel;

	void Start()
	{
		m_IsChangeLabel = false;
	}

	void Update()
	{
		if (!m_IsChangeLabel && m_TargetLabel!=null && m_TargetMaxLabel!=null)
		{
			// Game IDs are one above the machine number, so machine 2 matches ID 3.
			GameInfo gameInfo = GameData.Instance.m_GamesInfoList.Find(
				delegate (GameInfo item) { return item.m_iGameID-1 == GameData.Instance.sceneData.MachineNO; }
			);
			string text = m_TargetLabel.text;
			// A bet of 1500 shows as "1,500".
			m_TargetLabel.text = text.Replace("{0}", gameInfo.m_dMinBet.ToString("0,0"));
			text = m_TargetMaxLabel.text;
			m_TargetMaxLabel.text = text.Replace("{0}", gameInfo.m_dMaxBet.ToString("0,0"));
			m_IsChangeLabel = true;
		}
	}
}

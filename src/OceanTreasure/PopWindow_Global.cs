/*
 * Scene-wide holder of popup panel references, reached through a static Instance.
 */
using UnityEngine;

namespace OceanTreasure
{
	/// <summary>
	/// 全域訊息框控制器
	/// </summary>
	public class PopWindow_Global : MonoBehaviour
	{
		public GameObject UIMaskPanel;
		public Msg_behavior_advance MSGPanel;//重要的訊息通知，需要確認
		public GameObject WarningPanel;//不重要的訊息通知，OK的視窗
		public GameObject SignalPanel;
		public UI_SignalPanel UISignalPanel;
		public GameObject DailyRankPannel;
		public Camera m_Camera;
		private static PopWindow_Global inst = null;

		public static PopWindow_Global Instance
		{
			get
			{
				return inst;
			}
		}

		private void Awake()
		{
			// Each Awake overwrites the static, so the last one to wake wins; Instance is null
			// before any Awake runs.
			inst = this;
		}

	}
}

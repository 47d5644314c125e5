/*
 * Fills one jackpot list row from a JackpotInfo and, on click, opens a player info popup beside
 * the row. OnClickBox uses the PlayerInfo that Set stores, so Set must run first.
 */
using UnityEngine;
using ValriZo;

namespace OceanTreasure
{
	public class JackpotListBox : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.UI.Text m_NameText;
		[SerializeField]
		private UnityEngine.UI.Text m_AwardText;
		[SerializeField]
		private UnityEngine.UI.Image m_HeadImage;
		[SerializeField]
		private UnityEngine.UI.Image m_Flag;
		[SerializeField]
		private UnityEngine.UI.Image m_Vip;

		[System.NonSerialized]
		public Player PlayerInfo;

		public void Set(JackpotInfo Info)
		{
			// Falls back to the user id when the name is null or empty.
			m_NameText.text = System.String.IsNullOrEmpty(Info.Name) ? Info.UserID : Info.Name;
			// "N0" gives group separators and no decimals, e.g. 1234567 → "1,234,567" under a
			// culture that uses commas.
			m_AwardText.text = Info.Award.ToString("N0");
			if (m_Flag != null)
			{
				if (Info.CountryID != System.String.Empty)
				{
					m_Flag.sprite = LanguageManager.Instance.GetFlagStrite(Info.CountryID);
				}
				else
				{
					m_Flag.gameObject.SetActive(false);
				}
			}
			// The avatar is assigned inside the callback, whenever PlayerUIManager delivers it.
			PlayerUIManager.Instance.GetFBSprite(Info.FBID, (Sp) => { m_HeadImage.sprite = Sp; });
			if (m_Vip != null)
			{
				m_Vip.sprite = PlayerUIManager.Instance.GetVIPSprite(Info.VIPLv);
			}
			PlayerInfo = Info.ToPlayer();
		}

		public void OnClickBox()
		{
			PlayerUIManager PM = PlayerUIManager.Instance;
			if (PM != null)
			{
				RectTransform RT = this.GetComponent<RectTransform>();
				Vector3 Pos = this.transform.position;
				Vector2 PSize = PM.GetPlayerInfoSize();
				// Shifts the popup right by half the row width plus half the popup width, and
				// lines up the top edges, both scaled by the canvas scale. For example, a 200-wide
				// row and a 400-wide popup at scale 0.01 give x+3.
				Pos.x += (RT.sizeDelta.x + PSize.x) * 0.5f * PlayerUIManager.Instance.m_CanvasRoot.localScale.x;
				Pos.y += (RT.sizeDelta.y - PSize.y) * 0.5f * PlayerUIManager.Instance.m_CanvasRoot.localScale.y;
				// The popup opens only when CheckPlayerInfoOpened returns true for this id and
				// position.
				if (PM.CheckPlayerInfoOpened(PlayerInfo.id, Pos))
				{
					PM.OpenPlayerInfo(PlayerInfo.id, Pos, PlayerUIManager.Instance.m_JackPotPanel.transform);
				}
			}
		}
	}
}

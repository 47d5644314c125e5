/*
 * Shows a localized tip on a loading screen for numeric patch events; the tip label starts hidden
 * in Start and is turned on by the first recognized event type.
 */
using UnityEngine;

namespace BattleTournament
{
	public class PK_Loading : MonoBehaviour {

		public UILabel m_TipLabel;
		public UISlider m_ProgressBar;

		public void PatchEvent(int nType, int gameID, System.Object Args = null)
		{
			// Types 3, 5 and 7 all show the same download-failure text; any type outside 1 to 8
			// leaves the tip unchanged.
			if(nType == 2)
			{
				SetLoadingTip(MultLang.GetText(Txt.Loading));
			}
			else if(nType == 1)
			{
				SetLoadingTip(MultLang.GetText(Txt.PK_DOWNLOAD_SCENE));
			}
			else if(nType == 3)
			{
				SetLoadingTip(MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL));
			}
			else if(nType == 4)
			{
				SetLoadingTip(MultLang.GetText(Txt.GMAEICON_DOWNLOAD_WAIT));
			}

            else if (nType == 5)
            {
                SetLoadingTip(MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL));
            }

            else if (nType == 6)
            {
                SetLoadingTip(MultLang.GetText(Txt.GAMEICON_DOWNLOAD_NO_SPACE));
            }

            else if (nType == 7)
            {
                SetLoadingTip(MultLang.GetText(Txt.GAMEICON_DOWNLOAD_FAIL));
            }

            else if (nType == 8)
            {
                SetLoadingTip(MultLang.GetText(Txt.GAMEICON_DOWNLOAD_TIMEOUT));
            }
        }

        void SetLoadingTip(string strMsg)
		{
			// The label is activated only when hidden, so every recognized event both shows it and
			// updates its text.
			if(!m_TipLabel.gameObject.activeSelf)
			{
				m_TipLabel.gameObject.SetActive(true);
			}
			MultLang.SetLabel(m_TipLabel, strMsg);
		}

        // Use this for initialization
        void Start() {
            m_TipLabel.gameObject.SetActive(false);
        }
    }
}

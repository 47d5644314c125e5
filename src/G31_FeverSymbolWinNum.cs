/*
 * Holds the fever win-count display's upper and lower groups, their paired labels and the win
 * sprite, and restores a default look: both groups, the first label of each pair and the sprite
 * shown, each second label hidden, with every reference null-checked.
 */
using UnityEngine;

public class G31_FeverSymbolWinNum : MonoBehaviour {

	public GameObject m_WinUpObj ;
	public GameObject m_WinDownObj ;
	public UILabel m_UpLabel01 ;
	public UILabel m_UpLabel02 ;
	public UILabel m_DownLabel01 ;
	public UILabel m_DownLabel02 ;
	public UISprite m_FeverWinSp;
	public NGUISpriteChange m_FeverWinSpChange;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ResetSymbol()
	{
		if(m_WinUpObj != null)
		{
			m_WinUpObj.SetActive(true);
		}

		if(m_WinDownObj != null)
		{
			m_WinDownObj.SetActive(true);
		}

		if(m_UpLabel01 != null)
		{
			m_UpLabel01.gameObject.SetActive(true);
		}

		if(m_UpLabel02 != null)
		{
			m_UpLabel02.gameObject.SetActive(false);
		}

		if(m_DownLabel01 != null)
		{
			m_DownLabel01.gameObject.SetActive(true);
		}

		if(m_DownLabel02 != null)
		{
			m_DownLabel02.gameObject.SetActive(false);
		}

		if(m_FeverWinSp != null)
		{
			m_FeverWinSp.gameObject.SetActive(true);
		}
	}

}

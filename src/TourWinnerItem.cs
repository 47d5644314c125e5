/*
 * Fills one winner row from TournamentChampionData and clears it for reuse. Init shows at most six
 * characters of the nickname, loads the picture by its social ID and sets the decoration count.
 * Reset blanks the name, picture and user ID. OpenFriendInfo passes the stored user ID to the
 * lobby host, and OnDestroy destroys the picture texture.
 */
using UnityEngine;

public class TourWinnerItem : UICommonUserListItem
{
	private	const	int			cons_iMaxShowName	= 6;
	private	const	Texture2D	cons_uTexture		= null;

	public	GameObject	m_DecorateObj;

	private string m_strUserID;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update()
	{	
	}

	public	void	Init(TournamentChampionData data)
	{
		if (m_NameField != null)
		{
			// Example: a 9-character nickname shows its first 6 characters, while a nickname of 6
			// or fewer is shown whole.
			if (data.m_strNickName.Length > cons_iMaxShowName)
			{
				m_NameField.text = data.m_strNickName.Substring(0, cons_iMaxShowName);
			}
			else
			{
				m_NameField.text = data.m_strNickName;
			}
		}

		SetUserPic(data.m_strFB_ID, false, false);
		m_strUserID = data.m_strUserID;
		m_DecorateObj.GetComponent<SocialDecoratePlayerDecoUI>().SetPlayerDecorateInfo(data.m_iDecoratecount, false);
	}

	public	void	Reset()
	{
		m_NameField.text = string.Empty;
		m_UserPicture.mainTexture = null;
		m_UserPicture.shader = null;
		SetUserPictureVisible(false);
		m_strUserID = string.Empty;
	}

	private void	OpenFriendInfo()
	{
		if (TournamentLobbyHost.Instance != null)
		{
			TournamentLobbyHost.Instance.OpenFriendInfo(m_strUserID);
		}
	}

	void	OnDestroy()
	{
		if (m_UserPicture != null && m_UserPicture.mainTexture != null)
		{
			DestroyImmediate(m_UserPicture.mainTexture);
			m_UserPicture.mainTexture = null;
		}
	}
}

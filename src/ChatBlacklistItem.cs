/*
 * Shows one blocked user in a chat blacklist row, with their ID, nickname and picture. Its delete
 * button and a click on the row pass the stored user ID to listeners. The picture texture is
 * destroyed along with the row.
 */
using System;
using UnityEngine;

public class ChatBlacklistItem : UICommonUserListItem
{
	private string _userID = string.Empty;
	private string _fbID;
	private string _nickname = string.Empty; 

	public UIButton DeleteButton;
	public UILabel UserName;
	public UIDragScrollView DragPanelContentsCtrl;
	public delegate void ClickPlayerInfoDelegate(string userID);
	public ClickPlayerInfoDelegate ClickPlayerInfoEvent;
	public delegate void Void_String_Delegate(string delTargetID);
	public Void_String_Delegate ClickDeleteBlackFriend;
	
	/// <summary>
	/// Caches the IDs for later clicks and labels the row as ID followed by nickname in brackets,
	/// e.g. "id7" and "nick" give "id7(nick)"; the picture is loaded by the second ID through the
	/// base class.
	/// </summary>
	public void SetItemInfo(string userID, string fbID, string nickname)
	{
		_userID = userID;
		_fbID = fbID;
		_nickname = nickname;
		if (UserName != null)
		{ 
			UserName.text = string.Format("{0}({1})", userID, nickname);
		}
		SetUserPic(_fbID, false, true);
	}
	 
	void onDeleteButtonClick(object o, System.EventArgs e)
	{
		if (ClickDeleteBlackFriend != null ) 
		{
			ClickDeleteBlackFriend(_userID);  
		}
	}
	 
	// Use this for initialization
	void Start () 
	{
		// Wires the delete button at startup, so a delete click reports _userID as set by the most
		// recent SetItemInfo.
		UIButtonEventSender.AddTo(DeleteButton.gameObject, onDeleteButtonClick).trigger = UIButtonEventSender.Trigger.OnClick;
	}
 
	// Update is called once per frame
	void Update () 
	{
		 
	}

	void OnClick()
	{
		// A row that never received a user ID ignores clicks.
		if (string.IsNullOrEmpty(_userID)) return;  
		if (ClickPlayerInfoEvent != null)
		{
			ClickPlayerInfoEvent(_userID);
		}
	}

	void OnDestroy()
	{
		// The picture texture belongs to this row, so it is destroyed here rather than left behind
		// when the row goes away.
		if (m_UserPicture != null && m_UserPicture.mainTexture != null) 
		{  
			DestroyImmediate(m_UserPicture.mainTexture);
			m_UserPicture.mainTexture = null;
		} 
	} 
}

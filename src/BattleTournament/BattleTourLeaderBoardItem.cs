/*
 * Displays one battle-tournament leaderboard entry. SetPlayerData fills in the name, outline
 * colour, picture, country flag, frame and all-stars marker from a LeaderBoardPlayerData, then
 * shows the object. Start and Close hide the object and clear the stored battle ID. Because that
 * ID is compared first, repeating the same battle ID does nothing until Close or Start resets it.
 */
using UnityEngine;

namespace BattleTournament
{
	public class BattleTourLeaderBoardItem : MonoBehaviour 
	{
		public UserFBPic m_PlayerPic;
		public UISprite m_PlayerCountryFlag;
		public UILabel m_PlayerNameLabel;
		public UISprite m_PlayerFrameSprite;
		public GameObject m_AllStarsGO;
		public string[] m_FrameRoomTypeNameList;
		public Color[] m_TextOutlineColorList;
		
		private string m_strUserID;
		private string m_BattleID;
		
		public void Start()
		{
			gameObject.SetActive( false );
			m_BattleID = string.Empty;
		}
		
		public void SetPlayerData( LeaderBoardPlayerData _leaderPlayerData )
		{
			// After a reset, m_BattleID is empty, so data whose battle ID is also empty is ignored
			// here.
			if( m_BattleID == _leaderPlayerData.m_strBattleID )
				return;
			
			gameObject.SetActive( true );
			
			m_PlayerNameLabel.text = _leaderPlayerData.m_strName;
			// Both lookup arrays are indexed by the room type's integer value, so each needs an
			// entry for every room type, in enum order.
			m_PlayerNameLabel.effectColor = m_TextOutlineColorList[(int)_leaderPlayerData.m_matchRoomType];
			m_PlayerPic.SetUserPic( _leaderPlayerData.m_strFBID, false, true );
			
			SetCountryFlag( _leaderPlayerData.m_strCountry );
			
			m_PlayerFrameSprite.spriteName = m_FrameRoomTypeNameList[(int)_leaderPlayerData.m_matchRoomType];
			
			if( _leaderPlayerData.m_matchRoomType == MatchRoomType.High )
			{
				m_AllStarsGO.SetActive( true );
			}
			else
			{
				m_AllStarsGO.SetActive( false );
			}
			
			m_strUserID = _leaderPlayerData.m_strUserID;
			
			m_BattleID = _leaderPlayerData.m_strBattleID;
		}
		
		private void SetCountryFlag( string _flagCode )
		{
			if( m_PlayerCountryFlag != null )
			{
				string flagName = FlagCtrl.Instance.GetFlagNameByCode( _flagCode );
				
				// An unknown code, or a name missing from the atlas, falls back to the flag at
				// index 0. The check below shows that flag only if its sprite exists.
				if( string.IsNullOrEmpty( flagName ) || BaseFunc.GetSpriteNameExist( m_PlayerCountryFlag.atlas, flagName ) == false )
				{
					flagName = FlagCtrl.Instance.GetFlagNameByIndex( 0 );
					
					m_PlayerCountryFlag.gameObject.SetActive( false );
				}

				if( BaseFunc.GetSpriteNameExist( m_PlayerCountryFlag.atlas, flagName ) )
				{
					m_PlayerCountryFlag.spriteName = flagName;
				
					m_PlayerCountryFlag.gameObject.SetActive( true );
				}
				else
				{
					m_PlayerCountryFlag.gameObject.SetActive( false );
				}
			}
		}
		
		#region Button Event
		public void OnIconClick()
		{
			if( BattleTourWindowHandler.Instance != null )
			{
				// m_strUserID stays null until SetPlayerData has run once.
				BattleTourWindowHandler.Instance.ShowPlayerInfo( m_strUserID );
			}
		}
		#endregion
		
		#region close event
		public void Close()
		{
			gameObject.SetActive( false );
			m_BattleID = string.Empty;
		}
		#endregion
	}
}

/*
 * Fills one jackpot winner row. SetWinnerData copies the name, win amount, country flag and VIP
 * badge into the widgets and passes the FB id to the base class's SetUserPic. ShowPlayerInfo opens
 * the social player-info window for the stored user id, and OnDestroy frees the picture texture.
 */
using UnityEngine;

/// <summary>
/// for TableGame FishHunter : JP WinnerBox Controller
/// </summary>
public class JPWinnerBoxCtrl : UICommonUserListItem
{
    [SerializeField]
    private UILabel             m_PlayerName;
    [SerializeField]
    private NumberCount         m_WinNum;
    [SerializeField]
    private UISprite            m_FlagSprite;
    [SerializeField]
    private NGUISpriteChange    m_VipSpriteChange;

    private string              m_sUsetID;
    private string              m_sFBID;

    //=========================================================================================
    public void SetWinnerData( FishHunterEnterGameCtrl.JPWinnerData _data )
    {
        m_sFBID                 = _data.FBID;
        // The user id is kept for ShowPlayerInfo.
        m_sUsetID               = _data.UserID;
        m_PlayerName.text       = _data.PlayerName;
        m_WinNum.SetNumberNow  ( _data.WinNum );

        if ( FlagCtrl.Instance != null )
        {
            // The flag sprite is left unchanged when no FlagCtrl exists.
            m_FlagSprite.spriteName = FlagCtrl.Instance.GetFlagNameByCode( _data.Country );
        }

        m_VipSpriteChange.ChangeSprite( _data.VipLv );

        SetUserPic( m_sFBID , false , true );
    }

    //=========================================================================================
    public void ShowPlayerInfo()
    {
        // Rows with no user id do nothing when pressed.
        if ( string.IsNullOrEmpty( m_sUsetID ) )
        {
            return;
        }

        GameObject playerInfoGameObj;

        // Parents the info window under the lobby's top message panel when a LobbyHost is in the
        // scene; otherwise it passes null.
        LobbyHost lobbyHost = GameObject.FindObjectOfType( typeof( LobbyHost ) ) as LobbyHost;
        if ( lobbyHost != null )
        {
            playerInfoGameObj = SystemMessageControl.ShowPlayerInfoUI( lobbyHost.UniformTopMsgPanel.gameObject );
        }
        else
        {
            playerInfoGameObj = SystemMessageControl.ShowPlayerInfoUI( null );
        }

        if ( playerInfoGameObj != null )
        {
            if ( MainGameAudioManager.Instance != null )
            {
                MainGameAudioManager.Instance.PlayDoUISound( true );
            }

            SocialPlayerInfoUI info = playerInfoGameObj.GetComponent<SocialPlayerInfoUI>();
            info.SetPlayerAutoID( m_sUsetID );
        }
    }

    //=========================================================================================
    void OnDestroy()
    {
        if ( m_UserPicture != null && m_UserPicture.mainTexture != null )
        {
            // When the row goes away, destroys the texture held by the picture widget and then
            // clears the reference.
            GameObject.DestroyImmediate( m_UserPicture.mainTexture );
            m_UserPicture.mainTexture = null;
        }
    }





}//end of class

/*
 * Drives one game icon in the menu. Init fills it from a game info, or hides it for an empty slot,
 * and the download methods switch between the download icon, the progress bar and the hint label.
 * The menu calls Init on each page change and passes patch events on to SetDownloadFinish,
 * ShowDownloadBar and SetDownloadProgress. ChangeDownloadState sets the hint text and the failure
 * flag, and Update moves a Loading state to TimeOut once the hint text stops changing.
 */
using UnityEngine;
using TicketGameMsgPack;

public class TicketGameMenuItem : MonoBehaviour {
    public string m_strGameName;

    /// <summary>
    /// Sprite show-> after game exist(or downloaded)
    /// </summary>
    public UISprite m_GameSprite;
    /// <summary>
    /// Sprite show-> when game is not exist, but can purchase from google store
    /// </summary>
    public UISprite m_GameSpriteInvert;
    public UISprite m_DownloadProccessBar;

    public GameObject m_DownloadBarRoot;
    public GameObject m_DownloadIcon;
    public UILabel m_DownloadHintLabel;
    
    /// <summary>
    /// Current hint state. Update checks for a timeout only in Loading, and Refresh sets it back to
    /// Idle.
    /// </summary>
    GameIconControl.DownloadState	m_DownloadState ;

    /// <summary>
    /// Hint text seen on the previous check. Any change to the text restarts the timeout timer.
    /// </summary>
    private string m_LastDownloadHintLabel = string.Empty;
    private Timer m_DownloadTimer = new Timer(); 
    private bool m_bDownloadFinished = false;
    /// <summary>
    /// Copied from the game info in Init. IsCanPlay returns it, so it reflects availability, not
    /// whether the game is downloaded.
    /// </summary>
    private bool m_bAvailable = false;
    private bool m_bDownloadFailed = false;
    
    /// <value><c>true</c> if this instance is can play; otherwise, <c>false</c>.</value>
    public bool IsCanPlay
    {
        get{
            return m_bAvailable;
        }
    }
    public bool IsDownloadFailed
    {
        get
        {
            return m_bDownloadFailed;
        }
    }
     
    /// <summary>
    /// True only while the bar root is active, that is, while the progress bar is showing. With no
    /// bar root assigned it is always false.
    /// </summary>
    public bool IsGameDownloading()
    {
        return ( m_DownloadBarRoot != null && m_DownloadBarRoot.activeSelf );
    }
    
    /// <summary>
    /// A null info hides the item, which is how slots before the first game or after the last one
    /// disappear. Otherwise Refresh clears the old download state before the sprites are renamed.
    /// An available game then shows the download icon if missing and nothing if present, and an
    /// unavailable one shows neither.
    /// </summary>
    public void Init( TicketGameInfo gameInfo, bool bGameExist )
    {
        if( gameInfo == null )
        {
            gameObject.SetActive( false );
            return;
        }

        gameObject.SetActive( true );
        
        Refresh();

        m_strGameName = gameInfo.m_strGameNm;
        m_GameSprite.spriteName = gameInfo.m_strGameNm;
        m_GameSprite.MakePixelPerfect();
        m_GameSpriteInvert.spriteName = gameInfo.m_strGameNm;
        m_GameSpriteInvert.MakePixelPerfect();
        m_DownloadProccessBar.spriteName = gameInfo.m_strGameNm;
        m_DownloadProccessBar.MakePixelPerfect();
        m_bAvailable = gameInfo.m_bAvailable;

        if( m_bAvailable == true )
        {
            SetDownloadFinish( bGameExist );
        }
        else
        {
            HideDownloadBar();
        }
    }
    
    /// <summary>
    /// Clears the failure flag, the hint state and text, and the progress, and shows the download
    /// icon. Init relies on this to drop leftovers from the game this item showed before.
    /// </summary>
    public void Refresh()
    {
        m_bDownloadFailed = false;
        m_DownloadState = GameIconControl.DownloadState.Idle;
        m_LastDownloadHintLabel = string.Empty;
        m_DownloadTimer.Reset();
        if( m_DownloadHintLabel != null )
        {
            m_DownloadHintLabel.text = string.Empty;
            m_DownloadHintLabel.gameObject.transform.parent.gameObject.SetActive( false );;
        }
        SetDownloadFinish( false );
        SetDownloadProgress( 0 );
        SyncGameCanPlay();
    }
    
    /// <summary>
    /// Stores whether the game is present, which IsGameExist returns. True hides both the icon and
    /// the bar, and false shows the download icon.
    /// </summary>
    public void SetDownloadFinish( bool b )
    {
        m_bDownloadFinished = b;
        if( b )
        {
            HideDownloadBar();
        }
        else
        {
            ShowDownloadBar();
        }
        SyncGameCanPlay();
    }
    
    /// <summary>
    /// Hides the progress bar and shows the download icon; the float overload does the reverse.
    /// </summary>
    public void ShowDownloadBar()
    {
        SetDownloadBarVisible( false );
        m_DownloadIcon.SetActive( true );
    }
    public void HideDownloadBar()
    {
        SetDownloadBarVisible( false );
        m_DownloadIcon.SetActive( false );
    }
    
    /// <summary>
    /// Changes the bar root's active state only when it differs from the requested one.
    /// </summary>
    public void SetDownloadBarVisible( bool bEnable )
    {
        if( m_DownloadBarRoot == null )
        {
            return;
        }

        if( bEnable && ( !m_DownloadBarRoot.activeSelf ) )
        {
            m_DownloadBarRoot.SetActive( true );
        }

        if( !bEnable && ( m_DownloadBarRoot.activeSelf ) )
        {
            m_DownloadBarRoot.SetActive( false );
        }

        SyncGameCanPlay();
    }
    
    
    public void SyncGameCanPlay()
    {
        bool bCanPlay = IsCanPlay;
    }

    /// <summary>
    /// Shows the bar in place of the icon. A negative progress leaves the fill as it was.
    /// </summary>
    public void ShowDownloadBar( float fProgress )
    {
        m_DownloadIcon.SetActive( false );

        SetDownloadBarVisible( true );
        if( fProgress >= 0f )
        {
            SetDownloadProgress( fProgress );
        }
    }

    public void SetDownloadProgress( float fValue )
    {
        if( m_DownloadProccessBar != null )
        {
            // The fill is inverted: progress 0.25 gives fillAmount 0.75, and progress 1 gives 0.
            m_DownloadProccessBar.fillAmount = 1f - fValue;
        }
    }
#region 遊戲圖示下載訊息
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if( m_DownloadState == GameIconControl.DownloadState.Loading )
        {
            {
                // The timeout counts from the last change of the hint text. Example: with
                // m_fPatchTimeOut at 10, text that stays the same for more than 15 triggers
                // TimeOut.
                if( m_LastDownloadHintLabel != m_DownloadHintLabel.text )
                {
                    m_DownloadTimer.Reset();
                    m_LastDownloadHintLabel = m_DownloadHintLabel.text;
                }
                else
                {
                    if( m_DownloadTimer.IsAbove( ArgsCtrl.Instance.m_fPatchTimeOut + 5, true ) )
                    {
                        ChangeDownloadState( GameIconControl.DownloadState.TimeOut );

                        m_LastDownloadHintLabel = string.Empty;
                        m_DownloadTimer.Reset();
                    }
                }
            }
       }
    }

    public bool IsGameExist()
    {
        return m_bDownloadFinished;
    }

    /// <summary>
    /// Sets the state and its hint. Loading and Waiting add postString to the localized text, and
    /// the three failure states set m_bDownloadFailed only when a hint label is assigned.
    /// </summary>
    public void ChangeDownloadState( GameIconControl.DownloadState state, string postString = "" )
    {
        m_DownloadState = state;

        switch( state )
        {
        case GameIconControl.DownloadState.Idle:
            {
                if( m_DownloadHintLabel != null )
                {
                    m_DownloadHintLabel.transform.parent.gameObject.SetActive( false );
                }
                break;
            }
        case GameIconControl.DownloadState.Loading:
            {
                m_DownloadTimer.Reset();

                if( m_DownloadHintLabel != null )
                {
                    m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                    m_DownloadHintLabel.text = MultLang.GetText( Txt.GAMEICON_DOWNLOAD ) + postString;
                }
                break;
            }
        case GameIconControl.DownloadState.Finish:
            {
                {
                    if( m_DownloadHintLabel != null )
                    {
                        m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                        m_DownloadHintLabel.text = string.Empty;
                    }
                }
                
                // Finish goes straight on to Idle, which hides the label's parent again, so the
                // stored state ends as Idle.
                ChangeDownloadState( GameIconControl.DownloadState.Idle );
                break;
            }
        case GameIconControl.DownloadState.Waiting:
            {
                {
                    if( m_DownloadHintLabel != null )
                    {
                        m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                        m_DownloadHintLabel.text = MultLang.GetText( Txt.GMAEICON_DOWNLOAD_WAIT ) + postString;
                    }
                }
                break;
            }
        case GameIconControl.DownloadState.Reload:
            {
                if( m_DownloadHintLabel != null )
                {
                    m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                    m_DownloadHintLabel.text = string.Empty;
                }
                break;
            }
        case GameIconControl.DownloadState.NoSpace:
            {
                if( m_DownloadHintLabel != null )
                {
                    m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                    m_DownloadHintLabel.text = MultLang.GetText( Txt.GAMEICON_DOWNLOAD_NO_SPACE ) + postString;
                    m_bDownloadFailed = true;
                }
                break;
            }
        case GameIconControl.DownloadState.Error:
            {
                if( m_DownloadHintLabel != null )
                {
                    m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                    m_DownloadHintLabel.text = MultLang.GetText( Txt.GAMEICON_DOWNLOAD_FAIL ) + postString;
                    m_bDownloadFailed = true;
                }
                break;
            }
        case GameIconControl.DownloadState.TimeOut:
            {
                if( m_DownloadHintLabel != null )
                {
                    m_DownloadHintLabel.transform.parent.gameObject.SetActive( true );
                    m_DownloadHintLabel.text = MultLang.GetText( Txt.GAMEICON_DOWNLOAD_TIMEOUT ) + postString;
                    m_bDownloadFailed = true;
                }
                break;
            }
        }
    }
#endregion
}

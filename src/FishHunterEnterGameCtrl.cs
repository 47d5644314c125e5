/*
 * Drives the FishHunter entry window. On Start it requests the jackpot winner list from the
 * server, and the callback turns each JSON record into a JPWinnerData and spawns one winner box
 * per record under a grid. An opener calls SetEnterGameInfo and SetBtnDataAndCreatBtn; the latter
 * checks four bet slots against the player's level and VIP level and spawns one bet button for
 * each. Update shows a loading circle until the list arrives or a timeout passes, keeps the
 * jackpot label in step with the lobby and toggles the scroll arrows. When a bet button raises its
 * enter event, the window sends the enter-game command and closes with a shrink tween.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// for TableGame FishHunter : EnterGameUI Controller
/// </summary>
public class FishHunterEnterGameCtrl : MonoBehaviour
{
    /// <summary>
    /// Holds one jackpot winner row as built by AnalyzeWinnerDataJson and passed to
    /// JPWinnerBoxCtrl.SetWinnerData; FBID is empty when the winner's third-party type is not
    /// facebook.
    /// </summary>
    public class JPWinnerData
    {
        public string PlayerName;
        public string Country;
        public string FBID;
        public string UserID;
        public double WinNum;
        public short VipLv;

        /// <summary>
        /// The parameter order (name, win, country, VIP, FB id, user id) differs from the field
        /// order, and callers pass arguments by position, so keep the two in step.
        /// </summary>
        public JPWinnerData(string _playerName , double _winNum , string _countryName , short _vipLv , string _fbID , string _userID)
        {
            PlayerName  = _playerName;
            Country     = _countryName;
            FBID        = _fbID;
            UserID      = _userID;
            WinNum      = _winNum;
            VipLv       = _vipLv;
        }
    }

    /// <summary>
    /// Describes one bet button. Unlocked buttons carry BetNum and have RestrictionLevel -1. Locked
    /// buttons carry the required level in RestrictionLevel and have BetNum -1. Every button keeps
    /// its VIP limit in LockVipLevel.
    /// </summary>
    public class BtnBoxCtrlData
    {
        public BetBtnBoxCtrl.BtnType ButtonBoxType;
        public int RestrictionLevel;
        public double BetNum;
        public short LockVipLevel;
        public BtnBoxCtrlData(BetBtnBoxCtrl.BtnType _type , short _vip , int _level = -1 , double _betNum = -1 )
        {
            ButtonBoxType   = _type;
            RestrictionLevel= _level;
            BetNum          = _betNum;
            LockVipLevel    = _vip;
        }
    }

    /// <summary>
    /// Set by SetEnterGameInfo when the window is opened; EnterGameEvent sends the enter command
    /// only when this is non-null.
    /// </summary>
    private TableGameMenuItem   m_EnterGameInfo;
    [SerializeField]
    private GameObject          m_JackpotPoolCount;

    [SerializeField]
    private GameObject          m_WinnerListObj;
    [SerializeField]
    private GameObject          m_WinnerBoxPrefab;

    [SerializeField]
    private GameObject          m_ButtonListObj;
    [SerializeField]
    private GameObject          m_ButtonBoxPrefab;

    [SerializeField]
    private GameObject          m_LoadingCircleObj;
    /// <summary>
    /// Starts true so the circle shows from the first frame. The winner-list callback or the
    /// timeout in Update clears it, and the scroll arrows are checked only after that.
    /// </summary>
    private bool                m_bIsLoading = true;

    [SerializeField]
    private GameObject          m_ArrowSymbolR;
    [SerializeField]
    private GameObject          m_ArrowSymbolL;
    private float               m_ScrollMoveNum;

    /// <summary>
    /// Set once the enter command is sent, so a winner-list reply that arrives while the window is
    /// closing is ignored.
    /// </summary>
    private bool                m_bIsEnterGame;

    //==== magic number ====
    private float               m_fAppearTime       = 0.2f;
    /// <summary>
    /// Timeout limit handed to m_TimeOutTimer.IsAbove; if no usable reply arrives within it, the
    /// loading circle is hidden anyway.
    /// </summary>
    private float               m_fLoadingTimeOut   = 10f;
    private Timer               m_TimeOutTimer;


    //=========================================================================================
    void Start()
    {
        // Reset in Start, the same moment the winner-list request goes out, so the timeout counts
        // from the request.
        m_TimeOutTimer = new Timer();
        m_TimeOutTimer.Reset();

        SendGetJPWinnerList();
    }

    //=========================================================================================
    /// <summary>
    /// loading circle && check left right symbol
    /// </summary>
    void Update()
    {
        // Runs every frame, so the circle follows m_bIsLoading without separate show or hide
        // calls.
        m_LoadingCircleObj.SetActive( m_bIsLoading );
        if ( m_TimeOutTimer.IsAbove( m_fLoadingTimeOut , true ) && m_bIsLoading )
        {
            m_bIsLoading = false;
        }

        // ==== check jackpotNum ====
        if ( m_JackpotPoolCount.GetComponent<UILabel>().text != TableGameMenu.Instance.GetFishHunterJackpotNum )
        {
            // Written only when the lobby's jackpot string differs from what the label already
            // shows.
            m_JackpotPoolCount.GetComponent<UILabel>().text = TableGameMenu.Instance.GetFishHunterJackpotNum;
        }

        if ( !m_bIsLoading )
        {
            // Arrow state depends on the filled scroll view, so it is skipped while the list is
            // still loading.
            CheckArrowSymbol();
        }

    }

    //=========================================================================================
    public void SetEnterGameInfo( TableGameMenuItem tgmi )
    {
        m_EnterGameInfo = tgmi;
    }

    //=========================================================================================
    /// <summary>
    /// Player Data >= BetBtn Data => unlock
    /// </summary>
    public void SetBtnDataAndCreatBtn( int[] _limitLv , Int16[] _limitVIPLv , int [] _betValue )
    {
        // Expects each of the three arrays to hold at least four entries (indices 0 to 3), as
        // filled by FishHunterOpenUI. The player's level and VIP level are read once, before the
        // loop.
        int playerLv    = PlayerData.Instance.m_iLvNum;
        int playerVIPLv = PlayerData.Instance.m_iVIPLv;

        List<BtnBoxCtrlData> BetBtnList = new List<BtnBoxCtrlData>();

        // Walks the slots from index 3 down to 0, so the button list, and the grid built from it,
        // runs in reverse of the array order.
        for ( int i = 3 ; i >= 0 ; i-- )
        {
            BtnBoxCtrlData dataTmp = null;

            //=== Level >= limit ===
            if ( playerLv >= _limitLv[i] )
            {
                //=== VIP < 8 ===
                if ( playerVIPLv >= _limitVIPLv[i] + 1 && _limitVIPLv[i] >= 0 )
                {
                    // Level met, so the button is unlocked. The JP variant needs a VIP limit of 0
                    // or more and a player VIP level above that limit. For example, a limit of 2
                    // with player VIP 3 gives 3 >= 3, a JP button; player VIP 2, or a limit of -1,
                    // gives the no-JP button below.
                    dataTmp = new BtnBoxCtrlData( BetBtnBoxCtrl.BtnType.UNLOCK_JP_BTN , _limitVIPLv[i] , -1 , _betValue[i] );
                }
                //=== VIP == lock or unlock JP ===
                else
                {
                    dataTmp = new BtnBoxCtrlData( BetBtnBoxCtrl.BtnType.UNLOCK_NO_JP_BTN , _limitVIPLv[i] , -1 , _betValue[i] );
                }
            }
            else
            {
                //=== VIP < 8 ===
                if ( playerVIPLv >= _limitVIPLv[i] + 1 && _limitVIPLv[i] >= 0 )
                {
                    // Level not met, so the button is locked and stores the required level instead
                    // of a bet value; the JP choice uses the same VIP test as the unlocked branch.
                    dataTmp = new BtnBoxCtrlData( BetBtnBoxCtrl.BtnType.LOCK_JP_BTN , _limitVIPLv[i] , _limitLv[i] , -1 );
                }
                //=== VIP == lock or unlock JP ===
                else
                {
                    dataTmp = new BtnBoxCtrlData( BetBtnBoxCtrl.BtnType.LOCK_NO_JP_BTN , _limitVIPLv[i] , _limitLv[i] , -1 );
                }

            }

            BetBtnList.Add( dataTmp );
        }

        SetBetBtnList( BetBtnList );
    }

    //=========================================================================================
    public void CloseUI()
    {
        // Closing is refused while the lobby loading circle is showing.
        if (LobbyHost.Instance.getIsLoadingCircleShow())
        {
            return;
        }

        if(LobbyHostAgent.Instance != null)
        {
            // Clears the flag that the opener set, which lets another front window be opened.
            LobbyHostAgent.Instance.SetIsSomethingShowInFront( false );
        }

        //=== play Audio ===
        if ( MainGameAudioManager.Instance != null )
        {
            MainGameAudioManager.Instance.PlayCloseUISound();
        }
    
        // Shrinks the window to zero over m_fAppearTime. When the tween finishes it calls
        // DestroyThis by name on this object, so renaming that method would leave the window alive
        // at zero scale.
        TweenScale ts   = TweenScale.Begin ( this.gameObject, m_fAppearTime, Vector3.zero );
        ts.method       = UITweener.Method.EaseOut;
        ts.eventReceiver= this.gameObject;
        ts.callWhenFinished = "DestroyThis";
        
    }

    //=========================================================================================
    void DestroyThis()
    {
        GameObject.Destroy( this.gameObject );
    }


    //=========================================================================================
    /// <summary>
    /// check left right symbbol show or not
    /// </summary>
    void CheckArrowSymbol()
    {
       UIProgressBar progressBar = m_WinnerListObj.GetComponent<UIProgressBar>();

        //=== no scroll event ===
       if ( m_WinnerListObj.GetComponent<UIScrollView>().enabled == false )
       {
           // The scroll view is disabled when there are four or fewer winners or none at all, and
           // both arrows are then hidden.
           m_ArrowSymbolR.SetActive( false );
           m_ArrowSymbolL.SetActive( false );
       }
        //=== left === 
       else if ( progressBar.value < 0.05 )
       {
           // A progress value below 0.05 means the list is at its start, so only the right arrow
           // is shown.
           m_ArrowSymbolL.SetActive( false );
           m_ArrowSymbolR.SetActive( true  );
       }
        //=== right ===
       else if ( progressBar.value > 0.95 )
       {
           // Above 0.95 the list is at its end and only the left arrow is shown; any value in
           // between shows both.
           m_ArrowSymbolR.SetActive( false );
           m_ArrowSymbolL.SetActive( true  );
       }
       else
       {
           m_ArrowSymbolR.SetActive( true );
           m_ArrowSymbolL.SetActive( true );
       }
         
    }

    //=========================================================================================
    /// <summary>
    /// set Deployment Winner Box
    /// </summary>
    private void SetWinnerList( List<JPWinnerData> _dataList )
    {
        // Called only with a non-empty list, because the callback returns earlier when the server
        // sends no winners.
        int winnerCount = _dataList.Count;

        for ( int i = 0; i < winnerCount; i++ )
        {
            JPWinnerData _data   = _dataList[i];

            //=== create winnerBox ===
            GameObject winnerBox = NGUITools.AddChild( m_WinnerListObj , m_WinnerBoxPrefab );

            winnerBox.SetActive( true );

            JPWinnerBoxCtrl winnerBoxCtrl= winnerBox.GetComponent<JPWinnerBoxCtrl>();
            winnerBoxCtrl.SetWinnerData( _data );

            if ( m_WinnerListObj != null )
            {
                //=== Set Drag ===
                UIScrollView sc = m_WinnerListObj.GetComponent<UIScrollView>();
                // Each box gets a UIDragScrollView bound to the list's scroll view, so dragging on
                // a box scrolls the whole list.
                winnerBox.AddComponent<UIDragScrollView>().scrollView = sc;

                //=== drag control ===
                if ( winnerCount <= 4 )
                {
                    // With four or fewer winners, scrolling is switched off, which also makes
                    // CheckArrowSymbol hide both arrows. For example, 3 winners disables it and 5
                    // leaves it on.
                    sc.enabled = false;
                }
            }
        }

        if ( m_WinnerListObj != null )
        {
            // === Grid Reposition ===
            UIGrid grid = m_WinnerListObj.GetComponent<UIGrid>();
            if ( grid != null )
            {
                // Lays out all the new children in one pass after every box has been added.
                grid.Reposition();
            }
        }
    }

    //=========================================================================================
    /// <summary>
    /// set Deployment BetBtn Box
    /// </summary>
    private void SetBetBtnList( List<BtnBoxCtrlData> _dataList )
    {
        int btnCount = _dataList.Count;

        for ( int i = 0 ; i < btnCount; i++ )
        {
            BtnBoxCtrlData _data = _dataList[i];

            //=== create betBtnBox ===
            GameObject betBtnBox   = NGUITools.AddChild( m_ButtonListObj , m_ButtonBoxPrefab );

            BetBtnBoxCtrl btnCtrl  = betBtnBox.GetComponent<BetBtnBoxCtrl>();

            betBtnBox.SetActive( true );

            btnCtrl.SaveBoxData( _data );
            // Every button reports presses through EnterGameBtnEvent, and each one is handled by
            // EnterGameEvent.
            btnCtrl.EnterGameBtnEvent +=  EnterGameEvent;
        }


        if ( m_ButtonListObj != null )
        {
            // === Grid Reposition ===
            UIGrid grid = m_ButtonListObj.GetComponent<UIGrid>();
            if ( grid != null )
            {
                 grid.Reposition();
            }
        }
    }

    //=========================================================================================
    private void EnterGameEvent()
    {
        if ( m_EnterGameInfo != null )
        {
            TableGameMenu.Instance.SendClickTableGameCmd( m_EnterGameInfo );
            // Marks that the game is being entered, so a late winner-list callback returns early.
            m_bIsEnterGame = true;
        }
        else
        {
            Debug.LogError( "TableGame Enter Game UI Error: m_EnterGameInfo is null" );
        }

        // Closes even when m_EnterGameInfo is null, so the window does not stay up after a press.
        CloseUI();
    }

    //=========================================================================================
    private void SendGetJPWinnerList()
    {
        // Outside network mode no request is sent, and the loading circle stays until the timeout
        // in Update hides it.
        if( !GameManager.m_bIsNetworkMode )
            return;

        string cmd  = "GET_TS_JP_WINNER";
        // Builds the payload {"cmd":"GET_TS_JP_WINNER"} by string concatenation.
        string args = "{\"cmd\":\"" + cmd + "\"}";

        NetworkConnt.Instance.sendCmd( CMD.GET_TS_JP_WINNER , 
            args, CmdData.LEVEL.IGNORE_BUT_RETRY , GetJPWinnerListCallBack );
    }

    //=========================================================================================
    private void GetJPWinnerListCallBack( string sArkType , Ark.ArkClient.ResultStatus status , JSON cmdData , string sSN , WWW www , JSON extraLocalData )
    {
        // Returns without touching the UI once the player has started entering a game.
        if ( m_bIsEnterGame || this.gameObject == null)
        {
            return;
        }

        if ( status != Ark.ArkClient.ResultStatus.Ok )
        {
            // A failed status, or missing data below, leaves m_bIsLoading true, so the circle
            // disappears only at the timeout.
            Debug.LogError( "GetJPWinnerListCallBack: arkType=" + sArkType + " arkStatus=" + status + " error=" + www.error );
            return;
        }
        else if ( cmdData == null )
        {
            Debug.LogError( "[ GetJPWinnerListCallBack ] sArkType="+sArkType+" arkStatus="+status+" arkData=null  sn=" + sSN );
            return;
        }
        else
            Debug.Log( 
                "OnDataReceived: [" + sSN + "]\n" +
                "----- TigerShark JP WinnerList Begin -----\n" +
                cmdData.serialized + "\n" +
                "----- End -----\n" ,
                Debug.PrintLevel.all );

        try
        {
            // Reads the winner records from the "data" array of the reply.
            JSON[] jsonDataAry = cmdData.ToArray<JSON>( "data" );

            //=== 無得獎者獲得資料 ===
            if ( jsonDataAry.Length <= 0 )
            {
                // With no winners, the circle is hidden and the scroll view is disabled, so both
                // arrows stay hidden.
                m_bIsLoading = false;
                m_WinnerListObj.GetComponent<UIScrollView>().enabled = false;
                return;
            } 

            List<JPWinnerData> dataList = new List<JPWinnerData>();

            foreach ( JSON jsonData in jsonDataAry )
            {
                dataList.Add( AnalyzeWinnerDataJson( jsonData ) );
            }

            // All records are parsed before any box is created, so a parse failure creates no
            // boxes.
            SetWinnerList( dataList );
            m_bIsLoading = false;

        }
        catch ( Exception e )
        {
            // Any exception is only logged; m_bIsLoading stays true until the timeout.
            Debug.LogError( e.ToString() );
        }

    }

    //=========================================================================================
    private JPWinnerData AnalyzeWinnerDataJson( JSON _jsonData )
    {
        string playerName;  string countryName;
        string FBID;        string userID;      string ThirdID;
        double winNum;      short VipLv;
        
        // ThirdID stays empty unless the third-party block has the type facebook, and this value
        // is stored as the winner's FBID.
        ThirdID     = string.Empty;
        userID      = _jsonData.ToString( "user_id" );
        countryName = _jsonData.ToString( "country" );
        playerName  = _jsonData.ToString( "nickname" );
        VipLv       = _jsonData.ToInt16 ( "vip" );
        winNum      = _jsonData.ToDouble( "award" );

        JSON jsonData = _jsonData.ToJSON( "third_party_info" );

        if ( jsonData.ToString( "type" ) == "facebook" )
        {
            ThirdID   = jsonData.ToString( "id" );
        }

        JPWinnerData dataTmp = new JPWinnerData( playerName , winNum , countryName , VipLv , ThirdID , userID );

        return dataTmp;
    }


    //=========================================================================================
    private List<JPWinnerData> SetFakeData()
    {
        // Builds seven sample rows in the shape of parsed data: six identical ones and one with a
        // long nickname.
        List<JPWinnerData> testdataList = new List<JPWinnerData>();

        for ( int i = 0 ; i < 6 ; i++ )
        {
            JPWinnerData testdataTmp = new JPWinnerData( "測試玩家" , 878787878787 , "JP" , 3 , "100000000000001" , "10000045" );
            testdataList.Add( testdataTmp );
        }

        JPWinnerData testdataTmp1 = new JPWinnerData( "測試玩家超長暱稱顯示用範例名稱測試測試測試" , 878787878787 , "JP" , 5 , "100000000000001" , "10000045" );
        testdataList.Add( testdataTmp1 );

        return testdataList;
    }

    private List<BtnBoxCtrlData> SetBtnFakeData()
    {
        List<BtnBoxCtrlData> testdataList = new List< BtnBoxCtrlData>();
        // A single locked, no-JP sample button with VIP limit 1 and required level 60.
        testdataList.Add( new BtnBoxCtrlData( BetBtnBoxCtrl.BtnType.LOCK_NO_JP_BTN , 1 , 60, -1 ) );

        return testdataList;
    }


}//end of class

/*
 * Drives the lobby's ticket-game entry. On Awake it either asks the server which ticket games are
 * switched on, showing a loading circle with the enter button disabled, or unlocks the button
 * straight away. The server reply arrives through ReceiveTicketLobbyInfo and is parsed into
 * TicketGameData's shared TicketGameInfoList; the parser only raises m_IsDataReady. Update then
 * hides the circle and re-enables the button, or gives up waiting after five seconds. The press
 * handlers load scenes through GameManager or place game prefabs under m_GamePanel, and the
 * FlyCoin/FlyGem methods toggle the fly animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GemPartyHost : MonoSingleton<GemPartyHost>
{
    // obj of Gem's happy party

    public GameObject m_MsgPanel = null;
    public GameObject m_GamePanel = null;

    public SocialUIStarter m_SocialUIStarter = null;

    // show the robot gem obj and it's word
    public GameObject m_GemFlyObj = null;
    // the coin fly animation
    public GameObject m_CoinFlyObj = null;

    // show it when from lobby go to game
    public GameObject m_BigLoadingCircle = null;
    // show it to wait info come.
    public GameObject m_LoadingCircle = null;

    public UIButton m_GemPartyEnterButton = null;

    GemPartyMsg msgHandler = null;
    GameObject m_GemGameObj = null;

    /// <summary>
    /// Selects the server-request path in Awake and gates the hand-off in Update; when false the
    /// button is usable at once and the ticket list stays empty.
    /// </summary>
    bool m_IsServerTicketGameInfoUse = false;
    /// <summary>
    /// Raised by the parser when a reply is stored and reset by Update, so the UI change is applied
    /// once, from the frame loop.
    /// </summary>
    bool m_IsDataReady = false;
    /// <summary>
    /// Checked by OpenMsg; it can become true while the button component is still disabled, because
    /// the timeout path in Update sets only this flag.
    /// </summary>
    bool m_IsButtonCanPress = false;

    Timer m_Timer = new Timer();
    /// <summary>
    /// Arms the five-second wait in Update; it is set only when a request is actually sent.
    /// </summary>
    bool m_TimerUse = false;

    private void Awake()
    {
        if (m_BigLoadingCircle != null) 
        { 
            m_BigLoadingCircle.SetActive( false );
        }

        // Cleared before either path so games from an earlier lobby visit do not linger.
        TicketGameData.Instance.TicketGameInfoList.Clear();

        if (m_IsServerTicketGameInfoUse)
        {
            m_IsButtonCanPress = false;

            m_LoadingCircle.SetActive(true);
            m_GemPartyEnterButton.enabled = m_IsButtonCanPress;
            m_IsDataReady = false;

            // The handler is subscribed before the request is sent so a fast reply is not missed;
            // OnDisable removes it.
            NetworkConnt.Instance.ReceiveTicketLobbyInfoEvent += ReceiveTicketLobbyInfo;
            NetworkConnt.Instance.SendGetTicketLobbyInfo();
            // Starts the wait that Update measures against 5 seconds.
            m_Timer.Reset();
            m_TimerUse = true;
        }
        else
        {
            TicketGameData.Instance.TicketGameInfoList.Clear();
            m_LoadingCircle.SetActive(false);

            m_IsButtonCanPress = true;

            m_TimerUse = false;
            m_IsDataReady = false;
        }
    }//private void Awake()

    void ReceiveTicketLobbyInfo(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        // A positive code means an error; returning here leaves m_IsDataReady false, so the
        // loading circle stays up until Update's timeout.
        if (args.m_iCode > 0)
        {
            Debug.LogError("Ticket Lobby Info Error Code is " + args.m_iCode);
            return;
        }
        if (args.m_Data == null)
        {
            Debug.LogError("Ticket Lobby Info Data is empty!!!check to null");
            return;
        }
        
        //{"bubbleTicket":"on","cloudPartyTicket":"off","machineTicket":"on","olympusTicket":"on","slotMachineTicket":"on","superSlotTicket":"on"}
        try
        {
            // Exceptions from parsing, such as a null value in the dictionary, are logged, and
            // m_IsDataReady is then left unset.
            ParserTicketLobbyInfo(args.m_Data);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    void ParserTicketLobbyInfo(IDictionary dataDic)
    {
        // Each key becomes one entry, and only a value whose text is exactly "on" counts as
        // available, so "off" or "On" both give false.
        TicketGameData.Instance.TicketGameInfoList.Clear();
        foreach (string key in dataDic.Keys)
        {
            TicketGameInfo mTicketGameInfo = new TicketGameInfo();
            mTicketGameInfo.m_strGameNm = key;
            mTicketGameInfo.m_bAvailable = (dataDic[key].ToString() == "on") ? true : false;

            TicketGameData.Instance.TicketGameInfoList.Add(mTicketGameInfo);
        }
        
        m_IsDataReady = true;
    }

    void OnDisable()
    {
        // Removing a handler that Awake never added is harmless for a C# event, so this is fine on
        // both paths.
        NetworkConnt.Instance.ReceiveTicketLobbyInfoEvent -= ReceiveTicketLobbyInfo;
    }

    private void Update()
    {
        // Applies a parsed reply once; clearing m_IsDataReady first stops it from running again on
        // the next frame.
        if (m_IsServerTicketGameInfoUse && m_IsDataReady)
        {
            m_IsDataReady = false;
            m_IsButtonCanPress = true;
            m_LoadingCircle.SetActive(false);
            m_GemPartyEnterButton.enabled = m_IsButtonCanPress;
        }

        // Timeout path: with no reply after 5 seconds it hides the circle and lets OpenMsg
        // proceed, but m_GemPartyEnterButton.enabled is not changed here.
        if ( m_TimerUse && m_Timer.IsAbove(5.0f, false) && ! m_IsDataReady )
        {
            m_TimerUse = false;
            
            m_LoadingCircle.SetActive(false);
            m_IsButtonCanPress = true;
        }

    }//private void Update()    

    void OpenMsg()
    {
        // Presses are ignored until data has arrived or the wait has timed out.
        if( m_IsButtonCanPress == false )
        {
            Debug.LogWarning("Ticket Lobby info not ready, button can't action ");
            return;
        }

        LobbyHost.Instance.ActiveLoadingPanel(true);

        MainGameAudioManager.Instance.PlayDoUISound(true);

        GameManager.Instance.LoadPassSceneToTicketCenter();
    }

    void GemMsgClosed()
    {
        if ( LobbyHostAgent.Instance != null )
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
    }

    void SpinForRichPress()
    {
        MainGameAudioManager.Instance.PlayStartMachineSound();
        m_SocialUIStarter.startLuckyWheel();
    }

    void SuperSlotPress()
    {
        GameObject obj = (GameObject)Resources.Load("TripleSevenMachine");
        if (obj != null)
        {
            MainGameAudioManager.Instance.PlayStartMachineSound();
            MainGameAudioManager.Instance.StopLobbyBGM();

            Debug.Log("obj != null");
            m_GemGameObj = (GameObject)UnityEngine.Object.Instantiate(obj);
            Vector3 cachedLScale = m_GemGameObj.transform.localScale;

            // Assigning transform.parent keeps the world transform, which alters local scale, so
            // the prefab's scale is cached first and then restored on pad-sized screens or
            // replaced with 0.9.
            m_GemGameObj.transform.parent = m_GamePanel.transform;
            if (BaseFunc.IsPadScale)
            {
                m_GemGameObj.transform.localScale = cachedLScale;
            }
            else
            {
                m_GemGameObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
            // Places the instance 10 units below the panel origin and 1 unit forward; the layer
            // change that follows applies to the root object only, not its children.
            m_GemGameObj.transform.localPosition = new Vector3(Vector3.zero.x, -10, 1);
            m_GemGameObj.layer = LayerMask.NameToLayer("MSG_ZORDER");
        }
    }

    void MarioGamePress()
    {
        // Same set-up as SuperSlotPress, except the instance is not kept in m_GemGameObj and the
        // non-pad scale keeps z at 1.
        GameObject obj = (GameObject)Resources.Load("MarioGame_newOne");
        if (obj != null)
        {
            MainGameAudioManager.Instance.PlayStartMachineSound();
            MainGameAudioManager.Instance.StopLobbyBGM();

            GameObject ObjGemGame = (GameObject)UnityEngine.Object.Instantiate(obj);

            if (ObjGemGame == null) 
            {
                Debug.LogError("[GemPartyHost] [MarioGamePress]    clone MarioGameUpdater failed");
                return;
            }

            Vector3 cachedLScale = ObjGemGame.transform.localScale;

            ObjGemGame.transform.parent = m_GamePanel.transform;
            if (BaseFunc.IsPadScale)
            {
                ObjGemGame.transform.localScale = cachedLScale;
            }
            else
            {
                ObjGemGame.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
            ObjGemGame.transform.localPosition = new Vector3(Vector3.zero.x, -10, 1);
            ObjGemGame.layer = LayerMask.NameToLayer("MSG_ZORDER");
        }
        else
        {
            Debug.LogError("[GemPartyHost] [MarioGamePress]   Resources.Load( \"MarioGame\" ) failed");
        }
    }

    void MonsterBarPress()
    {
        LoadTicketGame(TicketGameData.Instance.Name(TicketGameData.Key.MonsterBar) );
    }

    void OlympusPress()
    {
        LoadTicketGame(TicketGameData.Instance.Name(TicketGameData.Key.Olympus));
    }

    void HotChiliesPress()
    {
        LoadTicketGame(TicketGameData.Instance.Name(TicketGameData.Key.HotChilies));
    }

    void LoadTicketGame(string strName)
    {
        // The big circle covers the scene switch; Awake hides it again when this host is next
        // created.
        if (m_BigLoadingCircle != null) 
        {
            m_BigLoadingCircle.SetActive(true);
        }
        GameManager.Instance.LoadPassSceneToTicketGame(strName);
    }

    /// <summary>
    /// Null-checked toggle, so nothing happens when the coin fly object is not assigned;
    /// FlyGemSetActive works the same way.
    /// </summary>
    public void FlyCoinSetActive(bool bActive)
    {
        if (m_CoinFlyObj != null)
        {
            m_CoinFlyObj.SetActive(bActive);
        }
    }

    public void FlyGemSetActive(bool bActive)
    {
        if (m_GemFlyObj != null)
        {
            m_GemFlyObj.SetActive(bActive);
        }
    }

}

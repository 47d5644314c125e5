/*
 * Opens the FishHunter entry window and supplies its bet-button data. Update polls until the
 * lobby's table-game list is non-empty; SetBetBtnData then copies the four bet slots of the game
 * with ID 304 into fixed arrays and clears m_bIsInit. OpenUI instantiates the window, passes it
 * the menu item and, once the data is ready, the arrays, then grows it in with a tween. If the
 * data is not ready yet, the window opens without bet buttons.
 */
using UnityEngine;

using System;
using System.Collections;
using Fai;
/// <summary>
/// for TableGame FishHunter : EnterGameUI open Setting
/// </summary>
public class FishHunterOpenUI : MonoBehaviour 
{
    //==== public variabke ====
    [SerializeField]
    private GameObject m_UIPrefab;
    [SerializeField]
    private GameObject m_TargetObj;
    [SerializeField]
    private Vector3 m_Position = new Vector3(0f,0f,0f);
    [SerializeField]
    private float m_fAppearTime = 0.2f;

    /// <summary>
    /// Stays true until four bet slots have been copied; both Update and OpenUI check it.
    /// </summary>
    private bool m_bIsInit = true;
    /// <summary>
    /// Each array has four entries, matching the indices 0 to 3 that
    /// FishHunterEnterGameCtrl.SetBtnDataAndCreatBtn reads.
    /// </summary>
    private int[]   m_iLimitLv   = new int[4];
    private Int16[] m_sLimitVIPLv= new Int16[4];
    private int[]   m_iBetValue  = new int[4];

    //=========================================================================================
    public void OpenUI( TableGameMenuItem tgmi )
    {
        //=== forbid dobulbe click ===
        if(LobbyHostAgent.Instance != null)
        {
            // Refuses to open while a front window is marked; FishHunterEnterGameCtrl.CloseUI
            // clears the flag.
            if(LobbyHostAgent.Instance.GetIsSomethingShowInFront())
            {
                return;
            }

            LobbyHostAgent.Instance.SetIsSomethingShowInFront( true );
        }

        GameObject go = Instantiate(m_UIPrefab
                                 , m_TargetObj.transform.position
                                 , Quaternion.identity) as GameObject;
        go.transform.parent = m_TargetObj.transform;
        // Starts at zero scale so the tween below grows the window to full size.
        go.transform.localScale = new Vector3(0f, 0f, 0f);
        go.transform.localPosition = m_Position;

        go.GetComponent<FishHunterEnterGameCtrl>().SetEnterGameInfo( tgmi );
        
        if ( !m_bIsInit )
        {
            go.GetComponent<FishHunterEnterGameCtrl>().SetBtnDataAndCreatBtn( m_iLimitLv , m_sLimitVIPLv , m_iBetValue );
        }

        TweenScale ts    = TweenScale.Begin(go, m_fAppearTime, Vector3.one);
        ts.method         = UITweener.Method.EaseOut;

        //==== play UI Open sound ====
        if( MainGameAudioManager.Instance != null )
        {
            MainGameAudioManager.Instance.PlayOpenUISound();
        }

    }


    //=========================================================================================
    private void SetBetBtnData()
    {
        System.Collections.IList _dataGetInList = null;

        //=== 取表格遊戲魚機資料 ===
        foreach( GameInfo _gameInfoss in TableGameData.Instance.TableGameInfoList )
        {
            // Takes the bet list of the entry with game ID 304; if several entries match, the last
            // one is used.
            if( _gameInfoss.m_iGameID == 304 )
            {
                _dataGetInList = _gameInfoss.m_BetUIInfoList;
            }
        }

        //=== is null || not 4 item ===
        if( _dataGetInList == null || _dataGetInList.Count != 4 )
        {
            // With a missing list, or with fewer or more than four slots, m_bIsInit stays true and
            // Update retries every frame.
            return;
        }

        int i = 0;

        //=== foreach judge bet button is lock or unlock ===
        foreach ( System.Collections.IDictionary _dataGetIn in _dataGetInList )
        {
            // Slots are copied in server list order, so slot i here is index i in the button
            // checks.
            m_iLimitLv[ i ]    = System.Convert.ToInt32( _dataGetIn["limited_level"]     );
            m_sLimitVIPLv[ i ] = System.Convert.ToInt16( _dataGetIn["limited_vip_level"]);
            m_iBetValue[ i ]   = System.Convert.ToInt32( _dataGetIn["bet_value"]         );

            i++;
        }

        m_bIsInit = false;
    }

    //=========================================================================================
    void Update()
    {
        //==== get table game info ===

        if ( m_bIsInit && TableGameData.Instance.TableGameInfoList.Count > 0 )
        {
            SetBetBtnData();
        }
    }




}//end of class

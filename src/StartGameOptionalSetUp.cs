/*
 * Runs a start-of-game setup when the wheel state controller reports its startup data. The event
 * handler reads the dictionary, stores the mystery_fortune total and raises a flag, but a nonzero
 * is_fever clears that flag again. On the next frame that finds the flag set, Update runs
 * StartGameSetUp once. That call closes the fever top object, resets its main-game alpha and
 * pushes the stored total to the diamond effect at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 啟動遊戲要額外做的設定 (例如: Fever 開遊戲 ...)
/// </summary>
public class StartGameOptionalSetUp : MonoBehaviour {

    public G31_DiamondSpecialEffectCtrl m_DiamondSpecialEffectCtrl;
    public G31_FeverTransitCtrl m_FeverTransitCtrl;
    public WheelStateController m_WheelStateController;

    private double m_dMainGameTotalJackpot = 0;

    private bool m_bIsSetStartGame = false;
    private int m_iFever = 0;

    void Awake()
    {
        // Added in Awake and removed in OnDestroy, so m_WheelStateController must be assigned
        // before this object wakes.
        m_WheelStateController.OnStartGameSetUpEvent += ReceiveStartGameSetUpEvent;
    }

    void Start () {
		
	}

    void OnDestroy()
    {
        m_WheelStateController.OnStartGameSetUpEvent -= ReceiveStartGameSetUpEvent;
    }
	
	// Update is called once per frame
	void Update () {
		
        if (m_bIsSetStartGame)
        {
            StartGameSetUp();
            m_bIsSetStartGame = false;
        }
	}

   /// <summary>
   /// 接收啟動伺服器回來的資訊，以整理 Fever 狀況與 Jackpot 資訊
   /// </summary>
    private void ReceiveStartGameSetUpEvent(IDictionary dataDic)
    {
        Debug.LogError(" ===== ReceiveStartGameSetUpEvent ===== ");
        try
        {
            // A failed cast, a missing key or a conversion error below goes to the catch, which
            // logs and leaves the later keys unread; a flag already raised stays raised.
            IDictionary d_option = (IDictionary)dataDic["option"];
            //壹千萬 累計點數
            if (d_option.Contains("mystery_fortune"))
            {
                m_dMainGameTotalJackpot = Convert.ToDouble(d_option["mystery_fortune"]);
                m_bIsSetStartGame = true;
            }

            IDictionary d_game_state = (IDictionary)dataDic["game_state"];
            if (d_game_state.Contains("is_fever"))
            {
                m_iFever = Convert.ToInt16(d_game_state["is_fever"]);

                if (m_iFever != 0)
                {
                    m_bIsSetStartGame = false;
                }
            }
        }
        catch
        {
            Debug.LogError("!!!! ReceiveStartGameSetUpEvent Error !!!!!");
        }
    }

    /// <summary>
    /// 啟動遊戲時所需要設定的
    /// </summary>
    private void StartGameSetUp()
    {
        Debug.LogError(" !!!!   StartGameSetUp  !!!!!");
        m_FeverTransitCtrl.m_FeverTopBarTween.CloseFeverTopObj();
        m_FeverTransitCtrl.m_FeverTopBarTween.TweenAlphaMainGameReset();
        m_DiamondSpecialEffectCtrl.UpdateMainGameTotalJackpotImmediate(m_dMainGameTotalJackpot);
    }
}

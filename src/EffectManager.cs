using UnityEngine;
using System;

/// <summary>
/// Plays the win effects of the main game (big, mega, super win) and the share panel that follows
/// a fever or bonus. When an effect ends it tells FinishPlayEffectEvent.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public enum EffectID
    {
        BigWin,
        MegaWin,
        SuperWin,
        FreeGame,
        BonusGame,
        LevelUp,
        EffectMAX
    }

    public delegate void CloseSharePanelCallback();

    public static event EventHandler FinishPlayEffectEvent;

    /// <summary>
    /// One object a win grade (BigWin, MegaWin, SuperWin); shown while its effect plays.
    /// </summary>
    public GameObject[] m_EffectObjects = new GameObject[0];
    public GameObject m_GarbageWin;
    public ShareAwardPanelCtrl m_SharePanel;
    public float m_fEffectTime = 3f;

    private EffectID m_PlayingEffect = EffectID.EffectMAX;
    private float m_fEffectEndTime;
    private CloseSharePanelCallback m_SharePanelCallback;

    public static void SendFinishPlayEffect(object sender)
    {
        if (FinishPlayEffectEvent != null)
        {
            FinishPlayEffectEvent(sender, EventArgs.Empty);
        }
    }

    void Update()
    {
        if (m_PlayingEffect != EffectID.EffectMAX && Time.time >= m_fEffectEndTime)
        {
            StopPlayingEffect();
        }
    }

    public bool IsEffectPlaying()
    {
        return m_PlayingEffect != EffectID.EffectMAX || m_SharePanelCallback != null;
    }

    /// <summary>
    /// The effect of a win grade; grades below BigWin have none.
    /// </summary>
    public void PlayWinEffect(GameData.WIN_TYPE winType)
    {
        switch (winType)
        {
            case GameData.WIN_TYPE.BigWin:
                PlayEffect(EffectID.BigWin);
                break;
            case GameData.WIN_TYPE.MegaWin:
                PlayEffect(EffectID.MegaWin);
                break;
            case GameData.WIN_TYPE.SuperWin:
                PlayEffect(EffectID.SuperWin);
                break;
            default:
                break;
        }
    }

    public void PlayEffect(EffectID effect)
    {
        StopPlayingEffect();
        m_PlayingEffect = effect;
        m_fEffectEndTime = Time.time + m_fEffectTime;
        GameData.Instance.m_shareEffectId = effect;
        if ((int)effect < m_EffectObjects.Length && m_EffectObjects[(int)effect] != null)
        {
            m_EffectObjects[(int)effect].SetActive(true);
        }
    }

    public void StopPlayingEffect()
    {
        if (m_PlayingEffect == EffectID.EffectMAX)
        {
            return;
        }
        if ((int)m_PlayingEffect < m_EffectObjects.Length && m_EffectObjects[(int)m_PlayingEffect] != null)
        {
            m_EffectObjects[(int)m_PlayingEffect].SetActive(false);
        }
        m_PlayingEffect = EffectID.EffectMAX;
        SendFinishPlayEffect(this);
    }

    /// <summary>
    /// Shows or hides every effect object at once (they start hidden).
    /// </summary>
    public void ActiveRootObjs(bool bActive)
    {
        foreach (GameObject obj in m_EffectObjects)
        {
            if (obj != null)
            {
                obj.SetActive(bActive);
            }
        }
    }

    /// <summary>
    /// The "garbage" win sparkle over the reels during small wins.
    /// </summary>
    public void activeGarbageWin(bool bActive)
    {
        m_GarbageWin.SetActive(bActive);
    }

    /// <summary>
    /// Shows the win of a fever or bonus on the share panel; the callback runs when it closes.
    /// </summary>
    public void OpenSharePanel(NewAwardProcessData.ShareAwardArgs args)
    {
        m_SharePanelCallback = args.callback;
        m_SharePanel.gameObject.SetActive(true);
        m_SharePanel.setWinNumLabel(args.dWinNum);
    }

    /// <summary>
    /// The share panel's close button.
    /// </summary>
    public void CloseSharePanel()
    {
        m_SharePanel.gameObject.SetActive(false);
        CloseSharePanelCallback callback = m_SharePanelCallback;
        m_SharePanelCallback = null;
        // The listeners hear of the close first, so the panel's own callback (a fever's end) has the last word.
        SendFinishPlayEffect(this);
        if (callback != null)
        {
            callback();
        }
    }
}

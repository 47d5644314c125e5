/*
 * Runs the second-stage card pick. It fades the stage in and reveals the card symbols when the
 * fade ends, takes one click per round and forwards the card index to AladdinFeverCore. It then
 * shows the picked card's symbol, darkens the others and finally fades the stage out. The fade
 * tweens call ShowScatterCardSymbol and PressDarkTweenColorReset by name when they finish, so
 * those names must stay unchanged. m_ClickCardIndex ties together the click, the darkening that
 * skips the picked card, and ScatterCardReset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AladdinScatterCardManager : MonoBehaviour
{
    public GameObject m_StageTwoParentObj;
    public AudioManager  m_FeverAudioManager;
    
    public List<GameObject> m_ScatterCardObjList = new List<GameObject>();
    TweenAlpha m_TweenAlpha = null;

    private bool m_bBtnEnable = true;

    private int m_ClickCardIndex = -1;
    
    private bool CanPress
    {
        get { return m_bBtnEnable; }
    }

    private void Awake()
    {
        m_TweenAlpha = m_StageTwoParentObj.GetComponent<TweenAlpha>();
        m_TweenAlpha.enabled = false;

        AddClickEventHandlers();
    }

    void Start()
    {        
        TweenAlphaReset();
    }
    
    void Update() { }

    private void AddClickEventHandlers()
    {
        for (int i = 0; i < m_ScatterCardObjList.Count; i++)
        {
            UIButtonEventSender board = UIButtonEventSender.AddTo(m_ScatterCardObjList[i].gameObject, OnItemClick);
            board.ID = i;
        }
    }

    /// <summary>
    /// Input locks on the first accepted click and stays locked until ScatterCardReset. The click
    /// plays sound 4 and sends the card's list index.
    /// </summary>
    private void OnItemClick(object sender, System.EventArgs e)
    {
        if (!CanPress)
        {
            Debug.Log("Can'tPress", Debug.PrintLevel.all);
            return;
        }
        m_bBtnEnable = false;

        UIButtonEventSender.OnTriggerArgs trigger = e as UIButtonEventSender.OnTriggerArgs;
        m_FeverAudioManager.PlaySound(4);
        m_ClickCardIndex = trigger.ID;
        AladdinFeverCore.Instance.SendCmdNextLevel(m_ClickCardIndex);
    }

    /// <summary>
    /// Sprite index is iSymbolNumber - 10, so symbol 14 shows sprite 4. It then plays the card's
    /// Animation component and sound 5; idx must be a valid card index.
    /// </summary>
    public void OnScatterCardClickSetData(int idx, int iSymbolNumber)
    {
        int iIndex = iSymbolNumber - 10;
        m_ClickCardIndex = idx;
        m_ScatterCardObjList[idx].GetComponent<AladdinScatterCard>().m_SpCardSymbol.ChangeSprite(iIndex);
        m_ScatterCardObjList[idx].GetComponent<Animation>().GetComponent<Animation>().Play();
        m_FeverAudioManager.PlaySound(5);
    }

    /// <summary>
    /// 闇化及揭開點選後的其他card 以及改變card的sprite
    /// ScatterCardManager負責管理
    /// </summary>
    public void ReceiveScatterCardPressDarkValue(int[] iScatterCardAry)
    {      
        // Only values from 10 to 18 change a card's sprite, so 13 becomes sprite 3; other values
        // keep the current sprite. Every card except the clicked one loses its back and darkens.
        // The array must not be longer than the card list.
        for (int i = 0; i < iScatterCardAry.Length; i++)
        {      
            AladdinScatterCard sCard = m_ScatterCardObjList[i].GetComponent<AladdinScatterCard>();
            if (iScatterCardAry[i] >= 10 && iScatterCardAry[i] <= 18)
            {
                sCard.m_SpCardSymbol.ChangeSprite(iScatterCardAry[i] - 10);
            }
            
            if (i != m_ClickCardIndex)
            {
                sCard.m_CardBackObj.SetActive(false);
                sCard.PressDarkTweenSetting();
            }
        }
    }

    /// <summary>
    /// 先把card的symbol關成false
    /// </summary>
    private void DisableScatterCardSymbol()
    {
        for (int i = 0; i < m_ScatterCardObjList.Count; i++)
            m_ScatterCardObjList[i].GetComponent<AladdinScatterCard>().m_SpCardSymbol.gameObject.SetActive(false);
    }

    /// <summary>
    /// 做完tween stage2 show就做出現symbol
    /// </summary>
    private void ShowScatterCardSymbol()
    {
        for (int i = 0; i < m_ScatterCardObjList.Count; i++)
            m_ScatterCardObjList[i].GetComponent<AladdinScatterCard>().m_SpCardSymbol.gameObject.SetActive(true);
    }

    /// <summary>
    /// tween Stage2
    /// </summary>
    public void TweenAlphaReset()
    {        
        // Fades the stage from 0.01 to full alpha over one second, after which
        // ShowScatterCardSymbol reveals every symbol.
        m_TweenAlpha.Reset();
        m_TweenAlpha.from = 0.01f;
        m_TweenAlpha.to = 1f;
        m_TweenAlpha.duration = 1f;
        m_TweenAlpha.eventReceiver = this.gameObject;
        m_TweenAlpha.callWhenFinished = "ShowScatterCardSymbol";
        m_TweenAlpha.enabled = true;
    }

    /// <summary>
    /// tween stage2 disappear
    /// </summary>
    public void TweenAlphaDisappear()
    {
        // Half-second fade-out that ends in PressDarkTweenColorReset.
        m_TweenAlpha.Reset();
        m_TweenAlpha.from = 1f;
        m_TweenAlpha.to = 0.01f;
        m_TweenAlpha.duration = 0.5f;
        m_TweenAlpha.eventReceiver = this.gameObject;
        m_TweenAlpha.callWhenFinished = "PressDarkTweenColorReset";
        m_TweenAlpha.enabled = true;
    }

    /// <summary>
    /// 沒被點到的會被染黑 此function是還原成亮白色
    /// </summary>
    void PressDarkTweenColorReset()
    {
        // Restores every card to white and hides its symbol; the coroutine then hides the stage
        // parent one second later.
        for (int i = 0; i < m_ScatterCardObjList.Count; i++)
        {
            AladdinScatterCard sCard = m_ScatterCardObjList[i].GetComponent<AladdinScatterCard>();
            sCard.TweenColorReset();
            sCard.m_SpCardSymbol.gameObject.SetActive(false);
        }             
        StartCoroutine(ResetStageTwoObj());
    }

    /// <summary>
    /// Re-enables clicks. Backs and symbols are reset only if a card has been clicked at some
    /// point: the clicked card's back is scaled back to 1 on each axis, then every back is shown
    /// and every symbol hidden.
    /// </summary>
    public void ScatterCardReset()
    {
        m_bBtnEnable = true;
        
        if (m_ClickCardIndex >= 0)
        {
            m_ScatterCardObjList[m_ClickCardIndex].GetComponent<AladdinScatterCard>().m_CardBackObj.transform.localScale = new Vector3(1f, 1f, 1f);
            for (int i = 0; i < m_ScatterCardObjList.Count; i++)
            {
                AladdinScatterCard sCard = m_ScatterCardObjList[i].GetComponent<AladdinScatterCard>();
                sCard.m_CardBackObj.SetActive(true);
                sCard.m_SpCardSymbol.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deactivates the stage parent after a one-second wait.
    /// </summary>
    IEnumerator ResetStageTwoObj()
    {
        yield return new WaitForSeconds(1f);
        m_StageTwoParentObj.SetActive(false);
    }
}

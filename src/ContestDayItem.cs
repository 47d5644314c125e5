/*
 * Acts as one date button in the query view. ContestControl hands it a day's ContestInfoData array
 * through OnSetDayData, and a click or a direct OnDayButton call clears ContestControl's item grid
 * and fills it with one ContestDayPlayerItem per entry. isClick stops repeat loads of the day
 * already shown, and OnChangeLabelColor clears it again when the button loses selection. isOpen
 * only chooses the label colours here; whether the button can be clicked at all is set by
 * ContestControl through m_BoxCollider.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 媳婦戰查詢按鈕設定所有資料
/// </summary>
public class ContestDayItem : MonoBehaviour
{
    //可否點選
    public bool isOpen;
    //是否點選過
    public bool isClick;
    //戰況控制
    public ContestControl m_ContestControl;
    //按鈕
    public UIToggle m_ButtonToggle;
    //按鈕背景
    public UISprite m_ButtonBgSprite;
    //按鈕文字
    public UILabel m_ButtonLabel;
    public BoxCollider m_BoxCollider;
    //日期資料
    ContestInfoData[] m_ContestInfoData;

    // Use this for initialization
    void Start ()
	{
        UIEventListener.Get(this.gameObject).onClick = OnDayButton;
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// 設定日期玩家資料
    /// </summary>
    /// <param name="Contest_Info_Data"></param>
    public void OnSetDayData(ContestInfoData[] Contest_Info_Data)
    {
        m_ContestInfoData = Contest_Info_Data;
    }

    /// <summary>
    /// 每日戰況按鈕
    /// </summary>
    /// <param name="GO"></param>
    public void OnDayButton(GameObject GO)
    {
        // Only the first click after isClick was cleared starts a load. StopAllCoroutines stops
        // only this button's own coroutines, not a load started by another button.
        if (isClick == false)
        {
            isClick = true;
            StopAllCoroutines();
            StartCoroutine(OnButtonClick());
        }        
    }

    /// <summary>
    /// 戰況日期顯示前先關閉以前顯示過的
    /// </summary>
    /// <returns></returns>
    IEnumerator OnButtonClick()
    {
        m_ContestControl.m_LoadingCircle.SetActive(true);
        //沒前一個日期戰況按鈕
        for (int childCountItem = 0; childCountItem < m_ContestControl.m_ItemGrid.transform.childCount; childCountItem++)
        {
            // Destroy is deferred to the end of the frame, so the loop sees a fixed childCount and
            // removes every earlier row.
            GameObject goItemGrid = m_ContestControl.m_ItemGrid.transform.GetChild(childCountItem).gameObject;
            Destroy(goItemGrid);
        }

        //顯示這日期戰況
        for (int playerCount = 0; playerCount < m_ContestInfoData.Length; playerCount++)
        {
            ContestDayPlayerItem ContestDayPlayer_Item = NGUITools.AddChild(m_ContestControl.m_ItemGrid.gameObject, m_ContestControl.m_ContestDayPlayerItem.gameObject).GetComponent<ContestDayPlayerItem>();
            // Each clone is activated explicitly, so the row shows even when the template object
            // is inactive.
            ContestDayPlayer_Item.gameObject.SetActive(true);
            ContestDayPlayer_Item.m_ContestControl = m_ContestControl;
            ContestDayPlayer_Item.OnSetData(m_ContestInfoData[playerCount]);
        }
        //註解: 刷新解析度有時間差所以延遲
        yield return new WaitForSeconds(0.05f);
        m_ContestControl.m_ItemScrollView.ResetPosition();
        //刷新重新排列
        m_ContestControl.m_ItemGrid.repositionNow = true;
        m_ContestControl.m_ItemGrid.Reposition();
        //關閉Loading Circle動畫
        yield return new WaitForSeconds(0.1f);
        m_ContestControl.m_LoadingCircle.SetActive(false);        
    }

    /// <summary>
    /// 改變按鈕顯示
    /// </summary>
    public void OnChangeLabelColor()
    {
        //可以點選
        if (isOpen)
        {
            if (m_ButtonToggle.value)
            {
                m_ButtonLabel.effectStyle = UILabel.Effect.Outline8;
                m_ButtonLabel.effectColor = new Color(1, 0.8980392f, 0.2f, 1);
                m_ButtonLabel.color = Color.black;
            }
            else
            {
                m_ButtonLabel.effectStyle = UILabel.Effect.Outline8;
                m_ButtonLabel.effectColor = new Color(0, 0.08235294f, 0.38431373f, 1);
                m_ButtonLabel.color = Color.white;
                //因為暫時每個想查又回到自己日期，會判斷以打開過不重新讀取，因此要把它關掉
                isClick = false;
            }
        }
        else
        {
            // Closed buttons get grey text whatever their toggle state.
            m_ButtonLabel.effectStyle = UILabel.Effect.Outline8;
            m_ButtonLabel.effectColor = new Color(0, 0, 0, 1);
            m_ButtonLabel.color = Color.gray;
        }
    }
}

/*
 * Shows a hover tooltip for a UI element. Start hooks pointer enter and exit on m_EventTarget,
 * which defaults to the parent, and clears the texts. The title and content are filled from the
 * language or skill tables on first use once the tables are ready, and the background is then
 * sized to fit the text. Showing and hiding scale m_Tip with a DOTween sequence held in one field,
 * so each new animation kills the running one. A tip that ends up with an empty title unsubscribes
 * and stops responding to later hovers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace OceanTreasure
{
    public class TipHelper : MonoBehaviour
    {

        #region 常數
        /// <summary>
        /// Padding added to the text size when sizing the background.
        /// </summary>
        private const float m_BGAddWidth = 20;
        private const float m_BGAddHeight = 10;
        #endregion



        #region Editor設定
        [SerializeField]
        private ETipType m_TipType;
        
        [SerializeField]
        private bool m_IsShowNote = true;
        

        [SerializeField]
        private string m_StrID;
        [SerializeField]
        private string m_StrValue;


        [SerializeField]
        private GameObject m_Tip;

        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private Text m_Content;

        [SerializeField]
        private Image m_BG;

        [SerializeField]
        private GameObject m_EventTarget;
        #endregion

        #region 變數
        /// <summary>
        /// Shared by show and hide; each kills the previous sequence before building its own, so
        /// the two animations never run together.
        /// </summary>
        private Sequence m_Plan;

        /// <summary>
        /// Set once table data has been applied, so InitTipInfo fills the tip at most once.
        /// </summary>
        private bool m_IsFillInfo = false;
        #endregion

      

       


        void Start()
        {
           // Runs even when the tables are not ready, so the texts are cleared and the events
           // hooked; InitTipInfo retries on the first show.
           InitUISpec();//初始化UI需求

           //Table未讀，先不初始化，等之後Table讀到在處理
           if (TableLoader.Instance.IsTableReady)
           {
               InitTipInfo();//生動化試算表資訊
           }
        }

        void OnDestroy()
        {
            //EventTrigger監聽事件取消訂閱
            if (m_EventTarget != null)
            {
                EventListener.Get(m_EventTarget).onEnter -= OnTipShow;
                EventListener.Get(m_EventTarget).onExit -= OnTipHide;
            }
        }


        /// <summary>
        /// 更新顯示資訊
        /// </summary>
        /// <returns></returns>
        private bool UpdateTipInfo()
        {
            // Fixed uses m_StrID as a language key for the title only. Skill reads m_StrID and
            // m_StrValue as skill ID and level. VIP leaves the texts as they are. Any other type,
            // including None, returns false without resizing.
            switch (m_TipType)
            {
                case ETipType.Fixed:
                {
                    if (m_StrID != string.Empty)
                    {
                        string TableContent = LanguageManager.Instance.GetStaticString(m_StrID);
                        m_Title.text = TableContent;
                    }
                    
                    break;
                }
                case ETipType.Skill:
                {
                    // Convert.ToUInt16 throws on non-numeric or out-of-range text, so Skill tips
                    // need numeric m_StrID and m_StrValue.
                    ushort SkillID = Convert.ToUInt16(m_StrID);
                    ushort SkillLevel = Convert.ToUInt16(m_StrValue);

                    var SkillTipMsg = EntityLibrary.TableManager.GetSkillTipMsg(SkillID, SkillLevel);
                    if (SkillTipMsg == null)
                    {
                        return false;
                    }

                    m_Title.text = SkillTipMsg.Title;
                    m_Content.text = SkillTipMsg.Content;
                    // A note that is neither empty nor "NONE" is appended on a new line, and the
                    // tip is moved up 14 units.
                    if (m_IsShowNote && SkillTipMsg.Note != string.Empty && SkillTipMsg.Note != "NONE")
                    {
                        m_Content.text += "\n";
                        m_Content.text += SkillTipMsg.Note;
                        RectTransform rt = this.GetComponent<RectTransform>();
                        if (rt != null)
                        {
                            Vector3 tmp = rt.localPosition;
                            tmp.y += 14;
                            rt.localPosition = tmp;
                        }
                    }
                    break;
                }

                case ETipType.VIP:
                {
                    break;
                }

                default:
                    return false;
            }
            // Content height is set to the text's preferred height first, so the rect height read
            // below reflects the wrapped text.
            m_Content.rectTransform.sizeDelta = new Vector2(m_Content.rectTransform.rect.width, m_Content.preferredHeight);

            //計算文字背景最後的長寬
            float TotalHeight = m_Title.rectTransform.rect.height;
            float TotalWidth = m_BG.rectTransform.rect.width;
            // With content, height is title height plus content height plus 10, and width is the
            // content's preferred width plus 20. For example, title 30, content 60 and width 200
            // give a 220 by 100 background. Without content, the width follows the title instead.
            if (m_Content.text.Trim() != string.Empty)
            {
                TotalHeight += (m_Content.rectTransform.rect.height + m_BGAddHeight);
                TotalWidth = m_Content.preferredWidth;
                TotalWidth += m_BGAddWidth;
            }
            else
            {
                TotalWidth = m_Title.preferredWidth + m_BGAddWidth;// Content文字大小未設定成UI原意
            }

            m_BG.rectTransform.sizeDelta = new Vector2(TotalWidth, TotalHeight);

            return true;
        }

        /// <summary>
        /// 外部指定更新資訊
        /// </summary>
        /// <param name="StrID"></param>
        /// <param name="TipType"></param>
        public void UpdateTipInfo(string StrID,string StrValue, ETipType TipType = ETipType.None)
        {
            // Passing None keeps the current tip type.
            m_StrID = StrID;
            m_StrValue = StrValue;
            if (TipType != ETipType.None)
            {
                m_TipType = TipType;
            }
            // Refreshes immediately whether or not the tables are ready, and leaves m_IsFillInfo
            // unset. A later first show therefore still runs InitTipInfo, which refreshes again
            // and may unsubscribe on an empty title.
            UpdateTipInfo();
        }

        #region 內部事件處理

        /// <summary>
        /// 初始化UI特效與行為
        /// </summary>
        private void InitUISpec()
        {
            //源頭觸發未指定，自動尋找父層為觸發來源
            if (m_EventTarget == null)
            {
                // With no explicit target and no parent there is nothing to hook, so the rest of
                // the setup, including clearing and styling, is skipped.
                if (transform.parent == null)
                {
                    
                    return;
                }
                m_EventTarget = transform.parent.gameObject;
            }

            //EventTrigger監聽事件訂閱
            EventListener.Get(m_EventTarget).onEnter += OnTipShow;
            EventListener.Get(m_EventTarget).onExit += OnTipHide;


            //先讓所有字起來
            m_Title.fontSize = 24;
            m_Content.fontSize = 24;


            //將資料初始化
            m_Title.text = string.Empty;
            m_Content.text = string.Empty;

            // The background keeps its color but is drawn at 80 percent opacity.
            Color BGColor = m_BG.color;
            BGColor.a = 0.8f;
            m_BG.color = BGColor;

            m_Content.lineSpacing = 1.2f;//設定行距
        }

        /// <summary>
        /// 初始化顯示資訊
        /// </summary>
        private void InitTipInfo()
        {
            if (m_IsFillInfo)
            {
                return;
            }

            // Without tables the tip stays unfilled and m_IsFillInfo stays false, so the next show
            // tries again.
            if (!TableLoader.Instance.IsTableReady)
            {
                return;
            }

            bool isVaild = UpdateTipInfo();
            // Only a valid update with an empty title unsubscribes; the current show still
            // proceeds, but later hovers no longer open the tip.
            if (m_EventTarget != null && isVaild == true && m_Title.text == string.Empty)
            {
                //比較標題，沒有標題的就拔掉
                EventListener.Get(m_EventTarget).onEnter -= OnTipShow;
                EventListener.Get(m_EventTarget).onExit -= OnTipHide;
            }

            m_IsFillInfo = true;
        }

        private void OnTipShow(GameObject Obj)
        {
            //禮儀性動畫行為
            InitTipInfo();
            
            m_Tip.SetActive(true);
            // Starting from zero scale lets the OutBack ease grow the tip to full size in 0.25
            // seconds with a slight overshoot.
            m_Tip.transform.localScale = Vector3.zero;

            // Killing without completing skips the old sequence's OnComplete, so an interrupted
            // hide never deactivates the tip.
            m_Plan.Kill(false); m_Plan = DOTween.Sequence();
            m_Plan.Append(m_Tip.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            m_Plan.OnComplete(() =>
            {
                m_Plan.Kill(false);//動畫完成時關閉自己
            });
            m_Plan.Play();
        }


        private void OnTipHide(GameObject Obj)
        {
            //禮儀性動畫行為

            m_Plan.Kill(false); m_Plan = DOTween.Sequence();
            // Deactivation waits until the scale-down finishes.
            m_Plan.Append(m_Tip.transform.DOScale(0f, 0.25f).SetEase(Ease.OutBack));
            m_Plan.OnComplete(() =>
            {
                m_Tip.SetActive(false);
                m_Plan.Kill(false);//動畫完成時關閉自己
            });
            m_Plan.Play();
        }
        #endregion

    }
}

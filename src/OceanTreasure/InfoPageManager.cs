/*
 * Runs a paged help panel in which only one page object is active at a time. Awake hides the
 * navigation, builds the localization keys and the odds table, and fills page 1 with one odds item
 * per fish. Start then writes localized text into the labels using those keys. OnOpenInfoPage
 * resets the panel to page 0. The button, drag and index paths all move the shared
 * m_CurrentPageIndex and then reposition the page icon and the previous/next buttons to match.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace OceanTreasure
{
    public class InfoPageManager : MonoBehaviour 
    {
        [Header("Page")]
        [SerializeField]
        List<GameObject> Page_ObjList;
        [SerializeField]
        GameObject PageIconObj;
        [SerializeField]
        GameObject PageBarObj;
        [SerializeField]
        GameObject LastPageBtn;
        [SerializeField]
        GameObject NextPageBtn;
        [SerializeField]
        GameObject DonotDisplayNextTimeIcon;
        [SerializeField]
        GameObject DonotDisplayObject;
        [SerializeField]
        UnityEngine.UI.Image BackgroundImg;

        [SerializeField]
        [Header("Text")]
        List<UnityEngine.UI.Text> TextList;
        [SerializeField]
        List<UnityEngine.UI.Text> SpecialFishTextList;

        [Header("Other")]
        [SerializeField]
        GameObject OddsItemPrefab;
        [SerializeField]
        Camera UICamera;
        [SerializeField]
        GameObject GrayImg;

        /// <summary>
        /// Set by OnOpenInfoPage. While true, the drag handlers ignore touches and the page bar
        /// stays hidden.
        /// </summary>
        bool m_OnlyFirstPage = false;
        int m_CurrentPageIndex = 0;
        SpritesBundle m_SpritesBundle;
        /// <summary>
        /// Top-left slot of the odds grid. With 7 columns spaced 90 apart and rows spaced 97 apart,
        /// the 25 entries end at x 270 and y -138.
        /// </summary>
        const float OddsItemStartPosition_X = -270;
        const float OddsItemStartPosition_Y = 153;
        const float OddsItemEndPosition_X = 270;
        const float OddsItemEndPosition_Y = -138;

        /// <summary>
        /// Horizontal drag, in screen pixels, that triggers a page flip.
        /// </summary>
        const float ChangePageMoveDistance = 40f;
        bool m_IsTouching = false;
        /// <summary>
        /// Locks a drag to a single flip until TouchImageUp clears it.
        /// </summary>
        bool m_IsChangePage = false;
        Vector3 m_TouchInitPos = Vector2.zero;
        /// <summary>
        /// Mirrored to PlayerPrefs key "OpenInfoPage" as "true" or "false" by
        /// OnClickDonotDisplayNextTime.
        /// </summary>
        [HideInInspector] public bool m_DisplayNextTime = true;

        /// <summary>
        /// Ordered localization keys. The first TextList.Count keys feed TextList and the rest feed
        /// SpecialFishTextList. Both lists must together fit within the 19 keys, or Start goes out
        /// of range.
        /// </summary>
        List<string> m_TextContextList = new List<string>();
        List<InfoFishOddsData> m_FishOddsDataList = new List<InfoFishOddsData>();
        private void Awake()
        {

            for(int i=0;i<Page_ObjList.Count;i++)
            {
                // With m_CurrentPageIndex still 0, this leaves only the first page visible.
                Page_ObjList[i].SetActive(i==m_CurrentPageIndex);
            }
            LastPageBtn.SetActive(false);
            NextPageBtn.SetActive(false);
            PageBarObj.SetActive(false);
            DonotDisplayNextTimeIcon.SetActive(!m_DisplayNextTime);
       
            InitTextContextList();
            InitFishOddsDataList();
            // Must be fetched before InitFishOddsItem, which looks up the fish icons in it.
            m_SpritesBundle = GetComponentInChildren<SpritesBundle>();

            InitFishOddsItem();
        }
        void Start()
        {
            for(int i=0;i<TextList.Count;i++)
            {
                TextList[i].text = LanguageManager.Instance.GetStaticString(m_TextContextList[i]);           
                // English disables TextSpacing. Other languages leave labels 0-3 untouched and
                // squash later labels to 80% width, shifting them left: 45 units for indices 4-5
                // and 35 units from index 6 on.
                if (LanguageManager.Instance.GetLanguage() == "EN")
                {
                    TextSpacing NowTextSpacing = TextList[i].GetComponent<TextSpacing>();
                    if (NowTextSpacing !=null)
                    {
                        NowTextSpacing.enabled = false;
                    }
                }           
                else
                {
                    if(i<4)
                    {
                        continue;
                    }
                    Vector3 m_OffsetVector3=new Vector3(i<6?-45 :-35,0,0);
					Vector3 m_LocalScale=new Vector3(0.8f,1,1);
                    TextList[i].transform.localScale =m_LocalScale;
                    TextList[i].transform.localPosition+=m_OffsetVector3;
                }
            }

            for (int i = 0; i < SpecialFishTextList.Count; i++)
            {
                // Keys continue after the ones TextList consumed. For example, with 9 labels,
                // SpecialFishTextList[0] reads key 9, "LASER_CRAB".
                SpecialFishTextList[i].text = LanguageManager.Instance.GetStaticString(m_TextContextList[i + TextList.Count]);
                if (LanguageManager.Instance.GetLanguage() == "EN")
                {
                    TextSpacing NowTextSpacing = SpecialFishTextList[i].GetComponent<TextSpacing>();
                    if (NowTextSpacing != null)
                    {
                        NowTextSpacing.enabled = false;
                    }
                }
                else
                {
                    Vector3 m_OffsetVector3 = new Vector3(-17, 0, 0);
					Vector3 m_LocalScale=new Vector3(0.8f,1,1);
                    // Odd indices line up with the description keys, which alternate with the crab
                    // names. They get a larger 500x170 box and also drop 6 units, on top of the
                    // shared 17-unit left shift.
                    if (i % 2 != 0)
                    {
                        SpecialFishTextList[i].rectTransform.sizeDelta = new Vector2(500,170);
                        m_OffsetVector3.y = -6;
                    }
					SpecialFishTextList[i].transform.localPosition += m_OffsetVector3;
					SpecialFishTextList[i].transform.localScale =m_LocalScale;
                }
            }
        }
        void Update()
        {
            if(m_OnlyFirstPage)
            {
                return;
            }
        }
        void InitTextContextList()
        {
            m_TextContextList.Add("INFO_HOW_TO_PLAY");
            m_TextContextList.Add("UITEXT_ODDTABLE");
            m_TextContextList.Add("UITEXT_FEATUREFISH");
            m_TextContextList.Add("UITEXT_FEATUREFISH");
            m_TextContextList.Add("INFO_SHOOTING");
            m_TextContextList.Add("INFO_WINRULE");
            m_TextContextList.Add("INFO_SHOOTING_DESCRIPTION");
            m_TextContextList.Add("INFO_WINRULE_DESCRIPTION");
            m_TextContextList.Add("INFO_DO_NOT_DISPLAY");
            m_TextContextList.Add("LASER_CRAB");
            m_TextContextList.Add("DESCRIPTION_LASER");
            m_TextContextList.Add("DRILL_CRAB");
            m_TextContextList.Add("DESCRIPTION_DRILL");
            m_TextContextList.Add("BOMB_CRAB");
            m_TextContextList.Add("DESCRIPTION_BOMB");
            m_TextContextList.Add("TWISTER");
            m_TextContextList.Add("DESCRIPTION_TWISTER");
            m_TextContextList.Add("FLASH");
            m_TextContextList.Add("DESCRIPTION_FLASH");
        }
        void InitFishOddsDataList()
        {
            // Each entry holds an icon id, a minimum multiplier and a maximum multiplier. List
            // order sets the grid slot, which is why id "20" comes before "19".
            m_FishOddsDataList.Add(new InfoFishOddsData("01", 800, 1200));
            m_FishOddsDataList.Add(new InfoFishOddsData("04", 150, 250));
            m_FishOddsDataList.Add(new InfoFishOddsData("05", 100, 180));
            m_FishOddsDataList.Add(new InfoFishOddsData("06", 100, 160));
            m_FishOddsDataList.Add(new InfoFishOddsData("07", 50, 120));
            m_FishOddsDataList.Add(new InfoFishOddsData("08", 50, 120));
            m_FishOddsDataList.Add(new InfoFishOddsData("09", 50, 120));
            m_FishOddsDataList.Add(new InfoFishOddsData("11", 40, 100));
            m_FishOddsDataList.Add(new InfoFishOddsData("12", 30, 80));
            m_FishOddsDataList.Add(new InfoFishOddsData("13", 30, 80));
            m_FishOddsDataList.Add(new InfoFishOddsData("14", 30, 80));
            
            m_FishOddsDataList.Add(new InfoFishOddsData("15", 22, 22));
            m_FishOddsDataList.Add(new InfoFishOddsData("16", 20, 20));
            m_FishOddsDataList.Add(new InfoFishOddsData("17", 18, 18));
            m_FishOddsDataList.Add(new InfoFishOddsData("18", 15, 15));
            m_FishOddsDataList.Add(new InfoFishOddsData("20", 12, 12));
            m_FishOddsDataList.Add(new InfoFishOddsData("19", 10, 10));
            m_FishOddsDataList.Add(new InfoFishOddsData("21", 9, 9));
            m_FishOddsDataList.Add(new InfoFishOddsData("22", 8, 8));
            m_FishOddsDataList.Add(new InfoFishOddsData("23", 7, 7));
            m_FishOddsDataList.Add(new InfoFishOddsData("25", 6, 6));
            m_FishOddsDataList.Add(new InfoFishOddsData("24", 5, 5));
            m_FishOddsDataList.Add(new InfoFishOddsData("26", 4, 4));
            m_FishOddsDataList.Add(new InfoFishOddsData("27", 3, 3));
            m_FishOddsDataList.Add(new InfoFishOddsData("28", 2, 2));
        }

        void InitFishOddsItem()
        {
            StringBuilder MsgBuilder=new StringBuilder();
            for (int i = 0; i < m_FishOddsDataList.Count; i++ )
            {
                GameObject ItemObj = Instantiate(OddsItemPrefab, Vector2.zero, Quaternion.identity) as GameObject;
                // Init later overwrites local position and scale, so any offset introduced by
                // reparenting does not persist.
                ItemObj.transform.parent = Page_ObjList[1].transform;
                Info_OddsItem NewItem = ItemObj.GetComponent<Info_OddsItem>();
                // The key is built from the id, for example "INFO_FishIcon_04".
                Sprite NewSprite = m_SpritesBundle.SpriteDic["INFO_FishIcon_"+m_FishOddsDataList[i].m_fishIconId];

                if (NewSprite == null)
                {
                    Debug.LogError("Info_Fishicon's sprite is Null !");
                }

                // Clears the reused builder so each label starts empty.
                MsgBuilder.Remove(0, MsgBuilder.Length);
                // A range prints as, for example, ("04",150,250) → "X150~250". Equal bounds print
                // one value, as in ("15",22,22) → "X22".
                if (m_FishOddsDataList[i].m_MinOdds != m_FishOddsDataList[i].m_MaxOdds)
                {

                    MsgBuilder.Append("X").Append(m_FishOddsDataList[i].m_MinOdds.ToString()).Append("~").Append(m_FishOddsDataList[i].m_MaxOdds.ToString());
                }
                else
                {
                    MsgBuilder.Append("X").Append(m_FishOddsDataList[i].m_MinOdds.ToString());
                }
                // i%7 picks the column and i/7 the row. For i=8 that gives column 1, row 1, so the
                // position is (-180, 56).
                NewItem.Init(NewSprite,MsgBuilder.ToString(),new Vector3(OddsItemStartPosition_X+(i%7)*90,OddsItemStartPosition_Y+(i/7)*-97,0));
            }


        }
        public void TouchImageDown()
        {
            if (m_OnlyFirstPage)
            {
                return;
            }
            m_IsTouching = true;
            // Stores the drag start for TouchImageIng to compare against.
            m_TouchInitPos = Input.mousePosition;
        }
        public void TouchImageIng()
        {
            if (m_IsTouching&&(!m_IsChangePage))
            {
                // Called repeatedly during a drag. Once |dx| exceeds 40, a leftward drag (negative
                // x) goes to the next page and a rightward drag goes to the previous one.
                Vector3 NowMoveDis = Input.mousePosition - m_TouchInitPos;
                if (Mathf.Abs(NowMoveDis.x) > ChangePageMoveDistance)
                {
                    SwitchPage(NowMoveDis.x<0);
                    m_IsChangePage = true;
                }
            }
        }
        public void TouchImageUp()
        {
            if (m_IsTouching)
            {
                // Releasing the touch re-enables flipping for the next drag.
                m_IsTouching = false;
                m_IsChangePage = false;
            }
        }



        public void OnOpenInfoPage(bool OnlyFirstPage = false)
        {

            // Returns early when the panel is already open, so reopening does not reset the page
            // or the mode.
            if (this.gameObject.activeSelf )
            {
                return;
            }
            this.m_OnlyFirstPage = OnlyFirstPage;
            this.gameObject.SetActive(true);
             GrayImg.SetActive(true); 
            m_CurrentPageIndex = 0;
            for(int i=0;i<Page_ObjList.Count;i++)
            {
                Page_ObjList[i].SetActive(i==m_CurrentPageIndex);
            }

            // The "do not display next time" option appears only in first-page mode.
            DonotDisplayObject.SetActive(OnlyFirstPage);
            if (!OnlyFirstPage)
            {
                PageBarObj.SetActive(true);

                // The int argument selects the index overload, which also places the page icon and
                // the navigation buttons for page 0.
                SwitchPage(m_CurrentPageIndex);
            }
            else
            {
                LastPageBtn.SetActive(false);
                NextPageBtn.SetActive(false);
                PageBarObj.SetActive(false);
            }


        }
        public void OnClickClose()
        {
            this.gameObject.SetActive(false); GrayImg.SetActive(false); 
        }
        public void OnClickDonotDisplayNextTime()
        {
            // Each click flips the flag and persists it right away.
            m_DisplayNextTime=!m_DisplayNextTime;
            DonotDisplayNextTimeIcon.SetActive(!m_DisplayNextTime);
            PlayerPrefs.SetString("OpenInfoPage", m_DisplayNextTime? "true":"false");
        }

        public void SwitchPage(bool NextPage)
        {

            // The old page is hidden before the index moves. At either end the clamp returns the
            // same index, and that page is reactivated.
            Page_ObjList[m_CurrentPageIndex].SetActive(false);
            m_CurrentPageIndex=  (NextPage)? m_CurrentPageIndex+1 : m_CurrentPageIndex-1;
            m_CurrentPageIndex=  Mathf.Clamp( m_CurrentPageIndex,0,Page_ObjList.Count-1);
            Page_ObjList[m_CurrentPageIndex].SetActive(true);
            // The icon steps 26 units per page, e.g. x=-39 on page 0 and x=13 on page 2.
            PageIconObj.transform.localPosition=new Vector3(-39+26*m_CurrentPageIndex,0,0);
            LastPageBtn.SetActive(m_CurrentPageIndex != 0);
            // The next button hides on the last page, just as the previous button hides on page 0.
            NextPageBtn.SetActive(m_CurrentPageIndex != Page_ObjList.Count-1);
        }
        public void SwitchPage(int NextPageIndex)
        {

            m_CurrentPageIndex = NextPageIndex;
            // Any out-of-range index is pulled to the nearest valid page, e.g. -3 → 0.
            m_CurrentPageIndex=  Mathf.Clamp( m_CurrentPageIndex,0,Page_ObjList.Count-1);

            for (int i = 0; i < Page_ObjList.Count; i++)
            {
                Page_ObjList[i].SetActive(i == m_CurrentPageIndex);
            }

            PageIconObj.transform.localPosition=new Vector3(-39+26*m_CurrentPageIndex,0,0);
            LastPageBtn.SetActive(m_CurrentPageIndex != 0);
            NextPageBtn.SetActive(m_CurrentPageIndex != Page_ObjList.Count-1);
        }
    }
}

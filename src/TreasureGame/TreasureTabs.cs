/*
 * Drives a row of tab sprites, one per child of this object, through a TabsController. Init pushes
 * each child back in z and draws it as hidden. Controller clicks come through OnClickTab and are
 * first offered to Event_ClickTab, which can veto them; an accepted click hides the previous tab
 * and shows the new one. One index can be set as the target; because HideTab and ShowTab leave its
 * label alone, it keeps TargetTextColor.
 */
using UnityEngine;
using UITabs;
using System;

namespace TreasureGame
{
    public class TreasureTabs : MonoBehaviour
    {
        const string c_TargetName = "Rank_01";
        const string c_ShowName = "Rank_01";
        const string c_HideName = "Rank_16";
        const int c_ShowWidth = 206;
        const int c_HideWidth = 172;

        public Func<int, bool> Event_ClickTab;
        [SerializeField]
        private TabsController m_Controller;
        
        public Color TargetTextColor;
        public Color ShowTextColor;
        public Color HideTextColor;
        
        /// <summary>
        /// -1 means no tab has been set as the target.
        /// </summary>
        private int m_TargetIndex = -1;
        private bool m_IsCanClick = true;
        /// <summary>
        /// The setter passes the flag to the controller as well, so clicks are blocked at the
        /// source.
        /// </summary>
        public bool IsCanClick
        {
            get {return m_IsCanClick; }
            set 
            {
                m_Controller.IsCanClick = value;
                m_IsCanClick = value;
            }
        }

        void Start()
        {
            Init();
        }

        void OnDestroy()
        {
            m_Controller.Event_ClickTab -= OnClickTab; 
        }

        public void Init()
        {
            IsCanClick = true;
            m_TargetIndex = -1;
            // Plain assignment replaces any handler already on the controller rather than adding
            // to it.
            m_Controller.Event_ClickTab = OnClickTab;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform _Child = transform.GetChild(i);
                // Child i is moved to z = -1 - i; e.g. child 0 goes to -1 and child 2 to -3. Show
                // and Hide use that z as sprite depth, so earlier tabs draw over later ones.
                _Child.transform.localPosition += new Vector3(0, 0, -1 - i);
                
                HideTab(_Child.gameObject, i);
            }
        }

        public void SetTargetIndex(int Index)
        {
            m_TargetIndex = Index;

            Transform _Child = transform.GetChild(Index);

            UISprite _Sprite = _Child.GetComponent<UISprite>();
            _Sprite.spriteName = c_TargetName;
            _Sprite.width = c_ShowWidth;
            // Depth 3 is above the negative depths that Show and Hide give the other tabs.
            _Sprite.depth = 3;
            UILabel _Label = _Child.GetComponentInChildren<UILabel>();
            _Label.color = TargetTextColor;

            m_Controller.NowSelected = Index;
        }

        public void ChangeTargetTab(int Index)
        {
            m_Controller.SetTargetTab(Index);
        }

        private bool OnClickTab(TabData Tab, TabData LastTab)
        {
            bool _Success = true;

            if (Event_ClickTab != null)
            {
                // If the handler returns false, both tabs are left untouched and false goes back
                // to the controller; with no handler the click always proceeds.
                _Success = Event_ClickTab(Tab.TabIndex);
            }

            if (_Success == false)
                return false;

            HideTab(LastTab.TabObject, LastTab.TabIndex);
            ShowTab(Tab.TabObject, Tab.TabIndex);

            return true;
        }

        private void HideTab(GameObject Tab, int Index)
        {
            UISprite _Sprite = Tab.GetComponent<UISprite>();
            _Sprite.depth = (int)Tab.transform.localPosition.z;
            _Sprite.spriteName = c_HideName;
            _Sprite.width = c_HideWidth;
            // The target tab keeps its own label colour in both states.
            if (Index != m_TargetIndex)
            {                
                UILabel _Label = Tab.GetComponentInChildren<UILabel>();
                _Label.color = HideTextColor;
            }
        }

        private void ShowTab(GameObject Tab, int Index)
        {
            UISprite _Sprite = Tab.GetComponent<UISprite>();
            _Sprite.depth = (int)Tab.transform.localPosition.z;
            _Sprite.spriteName = c_ShowName;
            _Sprite.width = c_ShowWidth;
            if (Index != m_TargetIndex)
            {
                UILabel _Label = Tab.GetComponentInChildren<UILabel>();
                _Label.color = ShowTextColor;
            }            
        }
        
    }
}

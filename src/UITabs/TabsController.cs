using System;
using UnityEngine;

namespace UITabs
{
    /// <summary>
    /// One tab of a TabsController: its place among the controller's children and its object.
    /// </summary>
    public class TabData
    {
        public int TabIndex;
        public GameObject TabObject;

        public TabData(int Index, GameObject Tab)
        {
            TabIndex = Index;
            TabObject = Tab;
        }
    }

    /// <summary>
    /// A row of tabs, the children of its object. A click on a tab other than the selected one asks
    /// Event_ClickTab (the tab, the tab selected before); the tab is selected unless it answers false.
    /// </summary>
    public class TabsController : MonoBehaviour
    {
        public Func<TabData, TabData, bool> Event_ClickTab;
        public bool IsCanClick = true;
        public int NowSelected = 0;

        void Start()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                int _Index = i;
                UIEventListener.Get(transform.GetChild(i).gameObject).onClick = (GameObject Tab) => OnClickTab(_Index);
            }
        }

        /// <summary>
        /// Selects the tab as a click on it would, whether or not clicks are allowed now.
        /// </summary>
        public void SetTargetTab(int Index)
        {
            SelectTab(Index);
        }

        private void OnClickTab(int Index)
        {
            if (IsCanClick)
            {
                SelectTab(Index);
            }
        }

        private void SelectTab(int Index)
        {
            if (Index == NowSelected || Index < 0 || Index >= transform.childCount)
            {
                return;
            }

            TabData _Tab = new TabData(Index, transform.GetChild(Index).gameObject);
            TabData _LastTab = new TabData(NowSelected, transform.GetChild(Mathf.Clamp(NowSelected, 0, transform.childCount - 1)).gameObject);
            if (Event_ClickTab == null || Event_ClickTab(_Tab, _LastTab))
            {
                NowSelected = Index;
            }
        }
    }
}

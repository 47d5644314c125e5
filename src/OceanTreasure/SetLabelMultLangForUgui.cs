/*
 * Fills a list of UI Text labels with localized strings once, at Start. Each entry pairs a label
 * with a language key, and the key is looked up through LanguageManager's static strings. A null
 * list disables the component, null entries are skipped, and a key with no string leaves its label
 * unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace OceanTreasure
{
    public class SetLabelMultLangForUgui : MonoBehaviour
    {
        [Serializable]
        public class LanguageObject
        {
            public Text Label;
            public string LanguageID;
        }

        [Serializable]
        public class ReorderableListTable : ReorderableList<LanguageObject> { };
        public ReorderableListTable m_TextList = new ReorderableListTable();//只是為了把他顯示在Unity的Inspector中，不能改成Private


        void Start()
        {
            if (m_TextList == null)
            {
                this.enabled = false; //代表不啟用，此物件是用來顯示清單，不是實體要檯面上的東西。
                return;
            }

            int TextCount = 0;
            int TextListCount = m_TextList.Count;


            for (TextCount = 0; TextCount < TextListCount; TextCount++)
            {
                if (m_TextList[TextCount] != null)
                {
                    LanguageObject LangObj = m_TextList[TextCount];
                    string TableContent = LanguageManager.Instance.GetStaticString(LangObj.LanguageID);
                    if (TableContent == null)
                    {
                        continue;
                    }
                    // Each non-null entry whose key resolves must have its Label assigned.
                    LangObj.Label.text = TableContent;
                }

            }
        }
    }
}

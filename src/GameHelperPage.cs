/*
 * A single help page whose setup depends on PageType. Init fills an odds page's boxes from the
 * scene data, and on a lines page it removes child UIPanels and flattens widget depths. After
 * that, any page that is not the first sibling hides itself. SetOddsTable and SetAllSameOddsTable
 * walk the same odds boxes with the same index rule and differ only in which scene-data getter
 * supplies the text.
 */
using UnityEngine;

public class GameHelperPage : MonoBehaviour
{

    public enum PageTypeList
    {
        Symbol=0,
        FreeGame=1, 
        ODDS=2,
        Lines=3
    }

    public PageTypeList PageType;

    public void Init()
    {
        if (PageType == PageTypeList.ODDS)
        {
            SetOddsTable();
        }
        else if (PageType == PageTypeList.Lines)
        {
            foreach (Transform _Child in this.transform)
            {
                UIPanel _Panel = _Child.GetComponent<UIPanel>();
                if (_Panel != null)
                {
                    // Once the child's panel is removed, its widgets belong to the nearest panel
                    // above them, and each is given the same depth 2.
                    Destroy(_Panel);
                    var _Widgets = _Child.GetComponentsInChildren<UIWidget>();
                    foreach (var _Widget in _Widgets)
                    {
                        _Widget.depth = 2;
                    }
                }
            }
        }

        // This leaves only the first page active, which GameHelper takes as the starting page.
        if (transform.GetSiblingIndex() > 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetOddsTable()
    {
        if (PageType != PageTypeList.ODDS)
            return;
    
        GameHelperOddBox[] _OddsBox = this.GetComponentsInChildren<GameHelperOddBox>();
        int _BoxMax = _OddsBox.Length;
    
        GameSceneData _SceneData = GameData.Instance.sceneData;
        for (int i = 0; i < _BoxMax; i++)
        {
            GameHelperOddBox _Box = _OddsBox[i];

            string _Text = string.Empty;
            // A box with its own OddIndex uses it. Otherwise the index is 10 plus the box's
            // position among all found boxes, so the third box (i = 2) reads entry 12, even when
            // earlier boxes had explicit indexes.
            if (_Box.OddIndex > -1)
            {
                _Text = _SceneData.getNormalOddsLabelAndContent(_Box.OddIndex);
            }
            else
            {
                _Text = _SceneData.getNormalOddsLabelAndContent(10 + i); //從十號基台的 5Ball 開始抓賠率
            }
            _Box.SetValue(_Text);
        }
    }

    public void SetAllSameOddsTable()
    {
        GameHelperOddBox[] _OddsBox = this.GetComponentsInChildren<GameHelperOddBox>();
        int _BoxMax = _OddsBox.Length;

        GameSceneData _SceneData = GameData.Instance.sceneData;
        for (int i = 0; i < _BoxMax; i++)
        {
            GameHelperOddBox _Box = _OddsBox[i];

            string _Text = string.Empty;
            if (_Box.OddIndex > -1)
            {
                _Text = _SceneData.getAllSameOddsContent(_Box.OddIndex);
            }
            else
            {
                // The same index rule as SetOddsTable, read through the all-same getter.
                _Text = _SceneData.getAllSameOddsContent(10 + i);
            }
            _Box.SetValue(_Text);
        }

    }

}

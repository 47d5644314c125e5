// The treasure game as its prefabs hold it: the game (TreasureController) that the top bar's chest opens through its Caller,
// with its five chests' tabs and sprites, the prize board and its card prefab (TreasurePrize, a tap turns it), the draw,
// close and tip buttons and the extra-picks offers; the other boards and labels are the placeholders a prefab load gives.
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using TreasureGame;
using static SceneParts;

public static class TreasureScenes
{
    const int Chests = 5;

    public static void AddPrefabs(SceneTable prefabs)
    {
        prefabs.Add("TreasurePrize", "TreasureGame.TreasurePrize", "UnityEngine.BoxCollider");
        prefabs.Add("TreasureGame", "TreasureGame.TreasureController").Build = Game;
        // The top bar's chest: a tap on its touch area calls the game.
        prefabs.Find("TopBarPrefab").Build += go =>
        {
            var chest = go.transform.Find("TreasureChest").gameObject;
            var touch = (UIButtonMessage)AddC(chest.transform.Find("Touch").gameObject, "UIButtonMessage");
            touch.target = chest;
            touch.functionName = "OnCallTreasureGame";
            ((Caller)AddC(Child(chest, "Caller"), "Caller")).m_Target = (GameObject)Resources.Load("TreasureGame", typeof(GameObject));
            // Its sounds and the tip it shows when the chest levels up or opens.
            var top = chest.GetComponent<TreasureTop>();
            Set(top, "m_AudioManager", AddC(Child(chest, "Sounds"), "AudioManager"));
            FillRefs(top);
        };
    }

    static void Game(GameObject go)
    {
        var game = go.GetComponent<TreasureController>();
        var sprites = AddC(Child(go, "BoxSprites"), "TreasureGame.TreasureBoxSprites");
        Set(sprites, "m_Boxes", Enumerable.Range(0, Chests).Select(i => new BoxSpritesData()).ToArray());
        Set(game, "m_BoxSprites", sprites);

        var board = AddC(Child(go, "PrizeBoard"), "TreasureGame.TreasurePrizeBoard");
        Set(board, "m_PrizePrefabs", Resources.Load("TreasurePrize", typeof(GameObject)));
        Set(game, "m_PrizeRoot", FillRefs(board));

        // The tabs are the tab row's children, one a chest, each with its sprite and name.
        var tabs = Child(go, "Tabs");
        Set(AddC(tabs, "TreasureGame.TreasureTabs"), "m_Controller", AddC(tabs, "UITabs.TabsController"));
        for (int i = 0; i < Chests; i++) AddC(Child(AddC(Child(tabs, "Tab" + i), "UISprite").gameObject, "Name"), "UILabel");
        Set(game, "m_TabRoot", tabs.GetComponent<TreasureTabs>());

        var total = AddC(Child(go, "TotalWin"), "TreasureGame.TreasureTotalWin");
        Set(total, "m_BoxSprites", sprites);
        Set(total, "m_BoxColor", new Color[Chests]);
        Set(game, "m_TotalWinObject", FillRefs(total));

        var drawBoard = Child(go, "DrawButtonBoard");
        var draw = Button(drawBoard, "DrawButton", go, "OnClickDrawButton");
        var drawButton = AddC(draw, "TreasureGame.TreasureButton");
        Set(drawButton, "m_Button", AddC(draw, "UIButton"));
        Set(game, "m_DrawButtonBoard", drawBoard);
        Set(game, "m_DrawButton", FillRefs(drawButton));
        Button(go, "CloseButton", go, "OnClickClose");
        // Leaving while more picks are offered asks first; the rules' tip opens and closes.
        var closeTip = Child(go, "CloseTipBoard");
        Button(closeTip, "Close", go, "OnClickCheckClose");
        Button(closeTip, "Stay", go, "OnClickCheckDontClose");
        Set(game, "m_CloseTipBoard", closeTip);
        Set(game, "m_TipButton", Button(go, "TipButton", go, "OnClickTip"));
        var tips = FillRefs(AddC(Child(go, "TipBoard"), "TreasureGame.TreasureTips"));
        Button(tips.gameObject, "Back", go, "OnClickTipBack");
        Set(game, "m_TipBoard", tips);

        // The extra picks' offers: for gems, and for a purchase.
        var products = AddC(Child(go, "ProductBoard"), "TreasureGame.TreasureProduct");
        Set(products, "ProductList", new[] { EPriceType.Gems, EPriceType.USD }.Select(type =>
        {
            var offer = Child(products.gameObject, type.ToString());
            var buy = Button(offer, "Buy", products.gameObject, type == EPriceType.Gems ? "OnClickGemCost" : "OnClickMoneyCost");
            AddC(buy, "UIButton");
            return new TreasureProduct.ProductUI { PriceType = type, Root = offer, ButtonCollider = buy.GetComponent<Collider>(), CostLabel = (UILabel)AddC(offer, "UILabel") };
        }).ToArray());
        Set(game, "m_ProductBoard", FillRefs(products));
        Set(game, "m_Effect", FillRefs(AddC(Child(go, "Effect"), "TreasureGame.TreasureEffect")));
    }
}

// The sales pop-ups' paths the server offers from the player's state: the prize wheel's resale, shown when the wheel
// is closed unbought, the special-sale gift that the lobby shows on entry after a VIP level-up, and the flash sale page:
// its close button, the super deal that shows it again, and its product bought.
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class SaleTests
{
    /// <summary>Taps the shown sale page's first product, pays it, and waits for the server's grant and its result.</summary>
    internal static void BuyShownSale(GameServer.Server server, FlashSalePage page, ProductInfo product)
    {
        string me = PlayerData.Instance.m_sAutoID;
        FlashSaleItem item = null;
        Assert.True(Host.RunUntil(() => (item = page.SaleItems.FirstOrDefault(i => i.SaleLabel[0].text != string.Empty)) != null, 5f), "the sale page shows no product");
        Assert.Equal("USD " + product.m_dPrice, item.SaleLabel[0].text);
        double before = server.BalanceOf(me).Value;
        GameFixture.PaidPurchase(server, product.m_sPayID, item.BuyItemButtons[0].gameObject, true);
        Assert.True(Host.RunUntil(() => server.BalanceOf(me) > before, 10f), "the sale was not committed");
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VpObtainedMsg>() != null, 10f), "the sale's items were not shown");
    }

    [Fact]
    public void A_prize_wheel_closed_unbought_offers_its_resale_which_buys_its_coins()
    {
        var server = GameFixture.Boot();
        RotaryRightUICtrl view = LobbyTests.PrizeWheelAfterAPurchase(server);
        Assert.True(UICamera.Click(view.m_CloseBtn.gameObject));
        var bar = ShowUIManager.Instance.GetTopbarCtrl();
        Assert.True(Host.RunUntil(() => bar.ShownPage != null && bar.GetNowFlashSaleInfo.m_EventType == ProductInfo.EventKind.Resale_Lucky_Wheel, 5f), "no resale page");
        BuyShownSale(server, bar.ShownPage.GetComponent<FlashSalePage>(), bar.GetNowFlashSaleInfo.product_content[0]);
    }

    [Fact]
    public void After_a_VIP_level_up_the_next_lobby_shows_the_VIP_up_gift_which_buys_its_coins()
    {
        var server = GameFixture.Boot();
        var bar = ShowUIManager.Instance.GetTopbarCtrl();
        Assert.True(LobbyTests.PastPopups(() => bar.ShownPage != null, 30f), "no sale page");
        Assert.Equal(ProductInfo.EventKind.Flash_Sale, bar.GetNowFlashSaleInfo.m_EventType);   // no gift before a level-up
        LobbyTests.BuyPaid(server, "19.99");     // 199 VP: VIP 1 opens at 100
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VpObtainedMsg>() != null, 10f), "no purchase result");

        GameFixture.BootToLobby(Host.DeviceId);
        bar = ShowUIManager.Instance.GetTopbarCtrl();
        Assert.True(LobbyTests.PastPopups(() => bar.ShownPage != null && bar.GetNowFlashSaleInfo.m_EventType == ProductInfo.EventKind.vip_level_up, 30f), "no VIP-up gift");
        BuyShownSale(server, bar.ShownPage.GetComponent<FlashSalePage>(), bar.GetNowFlashSaleInfo.product_content[0]);
    }

    /// <summary>Steps past the lobby's pop-ups until the flash sale page is shown; the page.</summary>
    internal static FlashSalePage FlashSalePageShown()
    {
        FlashSalePage page = null;
        Assert.True(LobbyTests.PastPopups(() => (page = Object.FindObjectOfType<FlashSalePage>()) != null, 30f), "no flash sale page");
        return page;
    }

    [Fact]
    public void The_flash_sale_page_closes_by_its_button_the_super_deal_opens_it_again_and_once_closed_the_lobbys_buttons_answer()
    {
        GameFixture.Boot();
        var page = FlashSalePageShown();
        Assert.True(LobbyHost.Instance.GetIsSomethingShowInFront());
        for (int open = 0; open < 2; open++)
        {
            Assert.True(Host.RunUntil(() => page.m_FlashSaleInfo != null && page.CloseBtn.activeInHierarchy, 10f), "no close button");   // once the page has its sale
            Assert.True(UICamera.Click(page.CloseBtn));
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<FlashSalePage>() == null, 5f), "the sale page stayed");
            if (open == 1) break;
            // the super deal's button (its rush-sale face while the stock is limited) shows the sale again
            var deal = Object.FindObjectOfType<SuperDealBtnCtrl>();
            Assert.True(UICamera.Click(deal.ButtonObj.activeInHierarchy ? deal.ButtonObj : deal.RushSaleBG.gameObject));
            Assert.True(Host.RunUntil(() => (page = Object.FindObjectOfType<FlashSalePage>()) != null, 5f), "the super deal did not show the sale");
        }
        Assert.False(LobbyHost.Instance.GetIsSomethingShowInFront());
        Assert.True(UICamera.Click(Object.FindObjectOfType<SocialUIStarter>().transform.Find("ToolButton").gameObject));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ToolPanelUI>() != null, 5f), "the settings button did not answer");
    }

    [Fact]
    public void The_flash_sale_page_shows_the_servers_sale_and_buys_it()
    {
        var server = GameFixture.Boot();
        var page = FlashSalePageShown();
        BuyShownSale(server, page, BuyCtrl.s_FlashSaleInfo.product_content[0]);
    }

    [Fact]
    public void The_lobbys_super_deal_button_counts_down_the_servers_sale_and_shows_its_stock()
    {
        GameFixture.Boot();
        SuperDealBtnCtrl button = null;
        Assert.True(LobbyTests.PastPopups(() => (button = Object.FindObjectOfType<SuperDealBtnCtrl>()) != null
                                                && button.CheckHaveFlashSale() && button.LeftTimeLabel_Rush.text != string.Empty, 30f), "no super deal button");
        Assert.InRange(System.TimeSpan.Parse(button.LeftTimeLabel_Rush.text).TotalSeconds, 0, 3600);
        Assert.Equal(BuyCtrl.s_FlashSaleInfo.total_number.ToString(), button.LeftNumLabel_Rush.text);
    }
}

/*
 * Opens shop pages from loaded prefabs and checks their tiles and the server requests behind their
 * buttons. The tests cover buying and then activating skins, a purchase refused for lack of coins,
 * duration and premium items, and the inventory list. Container gives each page a fresh layout to
 * hold its tiles. Act presses a tile's single action button, whose effect changes with the tile's
 * state.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.inventory;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J4_ShopPagesTests : GameTest {
    private static HorizontalLayoutGroup Container(Component page) {
        var container = new GameObject("items").AddComponent<HorizontalLayoutGroup>();
        container.transform.SetParent(page.transform, false);
        return container;
    }

    private ShopItemSkin[] OpenSkins() {
        Start();
        var shop = EngineHost.Load<Shop>(false);
        var page = EngineHost.Load<ShopPageSkins>(false);
        page.name = "shop_skins";
        page.itemContainer = Container(page);
        var coins = new GameObject("shop_coins");
        // The coin page comes first, so opening skin editing from the recruit page must show the
        // skins page and leave the coin page hidden.
        shop.pages = new[] { coins, page.gameObject };
        foreach (var p in shop.pages) {
            p.transform.SetParent(shop.transform, false);
        }
        EngineHost.Load<RecruitUnitsPage>(false).OnEditSkinClick();
        Assert.False(coins.activeInHierarchy);
        return page.itemContainer.GetComponentsInChildren<ShopItemSkin>();
    }

    private void Act(AShopItem tile) {
        tile.actionButton.onClick.Invoke();
    }

    [Fact]
    public void J4_BuySkinActivateSkin() {
        var tiles = OpenSkins();
        Assert.Equal(new[] { "skins/winter", "skins/desert" }, tiles.Select(t => t.image.sprite.name));
        var winter = tiles[0];
        // Winter has no power bonus, shown as -- on a greyed icon in a dimmer grey, while its
        // health bonus keeps the normal material and a lighter colour.
        Assert.Equal(new[] { "--", "+25%", "+10%" }, new[] { winter.powerValue.text, winter.healthValue.text, winter.medEvacValue.text });
        Assert.Equal(new[] { winter.greyscaler, null }, new[] { winter.powerImage.material, winter.healthImage.material });
        Assert.Equal((Color)new Color32(235, 235, 235, 255), winter.healthValue.color);
        Assert.Equal((Color)new Color32(157, 157, 157, 255), winter.powerValue.color);
        Assert.Equal("300", winter.buyCaption.text);

        // The first press buys for 300, leaving 500 - 300 = 200 coins, and turns the action into
        // activate.
        Act(winter);
        var user = server.Models["user"];
        Assert.Equal(200, (int)user["coin"]);
        Assert.Equal(new[] { false, true, false }, new Component[] { winter.buy, winter.activate, winter.active }.Select(g => g.gameObject.activeSelf));
        Assert.Equal("shop.skin.activate", winter.actionLabel.text);

        // The second press activates: the current skin and the skin flags are updated, the tile
        // shows active with its button hidden, and the server has seen exactly three requests.
        Act(winter);
        Assert.Equal("winter", (string)user["currentSkin"]);
        Assert.Equal("{\"default\":false,\"winter\":true}", user["skinItems"].ToString(Newtonsoft.Json.Formatting.None));
        Assert.True(winter.active.gameObject.activeSelf);
        Assert.False(winter.actionButton.gameObject.activeSelf);
        Assert.Equal(new[] { "LoadGame", "BuySkinItem", "ActivateSkinItem" }, server.received.Select(r => r.Key));
    }

    [Fact]
    public void J4_BuySkinShortOfCoinsShowsTheServersError() {
        server.Models["user"]["coin"] = 299;
        var winter = OpenSkins()[0];
        // 299 is one coin short of the price, so the server's error text is shown and the coins
        // and the buy state are unchanged.
        Act(winter);
        Assert.Equal("Not enough coins.", UnityEngine.Object.FindObjectOfType<DialogBox>().text.text);
        Assert.Equal(299, mercApp.models.Models.user.coin);
        Assert.True(winter.buy.gameObject.activeSelf);
    }

    [Fact]
    public void J4_DurationAndPremiumItemsBySortPreselectTheFirstAndOfferNoBuy() {
        var con = server.Models["con"];
        // Sort 0 puts builder ahead of salesBoost; the running boost marks its own tile active and
        // leaves it without a description.
        con["durationItems"]["builder"] = JObject.Parse("{type:'builder',sort:0,effect:5}");
        con["premiumItems"]["all"] = JObject.Parse("{sort:0}");
        server.Models["user"]["durationItems"]["salesBoost"] = DateTime.UtcNow.AddHours(1);
        Start();
        var duration = EngineHost.Load<ShopPageDurationItems>(false);
        duration.itemContainer = Container(duration);
        duration.gameObject.SetActive(true);
        var premium = EngineHost.Load<ShopPagePremiumItems>(false);
        premium.itemContainer = Container(premium);
        premium.gameObject.SetActive(true);

        var tiles = duration.itemContainer.GetComponentsInChildren<ShopItemDuration>();
        Assert.Equal(new[] { "builder", "salesBoost" }, tiles.Select(t => t.image.sprite.name));
        Assert.Equal(new[] { false, true }, tiles.Select(t => t.active.gameObject.activeSelf));
        Assert.Equal(new[] { true, false }, tiles.Select(t => t.actionDescription.text != ""));
        var premiums = premium.itemContainer.GetComponentsInChildren<ShopItemPremium>();
        Assert.Equal(new[] { "shop_items_premium_description_all", "" }, premiums.Select(t => t.actionDescription.text));
        // Neither page's first tile shows an action button.
        Assert.False(tiles[0].actionButton.gameObject.activeSelf || premiums[0].actionButton.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("[]")]
    [InlineData("[{clazz:'resource',type:'wood'},{clazz:'units',type:'battle'}]")]
    public void J4_InventoryListsTheItemsOrThePlaceholder(string items) {
        server.Models["user"]["inventory"]["items"] = JArray.Parse(items);
        Start();
        var page = EngineHost.Load<ShopPageInventory>();
        var titles = page.contentContainer.GetComponentsInChildren<InventoryItemEntry>().Select(e => e.title.text);
        // Each title is a key built from the item's clazz and type; an empty list shows the
        // placeholder and hides the content.
        Assert.Equal(JArray.Parse(items).Select(i => "inventory_" + i["clazz"] + "_" + i["type"] + "_name"), titles);
        Assert.Equal(items == "[]", page.noContent.activeSelf);
        Assert.Equal(items != "[]", page.contentContainer.activeSelf);
    }
}

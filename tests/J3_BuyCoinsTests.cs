/*
 * Exercises coin buying through the Unity payment controller against the test server. It covers
 * listing and preselecting products, the timed offer button, the receipt check for each store and
 * the retries of a failed store initialisation. Errors show in two ways: as ReportClientError
 * calls the server records, which Reports flattens to comma-joined data values, and as dialog
 * text. Each test shapes the server models first, then Start loads the game and caches the
 * controller as store.
 */
using System;
using System.Linq;
using merc.core.payment;
using mercApp.models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using prefabs;
using scene.ui;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class J3_BuyCoinsTests : GameTest {
    private UnityPaymentController store;

    public J3_BuyCoinsTests() {
        Models.con = null; // a fresh program has no constants before LoadGame
        Models.payment = null;
    }

    /// <summary>
    /// Hides the base Start so that store is set right after every load.
    /// </summary>
    private new void Start() {
        base.Start();
        store = (UnityPaymentController)game.payment;
    }

    private string[] Reports() {
        return server.received.Where(r => r.Key == "ReportClientError")
            .Select(r => string.Join(",", ((JObject)r.Value["data"]).Properties().Select(p => p.Value))).ToArray();
    }

    private static ShopPageCoins CoinPage(Transform parent = null) {
        var page = EngineHost.Load<ShopPageCoins>(false);
        page.name = "shop_coins";
        page.transform.SetParent(parent);
        page.itemContainer = EngineHost.Load<HorizontalLayoutGroup>();
        page.gameObject.SetActive(true);
        return page;
    }

    private static int Selected(ShopPageCoins page) {
        var tiles = page.itemContainer.GetComponentsInChildren<ShopItemCoins>().ToList();
        // The preselected tile is the one whose highlight is not white, and -1 when there is none.
        return tiles.FindIndex(t => !t.highlight.color.Equals(Color.white));
    }

    private static string DialogText() {
        // Includes inactive objects, so a hidden dialog is found and returned as null instead of
        // failing the lookup.
        var box = UnityEngine.Object.FindObjectOfType<DialogBox>(true);
        return box.gameObject.activeSelf ? box.text.text : null;
    }

    [Fact]
    public void J3_BuyCoinsListsTheProductsAndReportsTheUnpaidPurchase() {
        var toggler = EngineHost.Load<PaymentOfferToggler>();
        Start();
        var page = CoinPage();

        var tiles = page.itemContainer.GetComponentsInChildren<ShopItemCoins>();
        Assert.Equal(new[] { "coins_small", "coins_big" }, tiles.Select(t => t.GetModel().GetProductID()));
        Assert.Equal("$0.00", tiles[0].price.text);
        Assert.Equal(1, Selected(page));
        Assert.False(page.unavailableHint.activeSelf);
        Assert.False(toggler.offerButton.gameObject.activeSelf);

        tiles[1].OnBuyClick();
        tiles[1].OnBuyClick();
        // Each of the two clicks is reported as a declined purchase with no dialog, and the coins
        // stay at 500 on both client and server.
        Assert.Equal(Enumerable.Repeat("PaymentDeclined,coins_big,Unknown,payment declined", 2), Reports());
        Assert.Null(DialogText());
        Assert.Equal(500, Models.user.coin);
        Assert.Equal(500, (int)server.Models["user"]["coin"]);
    }

    [Theory]
    [InlineData("Hot", "Expire", 1)]
    [InlineData("None", "Famous", 1)]
    [InlineData("None", "None", 0)]
    public void CoinShopPreselectsExpireThenHotThenFamousElseTheFirst(string first, string second, int selected) {
        // Expire wins over Hot, and Famous wins over None; with no label to prefer, tile 0 is
        // chosen.
        server.Models["payment"]["products"][0]["label"] = first;
        server.Models["payment"]["products"][1]["label"] = second;
        Start();
        Assert.Equal(selected, Selected(CoinPage()));
    }

    private PaymentOfferToggler OfferShop(out Shop shop, out ShopPageCoins page) {
        // The offer ends 3605 s ahead, so the countdown starts at 1:00:0x and reads 59:5x one 10 s
        // frame later.
        server.Models["payment"]["advOffer"] = new JObject { ["productID"] = "coins_small", ["dtEnd"] = DateTime.UtcNow.AddSeconds(3605) };
        shop = EngineHost.Load<Shop>(false);
        // The coin page is the shop's only page, so the offer button opens this page.
        page = CoinPage(shop.transform);
        shop.pages = new[] { page.gameObject };
        EngineHost.Load<Overlay>();
        var toggler = EngineHost.Load<PaymentOfferToggler>();
        Start();
        return toggler;
    }

    [Fact]
    public void OfferButtonCountsDownAndOpensTheCoinShopWhichPreselectsTheOffer() {
        var toggler = OfferShop(out var shop, out var page);

        Assert.True(shop.gameObject.activeSelf);
        Assert.True(toggler.offerButton.gameObject.activeSelf);
        Assert.StartsWith("1:00:0", toggler.offerCountdown.text);
        Frames(1, 10);
        Assert.StartsWith("59:5", toggler.offerCountdown.text);
        shop.Hide();
        toggler.OnOfferButtonClick();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal(0, Selected(page));
    }

    [Theory]
    [InlineData(AppleAppStore.Name, "MIIB", "PayApplePayment", "receiptPayload", "MIIB", false)]
    [InlineData(GooglePlay.Name, "{\"json\":\"{}\",\"signature\":\"sig\"}", "PayGooglePayment", "signature", "sig", true)]
    [InlineData(AmazonApps.Name, "{\"userId\":\"u1\",\"receiptId\":\"r1\"}", "PayAmazonPayment", "receiptId", "r1", true)]
    public void ReceiptIsCheckedByTheServerAndConfirmedOnlyWhenAccepted(string storeName, string payload, string action, string field, string value, bool accept) {
        Start();
        server.acceptReceipts = accept;
        server.state["errorStatus"] = 1;
        var receipt = JsonConvert.SerializeObject(new { Store = storeName, TransactionID = "t1", Payload = payload });

        // A product with a receipt comes back Pending and one without completes at once; the last
        // request carries the store's action and the key field from the payload: Apple's payload
        // itself, Google's signature, Amazon's receipt id.
        Assert.Equal(PurchaseProcessingResult.Pending, store.ProcessPurchase(new PurchaseEventArgs(new Product("coins_big", receipt))));
        Assert.Equal(PurchaseProcessingResult.Complete, store.ProcessPurchase(new PurchaseEventArgs(new Product("coins_big"))));

        var sent = server.received.Last();
        Assert.Equal(action, sent.Key);
        Assert.Equal(value, (string)sent.Value[field]);
        // Only an accepted receipt confirms the pending purchase and logs it to Facebook; a
        // refused one shows the dialog instead.
        Assert.Equal(accept, EngineHost.logs.Contains("ConfirmPendingPurchase coins_big"));
        Assert.Equal(accept, EngineHost.logs.Any(l => l.StartsWith("FB.LogPurchase")));
        Assert.Equal(accept ? null : "The receipt was refused.", DialogText());
    }

    [Fact]
    public void FailedInitIsReportedAndRetriedAfterAttemptsTimesAMinuteUntilItGivesUp() {
        server.Models["con"]["paymentItems"] = new JArray();
        var toggler = OfferShop(out var shop, out var page);
        shop.Hide();
        // With no payment items, initialisation fails right at start and is reported as attempt 1.
        Assert.Equal(new[] { "NoProductsAvailable,1" }, Reports());

        store.PurchaseProduct(Models.payment.products[0]);
        store.PurchaseProduct(Models.payment.products[0]);
        // A second purchase while one is running is refused; a failed purchase frees the slot, so
        // the next one raises no dialog.
        Assert.Equal("A purchase is already running.", DialogText());
        UnityEngine.Object.FindObjectOfType<DialogBox>().okButton.onClick.Invoke();
        store.OnPurchaseFailed(new Product("coins_small"), PurchaseFailureReason.UserCancelled);
        store.PurchaseProduct(Models.payment.products[0]);
        Assert.Null(DialogText());

        // The wait before each retry is attempts × 60 s: attempt 2 comes after 60 s, the third not
        // within the next 119 s, and the 11th report is the last.
        Frames(1, 59);
        Assert.Single(Reports());
        Frames(1, 1);
        Assert.Equal("NoProductsAvailable,2", Reports()[1]);
        Frames(1, 119);
        Assert.Equal(2, Reports().Length);
        Frames(9, 600);
        Assert.Equal("NoProductsAvailable,11", Reports().Last());
        Assert.Equal(11, Reports().Length);
        Assert.False(store.IsInitialized());
        // After giving up, the offer button still opens the shop, now showing the unavailable
        // hint.
        toggler.OnOfferButtonClick();
        Assert.True(shop.gameObject.activeSelf && page.unavailableHint.activeSelf);
    }

    [Fact]
    public void AppNotKnownGivesUpAtOnce() {
        server.Models["con"]["paymentItems"] = new JArray();
        Start();
        // AppNotKnown is reported and ends the retries at once, so the store stays uninitialised.
        store.OnInitializeFailed(InitializationFailureReason.AppNotKnown);
        Assert.Equal(new[] { "NoProductsAvailable,1", "AppNotKnown,1" }, Reports());
        Assert.False(store.IsInitialized());
        Frames(10, 600); // runs out the retry that the stand-in's failure left on the shared timer
    }

    [Fact]
    public void InitFailureAfterAStoreCallRetriesAndReportsTheRecovery() {
        Start();
        store.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        // A failure after the store has answered is retried after 60 s, and the successful second
        // attempt is reported as a recovery.
        Frames(1, 60);
        Assert.Equal(new[] { "PurchasingUnavailable,1", "SuccessfullyRecovered,2" }, Reports());
        Assert.True(store.IsInitialized());
    }
}

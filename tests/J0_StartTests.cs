/*
 * Checks a first start of the game against the server models: Start raises exactly one user change
 * and one constants change, sends LoadGame as its first request, and fills the user, group and
 * shared sections. It also checks that the map regions are coloured for iteration 3 and that the
 * payment service is ready with both coin products. A second case marks the account deleted and
 * expects start-up to stop at the account-deleted screen without entering any game state.
 */
using System.Linq;
using mercApp.map;
using mercApp.models;
using mercApp.models.payment;
using Xunit;

public class J0_StartTests : GameTest {
    [Fact]
    public void J0_StartLoadsEverySectionAndColoursTheMapForTheIteration() {
        int userChanges = 0, conChanges = 0;
        System.Action onUser = () => userChanges++, onCon = () => conChanges++;
        User.Changed += onUser;
        Constants.Changed += onCon;
        userChanges = conChanges = 0;
        try {
            Start();
        } finally {
            User.Changed -= onUser;
            Constants.Changed -= onCon;
        }

        Assert.Equal(1, userChanges);
        Assert.Equal(1, conChanges);
        Assert.Equal("LoadGame", server.received[0].Key);
        Assert.Equal(3, Models.user.iteration);
        Assert.Equal("WOLF", Models.group.tag);
        Assert.Equal(1.234, Models.all.tradePrices["fur"]);
        // One colour per region, in region order, each taken from the shared material that the
        // display mode painted.
        var colours = game.map.regions.Select(r => r.region.mesh.sharedMaterial.color).ToArray();
        Assert.Equal(new[] { RegionDisplayMode.CONQUERED.color, RegionDisplayMode.CONQUERED_OUTPOST.color,
                             RegionDisplayMode.CURRENT.color, RegionDisplayMode.OUTPOST.color }, colours);

        ISealPaymentProductModel[] products = null;
        // products stays null unless the callback has already run when it is read below, so the
        // last assertion also checks that the products are ready at once after Start.
        game.payment.GetProducts().Then(p => products = p);
        Assert.True(game.payment.IsInitialized());
        Assert.Equal(new[] { "coins_small", "coins_big" }, products.Select(p => p.GetProductID()));
    }

    [Fact]
    public void StartWithADeletedAccountShowsAccountDeleted() {
        server.Models["user"]["deleted"] = true;
        Start();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<prefabs.AccountDeleted>());
        Assert.Null(game.current);
    }
}

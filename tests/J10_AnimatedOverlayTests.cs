/*
 * Drives the animated reward overlay on a started game. The overlay is filled from consumed
 * inventory items, daily rewards or quest rewards, pops the items in, flies them to their HUD
 * targets on a tap, and then closes. Overlay() loads the HUD target with its coin at (800, 500),
 * loads the overlay, and detaches the item prefab so that only the items being shown are found
 * among the overlay's children. The theories pin which caption, description, sprite, charge text
 * and target each reward class produces.
 */
using System.Collections.Generic;
using System.Linq;
using mercApp.core.actions;
using mercApp.core.serverEvent;
using mercApp.models.types;
using prefabs;
using prefabs.ui.overlay.animated;
using UnityEngine;
using Xunit;
using static prefabs.ui.overlay.animated.Waypoint;

public class J10_AnimatedOverlayTests : GameTest {
    AnimatedOverlayTarget target;

    AnimatedOverlayController Overlay() {
        Start();
        target = EngineHost.Load<AnimatedOverlayTarget>();
        target.coin.position = new Vector3(800, 500, 0);
        var overlay = EngineHost.Load<AnimatedOverlayController>(false);
        overlay.itemPrefab.transform.SetParent(null);
        return overlay;
    }

    /// <summary>
    /// The consumed item's type is always chest, which is why the caption key set in the first test
    /// names a resource chest.
    /// </summary>
    static ConsumeInventoryItem.Result Consumed(Inventory.Clazz clazz, Dictionary<string, int> received) =>
        new ConsumeInventoryItem.Result { item = new Inventory.Item { clazz = clazz, type = "chest" }, received = received };

    /// <summary>
    /// Passing true also includes inactive children, so items that are hidden at that moment are
    /// still counted.
    /// </summary>
    AnimatedOverlayItem[] Items(AnimatedOverlayController overlay) => overlay.GetComponentsInChildren<AnimatedOverlayItem>(true);

    [Fact]
    public void J10_ConsumedItemPopsInAndFliesToTheHud() {
        server.Models["i18n"]["texts"]["animatedOverview_inventory_caption"] = "{item} opened";
        server.Models["i18n"]["texts"]["inventory_resource_chest_name"] = "Chest";
        var overlay = Overlay();
        int closed = 0;
        overlay.SetOnClose(() => closed++);
        // Of the four received entries, wood at 0 is dropped, leaving three items.
        overlay.Show(Content.For(Consumed(Inventory.Clazz.resource, new Dictionary<string, int> { ["fur"] = 20, ["wood"] = 0, ["money"] = 1500, ["coin"] = 200 })));
        Frames(120);

        var items = Items(overlay);
        Assert.Equal(new[] { "Chest opened", "inventory_resource_chest_description" }, new[] { overlay.caption.text, overlay.description.text });
        // The items are spaced 222 apart around x = 0 at y = -50, ordered coin, money, fur and not
        // in the order they were received.
        Assert.Equal(new[] { new Vector3(-222, -50, 0), new Vector3(0, -50, 0), new Vector3(222, -50, 0) }, items.Select(i => i.transform.localPosition));
        // Large amounts are shortened, so 1500 shows as 1.5k, while 200 and 20 stay as plain
        // digits.
        Assert.Equal(new[] { "200", "1.5k", "20" }, items.Select(i => i.charges.text));
        Assert.Equal(new[] { "inventory/resource/coin", "inventory/resource/money", "inventory/resource/fur" }, items.Select(i => i.icon.sprite.name));
        // An unlock-challenge feedback fired while the overlay is open is held back: none exists
        // right after the event, and exactly one appears once the overlay has closed.
        EngineHost.Load<UnlockChallengeFeedback>(false);
        new UnlockChallengeEvent().Fire();
        Assert.Empty(Object.FindObjectsOfType<UnlockChallengeFeedback>());

        overlay.OnClick();
        Frames(8);
        // The HUD coin total ends at 500 after adding 200, so it started at 300; a value strictly
        // between the two eight frames after the tap shows that it counts up rather than jumping.
        Assert.InRange(int.Parse(target.coinText.text), 301, 499);
        Frames(10);
        // Ten frames later the first item, the coin, sits exactly on the HUD coin.
        Assert.Equal(target.coin.position, items[0].transform.position);
        Frames(60);

        Assert.Equal(1, closed);
        Assert.Equal(new[] { "500", "1k", "50" }, new[] { target.coinText.text, target.moneyText.text, target.furText.text });
        Assert.False(overlay.gameObject.activeSelf);
        Assert.Empty(Items(overlay));
        Assert.Single(Object.FindObjectsOfType<UnlockChallengeFeedback>());
    }

    [Fact]
    public void J10_SecondShowRefusedAndTapsIgnoredWhileAnimating() {
        var overlay = Overlay();
        int closed = 0;
        overlay.SetOnClose(() => closed++);
        var content = Content.For(new ClaimDailyReward.DailyReward { clazz = "resource", type = "coin", amount = 5 });
        // The second Show while the first is still animating is refused and only logs an error.
        // The tap comes before the pop-in has finished, so 40 frames later there is still one item
        // and no close.
        overlay.Show(content);
        overlay.Show(content);
        overlay.OnClick();
        Frames(40);
        Assert.Single(Items(overlay));
        Assert.Contains("AnimatedOverlay still in progress! Do fix the bug!", EngineHost.logs);
        Assert.Equal(0, closed);

        // Of these two taps, the first starts the flight and the second, made during it, is
        // ignored, so the close callback runs once. After closing, a new Show is accepted again.
        overlay.OnClick();
        overlay.OnClick();
        Frames(40);
        Assert.Equal(1, closed);
        overlay.Show(content);
        Assert.Single(Items(overlay));
    }

    [Theory]
    [InlineData(false, "resource", "wood", 1500, Target.shop, "wood", "wood\nnowInInventory", "1.5k")]
    [InlineData(true, "booster", "all", 3, Target.nomads, "all", "booster_all_title", "3 x")]
    [InlineData(false, "building", "barracks", 1, Target.building, "barracks", "building.barracks.name + 1", "+ 1")]
    [InlineData(true, "units", "barracks", 1200, Target.shop, "barracks", "barracks\nnowInInventory", "1,200")]
    [InlineData(false, "other", "all", 2, Target.shop, "all", "allnowInInventory", "+ 2")]
    public void J10_RewardContentAndChargesByClass(bool daily, string clazz, string type, int amount, Target to, string sprite, string description, string charges) {
        var overlay = Overlay();
        var content = daily ? Content.For(new ClaimDailyReward.DailyReward { clazz = clazz, type = type, amount = amount })
            : Content.For(new mercApp.models.Constants.Quest.QuestReward { clazz = clazz, type = type, amount = amount });
        Assert.Equal(new[] { "animatedOverview_reward_caption", description }, new[] { content.caption, content.description });
        Assert.Equal(to, content.animatedItems.Single().target);
        Assert.Equal(sprite, content.animatedItems[0].sprite.name);
        overlay.Show(content);
        Frames(40);
        Assert.Equal(charges, Items(overlay)[0].charges.text);
    }

    [Theory]
    [InlineData(Inventory.Clazz.production, "durationItem", Target.shop)]
    [InlineData(Inventory.Clazz.units, "units", Target.units)]
    [InlineData(Inventory.Clazz.constructionTime, "constructionTime", Target.building)]
    [InlineData(Inventory.Clazz.avatarItemChoice, "avatarItemChoice", Target.avatar)]
    [InlineData(Inventory.Clazz.other, "other", Target.rank)]
    public void J10_InventoryItemClassGivesTheTarget(Inventory.Clazz clazz, string shownAs, Target to) {
        Start();
        var item = Content.For(Consumed(clazz, new Dictionary<string, int> { ["x"] = 2, ["y"] = -1 })).animatedItems.Single();
        Assert.Equal(new[] { shownAs, "chest", "inventory/" + shownAs + "/x" }, new[] { item.clazz, item.type, item.sprite.name });
        Assert.Equal(to, item.target);
    }
}

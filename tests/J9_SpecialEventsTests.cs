/*
 * Tests for the advent, easter, xmas and halloween event screens. Each test seeds the fake
 * server's user and map models, calls Start, then opens a page or runs game actions. It then
 * checks widget state and the last request the server received. The shared helpers build a boss
 * sector, load and show a page with an optional setup step, and claim the second advent door.
 */
using System;
using System.Linq;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using mercApp.town;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.specialEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J9_SpecialEventsTests : GameTest {
    /// <summary>
    /// U and Map read the server's models directly. Writes before Start shape what the game loads,
    /// and later writes show up only after something reloads, as LoadGame does in the handler test.
    /// </summary>
    JToken U => server.Models["user"];
    JToken Map => server.Models["map"];

    /// <summary>
    /// Builds sector 9 with 5 guards and 3 snipers (8 units), state 40 and 700 money. A battle of 0
    /// writes null, any other number becomes a running battle's battleID; for example, Boss(false,
    /// 5) yields battle {battleID: 5}.
    /// </summary>
    static JObject Boss(bool liberated = false, int battle = 0) => JObject.Parse("{sectorID: 9, isLiberated: " + liberated.ToString().ToLower() +
        ", battle: " + (battle == 0 ? "null" : "{battleID: " + battle + "}") + ", units: {guard: 5, sniper: 3}, state: 40, loot: {money: 700}}");

    /// <summary>
    /// The page is loaded inactive so the scene callback can patch fields, such as indicator arrays
    /// or the progress maxValue, before Window.Show runs the page's display logic against them.
    /// </summary>
    static T Open<T>(Action<T> scene = null) where T : Page {
        var page = EngineHost.Load<T>(false);
        scene?.Invoke(page);
        Window.Show<T>();
        return page;
    }

    /// <summary>
    /// Each Image object is named after a key, so the halloween page can match it against owned
    /// avatar items, decorations or earned coins.
    /// </summary>
    static Image[] Images(params string[] names) => names.Select(n => { var i = EngineHost.Load<Image>(); i.name = n; return i; }).ToArray();

    /// <summary>
    /// Opens the advent page through the intro button and checks that only the middle door has its
    /// distinct color and an enabled button. It then clicks door index 1, which the first test
    /// shows sends day 2.
    /// </summary>
    AdventPage ClaimDoor2() {
        var page = UnityEngine.Object.FindObjectOfType<AdventPage>(true);
        game.intro.specialEvents.advent.adventButton.onClick.Invoke();
        Assert.Equal(new Color[] { new Color32(0xA9, 0xED, 0xFF, 0xFF), new Color32(0xC4, 0x05, 0x06, 0xFF), new Color32(0x80, 0x89, 0x8B, 0xFF) },
            page.doors.Select(d => d.display.color));
        Assert.Equal(new[] { false, true, false }, page.doors.Select(d => d.button.enabled));
        page.OnDoorClick(page.doors[1]);
        return page;
    }

    [Fact]
    public void J9_AdventDoorClaimedAndRewardShown() {
        // The wood title is set before Start so the claimed reward's title reads "Wood" rather
        // than a raw key.
        server.Models["i18n"]["texts"]["resource_wood_title"] = "Wood";
        Start();
        var button = game.intro.specialEvents.advent.adventButton.gameObject;
        Assert.True(button.activeSelf);

        var page = ClaimDoor2();

        // The claim request carries day 2, the user's door 2 becomes OPENED, the reward panel
        // shows, and the intro advent button hides.
        Assert.Equal(2, (int)server.received.Last().Value["day"]);
        Assert.Equal(User.AdventCalendarEvent.DoorStatus.OPENED, Models.user.adventCalendarEvent.doors[2]);
        Assert.Equal(new[] { "wood", "Wood", "x 50" }, new[] { page.rewardIcon.sprite.name, page.rewardTitle.text, page.rewardAmount.text });
        Assert.True(page.rewardContainer.activeInHierarchy);
        Assert.False(button.activeSelf);
    }

    [Theory]
    [InlineData("production", "builder", "all", "quests.reward.production")]
    [InlineData("avatarItem", "2", "2", "Hat")]
    [InlineData("chest", "gold", "empty", "")]
    public void J9_AdventRewardIconAndTextByClass(string clazz, string type, string sprite, string text) {
        // Replaces the day 2 reward with the given class. Avatar item 2 is named Hat in the
        // config, so the avatarItem case gets a title.
        server.state["adventRewards"]["2"] = new JObject { ["clazz"] = clazz, ["type"] = type, ["amount"] = 1 };
        server.Models["con"]["avatarItems"] = JObject.Parse("{'2': {name: 'Hat'}}");
        Start();
        var page = ClaimDoor2();
        Assert.Equal(new[] { sprite, text }, new[] { page.rewardIcon.sprite.name, page.rewardTitle.text });
        // The GetRewardText failure log is expected exactly when the title comes back empty, which
        // here is the chest case with the "empty" sprite.
        Assert.Equal(text == "", EngineHost.logs.Any(l => l.StartsWith("GetRewardText(" + clazz + ", " + type + ") failed")));
    }

    [Fact]
    public void J9_HandlersFollowTheUsersEventsAndTheBossSectors() {
        // Eggs equal eggsNeeded, so the easter reward indicator loops. Pumpkins meet their target
        // while bats and spiders do not, and the halloween indicator still shows.
        U["easterEvent"] = JObject.Parse("{eggs: 10, eggsNeeded: 10}");
        U["xmasEvent"] = JObject.Parse("{stars: 1, starsNeeded: 3}");
        Map["easterBossSector"] = Map["halloweenBossSector"] = Boss();
        U["halloweenEvent"] = JObject.Parse("{bats: 0, batsNeeded: 3, pumpkins: 2, pumpkinsNeeded: 2, spiders: 0, spidersNeeded: 4}");
        Start();
        var se = game.intro.specialEvents;
        var h = se.halloween;
        Assert.True(se.easter.gameObject.activeSelf && se.easter.bunny.activeSelf && se.xmas.gameObject.activeSelf);
        Assert.True(se.easter.rewardIndicator.GetBool("OpenTheKekLoop"));
        Assert.True(h.gameObject.activeSelf && h.cameraMask.enabled && h.scarecrow.activeSelf && h.rewardIndicator.gameObject.activeSelf);
        Assert.Same(h.halloweenTexture, h.groundMat.mainTexture);
        // After the mask is switched off, a user update must leave it off, so the handler does not
        // re-enable the camera mask on every user change.
        h.cameraMask.enabled = false;
        new ModifyUserSystem("k", "v").Run();
        Assert.False(h.cameraMask.enabled);

        // Liberating the easter boss, clearing the events and reloading the game must switch every
        // handler off and restore the default ground texture.
        Map["easterBossSector"]["isLiberated"] = true;
        U["xmasEvent"] = U["adventCalendarEvent"] = U["halloweenEvent"] = null;
        new LoadGame().Run();

        Assert.False(se.easter.bunny.activeSelf || se.xmas.gameObject.activeSelf || se.advent.adventButton.gameObject.activeSelf);
        Assert.False(h.gameObject.activeSelf);
        Assert.Same(h.defaultTexture, h.groundMat.mainTexture);
    }

    [Fact]
    public void J9_IntroHidesTheEventsUntilTheGuideCloses() {
        // With an empty tutorial list and a battle guide loaded, the events stay hidden, even
        // after a user update, until the guide is hidden.
        U["tutorial"] = new JArray();
        U["xmasEvent"] = JObject.Parse("{stars: 1, starsNeeded: 3}");
        var guide = EngineHost.Load<prefabs.battleGuide.BattleGuide>(false);
        Start();
        var se = game.intro.specialEvents;
        new ModifyUserSystem("k", "v").Run();
        Assert.False(se.xmas.gameObject.activeSelf || se.advent.adventButton.gameObject.activeSelf);

        guide.Hide();
        Assert.True(se.xmas.gameObject.activeSelf && se.advent.adventButton.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(9, false)]
    [InlineData(10, true)]
    public void J9_EasterClaimEnabledOnlyAtTheEggTarget(int eggs, bool enabled) {
        // At 9 of 10 eggs the claim stays disabled, at 10 it is enabled. The description's {eggs}
        // placeholder becomes the plural token text with the target number, wrapped in a color
        // tag.
        U["easterEvent"] = new JObject { ["eggs"] = eggs, ["eggsNeeded"] = 10 };
        server.Models["i18n"]["texts"]["easterEvent.description"] = "Find {eggs}!";
        server.Models["i18n"]["texts"]["easterEvent.token.number.pl"] = "{num} eggs";
        Start();
        var page = Open<EasterEventPage>();
        Assert.Equal(new[] { eggs + " / 10", "Find <color=#01ADEF>10 eggs</color>!" }, new[] { page.progressText.text, page.description.text });
        Assert.Equal(eggs, page.progress.value);
        Assert.Equal(enabled, page.claimReward.interactable);
    }

    [Fact]
    public void J9_EasterClaimSentAndPageRefreshed() {
        // With 12 eggs against 10 needed, the claim leaves 2 / 10 on the refreshed page, so the
        // target is subtracted rather than the count reset.
        U["easterEvent"] = JObject.Parse("{eggs: 12, eggsNeeded: 10}");
        Start();
        var page = Open<EasterEventPage>();
        Assert.True(page.claimReward.interactable);
        page.OnClaimRewardClick();
        Assert.Equal("easterEggs", (string)server.received.Last().Value["rewardKey"]);
        Assert.Equal("2 / 10", page.progressText.text);
        Assert.False(page.claimReward.interactable);
    }

    [Fact]
    public void J9_HalloweenPageProgressIndicatorsAndClaim() {
        // Bats 3/3 and spiders 5/4 enable their claims and pumpkins 1/2 does not; met and unmet
        // progress use different color tags. Only the indicators for owned avatar item 7,
        // decoration 3 and coin key 100 are active.
        U["halloweenEvent"] = JObject.Parse("{bats: 3, batsNeeded: 3, pumpkins: 1, pumpkinsNeeded: 2, spiders: 5, spidersNeeded: 4, coinsEarned: {'100': 1}}");
        U["avatarItems"] = JObject.Parse("{'7': 1}");
        U["townDecorationInventory"] = JObject.Parse("{'3': 1}");
        Start();
        var page = Open<HalloweenEventPage>(p => {
            p.avatarItemEarnedIndicators = Images("7", "8");
            p.decorationItemEarnedIndicators = Images("3", "4");
            p.coinsEarnedIndicators = Images("100", "200");
        });
        Assert.Equal(new[] { "<color=#00AA3DFF><b>3 / 3</b></color>", "<color=#CCCCCCFF><b>1 / 2</b></color>" }, new[] { page.batsProgress.text, page.pumpkinsProgress.text });
        Assert.Equal(new[] { true, false, true }, new[] { page.batClaimReward, page.pumpkinClaimReward, page.spiderClaimReward }.Select(b => b.interactable));
        Assert.Equal(new[] { true, false, true, false, true, false },
            page.avatarItemEarnedIndicators.Concat(page.decorationItemEarnedIndicators).Concat(page.coinsEarnedIndicators).Select(i => i.gameObject.activeSelf));

        // The bat claim sends the halloweenBat key and the page redraws bats as 0 / 3 in the unmet
        // color.
        page.OnClaimBatRewardClick();
        Assert.Equal("halloweenBat", (string)server.received.Last().Value["rewardKey"]);
        Assert.Equal("<color=#CCCCCCFF><b>0 / 3</b></color>", page.batsProgress.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J9_BossPageShowsTheSectorAndStartsTheBattle(bool easter) {
        // One Boss sector drives either page. The two pages name their units text field
        // differently, which is why the page is handled as dynamic.
        Map[easter ? "easterBossSector" : "halloweenBossSector"] = Boss();
        Start();
        // A maxValue of 100 lets sector state 40 appear as a progress value of 40 and as 40%.
        Action<dynamic> scene = p => p.progress.maxValue = 100;
        dynamic page = easter ? Open<EasterBossDetailsPage>(scene) : Open<HalloweenBossDetailsPage>(scene);
        Text units = easter ? page.txtUnitNum : page._txtUnitNum;
        // "8" is guard 5 plus sniper 3 from the Boss units.
        Assert.Equal(new[] { "8", "40%", "700" }, new string[] { units.text, page.progressText.text, page.money.value.text });
        Assert.Equal(40, page.progress.value);

        // Starting the battle moves the game into BattleStartState. The town's matching battle
        // start then targets sector 9, with a bunny or scarecrow NPC profile and 5 guards.
        page.OnStartBattleClick();

        Assert.IsType<TownController.BattleStartState>(game.current);
        var start = (easter ? game.town.easterBattle : game.town.halloweenBattle).battleStart;
        Assert.True(start.gameObject.activeSelf);
        Assert.Equal(easter ? "bunny" : "scarecrow", ((mercApp.models.profiles.NpcProfile)start.target.profile).npcType);
        Assert.Equal(new[] { 9, 5 }, new[] { start.target.sectorID, start.target.units["guard"] });
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 5)]
    public void J9_BossPageClosesWhenTheSectorIsGoneOrShowsTheRunningBattle(bool liberated, int battle) {
        // A liberated sector closes the page behind the alreadyLiberated dialog. A sector with
        // battle 5 keeps the page open, shows no dialog and enters the battle play state for
        // battleID 5.
        Map["easterBossSector"] = Boss(liberated, battle);
        Start();
        var page = Open<EasterBossDetailsPage>();
        var dialog = UnityEngine.Object.FindObjectOfType<DialogBox>();
        Assert.Equal(liberated ? "easterMap.alreadyLiberated" : null, dialog?.text.text);
        Assert.Equal(!liberated, page.gameObject.activeSelf);
        Assert.Equal(!liberated, game.current is TownController.BattlePlayState && game.battle.battlePlay.battleID == 5);
    }

    [Fact]
    public void J9_KekOpensOnAMouseDownOverIt() {
        // A camera is created first, and the kek is placed at z 10 with a collider, so a mouse
        // down at the screen center lands on it and fires the OpenTheKek trigger.
        new GameObject("camera").AddComponent<Camera>();
        var kek = EngineHost.Load<specialEvents.KekAnim>();
        kek.transform.position = new Vector3(0, 0, 10);
        kek.gameObject.AddComponent<Collider>();
        EngineHost.MouseDown(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Assert.Equal(new[] { "kekAnimator.SetTrigger(OpenTheKek)" }, EngineHost.animatorCalls);
    }

    [Fact]
    public void J9_SkullEyesFlickerSmoothlyWithinTheirRange() {
        // Samples both eyes' intensity over 150 frames. Each value must stay within 0.85 to
        // 2.4501, more than 50 must be distinct, and no step may exceed 0.1281. The two eyes must
        // also not produce the same sequence.
        var skull = EngineHost.Load<specialEvents.SkullAnim>();
        var eyes = new[] { skull.leftEye, skull.rightEye };
        var seen = Enumerable.Range(0, 150).Select(i => { Frames(1); return eyes.Select(e => e.intensity).ToArray(); }).ToArray();
        for(int eye = 0; eye < 2; eye++) {
            var v = seen.Select(e => e[eye]).ToArray();
            Assert.All(v, x => Assert.InRange(x, 0.85f, 2.4501f));
            Assert.True(v.Distinct().Count() > 50);
            Assert.All(v.Zip(v.Skip(1), (a, b) => Math.Abs(a - b)), d => Assert.InRange(d, 0, 0.1281f));
        }
        Assert.NotEqual(seen.Select(e => e[0]), seen.Select(e => e[1]));
    }
}

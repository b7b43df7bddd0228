/*
 * Tests for tutorial hints and the quest panel. Start is hidden here so that it loads the tutorial
 * popup inactive, runs the base start and resets the Tutorial state. Helpers return the single
 * tutorial popup, simulate a touch on a tagged group-war region, read the quest panel's texts and
 * build a quest with one objective. The tests cover which hint text appears, how completion is
 * recorded on the server, the user model and the device, the guide button, and the quest panel's
 * content, action and listening.
 */
using System;
using System.Linq;
using mercApp.core;
using mercApp.models;
using mercApp.tutorial;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.battleGuide;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J8_TutorialTests : GameTest {
    /// <summary>
    /// Hides GameTest.Start; calls to Start() inside this class bind to this version.
    /// </summary>
    new void Start() {
        EngineHost.Load<TutorialFeedback>(false);
        base.Start();
        // Runs after the base start; another test shows it clears the device flag, while
        // completion stored in the user model remains.
        Tutorial.Reset();
    }

    static TutorialFeedback Shown() => UnityEngine.Object.FindObjectsOfType<TutorialFeedback>().SingleOrDefault();

    void TapGroupWarRegion() => game.map.ProcessTouch(new GameObject("r") { tag = "groupWarRegion" });

    Text[] PanelTexts() => game.questTutorial.GetComponentsInChildren<Text>(true);

    static JObject Quest(int id, bool completed) => JObject.FromObject(new { questID = id, completed,
        objectives = new[] { new { objectiveID = id, description = "Do " + id, completed = false } } });

    [Fact]
    public void J8_GroupWarRegionHintAndQuestPanel() {
        // A user without a group gets the solo text, with the guy figure shown and the girl
        // hidden.
        server.Models["user"]["hasGroup"] = false;
        var page = EngineHost.Load<BuildingUpgradePage>(false);
        Start();

        TapGroupWarRegion();
        Assert.Equal(Models.i18n.Get("tutorial.step.groupWarSector.solo"), Shown().text.text);
        Assert.True(Shown().guy.gameObject.activeSelf);
        Assert.False(Shown().girl.gameObject.activeSelf);
        // Closing the solo hint sends no ModifyUserSystem, so tapping the region again shows it
        // again.
        Shown().guideButton.onClick.Invoke();
        Assert.Null(Shown());
        TapGroupWarRegion();
        Assert.NotNull(Shown());
        Assert.DoesNotContain(server.received, r => r.Key == "ModifyUserSystem");

        Assert.True(game.questTutorial.gameObject.activeSelf);
        Assert.Equal(new[] { "Barracks", "Upgrade the barracks" }, PanelTexts().Select(t => t.text));
        // The panel button opens the upgrade page for the barracks quest.
        game.questTutorial.GetComponentInChildren<Button>(true).onClick.Invoke();
        Assert.True(page.gameObject.activeSelf);
        Assert.Equal("barracks", page.text.text);
    }

    [Fact]
    public void GroupedStepShowsOnceAndIsRecordedOnTheUserDeviceAndServer() {
        // The group-war data is removed before start, and the grouped text is the one shown.
        server.Models["group"]["groupWar"] = null;
        Start();
        TapGroupWarRegion();
        Assert.Equal(Models.i18n.Get("tutorial.step.groupWarSector.grouped"), Shown().text.text);
        Shown().guideButton.onClick.Invoke();
        TapGroupWarRegion();
        Assert.Null(Shown());
        // The grouped step is recorded once in three places: a server request, the user's tutorial
        // list and the device flag set to 1. A second tap shows nothing.
        Assert.Single(server.received, r => r.Key == "ModifyUserSystem" && (string)r.Value["key"] == "tutorialComplete"
                                            && (string)r.Value["value"] == "groupWarSector.grouped");
        Assert.Contains("groupWarSector.grouped", Models.user.tutorial);
        Assert.Equal(1, DataStore.GetInt("groupWarSector.grouped", 0));
    }

    [Theory]
    [InlineData(typeof(EnergyHint), "town.energyProduction", 10, false, false)]
    [InlineData(typeof(EnergyHint), "town.energyProduction", 4, true, true)]
    [InlineData(typeof(GroupNoTelegraphHint), "town.buildings.telegraph.level", 1, false, true)]
    [InlineData(typeof(GroupNoTelegraphHint), "town.buildings.telegraph.level", 0, true, true)]
    [InlineData(typeof(TelegraphReadyHint), "town.buildings.telegraph.level", 0, false, false)]
    [InlineData(typeof(TelegraphReadyHint), "town.buildings.telegraph.level", 1, true, true)]
    [InlineData(typeof(NoShootingRangeHint), "town.buildings.shootingrange.level", 1, false, true)]
    [InlineData(typeof(NoShootingRangeHint), "town.buildings.shootingrange.level", 0, true, true)]
    [InlineData(typeof(TrainingHint), "town.buildings.shootingrange.level", 0, false, false)]
    [InlineData(typeof(OutpostAvailableHint), "user.iteration", 2, false, false)]
    [InlineData(typeof(OutpostAvailableHint), "user.iteration", 3, true, true)]
    [InlineData(typeof(PVPHint), "user.rankPoints", 0, false, false)]
    [InlineData(typeof(PVPHint), "user.rankPoints", 1, true, true)]
    [InlineData(typeof(ShopHint), "user.rank", 2, true, false)]
    [InlineData(typeof(AvatarHint), "user.rank", 2, true, true)]
    public void InitRuleDecidesWhetherTheStepShowsAndIsRecorded(Type type, string path, int value, bool shown, bool recorded) {
        // Overwrites one server model value before start so the step's init rule sees it. Some
        // cases show a step, others record it silently without showing it (telegraph or shooting
        // range already built), and ShopHint is shown but not recorded.
        server.Models.SelectToken(path).Replace(value);
        Start();
        var step = (ATutorialStep)Activator.CreateInstance(type);
        Feedback.AddTutorialStep(step).MaybeShowTutorial();
        Assert.Equal(shown, Shown() != null);
        if (shown) {
            Assert.Equal(step.text, Shown().text.text);
            // Only AvatarHint shows the girl figure.
            Assert.Equal(type == typeof(AvatarHint), Shown().girl.gameObject.activeSelf);
        }
        Assert.Equal(recorded, step.IsCompleted());
        Assert.Equal(recorded, server.received.Any(r => r.Key == "ModifyUserSystem"));
    }

    [Fact]
    public void CompleteRecordsOnceAndResetClearsOnlyTheDeviceFlag() {
        Start();
        var step = new ProfileHint();
        // Two Complete calls leave one "profile" entry in the user's list but send two
        // ModifyUserSystem requests.
        step.Complete();
        step.Complete();
        Assert.Single(Models.user.tutorial, "profile");
        Assert.Equal(2, server.received.Count(r => r.Key == "ModifyUserSystem"));
        Tutorial.Reset();
        // Reset clears the device flag, yet the step still counts as completed through the user
        // model. The shop step counts as completed from the device flag alone.
        Assert.Equal(0, DataStore.GetInt("profile", 0));
        Assert.True(step.IsCompleted());
        DataStore.SetInt("shop", 1);
        Assert.True(Tutorial.ShopStep().IsCompleted());
    }

    [Fact]
    public void GuideButtonOpensTheShootingRangeChapterOnlyForTrainingAndMovesOn() {
        server.Models["town"]["buildings"]["shootingrange"]["level"] = 1;
        var guide = EngineHost.Load<BattleGuide>(false);
        Start();
        // The shop hint's guide button opens no guide and moves to the training hint. Training's
        // button opens the shooting range chapter and closes the popup.
        Feedback.AddTutorialStep(new ShopHint()).AddTutorialStep(new TrainingHint()).MaybeShowTutorial();
        Shown().guideButton.onClick.Invoke();
        Assert.False(guide.gameObject.activeSelf);
        Assert.Equal(Models.i18n.Get("tutorial.step.training"), Shown().text.text);
        Shown().guideButton.onClick.Invoke();
        Assert.True(guide.gameObject.activeSelf);
        Assert.Equal("battleGuide.shootingrange.title", guide.GetComponentInChildren<BattleGuideContent2D>(true).title.text);
        Assert.Null(Shown());
    }

    [Theory]
    [InlineData(20, true)]
    [InlineData(24, false)]
    public void QuestPanelShowsTheFirstListedQuestAndRunsItsAction(int first, bool completed) {
        // Quest 24 is always first in the array. When the second quest is a completed 20, the
        // panel shows quest 20 with the reward text. When both are 24, it shows "Do 24".
        server.Models["user"]["quests"] = new JArray(Quest(24, false), Quest(first, completed));
        var quests = EngineHost.Load<Quests>(false);
        Start();
        var pvp = UnityEngine.Object.FindObjectOfType<PvPDetailsPage>(true);
        var texts = PanelTexts();
        Assert.Equal(Models.i18n.Get("quest." + first), texts[0].text);
        // A completed quest's caption uses the first colour. Its button opens the Quests window,
        // while an open quest's button opens PvP details and requests a duel opponent.
        Assert.Equal(completed ? new Color32(74, 255, 33, 255) : new Color32(235, 235, 235, 255), texts[0].color);
        Assert.Equal(completed ? Models.i18n.Get("get_your_quest_reward") : "Do 24", texts[1].text);
        game.questTutorial.GetComponentInChildren<Button>(true).onClick.Invoke();
        Assert.Equal(completed, quests.gameObject.activeSelf);
        Assert.Equal(!completed, pvp.gameObject.activeSelf);
        Assert.Equal(!completed, server.received.Last().Key == "GetDuelOpponent");
    }

    [Fact]
    public void QuestPanelStaysHiddenWhileTheIntroRuns() {
        // An empty tutorial list starts the intro, which keeps the panel hidden until the guide's
        // close button is pressed.
        server.Models["user"]["tutorial"] = new JArray();
        var guide = EngineHost.Load<BattleGuide>(false);
        Start();
        Assert.True(game.intro.IsRunning());
        Assert.False(game.questTutorial.gameObject.activeSelf);
        guide.GetComponentsInChildren<Button>(true).First(b => b.name == "closeButton").onClick.Invoke();
        Assert.True(game.questTutorial.gameObject.activeSelf);
    }

    [Fact]
    public void QuestPanelWithoutAListedQuestStopsListening() {
        var quests = server.Models["user"]["quests"];
        server.Models["user"]["quests"] = new JArray();
        Start();
        Assert.False(game.questTutorial.gameObject.activeSelf);
        // The quests come back through the user update from Complete, yet the panel stays hidden,
        // because it had no quest at start.
        server.Models["user"]["quests"] = quests;
        new ProfileHint().Complete();
        Assert.Single(Models.user.quests);
        Assert.False(game.questTutorial.gameObject.activeSelf);
    }

    [Fact]
    public void DestroyedQuestPanelStopsListening() {
        Start();
        var caption = PanelTexts()[0];
        // After destruction, the caption keeps "Barracks" even though the quests change.
        UnityEngine.Object.Destroy(game.questTutorial.gameObject);
        server.Models["user"]["quests"] = new JArray(Quest(20, false));
        new ProfileHint().Complete();
        Assert.Equal("Barracks", caption.text);
    }
}

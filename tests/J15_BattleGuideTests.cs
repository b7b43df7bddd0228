/*
 * Tests the battle guide: its run during the intro for a new user, moving through steps with the
 * enter and back buttons, the 3D model view, and how units and buildings choose chapters.
 * LoadGuide loads the guide, finds its 2D content and 3D view, and adds trooper and rifleman
 * models as children of the view. Shown joins the title, the text and the active flags of the back
 * button, enter button and 3D view into one string, for example
 * Trooper|battleGuide.trooper.info|FalseTrueFalse.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.battleGuide;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J15_BattleGuideTests : GameTest {
    BattleGuide guide;
    BattleGuideContent2D content;
    Transform view3D;

    void LoadGuide() {
        guide = EngineHost.Load<BattleGuide>(false);
        content = guide.GetComponentInChildren<BattleGuideContent2D>(true);
        view3D = guide.GetComponentInChildren<BattleGuideContent3D>(true).transform;
        new GameObject("trooper").transform.SetParent(view3D);
        new GameObject("rifleman").transform.SetParent(view3D);
    }

    string Shown() {
        return content.title.text + "|" + content.text.text + "|" + content.backButton.gameObject.activeSelf
            + content.enterButton.gameObject.activeSelf + view3D.gameObject.activeSelf;
    }

    [Fact]
    public void J15_IntroGuideStepsForwardAndBackAndResolvesOnClose() {
        // An empty tutorial list makes Start run the intro, which opens the guide on the trooper
        // chapter.
        server.Models["user"]["tutorial"] = new JArray();
        server.Models["i18n"]["texts"]["battleGuide.trooper.title"] = "Trooper";
        server.Models["i18n"]["texts"]["battleGuide.trooper.battle"] = "Trooper in battle";
        LoadGuide();
        var game = Start();
        Assert.True(game.intro.IsRunning() && guide.gameObject.activeSelf);
        Assert.Equal("Trooper|battleGuide.trooper.info|FalseTrueFalse", Shown());

        // Two enters move from info through strength to battle, the step with a model. There the
        // 3D view shows only the trooper child, and the enter button is hidden on the last step.
        content.enterButton.onClick.Invoke();
        content.enterButton.onClick.Invoke();
        Assert.Equal("Trooper|Trooper in battle|TrueFalseTrue", Shown());
        Assert.Equal(new[] { true, false }, new[] { view3D.GetChild(0), view3D.GetChild(1) }.Select(m => m.gameObject.activeSelf));
        // Back returns to the middle strength step, with both buttons shown and the 3D view hidden
        // again.
        content.backButton.onClick.Invoke();
        Assert.Equal("Trooper|battleGuide.trooper.strength|TrueTrueFalse", Shown());

        // Closing ends the intro and sends ModifyUserSystem with intro in its payload.
        guide.GetComponentsInChildren<Button>().First(b => b.name == "closeButton").onClick.Invoke();
        Assert.False(game.intro.IsRunning() || guide.gameObject.activeSelf);
        Assert.Equal("ModifyUserSystem", server.received.Last().Key);
        Assert.Contains("intro", server.received.Last().Value.ToString());
    }

    [Fact]
    public void ShowForIntro_ResolvesOnceOnTheFirstClose() {
        Start();
        LoadGuide();
        int resolved = 0;
        // The promise resolves on the first Hide only; reopening the guide for a building chapter
        // and hiding it again does not resolve it a second time.
        BattleGuide.ShowForIntro().Then(() => resolved++);
        guide.Hide();
        Fullscreen.Show<BattleGuide>(g => g.ShowBuildingChapter("shootingrange"));
        guide.Hide();
        Assert.Equal(1, resolved);
    }

    [Theory]
    [InlineData("guard", "rifleman")]
    [InlineData("rifleman", "rifleman")]
    [InlineData("cannon", "cannon")]
    public void ShowUnitChapter_OffenseAndDefenseOpenOneGuideType(string unitType, string guideType) {
        Start();
        LoadGuide();
        Fullscreen.Show<BattleGuide>(g => g.ShowUnitChapter(unitType));
        Assert.Equal("battleGuide." + guideType + ".title|battleGuide." + guideType + ".info|FalseTrueFalse", Shown());
    }

    [Fact]
    public void Chapters_ShootingRangeOrInfoStrengthAndBattleWithTheModelOfTheKey() {
        Start();
        var cannon = BattleGuideScenario.FindChapter("cannon");
        // A unit chapter has info, strength and battle steps, and only the battle step carries a
        // model, named after the chapter key. The shooting range chapter has info and units steps,
        // none of them 3D.
        Assert.Equal(new[] { "battleGuide.cannon.info", "battleGuide.cannon.strength", "battleGuide.cannon.battle" }, cannon.steps.Select(s => s.text));
        Assert.Equal(new[] { null, null, "cannon" }, cannon.steps.Select(s => s.model));

        var range = BattleGuideScenario.FindChapter("shootingrange");
        Assert.Equal(new[] { "battleGuide.shootingrange.info", "battleGuide.shootingrange.units" }, range.steps.Select(s => s.text));
        Assert.DoesNotContain(range.steps, s => s.Is3D);
    }
}

/*
 * Tests for the battle setup screens: the unit page behind a start position, the defense unit
 * page, the damage matrix, switching between battle views with their camera states, and the
 * booster purchase page. Static helpers load UnitSelector buttons and DamageMatrixIcon icons
 * through EngineHost.Load and attach position controllers under a setup component. Each test opens
 * a page through a click handler on the setup, then drives the page's own handlers and asserts on
 * sliders, texts, sprites and colours.
 */
using System.Linq;
using battle.defense;
using battle.start;
using mercApp.models;
using mercApp.town;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.battleGuide;
using scene;
using UnityEngine;
using Xunit;

public class J5_BattleSetupTests : GameTest {
    /// <summary>
    /// Grey used as every button's iconInactiveColor; the locked-type test expects the same RGB on
    /// the dimmed icon, with alpha 0.2.
    /// </summary>
    static readonly Color Inactive = new Color(.5f, .5f, .5f);

    /// <summary>
    /// Builds one UnitSelector per type string, names its GameObject after that type, and gives it
    /// white active and grey inactive icon colours. The array keeps the order of the arguments,
    /// which the tests rely on when they index buttons.
    /// </summary>
    static UnitSelector[] Buttons(params string[] types) {
        return types.Select(t => {
            var b = EngineHost.Load<UnitSelector>();
            b.name = t;
            b.iconActiveColor = Color.white;
            b.iconInactiveColor = Inactive;
            return b;
        }).ToArray();
    }

    /// <summary>
    /// One DamageMatrixIcon per attacking type; the order of the arguments is the order of the
    /// ratio strings and colours the tests assert.
    /// </summary>
    static DamageMatrixIcon[] Icons(params string[] types) {
        return types.Select(t => { var i = EngineHost.Load<DamageMatrixIcon>(); i.unitType = t; return i; }).ToArray();
    }

    /// <summary>
    /// Loads a position controller and parents it under the setup with worldPositionStays false, so
    /// its local transform stays as loaded.
    /// </summary>
    static T Position<T>(Component setup) where T : Component {
        var p = EngineHost.Load<T>();
        p.transform.SetParent(setup.transform, false);
        return p;
    }

    /// <summary>
    /// The index shows one-based in the page title (0 gives "battlePosition: 1"), and effectValue
    /// 20 shows as "+20%".
    /// </summary>
    static StartPositionController StartPosition(Component setup, int index) {
        var p = Position<StartPositionController>(setup);
        p.con.position = index;
        p.con.effectValue = 20;
        return p;
    }

    /// <summary>
    /// Loaded with false; the first test asserts it is active only after a position click. It
    /// offers rifleman and sniper buttons, and its matrix has a single rifleman icon.
    /// </summary>
    BattleStartUnitPage StartPage() {
        var page = EngineHost.Load<BattleStartUnitPage>(false);
        page.buttons = Buttons("rifleman", "sniper");
        page.damageMatrix.icons = Icons("rifleman");
        return page;
    }

    [Fact]
    public void J5_AssignUnitThroughStartPage() {
        var start = Start().battle.ShowStart();
        var page = StartPage();
        var icon = page.damageMatrix.icons[0];
        // With 4 units free, the slider opens at 1..4 on its maximum, and sniper is preselected,
        // so the rifleman icon reads 1.5 : 1 in green.
        start.OnPositionClick(StartPosition(start, 0));

        Assert.True(page.gameObject.activeSelf);
        Assert.Equal("+20% battlePosition: 1", page.positionEffectValue.text + " " + page.GetTitle());
        Assert.Equal(new[] { 1f, 4f, 4f }, new[] { page.slider.minValue, page.slider.maxValue, page.slider.value });
        Assert.Equal("units/sniper/default", page.unitImage.sprite.name);
        Assert.Equal("1.5 : 1", icon.ratioText.text);
        Assert.Equal(Color.green, icon.unitIcon.color);

        // Choosing rifleman inverts the ratio against the same rifleman icon, which turns it red.
        page.OnUnitButtonClick("rifleman");
        Assert.Equal("1 : 1.5", icon.ratioText.text);
        Assert.Equal(Color.red, icon.unitIcon.color);
        // Assigns 3 of the 4 units; the next position then offers at most 4 - 3 = 1.
        page.slider.value = 3;
        page.OnSubmitClick();
        Assert.False(page.gameObject.activeSelf);
        Assert.True(start.IsTypeAssigned("rifleman"));

        start.OnPositionClick(StartPosition(start, 1));
        Assert.Equal(1f, page.slider.maxValue);
        // Rifleman is already assigned to position 0, so clicking it here leaves sniper shown.
        page.OnUnitButtonClick("rifleman");
        Assert.Equal("units/sniper/default", page.unitImage.sprite.name);
    }

    [Fact]
    public void StartPage_LockedTypesAreDimmedAndNeverSelected() {
        // Only rifleman and guard are unlocked. Clicking the locked sniper does not change the
        // selection, and its button is dimmed.
        server.Models["user"]["unlockedUnits"] = new JArray("rifleman", "guard");
        var start = Start().battle.battleStart;
        var page = StartPage();
        start.OnPositionClick(StartPosition(start, 0));
        page.OnUnitButtonClick("sniper");
        Assert.Equal("units/rifleman/default", page.unitImage.sprite.name);
        Assert.Equal(Color.white, page.buttons[0].icon.color);
        Assert.Equal(new Color(.5f, .5f, .5f, .2f), page.buttons[1].icon.color);
    }

    [Fact]
    public void DefensePage_NewStartsAtOneEditingGoesToZeroAndHelpOpensTheGuide() {
        // Five defense units set the slider maximum to 5 below.
        server.Models["town"]["units"]["defense"] = 5;
        var defense = Start().battle.ShowDefense();
        var page = EngineHost.Load<BattleDefenseUnitPage>(false);
        page.buttons = Buttons("guard");
        page.damageMatrix.icons = Icons("rifleman", "sniper");
        var guide = EngineHost.Load<BattleGuide>(false);
        var position = Position<DefensePositionController>(defense);
        defense.OnPositionClick(position);
        // A new position starts at min 1 and value 1. After 2 is saved, reopening it lowers the
        // minimum to 0 and keeps 2, which allows the type to be removed.
        Assert.Equal(new[] { 1f, 5f, 1f }, new[] { page.slider.minValue, page.slider.maxValue, page.slider.value });
        page.slider.value = 2;
        page.OnSaveSetupClick();

        defense.OnPositionClick(position);
        Assert.Equal(new[] { 0f, 5f, 2f }, new[] { page.slider.minValue, page.slider.maxValue, page.slider.value });
        page.OnUnitButtonClick("guard");
        // Exactly two button sounds have been recorded up to this point.
        Assert.Equal(new[] { "sounds/button", "sounds/button" }, EngineHost.playedSounds);
        page.OnHelpClick();
        Assert.True(guide.gameObject.activeSelf);
        // Help opens the guide at the rifleman chapter, the first icon in this page's matrix.
        Assert.Equal("battleGuide.rifleman.title", guide.GetComponentInChildren<BattleGuideContent2D>().title.text);
        // Saving a count of 0 leaves guard unassigned.
        page.slider.value = 0;
        page.OnSaveSetupClick();
        Assert.False(defense.IsTypeAssigned("guard"));
    }

    [Fact]
    public void DamageMatrix_RatiosOfDealtToTakenColouredRedYellowGreen() {
        // Traced against guard: sniper deals 20 and takes 15, shown as "1 : 1.3" (20/15). Cannon
        // deals 20 and takes 10, shown as "1 : 2.0". Scout deals 5 and takes 5, shown as "1 : 1".
        // Rifleman keeps its configured power against guard.
        var units = server.Models["con"]["units"];
        units["cannon"] = JObject.Parse("{type:'cannon',clazz:'battle',power:{guard:20}}");
        units["scout"] = JObject.Parse("{type:'scout',clazz:'battle',power:{guard:5}}");
        units["sniper"]["power"]["guard"] = 20;
        units["guard"]["power"] = JObject.Parse("{rifleman:20,sniper:15,cannon:10,scout:5}");
        Start();
        var matrix = EngineHost.Load<DamageMatrix>();
        matrix.icons = Icons("rifleman", "sniper", "cannon", "scout");
        matrix.ShowWith(Models.con.units["guard"]);

        Assert.Equal(new[] { "2.0 : 1", "1 : 1.3", "1 : 2.0", "1 : 1" }, matrix.icons.Select(i => i.ratioText.text));
        // Favourable ratios are green, even ones white, the worst red, and 1 : 1.3 falls halfway
        // between red and yellow.
        Assert.Equal(new[] { Color.green, Color.Lerp(Color.red, Color.yellow, .5f), Color.red, Color.white },
                     matrix.icons.Select(i => i.unitIcon.color));
    }

    [Fact]
    public void BattleViews_OneAtATimeWithTheirCameraStates() {
        var game = Start();
        var battle = game.battle;
        var camera = game.town.camera.GetComponentInChildren<Camera>().transform;
        battle.ShowStart();
        battle.ShowDefense();
        // Showing defense after start leaves only the defense view active.
        Assert.Equal(new[] { false, false, true }, new Component[] { battle.battleStart, battle.battlePlay, battle.battleDefense }.Select(v => v.gameObject.activeSelf));
        battle.HideViews();
        Assert.False(battle.IsActive());

        // Opening play through the controller shows only the play view, stores battle ID 7 and
        // leaves the camera at the battle-start state.
        Controllers.battle.ShowBattlePlay(7);
        Assert.True(battle.IsActive() && battle.battlePlay.gameObject.activeSelf && !battle.battleDefense.gameObject.activeSelf);
        Assert.Equal(7, battle.battlePlay.battleID);
        Assert.Equal(TownCameraController.STATE_BATTLE_START.position, camera.localPosition);
        battle.PanCameraToEnd();
        // Sixty frames are enough for the pan to reach the end state exactly.
        Frames(60);
        Assert.Equal(TownCameraController.STATE_BATTLE_END.position, camera.localPosition);
        Assert.Equal(6.7f, battle.GetUnitsRunToPositionDuration());

        var easter = game.town.easterBattle;
        easter.ShowPlay();
        // ShowStart after ShowPlay hides the play view. The easter battle pans to the
        // special-event state, and its run-to-position duration is 0 instead of 6.7.
        easter.ShowStart();
        Assert.True(easter.IsActive() && !easter.battlePlay.gameObject.activeSelf);
        easter.ResetCamera();
        easter.PanCameraToMiddle();
        Frames(60);
        Assert.Equal(TownCameraController.STATE_BATTLE_SPECIAL_EVENT.position, camera.localPosition);
        Assert.Equal(0, easter.GetUnitsRunToPositionDuration());
    }

    [Fact]
    public void BoosterPage_CostIsCoinTimesCountAndBuyHandsTheCountOn() {
        var start = Start().battle.battleStart;
        var page = EngineHost.Load<BattleBoosterPage>(false);
        page.slider.maxValue = 10;
        // The test hooks slider and input to the page handlers, so either control updates the
        // other and the cost.
        page.slider.onValueChanged.AddListener(v => page.OnSliderChange());
        page.input.onValueChanged.AddListener(s => page.OnInputChange());
        start.OnBoosterClick("power");
        // Opening the power booster shows 1 unit at 50 coins.
        Assert.Equal("1 50 Power", page.input.text + " " + page.coinAmount.text + " " + page.GetTitle());

        // Typing 3 moves the slider to 3 and costs 3 × 50 = 150.
        page.input.text = "3";
        Assert.Equal("3 150", page.slider.value + " " + page.coinAmount.text);
        page.OnBuyBoosterClick();
        // 99 is clamped to the slider maximum of 10, costing 500.
        page.input.text = "99";
        Assert.Equal("10 500", page.input.text + " " + page.coinAmount.text);
        page.OnBuyBoosterClick();
        // The two purchases add up to 3 + 10 = 13 power boosters on the start view.
        Assert.Equal(13, start.boosters.counts[Models.con.boosterItems["power"]]);
        Assert.True(page.btnSubmit.interactable);
    }
}

/*
 * Opens the world map from server models shaped by each test, then checks what the map shows and
 * what taps on it open. OpenMap sets the user's iteration, starts the game, toggles the map and
 * runs 60 frames. Tap hands a touched object to the map's touch handling and runs 100 frames so
 * that transitions settle. Modes, State and Open turn the scene into strings: each region's
 * display mode and state icon, and every open page, window, dialog or tutorial hint with its
 * texts. View names the class of the map's current state.
 */
using System;
using System.Linq;
using mercApp;
using mercApp.map;
using mercApp.models;
using Newtonsoft.Json.Linq;
using prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J2_MapTests : GameTest {
    JToken Map => server.Models["map"];
    string View => game.current.GetType().Name;

    MapController OpenMap(int iteration = 3) {
        server.Models["user"]["iteration"] = iteration;
        Start();
        game.ToggleMap();
        Frames(60);
        return game.map;
    }

    void Tap(Component target) {
        game.map.ProcessTouch(target.gameObject);
        Frames(100);
    }

    /// <summary>
    /// Finds the mode by reflection: the RegionDisplayMode static field whose colour equals the
    /// region's material colour. A colour matching none of the five makes First throw.
    /// </summary>
    static string Modes(MapController map) => string.Join(",", map.regions.Select(r => new[] { "CURRENT", "CONQUERED", "CONQUERED_OUTPOST", "DEFAULT", "OUTPOST" }
        .First(n => ((RegionDisplayMode)typeof(RegionDisplayMode).GetField(n).GetValue(null)).color.Equals(r.region.mesh.sharedMaterial.color)) + " " + State(r)));

    /// <summary>
    /// The region's state is the name of the first active child under its state icon.
    /// </summary>
    static string State(ARegionController r) => r.stateIcon.transform.Cast<Transform>().First(t => t.gameObject.activeSelf).name;

    /// <summary>
    /// FindObjectsOfType returns only active objects, so hidden pages are not listed; the texts
    /// inside one object are joined with |.
    /// </summary>
    static string Open() => string.Join(",", UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
        .Where(b => b is Page || b is FullscreenWindow || b is DialogBox || b is TutorialFeedback)
        .Select(b => b.GetType().Name + ":" + string.Join("|", b.GetComponentsInChildren<Text>().Select(t => t.text))));

    [Fact]
    public void J2_MapColoursRegionsShowsSectorsAndPlacesTransports() {
        var map = OpenMap();
        Assert.Equal("CONQUERED none,CONQUERED_OUTPOST fur,CURRENT active,OUTPOST money", Modes(map));
        var fur = Models.map.transports["fur"];
        // The icon's x runs from 0 to 10 with the share of the transport's time already spent.
        Assert.Equal(10 * (App.ServerNow - fur.dtStart.Value) / (fur.dtEnd.Value - fur.dtStart.Value), map.transportIcons[0].transform.position.x, 2);

        var sectors = map.regions[2].sectors;
        Tap(map.regions[2].region);
        Assert.Equal("IterationState", View);
        // Opening the region colours its sectors conquered, battled and free, and fills the sector
        // details with that region's loot.
        Assert.Equal(new[] { MapColors.conqueredSector, MapColors.battledSector, MapColors.freeSector }, sectors.Select(s => s.mesh.sharedMaterial.color));
        Assert.Equal(new[] { "money 300", "wood 20" }, map.sectorDetails.lootContainer.GetComponentsInChildren<SectorDetailLoot>()
                         .Select(l => l.iconImage.sprite.name + " " + l.amountText.text));
        Tap(sectors[2]);
        Assert.Equal("SectorDetailsPage:3", Open());
        // Tapping another region returns to the default state and hides both the sectors and the
        // details.
        Tap(map.regions[0].region);
        Assert.Equal("DefaultState", View);
        Assert.False(sectors[2].gameObject.activeSelf || map.sectorDetails.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(1, "{}", "CURRENT active,OUTPOST money,DEFAULT none,OUTPOST money", "none")]
    [InlineData(5, "{}", "CONQUERED none,CONQUERED_OUTPOST money,CONQUERED none,CONQUERED_OUTPOST money", "none")]
    [InlineData(25, null, "CONQUERED none,CONQUERED_OUTPOST fur,CONQUERED none,CONQUERED_OUTPOST money", "active")]
    public void RegionModesFollowTheIteration(int iteration, string transports, string modes, string challenge) {
        if(transports != null) {
            Map["transports"] = JObject.Parse(transports);
        }
        var map = OpenMap(iteration);
        Assert.Equal(modes, Modes(map));
        Assert.Equal(challenge, State(map.challengeRegion));
        if(iteration > 4) {
            map.ShowIterationRegion();
            Frames(100);
            Assert.Equal("DefaultState", View);
        }
    }

    [Fact]
    public void RegionsAndSectorsReuseARoughlyEqualSharedMaterialElseOneExclusive() {
        var map = OpenMap(1);
        var region = map.regions[2];
        // This colour is close to a mode's colour but not equal to it, and the region keeps this
        // very material; region 0 keeps its own material object, and the conquered colour is
        // written into it.
        var shared = new Material { color = new Color(0.962f, 0.76f, 0.2f) };
        var free = new Material { color = MapColors.freeSector };
        region.region.sharedMaterials = new[] { shared };
        region.sectors[2].sharedMaterials = new[] { free };
        var exclusive = map.regions[0].region.mesh.sharedMaterial;
        var slider = new GameObject("slider").AddComponent<Slider>();
        slider.maxValue = 3;
        slider.value = 3;
        // A slider at 3 of 3 sets the user's iteration to 3 through the debug hook and repaints
        // the regions.
        map.DBG_SetUserIteration(slider);
        Assert.Same(shared, region.region.mesh.sharedMaterial);
        Assert.Same(exclusive, map.regions[0].region.mesh.sharedMaterial);
        Assert.Equal(RegionDisplayMode.CONQUERED.color, exclusive.color);
        Tap(region.region);
        Assert.Same(free, region.sectors[2].mesh.sharedMaterial);
    }

    [Theory]
    [InlineData(3, 4, null, "DialogBox:Outpost|Conquer <color=#01ADEF><b>Red Canyon</b></color> first.")]
    [InlineData(5, 2, null, "OutpostsPageController:fur")]
    [InlineData(5, 4, null, "OutpostsPageController:gold")]
    [InlineData(5, 4, "outpostSectors", "OutpostDetailsPage:1:00:")]
    [InlineData(3, 0, null, "OutpostsPageController:fur")]
    [InlineData(3, 0, "transportSectors", "TransportDetailsPage:")]
    public void OutpostsAndTransportIconsOpenTheirPages(int iteration, int region, string sectors, string open) {
        if(sectors != null) {
            // Region 0 stands for the transport icon, whose outpost is 2; the entry ends 61
            // minutes ahead, so a details countdown starts at 1:00.
            Map[sectors] = new JArray(new JObject { ["outpostID"] = region == 0 ? 2 : region, ["dtEnd"] = DateTime.UtcNow.AddMinutes(61) });
        }
        var map = OpenMap(iteration);
        Tap(region == 0 ? map.transportIcons[0] : map.regions[region - 1].region);
        Assert.StartsWith(open, Open());
    }

    [Theory]
    [InlineData(0, "IterationState", 0)]
    [InlineData(1, "BattlePlayState", 7)]
    public void LiberatedSectorOpensNothingABattledOneItsBattle(int sector, string view, int battleID) {
        var map = OpenMap();
        Tap(map.regions[2].region);
        Tap(map.regions[2].sectors[sector]);
        Assert.Equal(view, View);
        Assert.Equal("", Open());
        // Only the battled sector starts a battle, number 7; the liberated one leaves the battle
        // id at 0.
        Assert.Equal(battleID, game.battle.battlePlay.battleID);
    }

    [Theory]
    [InlineData(true, true, "GroupWarState", "GroupWarSectorDetailsPage:2")]
    [InlineData(true, false, "DefaultState", "GroupWarRegistrationPage:groupWar.registration.text")]
    [InlineData(false, true, "DefaultState", "TutorialFeedback:tutorial.step.groupWarSector.solo")]
    public void GroupWarRegionOpensTheWarOrTheRegistration(bool hasGroup, bool war, string view, string open) {
        server.Models["user"]["hasGroup"] = hasGroup;
        if(!war) {
            server.Models["group"]["groupWar"] = null;
        }
        var map = OpenMap();
        Tap(map.groupWarRegion.region);
        Tap(map.groupWarRegion.sectors[1]);
        Assert.Equal(view, View);
        Assert.Contains(open, Open());
        // The war sector stays visible only with a group and a running war; otherwise the taps
        // open the registration or a solo hint.
        Assert.Equal(war && hasGroup, map.groupWarRegion.sectors[1].gameObject.activeSelf);
    }

    [Theory]
    [InlineData(3, null, "")]
    [InlineData(25, null, "PvPDetailsPage:")]
    [InlineData(3, "{type: 'gold'}", "DialogBox:happening.gold.title|happening.gold.text")]
    public void ChallengeAndHappeningRegionsOpenWhatIsRunningElseNothing(int iteration, string happening, string open) {
        server.Models["all"]["happening"] = happening == null ? null : JObject.Parse(happening);
        var map = OpenMap(iteration);
        Tap(map.challengeRegion.region);
        Tap(map.happeningRegion.region);
        Assert.Equal(open, Open());
    }

    [Theory]
    [InlineData(-300, 700, null, false, 3f)]
    [InlineData(-300, 700, null, true, 7f)]
    [InlineData(-600, 400, -400, false, 2f)]
    [InlineData(-600, 400, -400, true, 8f)]
    [InlineData(-1300, -300, null, false, null)]
    [InlineData(100, 1100, null, false, null)]
    public void TransportsArePlacedByTheFractionLeft(int start, int end, int? blocked, bool isReturn, float? x) {
        // Times are seconds from now, and null leaves the field empty.
        Func<int?, JToken> at = s => s.HasValue ? DateTime.UtcNow.AddSeconds(s.Value) : null;
        Map["transports"]["fur"] = new JObject { ["outpostID"] = 2, ["wareType"] = "fur", ["dtStart"] = at(start), ["dtEnd"] = at(end),
                                                 ["dtBlocked"] = at(blocked), ["isReturn"] = isReturn };
        var icon = OpenMap().transportIcons[0];
        // -300 to 700 has 300 of 1000 s spent, giving x 3, or 10 - 3 = 7 when returning; blocked
        // at -400, the share stops at 200 / 1000, giving 2 or 8; a run already over or not yet
        // begun hides the icon.
        Assert.Equal(x.HasValue, icon.gameObject.activeSelf);
        Assert.Equal(x ?? 0, x.HasValue ? icon.transform.position.x : 0, 1);
        // Blocked wins over returning, and returning wins over transporting.
        Assert.Equal(blocked.HasValue ? icon.blocked : isReturn ? icon.returning : icon.transporting, icon.icon.sprite);
    }

    [Fact]
    public void RobberyIconsCountDown() {
        Map["outpostSectors"] = new JArray(new JObject { ["outpostID"] = 2, ["dtEnd"] = DateTime.UtcNow.AddSeconds(99) });
        var map = OpenMap();
        var icon = ((OutpostRegionController)map.regions[1]).robberyIcon;
        // The countdown reads m:ss, so "0:" is put in front to parse it as a TimeSpan; here 60
        // default frames make one second.
        Func<TimeSpan> left = () => TimeSpan.Parse("0:" + icon.countdown.text);
        var before = left();
        Frames(60);
        Assert.Equal(before - TimeSpan.FromSeconds(1), left());
        // No robbery entry names this region, so its icon stays hidden.
        Assert.False(((OutpostRegionController)map.regions[3]).robberyIcon.gameObject.activeSelf);
    }
}

/*
 * Tests the group war widgets on the map: standings while a war of the user's group is running,
 * and otherwise a countdown to the next scheduled war. Load rewrites the group, registration and
 * schedule in the server models. On first use it loads both widgets and starts the game, and later
 * it reruns LoadGame, so one test can move between states. Refresh then makes both widgets redraw
 * and lets 55 frames pass before anything is checked.
 */
using System;
using mercApp.core.actions;
using mercApp.map;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.group;
using UnityEngine;
using Xunit;

public class J12_GroupWarTests : GameTest {
    GroupWarCountdown countdown;
    GroupWarStandings standings;

    void Refresh() {
        countdown.Refresh();
        standings.Refresh();
        Frames(55);
    }

    void Load(bool war, bool registered, bool soon, double secondsToSchedule = 7200, bool hasGroup = true) {
        server.Models["user"]["hasGroup"] = hasGroup;
        if (!war) {
            server.Models["group"]["groupWar"] = null;
        }
        server.Models["group"]["groupWarRegistration"] = registered ? new JObject() : null;
        // The schedule time comes from the current clock, so the countdown texts are checked by
        // prefix only. With the default 7200 seconds, the countdown reads 1:59:5 followed by
        // whatever seconds have passed during the test.
        server.Models["all"]["groupWarSchedule"] = new JObject { ["dt"] = DateTime.UtcNow.AddSeconds(secondsToSchedule), ["soon"] = soon };
        // game is null only before the first Start, so the widgets are loaded once and later calls
        // only reload the game data.
        if (game == null) {
            countdown = EngineHost.Load<GroupWarCountdown>();
            standings = EngineHost.Load<GroupWarStandings>();
            Start();
        } else {
            new LoadGame().Run();
        }
        Refresh();
    }

    [Fact]
    public void J12_StandingsDuringTheWarAndCountdownForARegisteredGroup() {
        // A war that started an hour ago leaves 22:59:5x on the standings clock, which puts its
        // end 24 hours after dtStart.
        server.Models["group"]["groupWar"]["dtStart"] = DateTime.UtcNow.AddHours(-1);
        var overview = EngineHost.Load<GroupWarOverviewPageController>(false);
        Load(true, false, true);
        Assert.False(countdown.gameObject.activeSelf);
        Assert.True(standings.gameObject.activeSelf);
        Assert.Equal(new[] { "[WOLF]", "WOLF", "30", "[BEAR]", "BEAR", "20" }, new[] { standings.myName.text, standings.myLogo.label.text,
            standings.myPoints.text, standings.opponentName.text, standings.opponentLogo.label.text, standings.opponentPoints.text });
        Assert.StartsWith("22:59:5", standings.warCountdown.text);
        standings.OnClick();
        // The click requests the war with ID 9, read from the warID of the last request sent.
        Assert.Equal(9, (int)server.received[^1].Value["warID"]);
        Assert.True(overview.gameObject.activeSelf);

        Load(false, true, false);
        Assert.False(standings.gameObject.activeSelf);
        Assert.True(countdown.gameObject.activeSelf);
        Assert.True(countdown.logo.gameObject.activeSelf);
        Assert.Equal("WOLF", countdown.logo.label.text);
        Assert.StartsWith("1:59:5", countdown.countdown.text);
        countdown.OnClick();
        Assert.True(UnityEngine.Object.FindObjectOfType<GroupWarRegistrationPage>().gameObject.activeSelf);
        // Opening the registration page leaves the map in its default state.
        Assert.IsType<MapController.DefaultState>(game.current);
    }

    [Theory]
    [InlineData(false, false, true, false)]
    [InlineData(true, true, true, false)]
    [InlineData(true, false, false, false)]
    [InlineData(true, false, true, true)]
    public void CountdownShowsOnlyBeforeASoonWarOfTheUsersGroup(bool hasGroup, bool war, bool soon, bool shown) {
        Load(war, false, soon, 7200, hasGroup);
        Assert.Equal(shown, countdown.gameObject.activeSelf);
        Assert.False(countdown.logo.gameObject.activeSelf && shown);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CountdownAtZeroShowsDotsWhileRegisteredElseHides(bool registered) {
        // With 1.5 seconds left, the countdown is past zero after the 55 and 50 frames. A
        // registered group then sees dots on a widget that stays shown, while an unregistered one
        // gets 00:00 on a hidden widget.
        Load(false, registered, true, 1.5);
        Frames(50);
        Assert.Equal(registered, countdown.gameObject.activeSelf);
        Assert.Equal(registered ? "..." : "00:00", countdown.countdown.text);
    }
}

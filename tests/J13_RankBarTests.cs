/*
 * Tests that the rank bar draws the user's rank as a sprite and the progress as a slider value,
 * and that a user change redraws it only when the rank points change. Drawn writes the rank,
 * points and progress into the server's user, runs a server action so the changed user reaches the
 * game, and reads what the bar shows.
 */
using mercApp.core;
using prefabs;
using UnityEngine;
using Xunit;

public class J13_RankBarTests : GameTest {
    private RankBar bar;

    private RankBar OpenBar() {
        Start();
        return bar = EngineHost.Load<RankBar>();
    }

    private (string, float) Drawn(int rank, int points, float progress) {
        var user = server.Models["user"];
        user["rank"] = rank;
        user["rankPoints"] = points;
        user["rankProgress"] = progress;
        new ModifyUserSystem("seen", "rank").Run();
        return (bar.image.sprite.name, bar.slider.value);
    }

    [Fact]
    public void J13_RankBarShowsTheRankOfEachUserChange() {
        OpenBar();
        Assert.Equal(("ranks/2", 0.4f), (bar.image.sprite.name, bar.slider.value));
        Assert.Equal(("ranks/5", 0.75f), Drawn(5, 900, 0.75f));
    }

    [Fact]
    public void RankBarKeepsItsDrawingWhileRankPointsStay() {
        OpenBar();
        // The points stay at the starting value of 120, so the new rank 3 and progress 0.9 are not
        // drawn, and rank 2 at 0.4 remains.
        Assert.Equal(("ranks/2", 0.4f), Drawn(3, 120, 0.9f));
    }
}

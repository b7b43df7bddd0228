/*
 * Loads town props and runs them frame by frame: the ambient horse, the train, a walking
 * pedestrian, a spinning prop, building visuals, animation-event particles and the flying
 * won-wares popup. Train, Walker and Wares each load one prop with fixed settings, so positions
 * and timings can be worked out in advance. Each assertion reads state after a known number of
 * frames of a given length. The first test runs all props on one shared clock, so every later
 * check depends on the frames that earlier steps have already spent.
 */
using System.Linq;
using mercApp.town;
using mercApp.town.props;
using UnityEngine;
using Xunit;

public class J16_TownLifeTests : GameTest {
    /// <summary>
    /// Sets the end at x 40, speed 0.5 and identity curves, so position is a plain share of the
    /// run: the tests expect x 10 after one 0.5 s frame and the end point once four frames have
    /// passed.
    /// </summary>
    private static TrainSystem Train() {
        var train = EngineHost.Load<TrainSystem>();
        train.end.position = new Vector3(40, 0, 0);
        train.speed = 0.5f;
        train.positionCurve = train.wheeleCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return train;
    }

    // Runs frames until the train shows; gives the time it showed at.
    private static float WaitForTrain(TrainSystem train) {
        do {
            Frames(1, 0.5f);
        } while(!train.train.activeSelf && Time.time < 1e6f);
        return Time.time;
    }

    private static WalkPedestrian Walker() {
        // Loaded inactive so the Rigidbody and the waypoints exist before the walker is switched
        // on.
        var walker = EngineHost.Load<WalkPedestrian>(false);
        walker.gameObject.AddComponent<Rigidbody>();
        walker.Speed = 1;
        walker.Waypoints = new[] { new Vector3(2, 0, 0), new Vector3(2, 0, 2) }.Select(p => new GameObject("waypoint") { transform = { position = p } }.transform).ToArray();
        walker.gameObject.SetActive(true);
        return walker;
    }

    private static Vector3 Heading(WalkPedestrian walker) => walker.GetComponent<Rigidbody>().velocity;

    private static TransferWaresAni Wares() {
        var wares = EngineHost.Load<TransferWaresAni>();
        wares.gameObject.AddComponent<CanvasGroup>();
        // Detached so that the target's world position stays fixed while the wares object moves
        // toward (500, 300).
        wares.goldTarget.SetParent(null);
        wares.goldTarget.position = new Vector3(500, 300, 0);
        return wares;
    }

    [Fact]
    public void J16_HorseTrainPedestrianAndWonWaresMoveAsFramesPass() {
        var horse = EngineHost.Load<HorseController>();
        var train = Train();
        var walker = Walker();
        var wares = Wares();
        var start = Time.time;
        Frames(1, 0.1f);
        Assert.False(wares.gameObject.activeSelf);
        Assert.False(train.train.activeSelf);

        // After 4.9 s no horse trigger has fired, and the walker, at speed 1, moves in -z at
        // nearly full speed.
        Frames(48, 0.1f);
        Assert.Empty(EngineHost.animatorCalls);
        Assert.True(Heading(walker).z < -0.99f);

        // 1500 shows as +1.5k; the popup flies from (100, 100) toward the target with one fraction
        // on both axes: (471.43 - 100) / 400 and (285.71 - 100) / 200 are both 13/14.
        TransferWaresAni.Animate("gold", 1500, new Vector2(100, 100));
        Frames(15, 0.1f);
        Assert.Equal("+1.5k", wares.amount.text);
        Assert.Equal(471.43f, wares.transform.position.x, 0);
        Assert.Equal(285.71f, wares.transform.position.y, 0);

        Frames(87, 0.1f);
        // By 15.1 s exactly one trigger has fired, either of the two; ending that animation starts
        // a fresh wait, with no call in the next 4.9 s and a second within a further 10.2 s.
        Assert.Contains(Assert.Single(EngineHost.animatorCalls), new[] { "animator.SetTrigger(lookAround)", "animator.SetTrigger(moving)" });
        horse.OnAnimationExit(horse.animator, new AnimatorStateInfo(), 0);
        Frames(49, 0.1f);
        Assert.Single(EngineHost.animatorCalls);
        Frames(102, 0.1f);
        Assert.Equal(2, EngineHost.animatorCalls.Count);

        // The first run starts 45 to 180.5 s after start; the extra 0.5 s allows for the
        // half-second frame step.
        Assert.InRange(WaitForTrain(train) - start, 45, 180.5f);
        Frames(1, 0.5f);
        Assert.Equal(new Vector3(10, 0, 0), train.train.transform.position);
        // Four 0.5 s frames in all finish the run: the train is hidden and left at the end point.
        Frames(3, 0.5f);
        Assert.False(train.train.activeSelf);
        Assert.Equal(new Vector3(40, 0, 0), train.train.transform.position);
    }

    [Fact]
    public void J16_TrainSetsSmokeSteamAndWheelsByItsProgressThenHidesAndRunsAgain() {
        var train = Train();
        // A curve rising to 3 gives a wheel speed of three times the progress, so 1 s into the 2 s
        // run (progress 0.5) the float is 1.5, while smoke and steam take the bare progress.
        train.wheeleCurve = AnimationCurve.Linear(0, 0, 1, 3);
        WaitForTrain(train);
        Frames(2, 0.5f);
        Assert.Equal(0.5f, train.smoke.time);
        Assert.Equal(0.5f, train.steam.time);
        Assert.Equal(1.5f, train.trainAnimator.GetFloat("wheelSpeed"));
        Frames(2, 0.5f);
        Assert.False(train.train.activeSelf);
        var hidden = Time.time;
        // Once hidden, the next run waits another 45 to 180.5 s and is again at x 10 after its
        // first frame.
        Assert.InRange(WaitForTrain(train) - hidden, 45, 180.5f);
        Frames(1, 0.5f);
        Assert.Equal(new Vector3(10, 0, 0), train.train.transform.position);
    }

    [Fact]
    public void J16_RotateTarnsformSpinsAndBobs() {
        var spinner = EngineHost.Load<RotateTarnsform>();
        Frames(9, 0.1f);
        // 0.9 s turns it 90 degrees about z, which is 100 degrees a second, and it bobs on local z
        // by 0.1 times sin(time).
        Assert.Equal(90, spinner.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(new Vector3(0, 0, Mathf.Sin(Time.time) * 0.1f), spinner.transform.localPosition);
    }

    [Theory]
    [InlineData(-1, false)]
    [InlineData(0, false)]
    [InlineData(2, true)]
    public void J16_BuildingShowsBuiltAboveLevel0ElseRuinByTheTownsLevel(int level, bool built) {
        // Level 0 and below shows the ruin, above 0 the built model; the level is read under the
        // object's name, so it is named barracks and placed under the town before LoadGame
        // refreshes it.
        server.Models["town"]["buildings"]["barracks"]["level"] = level;
        var building = EngineHost.Load<SimpleBuildingController>(false);
        building.name = "barracks";
        building.transform.SetParent(Start().town.transform);
        building.gameObject.SetActive(true);
        new mercApp.core.actions.LoadGame().Run();
        Assert.Equal(built, building.built.activeSelf);
        Assert.Equal(!built, building.ruin.activeSelf);
    }

    [Fact]
    public void J16_AnimationEventsPlayTheRabbitsAndTheSnowmansParticlesAndMeltShowsThePuddle() {
        var rabbit = EngineHost.Load<RabbitAnimatorController>();
        var snowman = EngineHost.Load<SnowmanAnimationController>();
        var sets = new ParticleSystem[5][];
        for(int i = 0; i < 5; i++) {
            sets[i] = new[] { new GameObject("particles").AddComponent<ParticleSystem>() };
        }
        rabbit.chargeParticles = sets[0];
        rabbit.takeOffParticles = sets[1];
        rabbit.landingParticles = sets[2];
        snowman.chargeParticles = sets[3];
        snowman.shootParticles = sets[4];
        snowman.puddle.gameObject.SetActive(false);
        var animators = new[] { rabbit.gameObject.AddComponent<Animator>(), snowman.gameObject.AddComponent<Animator>() };
        var events = new[] { "Charge", "TakeOff", "Landing", "Charge", "Discharge" };
        for(int i = 0; i < 5; i++) {
            Assert.False(sets[i][0].isPlaying);
            // i / 3 sends the first three events to the rabbit's animator and the last two to the
            // snowman's, and each event starts only its own particle set.
            animators[i / 3].FireEvent(events[i]);
            Assert.True(sets[i][0].isPlaying);
        }
        Assert.False(snowman.puddle.gameObject.activeSelf);
        animators[1].FireEvent("Melt");
        Assert.True(snowman.puddle.gameObject.activeSelf && snowman.puddle.isPlaying);
    }

    [Fact]
    public void J16_WonWaresPopUpFlyShrinkAndFadeOnTheirTimelineAndRestartWhenCalledAgain() {
        var wares = Wares();
        Frames(1);
        TransferWaresAni.Animate("gold", 20, new Vector2(100, 100));
        Frames(1, 0.05f);
        // One 0.05 s frame pops the amount to half size; after 1 s it is 5/14 of the way, (242.86
        // - 100) / 400, and still fully opaque.
        Assert.Equal(0.5f, wares.amount.transform.localScale.x, 2);
        Frames(19, 0.05f);
        Assert.Equal(242.86f, wares.transform.position.x, 0);
        Assert.Equal(171.43f, wares.transform.position.y, 0);
        Assert.Equal(1, wares.GetComponent<CanvasGroup>().alpha);

        // A second call restarts at once, back at the start point with the amount scaled to zero
        // before any frame runs.
        TransferWaresAni.Animate("gold", 20, new Vector2(100, 100));
        Assert.Equal(new Vector3(100, 100, 0), wares.transform.position);
        Assert.Equal(Vector3.zero, wares.amount.transform.localScale);
        Frames(26, 0.05f);
        // At 1.3 s it is half faded and shrunk to 0.41, and by 1.6 s the popup has switched itself
        // off.
        Assert.Equal(0.5f, wares.GetComponent<CanvasGroup>().alpha, 2);
        Assert.Equal(0.41f, wares.amount.transform.localScale.x, 2);
        Frames(6, 0.05f);
        Assert.False(wares.gameObject.activeSelf);
    }
}

/*
 * Tests of how server responses become popups, model updates and callbacks. Scene queues events in
 * the fake server state, merges text templates, and loads every concrete AbstractFeedback popup
 * through reflection before starting the game. Shown returns the one popup on screen, and Describe
 * flattens a component into a comparable string. The tests step through the queue with
 * Feedback.Next and check popup order, listener counts, error handling and the reward helper.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using mercApp.models.types;
using Newtonsoft.Json.Linq;
using prefabs;
using scene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J7_ServerResponseTests : GameTest {
    // The scene's popup prefabs (inactive, badges off) and texts that show their placeholders.
    private void Scene(string events, string texts = "{}") {
        server.state["events"] = JArray.Parse(events);
        ((JObject)server.Models["i18n"]["texts"]).Merge(JObject.Parse(texts));
        // EngineHost.Load is generic, so it is closed over each popup type found by reflection and
        // invoked with false.
        foreach (var t in typeof(AbstractFeedback).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AbstractFeedback)) && !t.IsAbstract)) {
            var popup = (Component)typeof(EngineHost).GetMethod("Load").MakeGenericMethod(t).Invoke(null, new object[] { false });
            // Children without any Behaviour are treated as badges and turned off, so Describe
            // lists only those a popup turns back on.
            foreach (var badge in popup.transform.Cast<Transform>().Where(c => !c.GetComponent<Behaviour>())) {
                badge.gameObject.SetActive(false);
            }
        }
        Start();
    }

    private static AbstractFeedback Shown() {
        // Returns null when nothing is shown, and throws if two popups are up at once.
        return UnityEngine.Object.FindObjectsOfType<AbstractFeedback>().SingleOrDefault();
    }

    private static string Describe(Component c) {
        // Joins all child texts, including inactive ones, then sprite names not starting with "<",
        // then the names of active badge children, all separated by ";". Angle-bracket tags are
        // stripped, and the result is prefixed with the type name.
        return c.GetType().Name + ":" + Regex.Replace(string.Join(";", c.GetComponentsInChildren<Text>(true).Select(t => t.text)
            .Concat(c.GetComponentsInChildren<Image>(true).Select(i => i.sprite.name).Where(n => !n.StartsWith("<")))
            .Concat(c.transform.Cast<Transform>().Where(b => !b.GetComponent<Behaviour>() && b.gameObject.activeSelf).Select(b => b.name))), "<[^>]+>", "");
    }

    [Fact]
    public void J7_ResponseEventsShowTheirPopupsInTurn() {
        server.Models["user"]["xmasEvent"] = JObject.Parse("{stars:7,starsNeeded:10}");
        Scene("[{type:'RankUpEvent',data:{newRank:3}},{type:'XmasTokenEvent',data:{xmasStars:2}},{type:'XmasTokenEvent',data:{xmasStars:4}},{type:'XmasTokenEvent',data:{xmasStars:5}}]",
              "{'rankUp.header':'Rank {rank}','rank_3':'Captain','xmasEvent.text':'{stars}, {needed}','xmasEvent.needed':'{needed} to go','xmasEvent.stars.number.pl':'{num} stars'}");

        // Rank 3 resolves through 'rank_3' to "Captain", and the first popup plays one feedback
        // sound.
        Assert.Equal("RankUpFeedback:Rank Captain;Alice reached a new rank.;questReward.caption: trooper x 60 nowInInventory;ranks/3", Describe(Shown()));
        Assert.Equal(1, EngineHost.playedSounds.Count(s => s == "sounds/feedback"));
        foreach (var stars in new[] { 2, 4, 5 }) {
            Feedback.Next();
            // Each token popup shows its own star count, but "to go" always reads 10 needed minus
            // 7 held = 3, which comes from the user model and not from the event.
            Assert.Equal("XmasTokenFeedback:" + stars + " stars, 3 stars to go", Describe(Shown()));
        }
        // Four popups, four feedback sounds.
        Assert.Equal(4, EngineHost.playedSounds.Count(s => s == "sounds/feedback"));
        Feedback.Next();
        Assert.Null(Shown());
    }

    [Fact]
    public void EachEventWithAPopupShowsItsComputedTextOneAtATimeInOrder() {
        var transports = server.Models["map"]["transports"];
        // Clones the fur transport as gold so that events naming either ware find a transport.
        transports["gold"] = transports["fur"].DeepClone();
        server.Models["user"]["xmasEvent"] = JObject.Parse("{stars:10,starsNeeded:10}");
        // Ends 150 minutes ahead, so once a moment has passed the countdown reads 2:29:ss.
        var dtEnd = DateTime.UtcNow.AddMinutes(150).ToString("o");
        Scene("[{type:'HappeningWinEvent',data:{type:'raid',pos:2,coins:1500,score:300}}," +
              "{type:'NewFacebookFriendEvent',data:{profile:{name:'Bob'},portalUserID:'42',firstName:'Bo',lastName:'B'}}," +
              "{type:'OutpostRobbedEvent',data:{wareType:'fur',amount:12}},{type:'OutpostRobberyEvent',data:{wareType:'gold'}}," +
              "{type:'TransportPatrolEvent',data:{wareType:'fur',amount:5}},{type:'TransportRazziaEvent',data:{wareType:'gold',amount:6}}," +
              "{type:'TransportBlockEvent',data:{wareType:'fur'}},{type:'QuestEvent',data:{quest:{questID:21}}}," +
              "{type:'QuestDailyEvent',data:{quest:{questID:21,dtEnd:'" + dtEnd + "'}}},{type:'UnlockChallengeEvent',data:{}}," +
              "{type:'UnlockUnitEvent',data:{unitType:'rifleman'}},{type:'UserHofEvent',data:{place:1,coins:5000,messageID:'hof'}}," +
              "{type:'XmasRewardEvent',data:{clazz:'coins',type:'-',num:1000}},{type:'XmasTokenEvent',data:{xmasStars:1}}," +
              "{type:'BattleStartEvent',data:{battleStart:{battleID:7}}}]",
              "{'happening.winner.player':'{coins} {score} {place}','feedback.newFacebookFriend.text':'{facebookName}={ingameName}'," +
              "'outpostRobbed.feedback.text':'{aggressor} {wareType}','outpost.tradeWare.fur':'{num} fur','outpostRobbery.feedback.text':'{wareType}'," +
              "'feedback.message.patrol':'-{loss}','feedback.message.razzia':'-{loss}','outpost.tradeWare.gold':'{num} gold','newQuest_name':'New {name}'," +
              "'hof':'{coins}!','xmasEvent.reward.coins':'+{num}','xmasEvent.text':'{stars} {needed}','attackWarning.text.warning':'{username}!'}");

        var seen = "";
        // The 2000-character cap ends the loop if a popup never leaves, instead of hanging the
        // test.
        for (var popup = Shown(); popup != null && seen.Length < 2000; popup = Shown()) {
            seen += Describe(popup) + "\n";
            // This popup is advanced through its own next button rather than through
            // Feedback.Next.
            if (popup is UnderAttackFeedback) {
                ((UnderAttackFeedback)popup).next.onClick.Invoke();
            } else {
                Feedback.Next();
            }
        }
        // Popups follow event order. UnlockChallenge shows no content, and the battle start event
        // yields UnderAttackFeedback last.
        Assert.Matches("^HappeningWinFeedback:happening.end happening.raid.title\n1,500 300 2;1,500;second\n" +
                       "NewFacebookFriendFeedback:Bo B=Bob;Bob;/42/picture\\?width=200&height=200\n" +
                       "OutpostRobbedFeedback:npc 12 fur\nOutpostRobberyFeedback:outpost.title.gold\n" +
                       "PatrolFeedback:-5 fur\nRazziaFeedback:-6 gold\nTransportBlockFeedback:outpost.title.fur\n" +
                       "QuestFeedback:Barracks;;;;quests/21\nQuestDailyFeedback:2:29:\\d\\d;New Barracks;;;;quests/21\n" +
                       "UnlockChallengeFeedback:\nUnlockUnitFeedback:UNIT.RIFLEMAN.NAME;unitTypes/rifleman;unitTypes/rifleman;units/rifleman/default;units/guard/default\n" +
                       "UserHofFeedback:5000!;5,000;first\nXmasRewardFeedback:\\+1,000;coin\nXmasTokenFeedback:xmasEvent.stars.article xmasEvent.ready\n" +
                       "UnderAttackFeedback:Alice!\n$", seen);
        // Patrol and razzia events also mark the transport of their ware with the incident type.
        Assert.Equal(("patrol", "razzia"), (Models.map.transports["fur"].policeIncident, Models.map.transports["gold"].policeIncident));
        Assert.Equal(7, game.battle.battlePlay.battleID);
    }

    [Theory]
    [InlineData(3, "third")]
    [InlineData(11, "topten")]
    public void HappeningWinAndHallOfFameShowTheBadgeOfThePlace(int place, string badge) {
        // Both popups map the place to the same badge: 3 gives "third" and 11 gives "topten".
        Scene("[{type:'HappeningWinEvent',data:{pos:" + place + "}},{type:'UserHofEvent',data:{place:" + place + ",messageID:'hof'}}]");

        Assert.EndsWith(";" + badge, Describe(Shown()));
        Feedback.Next();
        Assert.EndsWith(";" + badge, Describe(Shown()));
    }

    [Fact]
    public void OkResponseStoresItsSectionsFiresThemOnceAndCallsBackWithTheResult() {
        Start();
        // The listeners are unsubscribed right after the call. The expected counts show
        // User.Changed fired twice, Town.Changed once, the combined user-or-town listener twice
        // and map once.
        int user = 0, town = 0, userOrTown = 0, map = 0;
        Action u = () => user++, t = () => town++, ut = () => userOrTown++, m = () => map++;
        User.Changed += u;
        Town.Changed += t;
        Models.AddListener(Models.Types.user | Models.Types.town, ut);
        Models.AddListener(Models.Types.map, m);
        // Set on the server model, so the stored user section must bring 42 back.
        server.Models["user"]["coin"] = 42;
        ClaimAdventCalendarReward.Result result = null;
        new ClaimAdventCalendarReward(null, 2).Run(r => result = r);
        User.Changed -= u;
        Town.Changed -= t;
        Models.RemoveListener(ut);
        Models.RemoveListener(m);

        Assert.Equal((2, 1, 2, 1), (user, town, userOrTown, map));
        Assert.Equal(42, Models.user.coin);
        Assert.Equal(50, result.reward.amount);
    }

    [Theory]
    [InlineData(2, "DialogBox:Error;Not bought.", "")]
    [InlineData(4, "MessageFeedback:Not bought.", "")]
    [InlineData(8, "DialogBox:Error;Not bought.", "/site/update")]
    [InlineData(16, "AccountDeleted:", "")]
    public void ErrorStatusShowsAsItsNameSaysAndCallsTheErrorCallback(int status, string shown, string opened) {
        // The status decides the display: 2 shows an error dialog, 4 a message popup, 8 an error
        // dialog whose OK opens /site/update, and 16 the AccountDeleted window. The error callback
        // runs in every case.
        server.state["errorStatus"] = status;
        Scene("[]", "{'shop.skinNotBought':'Not bought.'}");
        string called = null;
        new ActivateSkinItem(null, "winter").Run(r => called = "ok", r => called = "error");

        // Single throws if more than one dialog, popup or fullscreen window is present.
        var window = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Single(b => b is DialogBox || b is AbstractFeedback || b is FullscreenWindow);
        Assert.Equal(shown, Describe(window));
        Assert.Equal("error", called);
        (window as DialogBox)?.okButton.onClick.Invoke();
        Assert.Equal(opened, string.Concat(EngineHost.openedUrls).Replace(server.address, ""));
    }

    [Theory]
    [InlineData(SpecialEventReward.Clazz.coins, "-", "coin", "+1,000")]
    [InlineData(SpecialEventReward.Clazz.booster, "salesBoost", "salesBoost", "booster_salesBoost_title x1,000")]
    [InlineData(SpecialEventReward.Clazz.duration, "builder", "builder", "shop_items_duration_title_builder")]
    [InlineData(SpecialEventReward.Clazz.decoration, "2", "2", "xmasEvent.reward.decoration.2 xmasEvent.reward.decoration.hint")]
    [InlineData(SpecialEventReward.Clazz.avatar, "1", "1", "Hat")]
    [InlineData(SpecialEventReward.Clazz.avatar, "2", "2", "")]
    [InlineData(SpecialEventReward.Clazz.avatar, "one", "empty", "")]
    [InlineData(SpecialEventReward.Clazz.booster, "none", "empty", "booster_none_title x1,000")]
    [InlineData((SpecialEventReward.Clazz)9, "-", "empty", "")]
    public void RewardFeedbackHelperGivesSpriteAndTextOrLogsAndLeavesThemEmpty(SpecialEventReward.Clazz clazz, string type, string sprite, string text) {
        // Avatar 1 exists with a name, but avatar 2 does not.
        server.Models["con"]["avatarItems"] = JObject.Parse("{1:{name:'Hat'}}");
        Scene("[]", "{'xmasEvent.reward.coins':'+{num}','xmasEvent.reward.booster':'{name} x{num}','xmasEvent.reward.duration':'{name}'," +
                    "'xmasEvent.reward.decoration':'{reward} {hint}','xmasEvent.reward.avatar':'{name}'}");

        // A type or class that cannot be resolved yields the "empty" sprite and/or empty text, and
        // each such miss logs one "failed" line. The counts are checked below.
        var drawn = (RewardFeedbackHelper.GetSprite(clazz, type).name, Regex.Replace(RewardFeedbackHelper.GetText("xmasEvent", clazz, type, 1000), "<[^>]+>", ""));
        Assert.Equal((sprite, text), drawn);
        Assert.Equal((sprite == "empty" ? 1 : 0) + (text == "" ? 1 : 0), EngineHost.logs.Count(l => l.Contains("failed")));
    }
}

/*
 * Tests the info overlay, which cycles between the quest tracker and the chat channels and signals
 * new chat messages: an icon while the overlay is closed and an animated arrow while it is open.
 * Open sets group membership and whether the first quest is tracked, starts the game, gives the
 * HUD an Animator whose Play calls are recorded, and loads the overlay. Message queues one chat
 * event in the server state and then runs a server action, which delivers that event. Section
 * names what is visible: the tracker header, or the chat channel when the tracker is hidden.
 */
using System;
using System.Collections.Generic;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models.chat;
using Newtonsoft.Json.Linq;
using prefabs.info;
using scene.ui;
using UnityEngine;
using Xunit;

public class J11_InfoOverlayTests : GameTest {
    InfoOverlay overlay;

    public J11_InfoOverlayTests() {
        // xUnit runs the constructor before every test, so each test starts with global chat on,
        // whatever an earlier test switched off.
        Settings.CHAT_GLOBAL.SetValue(true);
    }

    void Open(bool hasGroup = true, bool tracked = true) {
        server.Models["user"]["hasGroup"] = hasGroup;
        server.Models["user"]["quests"][0]["tracked"] = tracked;
        Start();
        UiController.headUpDisplay.gameObject.AddComponent<Animator>();
        overlay = EngineHost.Load<InfoOverlay>();
    }

    string Section() => overlay.questTracker.gameObject.activeSelf ? overlay.header.text : overlay.chatDisplay.channel.ToString();

    void Message(string channel) {
        server.state["events"] = JArray.Parse("[{type:'ChatMessageEvent',data:{message:{chatType:'" + channel + "'}}}]");
        new ReportClientError(null).Run();
    }

    bool Icon => overlay.mcNotification.gameObject.activeSelf;
    bool Arrow => overlay.switchButton.GetBool("animate");

    [Fact]
    public void J11_GroupMessageLightsTheIconWhileClosedAndTheArrowWhileOpen() {
        Open();
        var heard = new List<Message>();
        Action<Message> listener = heard.Add;
        Chat.OnBroadcast += listener;
        Message("group");
        Chat.OnBroadcast -= listener;
        Assert.Equal(mercApp.models.types.Chat.Channel.group, Assert.Single(heard).chatType);
        Assert.Equal("chat.channel.group", overlay.header.text);
        Assert.True(Icon);
        Assert.False(Arrow);

        // From group, two switches pass through the quest tracker to lang. Opening the overlay
        // there swaps the icon for the arrow, because the group message is not on screen; closing
        // swaps them back.
        overlay.OnSwitchSectionClick();
        overlay.OnSwitchSectionClick();
        overlay.OnToggleClick();
        Assert.Equal("lang", Section());
        Assert.False(Icon);
        Assert.True(Arrow);
        overlay.OnToggleClick();
        Assert.True(Icon);
        Assert.False(Arrow);
        Assert.Equal(new[] { "HeadUpDisplay.Play(open)", "HeadUpDisplay.Play(close)" }, EngineHost.animatorCalls);
    }

    [Theory]
    [InlineData(true, true, "group,Barracks (0/1),lang,global,group")]
    [InlineData(false, true, "lang,global,Barracks (0/1),lang")]
    [InlineData(true, false, "group,lang,global,group")]
    [InlineData(false, false, "lang,global,lang")]
    public void StartsByGroupMembershipAndCyclesTheSections(bool hasGroup, bool tracked, string cycle) {
        Open(hasGroup, tracked);
        var seen = Section();
        // Switching continues until the joined names are as long as the expected string. Each row
        // is therefore one full cycle plus the return to its first section: with a group and a
        // tracked quest the order is group, Barracks (0/1), lang, global, then group again.
        while (seen.Length < cycle.Length) {
            overlay.OnSwitchSectionClick();
            seen += "," + Section();
        }
        Assert.Equal(cycle, seen);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GlobalChatOffCoversOnlyLangAndGlobalUntilJoined(bool hasGroup) {
        Open(hasGroup);
        Settings.CHAT_GLOBAL.SetValue(false);
        // With global chat off, the inactive pane covers the start section only when that section
        // is lang, which happens when there is no group; a group member starts on group, which is
        // never covered.
        Assert.Equal(!hasGroup, overlay.inactivePane.activeSelf);
        // Joining turns the setting back on and moves the overlay to the global channel.
        overlay.OnJoinGlobalClick();
        Assert.True(Settings.CHAT_GLOBAL.IsEnabled());
        Assert.Equal("global", Section());
        Assert.False(overlay.inactivePane.activeSelf);
    }

    [Fact]
    public void LeavingTheGroupOnItsChannelFallsBackToGlobal() {
        Open();
        server.Models["user"]["hasGroup"] = false;
        // The overlay starts on the group channel here, so reloading without a group has to move
        // it to global, with the header following.
        new LoadGame().Run();
        Assert.Equal("global", Section());
        Assert.Equal("chat.channel.global", overlay.header.text);
    }

    [Theory]
    [InlineData("group", true, 0, false)]
    [InlineData("group", true, 1, true)]
    [InlineData("group", false, 0, false)]
    [InlineData("lang", true, 1, false)]
    public void MessageWhileOpenLightsTheArrowOnlyForGroupChatOffScreen(string channel, bool hasGroup, int switches, bool arrow) {
        Open(hasGroup);
        for (int i = 0; i < switches; i++) {
            overlay.OnSwitchSectionClick();
        }
        overlay.OnToggleClick();
        Message(channel);
        Assert.False(Icon);
        Assert.Equal(arrow, Arrow);
    }
}

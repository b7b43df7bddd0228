/*
 * Tests for the barracks recruit page. Open seeds the town's battle unit count and pending
 * recruits, unlocks only rifleman, and builds the page with a fill Image and two unit icons. It
 * hooks the page handlers to its controls, then starts the game and shows the page. Sent renders
 * the last server request as its action name followed by compact JSON. Confirm presses OK on the
 * open dialog and returns that dialog's title and text.
 */
using System.Linq;
using mercApp.models;
using Newtonsoft.Json.Linq;
using prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J6_RecruitUnitsTests : GameTest {
    /// <summary>
    /// Expected both for unaffordable money text and for the count bar fill at the limit.
    /// </summary>
    private static readonly Color WARNING = new Color32(0xC3, 0x5F, 0x5F, 0xFF);
    private RecruitUnitsPage page;
    private Image fill, sniper;
    private JToken town;

    private void Open(int units, string recruits = "[]") {
        town = server.Models["town"];
        town["units"]["battle"] = units;
        town["recruits"] = JArray.Parse(recruits);
        server.Models["user"]["unlockedUnits"] = new JArray("rifleman");
        page = EngineHost.Load<RecruitUnitsPage>(false);
        page.tag = "barracks";
        // Added so the tests can read the colour the page gives the count bar fill.
        fill = page.unitCount.fillRect.gameObject.AddComponent<Image>();
        foreach (var type in new[] { "rifleman", "sniper" }) {
            var unit = new GameObject(type);
            unit.transform.SetParent(page.unitContainer, false);
            // Overwritten on each pass, so it ends up holding the Image of the last child, the one
            // named sniper.
            sniper = unit.AddComponent<Image>();
        }
        // Hooked here so that changing the slider, the input or the button in the tests runs the
        // page's handlers.
        page.sliderNum.onValueChanged.AddListener(v => page.OnSliderChanged());
        page.inputNum.onValueChanged.AddListener(v => page.OnInputValueChanged());
        page.btnRecruit.onClick.AddListener(page.OnRecruitUnitsClick);
        Start();
        Window.Show<RecruitUnitsPage>();
    }

    private string Sent() {
        var last = server.received.Last();
        return last.Key + last.Value.ToString(Newtonsoft.Json.Formatting.None);
    }

    private string Confirm() {
        var box = Object.FindObjectOfType<DialogBox>();
        box.okButton.onClick.Invoke();
        return box.title.text + ": " + box.text.text;
    }

    [Fact]
    public void J6_RecruitUnits() {
        // At 4 of 20 units, the count defaults to the 16 still free: 1,600 money and 08:00, that
        // is 100 money and 30 seconds per unit. The money turns red because only 1,000 is on hand,
        // and locked sniper is greyscaled.
        Open(4);
        Assert.Equal("Mercenaries", page.GetTitle());
        Assert.Equal(new[] { "16", "1,600", "08:00", "4 | 20", "Recruit" },
            new[] { page.inputNum.text, page.money.value.text, page.time.value.text, page.unitCountText.text, page.btnRecruit.label.text });
        Assert.Equal(4, page.unitCount.value);
        Assert.Equal(WARNING, page.money.value.color);
        Assert.Equal(page.greyscaler, sniper.material);

        page.sliderNum.value = 5;
        // Five units cost 500 and 02:30, the same per-unit rates.
        Assert.Equal(new[] { "500", "02:30" }, new[] { page.money.value.text, page.time.value.text });
        // Sniper is unlocked before recruiting, so the refresh after the response clears its
        // greyscale.
        server.Models["user"]["unlockedUnits"] = new JArray("rifleman", "sniper");
        page.btnRecruit.onClick.Invoke();
        Assert.Equal("RecruitUnits{\"unitClass\":{\"clazz\":\"battle\"},\"count\":5}", Sent());
        Assert.Equal(500, Models.town.wares.money);
        // 20 - 4 - 5 = 11 units can still be recruited, and 1,000 - 500 leaves 500 money.
        Assert.Equal(11, page.sliderNum.maxValue);
        Assert.Null(sniper.material);
        Assert.False(page.unitCountText.gameObject.activeSelf);
        Assert.StartsWith("02:", page.recruitCountdown.countdown.text);
    }

    [Fact]
    public void J6_MoneyShortConfirmsBuyAndStartUnitsForTheMissingCoins() {
        Open(4);
        page.btnRecruit.onClick.Invoke();
        // 1,600 needed minus 1,000 held leaves 600 missing, offered for 7 coins. After confirming,
        // BuyAndStartUnits sends all 16 and the coin balance ends at 493.
        Assert.Equal("Resources missing: 600 money missing.\nBuy for 7 coins?", Confirm());
        Assert.Equal("BuyAndStartUnits{\"unitClass\":{\"clazz\":\"battle\"},\"count\":16,\"coins\":7}", Sent());
        Assert.Equal(493, Models.user.coin);
        Assert.Equal("Finish 8", page.btnRecruit.label.text);
    }

    [Theory]
    [InlineData(19)]
    [InlineData(4)]
    public void J6_CountZeroWithARecruitPendingFinishesItForCoins(int units) {
        // One pending recruit of 2 units that costs 4 coins to finish.
        Open(units, "[{nextID:7,clazz:'battle',num:2,coins:4,dtEnd:'2099-01-01T00:00:00Z'}]");
        // A count of 0 turns the button into a coin-priced finish of the pending recruit instead
        // of disabling it.
        page.sliderNum.value = 0;
        Assert.Equal("Finish 4", page.btnRecruit.label.text);
        Assert.True(page.btnRecruit.coinIcon.gameObject.activeSelf && page.btnRecruit.interactable);
        // The cap is raised before the click, so the refreshed text shows 30. For 19 units the
        // result, 21, also exceeds the old cap of 20.
        town["maxUnits"]["battle"] = 30;
        page.btnRecruit.onClick.Invoke();
        Assert.Equal("Buy: Buy for 4 coins?", Confirm());
        Assert.Equal("FinishNext{\"nextID\":7}", Sent());
        Assert.Equal(units + 2, page.unitCount.value);
        Assert.Equal(units + 2 + " | 30", page.unitCountText.text);
    }

    [Theory]
    [InlineData(4, "50", "16")]
    [InlineData(4, "x", "16")]
    [InlineData(20, "3", "0")]
    public void J6_CountsOutsideTheLimitAreClampedAndZeroSendsNothing(int units, string typed, string count) {
        // Typed counts are clamped to the free capacity: 50 becomes 16, and non-numeric "x" also
        // becomes 16. At 20 units, "3" becomes 0, and the controls are disabled with the warning
        // fill.
        Open(units);
        page.inputNum.text = typed;
        Assert.Equal(count, page.inputNum.text);
        Assert.Equal(units < 20, page.btnRecruit.interactable && page.inputNum.interactable);
        Assert.Equal(units < 20 ? "Recruit" : "Limit reached", page.btnRecruit.label.text);
        Assert.Equal(units < 20 ? new Color32(0x01, 0xAD, 0xEF, 0xFF) : WARNING, fill.color);
        if (units == 20) {
            // At the limit, clicking sends no recruit request; the last request stays LoadGame.
            page.btnRecruit.onClick.Invoke();
            Assert.Equal("LoadGame", server.received.Last().Key);
        }
    }
}

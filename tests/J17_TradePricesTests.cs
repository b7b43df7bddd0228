/*
 * Checks the text of the trade price for fur, gold, wood and cattle, with and without a running
 * sales boost, by writing the boost's end time into the server's user model before Start.
 */
using System;
using System.Linq;
using mercApp.models;
using Newtonsoft.Json.Linq;
using Xunit;

public class J17_TradePricesTests : GameTest {
    private static readonly string[] RESOURCES = { "fur", "gold", "wood", "cattle" };

    private string[] Prices(int? boostHours) {
        if(boostHours.HasValue) {
            // 1 ends the boost an hour from now and -1 an hour ago; null leaves the model with no
            // boost.
            server.Models["user"]["durationItems"] = new JObject { ["salesBoost"] = DateTime.UtcNow.AddHours(boostHours.Value) };
        }
        Start();
        return RESOURCES.Select(Models.all.FormatTradePrice).ToArray();
    }

    [Fact]
    public void J17_TradePricesWithTheUsersSalesBoost() {
        Assert.Equal(new[] { "1.85", "3.8", "1.1", "15" }, Prices(1));
        Assert.Throws<ArgumentException>(() => Models.all.FormatTradePrice("money"));
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(null)]
    public void WithoutARunningBoostThePriceIsUnchanged(int? boostHours) {
        Assert.Equal(new[] { "1.23", "2.5", "0.8", "10" }, Prices(boostHours));
    }
}

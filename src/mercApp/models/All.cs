/*
 * Model data shared across the game: trade prices, the group war schedule and the current
 * happening, with a helper that formats boosted trade prices.
 */
using System;
using System.Collections.Generic;
using mercApp.models;
using mercApp.models.types;
using Newtonsoft.Json;

namespace mercApp.models {
public sealed class All : ChangeEventSource<All> {
    public Dictionary<string, double> tradePrices;
    public DateTime? nextGroupWar;
    public GroupWarSchedule groupWarSchedule;
    public Happening happening;

    /// <summary>
    /// Identifies this model to the Models registry as the "all" type.
    /// </summary>
    public override Models.Types type {
        get {
            return Models.Types.all;
        }
    }

    /// <summary>
    /// Multiplies the base price by the user's sales boost and formats it with a number of decimals
    /// set per resource. Example: gold 12.34 with boost 1.5 gives 18.51, shown as "18.5".
    /// </summary>
    public string FormatTradePrice(string resource) {
        var boost = Models.user.GetSalesBoostFactor();
        switch(resource) {
        case "fur":
            return (tradePrices["fur"] * boost).ToString("N2");
        case "gold":
            return (tradePrices["gold"] * boost).ToString("N1");
        case "wood":
            return (tradePrices["wood"] * boost).ToString("N1");
        case "cattle":
            return (tradePrices["cattle"] * boost).ToString("N0");
        // Resources other than the four listed throw. A listed resource missing from tradePrices
        // throws KeyNotFoundException.
        default:
            throw new ArgumentException("resource = " + resource);
        }
    }

    /// <summary>
    /// The current happening, whose status is one of warmup, active or cooldown as tested by the
    /// helpers below.
    /// </summary>
    public sealed class Happening {
        public int id;
        public string type;
        public types.Happening.Status status;
        public DateTime dtEnd;

        public bool IsActive() {
            return status == types.Happening.Status.active;
        }

        public bool IsWarmup() {
            return status == types.Happening.Status.warmup;
        }

        public bool IsCooldown() {
            return status == types.Happening.Status.cooldown;
        }
    }

    public sealed class GroupWarSchedule {
        public DateTime dt;
        public bool soon;
    }
}
}

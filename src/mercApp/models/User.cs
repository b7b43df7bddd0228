/*
 * User section: profile, rank and coins, owned skins and unlocks, timed items, quests and seasonal
 * event progress, tagged Models.Types.user. Its helpers compare timed state with App.ServerNow and
 * read quest data through Models.con, so that section must be loaded too.
 */
using System;
using System.Collections.Generic;
using mercApp.models.types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace mercApp.models {
public class User : ChangeEventSource<User> {
    public string name;
    public string email;
    public int iteration;
    public bool hasGroup;
    public int rank;
    public int rankPoints;
    public float rankProgress;
    public int coin;
    public string currentSkin;
    public Dictionary<string, bool> skinItems;
    /// <summary>
    /// Constants.Unit.IsUnlocked matches unit types against this list.
    /// </summary>
    public List<string> unlockedUnits;
    /// <summary>
    /// End of each bought duration item, by item type.
    /// </summary>
    public Dictionary<string, DateTime> durationItems;
    public List<string> tutorial;
    public UserQuest[] quests;
    public Inventory inventory;
    public Dictionary<int, int> avatarItems;
    public Dictionary<int, int> townDecorationInventory;
    public EasterEvent easterEvent;
    public AdventCalendarEvent adventCalendarEvent;
    public XmasEvent xmasEvent;
    public HalloweenEvent halloweenEvent;

    public override Models.Types type {
        get {
            return Models.Types.user;
        }
    }

    /// <summary>
    /// 1 plus the effect in percent of a running "salesBoost" duration item, else 1.
    /// </summary>
    public double GetSalesBoostFactor() {
        DateTime end;
        // An end time equal to App.ServerNow already counts as expired. With an effect of 25, the
        // factor is 1 + 25 / 100.0 = 1.25.
        if (durationItems.TryGetValue("salesBoost", out end) && end > App.ServerNow) {
            // Throws KeyNotFoundException if the constants lack a "salesBoost" duration item while
            // the user has one running.
            return 1 + Models.con.durationItems["salesBoost"].effect / 100.0;
        }
        return 1;
    }

    public UserQuest GetTrackedQuest() {
        // Returns the first tracked quest in array order, or null when none is tracked.
        return Array.Find(quests, q => q.tracked);
    }

    public class UserQuest {
        public int questID;
        public bool completed;
        public bool tracked;
        public DateTime? dtEnd;
        public Objective[] objectives;

        public Objective GetNextObjective() {
            // Returns the first incomplete objective in array order, or null once all are
            // complete.
            return Array.Find(objectives, o => !o.completed);
        }

        public Constants.Quest GetCon() {
            // Throws KeyNotFoundException when the constants have no quest with this ID.
            return Models.con.quests[questID];
        }

        public class Objective {
            public int objectiveID;
            public string description;
            public bool completed;
        }
    }

    public class AdventCalendarEvent {
        public Dictionary<int, DoorStatus> doors;

        /// <summary>
        /// Statuses are read and written by name, e.g. "OPENED", not by number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum DoorStatus {
            LOCKED,
            UNLOCKED,
            OPENED,
            PASSED
        }
    }

    public class EasterEvent {
        public int eggs;
        public int eggsNeeded;
    }

    public class XmasEvent {
        public int stars;
        public int starsNeeded;
    }

    public class HalloweenEvent {
        public int bats;
        public int batsNeeded;
        public int pumpkins;
        public int pumpkinsNeeded;
        public int spiders;
        public int spidersNeeded;
        public Dictionary<int, int> coinsEarned;
    }
}
}

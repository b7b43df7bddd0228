/*
 * Static game data from the server, stored like the other sections and tagged Models.Types.con. It
 * offers lookups by type or ID and sprite paths built into Resources folders. Unit unlock checks
 * and all titles read other sections through Models, so those sections must be loaded first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace mercApp.models {
public class Constants : ChangeEventSource<Constants> {
    public PaymentItem[] paymentItems;
    public Dictionary<int, Dictionary<string, int>> townMapLoot;
    public Dictionary<string, Outpost> outposts;
    public Dictionary<string, Unit> units;
    public Dictionary<string, SkinItem> skinItems;
    public Dictionary<string, BoosterItem> boosterItems;
    public Dictionary<string, string> battleUnit2defenseUnit;
    public Game game;
    public Dictionary<int, AvatarItem> avatarItems;
    public Dictionary<string, DurationItem> durationItems;
    public Dictionary<string, PremiumItem> premiumItems;
    public Dictionary<string, Building> buildings;
    public Dictionary<int, Quest> quests;

    public override Models.Types type {
        get {
            return Models.Types.con;
        }
    }

    /// <summary>
    /// Builds a new list on every access by filtering units on clazz "battle"; callers can change
    /// the list without touching units.
    /// </summary>
    public List<Unit> battleUnits {
        get {
            return units.Values.Where(u => u.clazz == "battle").ToList();
        }
    }

    /// <summary>
    /// The complement of battleUnits: any clazz other than "battle", including null, lands here, so
    /// every unit falls in exactly one list.
    /// </summary>
    public List<Unit> defenseUnits {
        get {
            return units.Values.Where(u => u.clazz != "battle").ToList();
        }
    }

    /// <summary>
    /// Loads "ranks/" plus the number, e.g. rank 7 loads "ranks/7". Unity's Resources.Load returns
    /// null when no sprite is at that path.
    /// </summary>
    public Sprite GetRankSprite(int rank) {
        return Resources.Load<Sprite>("ranks/" + rank);
    }

    public class PaymentItem {
        public string productID;
    }

    public class Outpost {
        public int outpostID;
    }

    public class Game {
        public int groupWarMaxDuration;
    }

    public class Building {
        /// <summary>
        /// Class of the units this building recruits, or null.
        /// </summary>
        public string unitClass;
    }

    public class Unit {
        public string type;
        public string clazz;
        public Dictionary<string, int> power;
        public Ware costs;
        /// <summary>
        /// Recruit time of one unit in seconds.
        /// </summary>
        public float duration;

        public Sprite typeIcon {
            get {
                return Resources.Load<Sprite>("unitTypes/" + type);
            }
        }

        /// <summary>
        /// Needs Models.user to be loaded; the match is by unit type string.
        /// </summary>
        public bool IsUnlocked() {
            return Models.user.unlockedUnits.Contains(type);
        }

        /// <summary>
        /// The path joins the unit and skin types, e.g. unit type "a" with skin "b" gives
        /// "units/a/b".
        /// </summary>
        public Sprite GetSkinnedImage(SkinItem skin) {
            return Resources.Load<Sprite>("units/" + type + "/" + skin.type);
        }

        /// <summary>
        /// Returns the seconds for one unit unchanged, with no count or boost applied.
        /// </summary>
        public float GetDuration() {
            return duration;
        }

        public string GetTitle() {
            return Models.i18n.Get("unit." + type + ".name");
        }
    }

    public class SkinItem {
        public string type;
        public int coin;
        public Dictionary<string, double> effects;
        public int sort;

        /// <summary>
        /// image and icon load from "skins/" and "skins/icons/" by type on every access; nothing is
        /// cached here.
        /// </summary>
        public Sprite image {
            get {
                return Resources.Load<Sprite>("skins/" + type);
            }
        }

        public Sprite icon {
            get {
                return Resources.Load<Sprite>("skins/icons/" + type);
            }
        }
    }

    public class BoosterItem {
        public string type;
        public string title;
        public string description;
        public int coin;

        public Sprite icon {
            get {
                return Resources.Load<Sprite>("boosters/" + type);
            }
        }
    }

    /// <summary>
    /// User.GetSalesBoostFactor reads the "salesBoost" entry of these, turning an effect of 25 into
    /// a factor of 1.25.
    /// </summary>
    public class DurationItem {
        public string type;
        public int sort;
        /// <summary>
        /// Effect in percent while the item runs.
        /// </summary>
        public double effect;
    }

    public class PremiumItem {
        public int sort;
    }

    public class AvatarItem {
        public string name;
    }

    [System.Serializable]
    public class BattlePosition {
        public int position;
        public int effectValue;
    }

    public class Quest {
        public int questID;

        /// <summary>
        /// Loads "quests/" plus the ID, e.g. quest 12 loads "quests/12".
        /// </summary>
        public Sprite GetIcon() {
            return Resources.Load<Sprite>("quests/" + questID);
        }

        public string GetTitle() {
            return Models.i18n.Get("quest." + questID);
        }

        public class QuestReward {
            public string clazz;
            public string type;
            public int amount;
        }
    }
}
}

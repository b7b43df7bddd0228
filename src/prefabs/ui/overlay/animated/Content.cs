/*
 * Builds what an overlay shows: a caption, a description and a list of AnimatedItem entries, from
 * one of three sources. Those sources are a consumed inventory item, a quest reward and a daily
 * reward. Each reward source yields a single item whose description, sprite and flight target are
 * chosen from its clazz and type strings. A consumed inventory item yields one entry per received
 * ware with a positive amount, in WareTypes.ALL order. Captions and descriptions come from
 * Models.i18n keys, and sprites are looked up by those strings in ResourceHolder tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using mercApp.models.types;
using scene;
using Sprite = UnityEngine.Sprite;

namespace prefabs.ui.overlay.animated
{
    public sealed class Content
    {
        public readonly string caption;
        public readonly string description;
        public readonly AnimatedItem[] animatedItems;

        /// <summary>
        /// Private, so instances come only from the For factories; params lets the reward factories
        /// pass a single item.
        /// </summary>
        private Content(string caption, string description, params AnimatedItem[] animatedItems)
        {
            this.caption = caption;
            this.description = description;
            this.animatedItems = animatedItems;
        }

        public static Content For(ConsumeInventoryItem.Result consumed)
        {
            var animatedItems = new List<AnimatedItem>(consumed.received.Count);
            // Orders received wares by their index in WareTypes.ALL; a key missing from that array
            // gets index -1 and sorts first.
            foreach (var keyValuePair in consumed.received.OrderBy(e => Array.IndexOf(WareTypes.ALL, e.Key)))
            {
                // Entries with zero or negative amounts are dropped, so an item can produce an
                // overlay with no icons.
                if (keyValuePair.Value > 0) animatedItems.Add(new AnimatedItem(consumed.item, keyValuePair.Key, keyValuePair.Value));
            }
            // Passes "item" and the item's name along with the caption key, and uses the item's
            // own description text.
            return new Content(Models.i18n.Get("animatedOverview_inventory_caption", "item", consumed.item.GetName()), consumed.item.GetDescription(), animatedItems.ToArray());
        }

        public static Content For(mercApp.models.Constants.Quest.QuestReward reward)
        {
            return new Content(Models.i18n.Get("animatedOverview_reward_caption"), GetDescriptionItemAdded(reward.clazz, reward.type), new AnimatedItem(reward));
        }

        public static Content For(ClaimDailyReward.DailyReward reward)
        {
            return new Content(Models.i18n.Get("animatedOverview_reward_caption"), GetDescriptionItemAdded(reward.clazz, reward.type), new AnimatedItem(reward));
        }

        /// <summary>
        /// Builds the description by clazz. Most classes append the "nowInInventory" text: on a new
        /// line for resources, units, production and durationItem, and joined directly for
        /// constructionTime, avatarItemChoice and non-elite "other". An unknown clazz logs a
        /// warning and gets an empty string.
        /// </summary>
        private static string GetDescriptionItemAdded(string clazz, string type)
        {
            var str = string.Empty;
            switch (clazz)
            {
                case "constructionTime":
                case "avatarItemChoice":
                    return Models.i18n.Get(clazz) + Models.i18n.Get("nowInInventory");
                case "other":
                    if (type == "elite")
                    return Models.i18n.Get("elite.claimed.description");
                    return Models.i18n.Get(type) + Models.i18n.Get("nowInInventory");
                case "resource":
                    str = Models.i18n.Get(type);
                    // Coins get no "now in inventory" line; TargetByReward likewise sends coin to
                    // its own counter and other resources to the shop.
                    if (type != "coin") str += "\n" + Models.i18n.Get("nowInInventory");
                    return str;
                case "units":
                    return Models.i18n.Get(type) + "\n" + Models.i18n.Get("nowInInventory");
                case "production":
                    return Models.i18n.Get("quests.reward.production") + "\n" + Models.i18n.Get("nowInInventory");
                case "booster":
                    return Models.i18n.Get("booster_" + type + "_title");
                case "building":
                    return Models.i18n.Get("building." + type + ".name") + " + 1";
                case "durationItem":
                    return Models.i18n.Get("shop_items_duration_title_" + type) + "\n" + Models.i18n.Get("nowInInventory");
                case "decoration":
                    return Models.i18n.Get("buildDecorations") + ": " + Models.i18n.Get("townDecoration_" + type + "_name");
                default:
                    Debug.LogWarning("GetDescriptionItemAdded(" + clazz + ", " + type + ") not supported");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Picks the icon table by clazz. constructionTime and avatarItemChoice use the clazz
        /// itself as the key, decoration prefixes "deco_", and building uses building icons only
        /// for types listed in Models.con.buildings. An unknown clazz logs a warning and gets the
        /// empty sprite.
        /// </summary>
        public static Sprite GetRewardSprite(string clazz, string type)
        {
            switch (clazz)
            {
                case "resource":
                    return ResourceHolder.resourcesNamed[type];
                case "production":
                    return ResourceHolder.productionsNamed[type];
                case "booster":
                case "units":
                case "other":
                    return ResourceHolder.questRewardsNamed[type];
                case "constructionTime":
                case "avatarItemChoice":
                    return ResourceHolder.questRewardsNamed[clazz];
                case "building":
                    return Models.con.buildings.ContainsKey(type) ? ResourceHolder.buildingIconsNamed[type] : ResourceHolder.questRewardsNamed[type];
                case "durationItem":
                    return ResourceHolder.durationIconsNamed[type];
                case "decoration":
                    return ResourceHolder.questRewardsNamed["deco_" + type];
                default:
                    Debug.LogWarning("GetRewardSprite(" + clazz + ", " + type + ") not supported");
                    return ResourceHolder.emptySprite;
            }
        }

        /// <summary>
        /// One icon in the overlay: clazz selects the label format, target selects where the icon
        /// flies, and charges is the amount shown and counted.
        /// </summary>
        public sealed class AnimatedItem
        {
            public readonly string clazz;
            public readonly string type;
            public readonly Waypoint.Target target;
            public readonly Sprite sprite;
            public readonly int charges;

            public AnimatedItem(Inventory.Item item, string key, int value)
            {
                // Production items are mapped to durationItem, so they fly to the shop and their
                // sprite is looked up as durationItem.
                var clazz = item.clazz == Inventory.Clazz.production ? Inventory.Clazz.durationItem : item.clazz;
                this.clazz = clazz.ToString();
                type = item.type;
                // The target and sprite use the received key rather than the item's type; for
                // resources that key is parsed as a Target name.
                target = Waypoint.TargetByInventory(clazz, key);
                sprite = Inventory.Item.GetAnimationSprite(clazz, key);
                charges = value;
            }

            /// <summary>
            /// Quest and daily rewards are mapped the same way, from their clazz, type and amount.
            /// </summary>
            public AnimatedItem(mercApp.models.Constants.Quest.QuestReward reward)
            {
                clazz = reward.clazz;
                type = reward.type;
                target = Waypoint.TargetByReward(clazz, type);
                sprite = GetRewardSprite(clazz, type);
                charges = reward.amount;
            }

            public AnimatedItem(ClaimDailyReward.DailyReward reward)
            {
                clazz = reward.clazz;
                type = reward.type;
                target = Waypoint.TargetByReward(clazz, type);
                sprite = GetRewardSprite(clazz, type);
                charges = reward.amount;
            }
        }
    }
}

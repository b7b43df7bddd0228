/*
 * Turns a special-event reward, given by its class, type string and count, into an icon sprite and
 * a localized description. The public methods wrap private switches that throw for unsupported
 * classes or unusable types. Any exception is logged and replaced by ResourceHolder.emptySprite or
 * an empty string, so callers get a fallback instead of an exception.
 */
using System;
using mercApp.core;
using mercApp.models;
using mercApp.models.types;
using scene;
using UnityEngine;

namespace prefabs {
    public static class RewardFeedbackHelper {
        public static Sprite GetSprite(SpecialEventReward.Clazz clazz, string type) {
            Sprite sprite;
            try {
                sprite = DoGetSprite(clazz, type);
            } catch (Exception ex) {
                Debug.LogError("GetSprite(" + clazz + ", " + type + ") failed (" + ex.Message + ")");
                return ResourceHolder.emptySprite;
            }
            // A lookup that succeeds but yields null is logged and treated as a failure too.
            if (sprite == null) {
                Debug.LogError("GetSprite(" + clazz + ", " + type + ") failed");
                return ResourceHolder.emptySprite;
            }
            return sprite;
        }

        public static string GetText(string eventType, SpecialEventReward.Clazz clazz, string type, int num) {
            try {
                return DoGetText(eventType, clazz, type, num);
            } catch (Exception ex) {
                Debug.LogError("GetText(" + eventType + ", " + clazz + ", " + type + ", " + num + ") failed (" + ex.Message + ")");
                // Unlike GetSprite, there is no null check here, so a null text from the lookup is
                // returned as is.
                return string.Empty;
            }
        }

        private static Sprite DoGetSprite(SpecialEventReward.Clazz clazz, string type) {
            // Avatar and decoration rewards parse the type as a number, so "12" looks up entry 12;
            // a non-numeric type throws FormatException, which GetSprite logs. Booster and
            // duration rewards use the type string as key, and coins ignores it.
            switch (clazz) {
                case SpecialEventReward.Clazz.avatar:
                    return ResourceHolder.avatarIconsNamed[int.Parse(type)];
                case SpecialEventReward.Clazz.booster:
                    return ResourceHolder.boosterIconsNamed[type];
                case SpecialEventReward.Clazz.coins:
                    return ResourceHolder.resourcesNamed["coin"];
                case SpecialEventReward.Clazz.decoration:
                    return ResourceHolder.decorationIconsNamed[int.Parse(type)];
                case SpecialEventReward.Clazz.duration:
                    return ResourceHolder.durationIconsNamed[type];
                default:
                    throw new ArgumentException("clazz = " + clazz + " not supported");
            }
        }

        private static string DoGetText(string eventType, SpecialEventReward.Clazz clazz, string type, int num) {
            // Every key starts with the event type. For example, eventType "xmasEvent" with a
            // coins reward of 1500 reads "xmasEvent.reward.coins" with num "1,500" under an
            // English culture. Only booster and coins use num.
            switch (clazz) {
                case SpecialEventReward.Clazz.avatar:
                    // The avatar name comes from the avatar item at the parsed index; the hint is
                    // set at size 24 in italics.
                    return Models.i18n.Get(eventType + ".reward.avatar"
                        , "name", Models.con.avatarItems[int.Parse(type)].name.Bold().Color("#01ADEF")
                        , "hint", Models.i18n.Get(eventType + ".reward.avatar.hint").Size(24).Italic());
                case SpecialEventReward.Clazz.booster:
                    return Models.i18n.Get(eventType + ".reward.booster"
                        , "name", Models.i18n.Get("booster_" + type + "_title").Bold().Color("#01ADEF")
                        , "num", num.ToString("N0"));
                case SpecialEventReward.Clazz.coins:
                    return Models.i18n.Get(eventType + ".reward.coins", "num", num.ToString("N0"));
                case SpecialEventReward.Clazz.decoration:
                    return Models.i18n.Get(eventType + ".reward.decoration"
                        , "reward", Models.i18n.Get(eventType + ".reward.decoration." + type).Bold().Color("#01ADEF")
                        , "hint", Models.i18n.Get(eventType + ".reward.decoration.hint").Size(24).Italic());
                case SpecialEventReward.Clazz.duration:
                    return Models.i18n.Get(eventType + ".reward.duration"
                        , "name", Models.i18n.Get("shop_items_duration_title_" + type).Bold().Color("#01ADEF"));
                default:
                    throw new ArgumentException("clazz = " + clazz + " not supported");
            }
        }
    }
}

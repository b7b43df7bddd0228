/*
 * Chooses where an overlay item flies, as a Target value. The choice comes either from an
 * inventory item class and received key, or from a reward's clazz and type strings.
 * AnimatedOverlayTarget turns each Target into an on-screen element. Both mappings throw
 * InvalidOperationException for a class they do not handle.
 */
using System;
using mercApp.models.types;

namespace prefabs.ui.overlay.animated
{
    public static class Waypoint
    {
        public enum Target
        {
            shop, rank, nomads, charter, units, building, coin, money, fur, gold, wood, cattle, avatar
        }

        public static Target TargetByInventory(Inventory.Clazz clazz, string type)
        {
            switch (clazz)
            {
                case Inventory.Clazz.durationItem:
                    return Target.shop;
                case Inventory.Clazz.resource:
                    // A key that names no Target makes Enum.Parse throw ArgumentException.
                    return (Target)Enum.Parse(typeof(Target), type);
                case Inventory.Clazz.units:
                    return Target.units;
                case Inventory.Clazz.constructionTime:
                    return Target.building;
                case Inventory.Clazz.avatarItemChoice:
                    return Target.avatar;
                case Inventory.Clazz.other:
                    return Target.rank;
                default:
                    throw new InvalidOperationException("TargetByInventory - clazz = " + clazz);
            }
        }

        public static Target TargetByReward(string clazz, string type)
        {
            switch (clazz)
            {
                case "resource":
                    // Only coin has its own counter; other resource rewards fly to the shop.
                    if (type == "coin")
                        return Target.coin;
                    return Target.shop;
                case "production":
                case "units":
                case "durationItem":
                case "avatarItemChoice":
                case "constructionTime":
                case "other":
                    // Type "elite" goes to rank for any of the six classes in this group, not only
                    // "other".
                    if (type == "elite")
                        return Target.rank;
                    return Target.shop;
                case "booster":
                    // The two defensive boosters fly to the charter element; every other booster
                    // goes to nomads.
                    if (type == "powerDefensive" || type == "healthDefensive")
                        return Target.charter;
                    return Target.nomads;
                case "decoration":
                case "building":
                    return Target.building;
                default:
                    throw new InvalidOperationException("TargetByReward - clazz = " + clazz);
            }
        }
    }
}

using System;
using System.Linq;

namespace mercApp.models.types {
/// <summary>
/// A class of units ("battle", ...), recruited by one building; its counts are read from the town.
/// </summary>
public class UnitClass {
    public static readonly UnitClass BATTLE = new UnitClass("battle");

    public readonly string clazz;

    private UnitClass(string clazz) {
        this.clazz = clazz;
    }

    public static UnitClass FromBuildingType(string buildingType) {
        var unitClass = Models.con.buildings[buildingType].unitClass;
        return unitClass == BATTLE.clazz ? BATTLE : new UnitClass(unitClass);
    }

    public string GetTitle() {
        return Models.i18n.Get("unitClass." + clazz + ".name");
    }

    public Constants.Unit GetFirstUnit() {
        return Models.con.units.Values.First(u => u.clazz == clazz);
    }

    public int GetUnitCount() {
        return Models.town.units[clazz];
    }

    public int GetMaxUnitCount() {
        return Models.town.maxUnits[clazz];
    }

    public int GetNextUnitCount() {
        return Models.town.recruits.Where(r => r.clazz == clazz).Sum(r => r.num);
    }

    /// <summary>
    /// Room left under the limit after the units held and those pending.
    /// </summary>
    public int GetRecruitableUnitCount() {
        return Math.Max(0, GetMaxUnitCount() - GetUnitCount() - GetNextUnitCount());
    }

    public NextRecruit GetNext() {
        return Models.town.recruits.FirstOrDefault(r => r.clazz == clazz);
    }

    public class NextRecruit {
        public int nextID;
        public string clazz;
        public int num;
        public DateTime dtEnd;
        /// <summary>
        /// Coins the server asks to finish this order now.
        /// </summary>
        public int coins;

        public int GetCompletionCoins() {
            return coins;
        }
    }
}
}

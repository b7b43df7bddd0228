using System.Collections.Generic;
using mercApp.models.types;

namespace mercApp.models {
public class Town : ChangeEventSource<Town> {
    public Ware wares;
    public Ware maxWares;
    public Dictionary<string, Building> buildings;
    public float energyProduction;
    public float energyConsumption;
    /// <summary>
    /// Units held and their limit, by unit class ("battle", ...).
    /// </summary>
    public Dictionary<string, int> units;
    public Dictionary<string, int> maxUnits;
    /// <summary>
    /// Pending recruit orders, oldest first.
    /// </summary>
    public UnitClass.NextRecruit[] recruits;

    public override Models.Types type {
        get {
            return Models.Types.town;
        }
    }

    public float GetEnergyLevel() {
        return energyProduction / energyConsumption;
    }

    public class Building {
        public int level;
    }
}
}

/*
 * Map section: campaign and outpost sectors, transports keyed by ware type, and seasonal boss
 * sectors. Lookups by outpost ID return the first match or null. A transport's state comes from
 * its nullable timestamps compared with App.ServerNow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mercApp.models.types;

namespace mercApp.models {
public class Map : ChangeEventSource<Map> {
    /// <summary>
    /// By ware type: an outpost is assigned to a ware type while it has a transport for it.
    /// </summary>
    public Dictionary<string, Transport> transports;
    public Sector[] sectors;
    public OutpostSector[] outpostSectors;
    public TransportSector[] transportSectors;
    public BossSector easterBossSector;
    public BossSector halloweenBossSector;

    public override Models.Types type {
        get {
            return Models.Types.map;
        }
    }

    /// <summary>
    /// Linear search; returns null when the outpost has no sector.
    /// </summary>
    public OutpostSector OutpostSectorOrDefault(int outpostID) {
        return outpostSectors.FirstOrDefault(s => s.outpostID == outpostID);
    }

    /// <summary>
    /// Scans the values, not the keys, so it finds a transport by its outpost whatever ware it
    /// carries; returns null when there is none.
    /// </summary>
    public Transport TransportOrDefault(int outpostID) {
        return transports.Values.FirstOrDefault(t => t.outpostID == outpostID);
    }

    public TransportSector TransportSectorOrDefault(int outpostID) {
        return transportSectors.FirstOrDefault(s => s.outpostID == outpostID);
    }

    /// <summary>
    /// Outposts trade the wares other than money.
    /// </summary>
    public string GetFirstUnassignedOutpostType() {
        // Walks WareTypes.ALL in order, so the result depends on that order. Returns null when
        // every non-money ware already has a transport.
        return WareTypes.ALL.FirstOrDefault(w => w != "money" && !transports.ContainsKey(w));
    }

    /// <summary>
    /// Same walk, returning the first non-money ware that has a transport, or null.
    /// </summary>
    public string GetFirstAssignedOutpostType() {
        return WareTypes.ALL.FirstOrDefault(w => w != "money" && transports.ContainsKey(w));
    }

    public string GetRegionName(int regionID) {
        return Models.i18n.Get("region." + regionID);
    }

    public BossSector GetEasterBossSector() {
        return Unliberated(easterBossSector);
    }

    public BossSector GetHalloweenBossSector() {
        return Unliberated(halloweenBossSector);
    }

    /// <summary>
    /// Both a null sector and a liberated one give null, so callers only ever get an unliberated
    /// boss sector.
    /// </summary>
    private static BossSector Unliberated(BossSector sector) {
        return sector != null && !sector.isLiberated ? sector : null;
    }

    public class Transport {
        public int outpostID;
        public string wareType;
        public DateTime? dtStart;
        public DateTime? dtEnd;
        public DateTime? dtBlocked;
        public bool isReturn;
        public string policeIncident;

        public bool IsMoving() {
            // A blocked transport never counts as moving. A null dtEnd makes the lifted comparison
            // false, so such a transport is not moving either.
            return !IsBlocked() && dtEnd > App.ServerNow;
        }

        public bool IsBlocked() {
            return dtBlocked.HasValue;
        }

        public bool IsReturn() {
            return isReturn;
        }

        /// <summary>
        /// Arrived: started, and no end while the wares are unloaded.
        /// </summary>
        public bool IsUnloading() {
            // A transport with dtEnd set, or with no dtStart, is not unloading.
            return dtStart.HasValue && !dtEnd.HasValue;
        }

        public void SetPoliceIncident(string kind) {
            policeIncident = kind;
        }
    }

    public class OutpostSector {
        public int outpostID;
        public DateTime dtEnd;
    }

    public class TransportSector {
        public int outpostID;
    }

    public class Sector {
        public bool isLiberated;
        /// <summary>
        /// The battle running on it, or null.
        /// </summary>
        public Battle battle;

        public bool IsBattleActive() {
            return battle != null;
        }

        public Battle GetActiveBattle() {
            return battle;
        }
    }

    public class BossSector : Sector {
        public int sectorID;
        public Dictionary<string, int> units;
        public int state;
        public Dictionary<int, string> positions;
        public Ware loot;

        /// <summary>
        /// Returns the stored loot reference itself, not a copy.
        /// </summary>
        public Ware GetSectorLoot() {
            return loot;
        }
    }
}
}

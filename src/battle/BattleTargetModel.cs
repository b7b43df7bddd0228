using System.Collections.Generic;
using mercApp.models.profiles;

namespace battle
{
    /// <summary>
    /// The opponent of an attack: its sector, profile, defending units by type, their positions
    /// and its skin.
    /// </summary>
    public class BattleTargetModel
    {
        public readonly int sectorID;
        public readonly IProfile profile;
        public readonly Dictionary<string, int> units;
        public readonly Dictionary<int, string> positions;
        public readonly string skin;

        public BattleTargetModel(int sectorID, IProfile profile, Dictionary<string, int> units, Dictionary<int, string> positions, string skin)
        {
            this.sectorID = sectorID;
            this.profile = profile;
            this.units = units;
            this.positions = positions;
            this.skin = skin;
        }
    }
}

/*
 * Group section holding its tag, the current group war with its scores and sectors, and the war
 * registration. It is tagged Models.Types.group.
 */
using System;
using mercApp.models.profiles;
using Newtonsoft.Json;

namespace mercApp.models {
public class Group : ChangeEventSource<Group>, IProfile {
    public string tag;
    public GroupWar groupWar;
    public GroupWarRegistration groupWarRegistration;

    public override Models.Types type {
        get {
            return Models.Types.group;
        }
    }

    public class GroupWarRegistration {
    }

    public class GroupWar {
        public int warID;
        public DateTime dtStart;
        public int points;
        public Group opponent;
        public int opponentPoints;
        public Sector[] sectors;

        public class Sector {
            /// <summary>
            /// owner is read through ModelConverter into an IProfile; a null owner shows the sector
            /// as free in GroupWarRegionController.
            /// </summary>
            [JsonConverter(typeof(ModelConverter))]
            public IProfile owner;
            public Battle battle;

            /// <summary>
            /// Returns the battle field as it is, so null means no battle.
            /// </summary>
            public Battle GetActiveBattle() {
                return battle;
            }
        }
    }
}
}

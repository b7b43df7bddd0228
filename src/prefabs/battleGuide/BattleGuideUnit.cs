/*
 * Returns the first battleUnit2defenseUnit key whose value equals the given type, or the type
 * itself when no value matches.
 */
using mercApp.models;

namespace prefabs.battleGuide {
    public class BattleGuideUnit {
        public static string FindTypeByOffenseAndDefense(string unitType) {
            foreach (var pair in Models.con.battleUnit2defenseUnit) {
                if (pair.Value == unitType) {
                    return pair.Key;
                }
            }
            return unitType;
        }
    }
}

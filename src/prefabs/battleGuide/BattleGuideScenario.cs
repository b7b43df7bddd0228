using System.Linq;
using mercApp.models;

namespace prefabs.battleGuide {
    public class BattleGuideScenario {
        public class Chapter {
            public string title;
            public Step[] steps;
        }

        public class Step {
            public string text;
            public string model;

            public bool Is3D {
                get { return model != null; }
            }
        }

        private static readonly (string name, bool is3D)[] UNIT_STEPS = {("info", false), ("strength", false), ("battle", true)};
        private static readonly (string name, bool is3D)[] BUILDING_STEPS = {("info", false), ("units", false)};

        public static Chapter FindChapter(string key) {
            var steps = Models.con.units.ContainsKey(key) ? UNIT_STEPS : BUILDING_STEPS;
            return new Chapter {
                title = Models.i18n.Get("battleGuide." + key + ".title"),
                steps = steps.Select(s => new Step {
                    text = Models.i18n.Get("battleGuide." + key + "." + s.name),
                    model = s.is3D ? key : null
                }).ToArray()
            };
        }
    }
}

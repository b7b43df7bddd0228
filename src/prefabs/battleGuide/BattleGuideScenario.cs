using mercApp.models;

namespace prefabs.battleGuide {
    /// <summary>
    /// The guide's chapters: the shooting range's, and for any other key (a unit's guide type) info,
    /// strength and battle with the 3D model named after the key. Titles and step texts are i18n keys.
    /// </summary>
    public class BattleGuideScenario {
        public class Chapter {
            public readonly string key;
            public readonly Step[] steps;

            public Chapter(string key, params Step[] steps) {
                this.key = key;
                this.steps = steps;
            }

            public string title {
                get { return Models.i18n.Get("battleGuide." + key + ".title"); }
            }
        }

        public class Step {
            public readonly string textKey;
            public readonly string model;

            public Step(string textKey, string model = null) {
                this.textKey = textKey;
                this.model = model;
            }

            public string text {
                get { return Models.i18n.Get(textKey); }
            }

            public bool Is3D {
                get { return model != null; }
            }
        }

        private static readonly Chapter SHOOTING_RANGE = new Chapter("shootingrange", new Step("battleGuide.shootingrange.info"), new Step("battleGuide.shootingrange.units"));

        public static Chapter FindChapter(string key) {
            if (key == SHOOTING_RANGE.key) {
                return SHOOTING_RANGE;
            }
            return new Chapter(key, new Step("battleGuide." + key + ".info"), new Step("battleGuide." + key + ".strength"), new Step("battleGuide." + key + ".battle", key));
        }
    }
}

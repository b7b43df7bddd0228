using System.Linq;
using mercApp.models;

namespace prefabs.battleGuide {
    /// <summary>
    /// The guide's chapters as they ship with the game: one per guide type that the game opens (the
    /// units and the shooting range). Titles and step texts are i18n keys.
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

        private static readonly Chapter[] CHAPTERS = {
            new Chapter("trooper", new Step("battleGuide.trooper.info"), new Step("battleGuide.trooper.strength"), new Step("battleGuide.trooper.battle", "trooper")),
            new Chapter("rifleman", new Step("battleGuide.rifleman.info"), new Step("battleGuide.rifleman.strength"), new Step("battleGuide.rifleman.battle", "rifleman")),
            new Chapter("sniper", new Step("battleGuide.sniper.info"), new Step("battleGuide.sniper.strength"), new Step("battleGuide.sniper.battle", "sniper")),
            new Chapter("shootingrange", new Step("battleGuide.shootingrange.info"), new Step("battleGuide.shootingrange.units"))
        };

        public static Chapter FindChapter(string key) {
            return CHAPTERS.First(chapter => chapter.key == key);
        }
    }
}

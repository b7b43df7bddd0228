using battle;
using mercApp.map;
using mercApp.tutorial;

namespace scene {
    /// <summary>
    /// The scene's controllers, registered by GameController.Awake.
    /// </summary>
    public static class Controllers {
        public static MapController map;
        public static QuestTutorialController questTutorial;
        public static ABattleController battle;
    }
}

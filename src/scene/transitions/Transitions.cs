using System;
using mercApp.scene;

namespace scene.transitions {
    /// <summary>
    /// Replaces the current view state: the current one is left, the new one entered and its camera
    /// moved there.
    /// </summary>
    public static class Transitions {
        public static void PanReplace(IViewState state) {
            To(state, true);
        }

        public static void InstantTo(IViewState state, Action onDone) {
            To(state, false);
            if(onDone != null) {
                onDone();
            }
        }

        /// <summary>
        /// Changes view (the change is the fade) and pans into the state from where its camera was.
        /// </summary>
        public static void FadeAndPanTo(IViewState state) {
            To(state, true);
        }

        private static void To(IViewState state, bool pan) {
            var game = GameController.instance;
            var origin = game.current;
            if(origin != null) {
                origin.Leave(state);
            }
            state.Enter(origin, pan);
            game.current = state;
        }
    }
}

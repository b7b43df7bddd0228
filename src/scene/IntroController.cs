using mercApp.models;
using mercApp.town;
using mercApp.tutorial;
using prefabs.battleGuide;
using scene.transitions;
using UnityEngine;

namespace scene {
    /// <summary>
    /// First-start sequence: the town from the intro camera with the battle guide open, until the
    /// guide is closed. It is recorded as the tutorial step "intro" and so plays once.
    /// </summary>
    public class IntroController : MonoBehaviour {
        public SpecialEventsController specialEvents;

        private readonly IntroStep _step = new IntroStep();
        private bool _running;

        public bool IsRunning() {
            return _running;
        }

        /// <summary>
        /// Plays the intro if the user has not seen it, else shows the town.
        /// </summary>
        public void Play() {
            if(_step.IsCompleted()) {
                Transitions.InstantTo(new TownController.DefaultState(), null);
                return;
            }

            _running = true;
            User.MaybeFire();
            specialEvents.PrepareForIntro(true);
            Transitions.InstantTo(new TownController.IntroState(), null);
            BattleGuide.ShowForIntro().Then(() => {
                _running = false;
                specialEvents.PrepareForIntro(false);
                Transitions.PanReplace(new TownController.DefaultState());
                _step.Complete();
            }).Done();
        }

        private class IntroStep : ATutorialStep {
            public IntroStep() {
                name = "intro";
            }
        }
    }
}

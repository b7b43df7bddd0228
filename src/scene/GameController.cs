/*
 * Awake publishes this object as instance, passes three controllers to Controllers, creates the
 * payment controller and starts Feedback. Start runs LoadGame and plays the intro once it calls
 * back. current holds the active view state, which UpdateView and ToggleMap read.
 */
using System;
using battle;
using merc.core.payment;
using mercApp.core.actions;
using mercApp.core.payment;
using mercApp.map;
using mercApp.scene;
using mercApp.town;
using mercApp.tutorial;
using prefabs;
using scene.transitions;
using UnityEngine;

namespace scene {
    /// <summary>
    /// Scene root: registers the controllers, loads the game, and holds the current view state.
    /// </summary>
    public class GameController : MonoBehaviour {
        public static GameController instance;

        public MapController map;
        public TownController town;
        public TownBattleController battle;
        public QuestTutorialController questTutorial;
        public IntroController intro;

        public IPaymentController payment;
        public IViewState current;

        private void Awake() {
            instance = this;
            Controllers.map = map;
            Controllers.questTutorial = questTutorial;
            Controllers.battle = battle;
            payment = new UnityPaymentController();
            Feedback.Listen();
        }

        private void Start() {
            new LoadGame().Run(result => intro.Play());
        }

        /// <summary>
        /// Activates the given view and deactivates the other one.
        /// </summary>
        public void ShowView(AView view) {
            // Only town and map are switched, so any other view leaves both inactive.
            town.gameObject.SetActive(view == town);
            map.gameObject.SetActive(view == map);
        }

        public void UpdateView(IViewState state, params Type[] onlyIfCurrentIs) {
            // With no types given nothing happens; a null current never matches, because
            // IsInstanceOfType returns false for null.
            if(Array.Exists(onlyIfCurrentIs, type => type.IsInstanceOfType(current))) {
                Transitions.PanReplace(state);
            }
        }

        public void ToggleMap() {
            // Any map state, not just the default one, leads back to the town; every other state,
            // null included, opens the map.
            if(current is MapController.BaseState) {
                Transitions.InstantTo(new TownController.DefaultState(), null);
            } else {
                Transitions.InstantTo(new MapController.DefaultState(), null);
            }
        }
    }
}

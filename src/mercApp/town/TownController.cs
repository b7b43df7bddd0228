/*
 * Runs the town view. On init it places its camera at the default preset, and while enabled it
 * keeps every building's displayed level in step with the Town model. Touching a tagged building
 * opens that building's upgrade page. Nested view states decide what the town shows: each picks a
 * camera preset through AViewState and shows the main HUD with the map toggle, and the battle
 * states also show and hide a battle controller's views. The special-event states take the Easter
 * or Halloween controller wired on GameController.instance.town.
 */
using battle;
using mercApp.models;
using mercApp.scene;
using mercApp.scene.ui;
using prefabs;
using scene;
using scene.ui;
using UnityEngine;

namespace mercApp.town
{
    /// <summary>
    /// The town view: buildings open their upgrade page when tapped; the battle screens are shown
    /// from town view states.
    /// </summary>
    public class TownController : AView
    {
        /// <summary>
        /// ProcessTouch checks for this tag. A building object must carry it, and must be named by
        /// its building type, for the upgrade page to open with the right type.
        /// </summary>
        public const string BUILDING_TAG = "building";

        /// <summary>
        /// Returned by GetCamera, so every town state moves this camera.
        /// </summary>
        public TownCameraController camera;
        /// <summary>
        /// Used by BattleStartState.Easter and Halloween, so both controllers must be assigned on
        /// the town object before those states are built.
        /// </summary>
        public SpecialEventBattleController easterBattle;
        public SpecialEventBattleController halloweenBattle;

        protected override void DoInit()
        {
            camera.SetState(TownCameraController.STATE_DEFAULT);
        }

        /// <summary>
        /// Subscribing on enable and unsubscribing on disable means only an enabled town reacts to
        /// model changes.
        /// </summary>
        private void OnEnable()
        {
            Town.Changed += OnTownChanged;
        }

        private void OnDisable()
        {
            Town.Changed -= OnTownChanged;
        }

        /// <summary>
        /// Each building of the town shows its level; its object is named by its building type.
        /// </summary>
        private void OnTownChanged()
        {
            // The true argument includes inactive buildings, so hidden ones are updated too. A
            // building whose name has no entry in the model keeps its current level.
            foreach (var building in GetComponentsInChildren<SimpleBuildingController>(true)) {
                Town.Building data;
                if (Models.town.buildings.TryGetValue(building.name, out data)) {
                    building.SetLevel(data.level);
                }
            }
        }

        public override ACameraController GetCamera()
        {
            return camera;
        }

        /// <summary>
        /// A building is an object tagged "building" and named by its building type.
        /// </summary>
        public void ProcessTouch(Vector2 screenPosition, GameObject go)
        {
            // Objects without the tag are ignored; for a building, the object's name becomes the
            // page's building type.
            if (go.CompareTag(BUILDING_TAG)) {
                // Window.Show runs SetType before activating the page, so the text and title are
                // set before the page appears.
                Window.Show<BuildingUpgradePage>(p => p.SetType(go.name));
            }
        }

        /// <summary>
        /// Every town state shows the main HUD with the button to the map.
        /// </summary>
        public abstract class BaseState : AViewState
        {
            /// <summary>
            /// Every town state belongs to the town view on GameController.instance, so that
            /// instance must exist when a state is constructed.
            /// </summary>
            protected BaseState(CameraState cameraState) : base(GameController.instance.town, cameraState) {}

            /// <summary>
            /// Overrides that call this first get the main HUD and the map toggle. IntroState does
            /// not call it and hides the HUD instead.
            /// </summary>
            protected override void DoEnter(IViewState origin)
            {
                UiController.headUpDisplay.Show(HUDView.MAIN);
                UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.MAP);
            }

            /// <summary>
            /// Nothing to undo by default; the battle states override this to hide their views.
            /// </summary>
            protected override void DoLeave(IViewState target)
            {
            }
        }

        public sealed class DefaultState : BaseState
        {
            public DefaultState() : base(TownCameraController.STATE_DEFAULT) {}
        }

        public sealed class IntroState : BaseState
        {
            public IntroState() : base(TownCameraController.STATE_INTRO) {}

            protected override void DoEnter(IViewState origin)
            {
                // Base is not called, so the map toggle is left untouched and no HUD part shows
                // while the intro preset is used.
                UiController.headUpDisplay.Show(HUDView.NONE);
            }
        }

        /// <summary>
        /// Attack set-up against a special-event boss; leaving it clears the placed units.
        /// </summary>
        public sealed class BattleStartState : BaseState
        {
            /// <summary>
            /// The special-event battle controller that this state drives.
            /// </summary>
            private readonly ABattleController _battle;
            private readonly BattleTargetModel _target;

            /// <summary>
            /// Instances come only from Easter or Halloween, which pass the matching controller
            /// from the town.
            /// </summary>
            private BattleStartState(ABattleController battle, BattleTargetModel target) : base(TownCameraController.STATE_BATTLE_SPECIAL_EVENT)
            {
                _battle = battle;
                _target = target;
            }

            public static BattleStartState Easter(BattleTargetModel target)
            {
                return new BattleStartState(GameController.instance.town.easterBattle, target);
            }

            public static BattleStartState Halloween(BattleTargetModel target)
            {
                return new BattleStartState(GameController.instance.town.halloweenBattle, target);
            }

            protected override void DoEnter(IViewState origin)
            {
                base.DoEnter(origin);
                // Runs after base has set the HUD; the object returned by ShowStart is given the
                // boss to attack.
                _battle.ShowStart().target = _target;
            }

            protected override void DoLeave(IViewState target)
            {
                // BattlePlayState only hides its views, but this state also calls Clear, so a
                // later entry starts from an empty setup.
                _battle.HideViews();
                _battle.Clear();
            }
        }

        public sealed class BattlePlayState : BaseState
        {
            private readonly ABattleController _battle;
            private readonly int _battleID;

            /// <summary>
            /// Uses the battle-start camera preset, not the special-event preset of
            /// BattleStartState.
            /// </summary>
            public BattlePlayState(ABattleController battle, int battleID) : base(TownCameraController.STATE_BATTLE_START)
            {
                _battle = battle;
                _battleID = battleID;
            }

            protected override void DoEnter(IViewState origin)
            {
                base.DoEnter(origin);
                // The object that ShowPlay returns is told which battle it runs through battleID.
                _battle.ShowPlay().battleID = _battleID;
            }

            protected override void DoLeave(IViewState target)
            {
                // Views are hidden but the battle is not cleared.
                _battle.HideViews();
            }
        }

        /// <summary>
        /// Defense drives the general battle controller on GameController.instance rather than a
        /// special-event one.
        /// </summary>
        public sealed class BattleDefenseState : BaseState
        {
            public BattleDefenseState() : base(TownCameraController.STATE_BATTLE_DEFENSE) {}

            protected override void DoEnter(IViewState origin)
            {
                base.DoEnter(origin);
                GameController.instance.battle.ShowDefense();
            }

            protected override void DoLeave(IViewState target)
            {
                GameController.instance.battle.HideViews();
            }
        }
    }
}

/*
 * Base for view states. Entering a state shows its view through the game controller, then moves
 * that view's camera to the state's preset, then lets the subclass run its own entry logic.
 * Leaving only hands over to the subclass.
 */
using scene;

namespace mercApp.scene {
    /// <summary>
    /// A state of one view with the camera preset it is seen from.
    /// </summary>
    public abstract class AViewState : IViewState {
        protected AView view;
        private readonly CameraState _cameraState;

        protected AViewState(AView view, CameraState cameraState) {
            this.view = view;
            _cameraState = cameraState;
        }

        public void Enter(IViewState origin, bool pan) {
            GameController.instance.ShowView(view);
            // With pan the camera animates to the preset; otherwise it jumps there at once.
            if(pan) {
                view.GetCamera().PanTo(_cameraState);
            } else {
                view.GetCamera().SetState(_cameraState);
            }
            // Runs last, so subclasses can rely on the view being shown and the camera already
            // placed.
            DoEnter(origin);
        }

        public void Leave(IViewState target) {
            DoLeave(target);
        }

        protected abstract void DoEnter(IViewState origin);

        protected abstract void DoLeave(IViewState target);
    }
}

namespace mercApp.scene {
    public interface IViewState {
        /// <summary>
        /// Shows the state's view and moves its camera to the state, panning or at once.
        /// </summary>
        void Enter(IViewState origin, bool pan);

        void Leave(IViewState target);
    }
}

namespace scene.ui {
    /// <summary>
    /// The UI roots; each registers itself in its Awake.
    /// </summary>
    public static class UiController {
        public static HeadUpDisplay headUpDisplay;
        public static Overlay overlay;
    }
}

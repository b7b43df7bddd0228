/*
 * Tells the HUD's map toggle button which view it switches to.
 */
namespace mercApp.scene.ui {
    public enum ToggleMapButtonTarget {
        TOWN,
        MAP
    }
}

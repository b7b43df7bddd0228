/*
 * Selects which head-up display parts are shown; Flags lets MAIN and MAP combine, with NONE as
 * zero.
 */
using System;

namespace mercApp.scene.ui {
    [Flags]
    public enum HUDView {
        NONE = 0,
        MAIN = 1,
        MAP = 2
    }
}

/*
 * Two fixed camera presets: the default map view at the origin and the group war view shifted to
 * (-20, 12, 0).
 */
using scene;
using UnityEngine;

namespace mercApp.map {
public class MapCameraController : ACameraController {
    public static readonly CameraState STATE_DEFAULT = new CameraState(Vector3.zero, Quaternion.Euler(0, 0, 0), 33, 1.9f, false);
    public static readonly CameraState STATE_GROUPWAR = new CameraState(new Vector3(-20, 12, 0), Quaternion.Euler(0, 0, 0), 25, 1.9f, false);
}
}

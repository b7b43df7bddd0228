/*
 * An abstract camera controller that adds no members of its own.
 */
namespace scene {
    public abstract class ATownCameraController : ACameraController {
    }
}

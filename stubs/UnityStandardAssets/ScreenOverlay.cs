// Stand-in for Unity's standard-assets image effect ScreenOverlay: a camera overlay switched on and off through enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
    public class ScreenOverlay : MonoBehaviour {
    }
}

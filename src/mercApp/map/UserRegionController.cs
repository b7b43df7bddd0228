/*
 * Region controller that sets its region to the fixed user color on Awake.
 */
using UnityEngine;

namespace mercApp.map {
public class UserRegionController : ARegionController {

    private void Awake() {
        region.SetColor(MapColors.userRegion);
    }
}
}

/*
 * On click, shows an OK dialog whose title and text come from i18n keys built from the current
 * happening's type. It does nothing when there is no happening.
 */
using mercApp.models;
using prefabs;

namespace mercApp.map {
public class HappeningRegionController : ARegionController {

    public void HandleClick() {
        var happening = Models.all.happening;
        if(happening == null) {
            return;
        }
        Dialog.Ok(Models.i18n.Get("happening." + happening.type + ".title"),
                  Models.i18n.Get("happening." + happening.type + ".text"));
    }
}
}

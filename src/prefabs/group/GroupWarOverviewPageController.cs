/*
 * A fullscreen window that keeps the group war info handed to Init in a field.
 */
using mercApp.core.actions;

namespace prefabs.group {
    public class GroupWarOverviewPageController : FullscreenWindow {
        private GetGroupWarInfo.GroupWarInfo _warInfo;

        public void Init(GetGroupWarInfo.GroupWarInfo warInfo, bool flag) {
            _warInfo = warInfo;
        }
    }
}

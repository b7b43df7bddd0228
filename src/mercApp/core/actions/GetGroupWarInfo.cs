/*
 * Server action asking for one group war by ID. It takes no button, so nothing is locked while it
 * runs; its result holds the war info.
 */
namespace mercApp.core.actions {
    public class GetGroupWarInfo : AAction<GetGroupWarInfo.Result> {
        public int warID;

        public GetGroupWarInfo(int warID) {
            this.warID = warID;
        }

        public class Result : AResult {
            public GroupWarInfo warInfo;
        }

        public class GroupWarInfo {
        }
    }
}

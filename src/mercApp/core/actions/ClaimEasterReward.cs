/*
 * Server action claiming an Easter reward by key, with its button locked meanwhile.
 */
namespace mercApp.core.actions {
    public class ClaimEasterReward : AAction<DefaultResult> {
        public string rewardKey;

        public ClaimEasterReward(ActionButton button, string rewardKey) : base(button) {
            this.rewardKey = rewardKey;
        }
    }
}

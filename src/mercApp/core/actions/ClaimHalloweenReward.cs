/*
 * Server action claiming a Halloween reward by key, with its button locked meanwhile.
 */
namespace mercApp.core.actions {
    public class ClaimHalloweenReward : AAction<DefaultResult> {
        public string rewardKey;

        public ClaimHalloweenReward(ActionButton button, string rewardKey) : base(button) {
            this.rewardKey = rewardKey;
        }
    }
}

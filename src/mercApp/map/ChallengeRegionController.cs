using scene;

namespace mercApp.map {
/// <summary>
/// The challenge region: PvP duels, unlocked after the campaign's last iteration.
/// </summary>
public class ChallengeRegionController : ARegionController {

    public void HandleClick() {
        Controllers.questTutorial.ShowPvp();
    }
}
}

/*
 * IsMyUser compares names exactly with Models.user, which must be loaded.
 */
namespace mercApp.models.profiles {
public class UserProfile : IUserProfile {
    public string name { get; set; }

    public bool IsMyUser() {
        return name == Models.user.name;
    }
}
}

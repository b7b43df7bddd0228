/*
 * Empty marker shared by Group, NpcProfile and UserProfile, which lets any of them be a sector
 * owner.
 */
namespace mercApp.models.profiles {
public interface IProfile {
}
}

/*
 * Profile identified only by an npcType string, set once in the constructor.
 */
namespace mercApp.models.profiles {
public class NpcProfile : IProfile {
    public string npcType;

    public NpcProfile(string npcType) {
        this.npcType = npcType;
    }
}
}

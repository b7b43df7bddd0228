/*
 * A profile with a name; Json.NET reads it through ModelConverter.
 */
using Newtonsoft.Json;

namespace mercApp.models.profiles {
[JsonConverter(typeof(ModelConverter))]
public interface IUserProfile : IProfile {
    string name { get; }
}
}

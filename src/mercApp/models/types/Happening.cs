/*
 * Status values map to and from JSON by name, e.g. "warmup", not by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace mercApp.models.types {
public class Happening {
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Status {
        warmup,
        active,
        cooldown
    }
}
}

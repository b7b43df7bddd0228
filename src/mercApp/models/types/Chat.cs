/*
 * Channel values are read and written as their names, e.g. "global", not as numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace mercApp.models.types {
public class Chat {
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Channel {
        none,
        group,
        lang,
        global
    }
}
}

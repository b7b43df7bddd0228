/*
 * Lists the kinds of special-event reward; StringEnumConverter makes JSON carry them as member
 * names rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace mercApp.models.types {
public class SpecialEventReward {
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Clazz {
        avatar,
        booster,
        coins,
        decoration,
        duration
    }
}
}

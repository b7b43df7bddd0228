using System.Collections.Generic;

namespace mercApp.models {
public class Localization : ChangeEventSource<Localization> {
    public Dictionary<string, string> texts;

    public override Models.Types type {
        get {
            return Models.Types.i18n;
        }
    }

    /// <summary>
    /// Text of key with each "{name}" replaced by the value that follows its name; a missing key
    /// gives the key itself.
    /// </summary>
    public string Get(string key, params object[] namesAndValues) {
        string text;
        if (!texts.TryGetValue(key, out text)) {
            return key;
        }
        for (int i = 0; i < namesAndValues.Length; i += 2) {
            text = text.Replace("{" + namesAndValues[i] + "}", namesAndValues[i + 1].ToString());
        }
        return text;
    }
}
}

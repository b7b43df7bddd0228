/*
 * Named boolean settings kept in PlayerPrefs as 1 or 0 under their key, with a default for a key
 * that was never written. CHAT_GLOBAL defaults to enabled. SetValue stores the value and then
 * raises Changed, even when the value did not change.
 */
using System;
using UnityEngine;

namespace mercApp.core {
    public static class Settings {
        public static readonly BoolSetting CHAT_GLOBAL = new BoolSetting("settings.chatGlobal", true);

        public class BoolSetting {
            private readonly string _key;
            private readonly bool _default;

            public event Action<bool> Changed;

            internal BoolSetting(string key, bool defaultValue) {
                _key = key;
                _default = defaultValue;
            }

            public bool IsEnabled() {
                // Any stored value other than 1 reads as false.
                return PlayerPrefs.GetInt(_key, _default ? 1 : 0) == 1;
            }

            public void SetValue(bool value) {
                PlayerPrefs.SetInt(_key, value ? 1 : 0);
                if (Changed != null) {
                    Changed(value);
                }
            }
        }
    }
}

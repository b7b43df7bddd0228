/*
 * Thin static wrapper that stores and reads integers by key through PlayerPrefs, with a default
 * for missing keys.
 */
using UnityEngine;

namespace mercApp.core {
    public static class DataStore {
        public static void SetInt(string key, int value) {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultValue) {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void DeleteKey(string key) {
            PlayerPrefs.DeleteKey(key);
        }
    }
}

/*
 * On Awake, this object becomes the shared App.instance and sets the thread cultures. Each frame
 * it advances the static promise timer and TimerController by the frame time. Its server address
 * is the base URL for both action requests and external site links.
 */
using System;
using System.Globalization;
using System.Linq;
using mercApp.core;
using RSG;
using UnityEngine;

namespace mercApp {
    public class App : MonoBehaviour {
        public static App instance;
        public static readonly IPromiseTimer promiseTimer = new PromiseTimer();

        public string serverAddress;

        /// <summary>
        /// Reads the device clock in UTC; no server offset is applied.
        /// </summary>
        public static DateTime ServerNow {
            get { return DateTime.UtcNow; }
        }

        public static CultureInfo Culture { get; private set; }

        public static void OpenExternalSite(string siteKey) {
            // For example, key "update" opens serverAddress + "/site/update".
            Application.OpenURL(instance.serverAddress + "/site/" + siteKey);
        }

        private void Awake() {
            instance = this;
            SetupCulture(false);
        }

        private void Update() {
            promiseTimer.Update(Time.deltaTime);
            TimerController.Update(Time.deltaTime);
        }

        /// <summary>
        /// With reapply false, this picks the neutral culture whose English name equals the system
        /// language name (German matches "German") and falls back to the invariant culture when
        /// none matches. With reapply true it only reassigns the stored Culture, so an earlier call
        /// with false must have set it.
        /// </summary>
        public void SetupCulture(bool reapply) {
            if (!reapply) {
                var language = Application.systemLanguage.ToString();
                Culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == language) ?? CultureInfo.InvariantCulture;
            }
            CultureInfo.CurrentCulture = Culture;
            CultureInfo.CurrentUICulture = Culture;
        }
    }
}

/*
 * Shows a live countdown to the next recruit of a unit class. SetData writes the remaining time at
 * once, then registers a timer that ticks every second until the end. Only one timer is held, and
 * it is dropped on the next SetData or when the object is disabled.
 */
using mercApp;
using mercApp.core;
using mercApp.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class RecruitCountdown : MonoBehaviour {
        public Text countdown;

        private TimerController.Timer _timer;

        private void OnDisable() {
            ClearTimer();
        }

        private void ClearTimer() {
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        public void SetData(UnitClass unitClass) {
            ClearTimer();
            var end = unitClass.GetNext().dtEnd;
            OnTick((end - App.ServerNow).TotalSeconds);
            _timer = TimerController.RegisterTimer(end, OnTick, 1);
        }

        private void OnTick(double remaining) {
            countdown.text = Utilities.FormatTime(remaining);
        }
    }
}

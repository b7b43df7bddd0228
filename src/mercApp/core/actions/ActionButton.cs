/*
 * Wraps a UI button so AAction can disable it for the length of a request and restore it
 * afterwards.
 */
using UnityEngine.UI;

namespace mercApp.core.actions {
    public class ActionButton {
        private readonly Button _button;
        private bool _interactable;

        public ActionButton(Button button) {
            _button = button;
        }

        internal void Lock() {
            // The previous state is remembered, so a button that was already disabled stays
            // disabled after Unlock.
            _interactable = _button.interactable;
            _button.interactable = false;
        }

        internal void Unlock() {
            _button.interactable = _interactable;
        }
    }
}

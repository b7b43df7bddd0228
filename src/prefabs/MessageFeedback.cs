/*
 * Feedback showing a plain message; SetData stores a callback that runs each time the object
 * becomes enabled.
 */
using System;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;


namespace prefabs {
    public sealed class MessageFeedback : AbstractFeedback {
        public Text text;
        private Action _callback;

        private void OnEnable() {
            // A null callback means nothing runs on enable.
            if (_callback != null) {
                _callback();
            }
        }

        public void SetData(string message, Action callback) {
            text.text = message;
            _callback = callback;
        }
    }
}

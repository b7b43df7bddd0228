/*
 * Fullscreen form for adding or editing an account email. Typing revalidates the address and sets
 * the error frame and send button. While the window is enabled, user model changes refill the
 * field and switch the button label between create and edit. A successful send shows a
 * confirmation dialog and hides the window.
 */
using mercApp;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class AddCredentials : FullscreenWindow {
        public InputField emailInput;
        public Image emailErrorFrame;
        public Button sendButton;
        public Text buttonText;

        /// <summary>
        /// True while an AddCredentials request runs, so input changes keep the send button
        /// disabled until either callback clears it.
        /// </summary>
        private bool _requestRunning;

        private void Awake() {
            OnEmailInputChanged();
        }
        
        private void OnEnable() {
            ChangeEventSource<User>.Changed += OnUserChanged;
        }

        private void OnDisable() {
            ChangeEventSource<User>.Changed -= OnUserChanged;
        }

        private void OnUserChanged() {
            if (string.IsNullOrEmpty(Models.user.email)) {
                buttonText.text = Models.i18n.Get("create");
            } else {
                emailInput.text = Models.user.email;
                buttonText.text = Models.i18n.Get("edit");
            }
        }
        
        public void OnEmailInputChanged() {
            // The error frame shows only when the text should be validated and fails; text that is
            // not validated shows no error but still leaves the button disabled.
            var shouldValidate = Utilities.ShouldValidateEmail(emailInput.text);
            var isValid = shouldValidate && Utilities.IsValidEmail(emailInput.text);
            emailErrorFrame.SetActive(shouldValidate && !isValid);
            
            sendButton.interactable = isValid && !_requestRunning;
        }

        public void OnAddCredentialsClick() {
            Sound.BUTTON.Play();
            if (!Utilities.IsValidEmail(emailInput.text)) {
                return;
            }
            
            _requestRunning = true;
            new mercApp.core.actions.AddCredentials(new ActionButton(sendButton), emailInput.text).Run(a => {
                Dialog.Ok(Models.i18n.Get("addCredentialsSuccessfulTitle"), Models.i18n.Get("addCredentialsSuccessfulText"));
                Hide();
                _requestRunning = false;
            }, a => {
                _requestRunning = false;
            });
        }
    }
}

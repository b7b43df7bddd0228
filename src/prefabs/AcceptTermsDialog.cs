/*
 * Handles the terms dialog's two buttons, each playing the button sound first. Accepting runs the
 * AcceptTerms action and deactivates the dialog from its completion callback. Viewing opens
 * "terms_de" for German cultures and "terms" otherwise.
 */
using mercApp;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class AcceptTermsDialog : MonoBehaviour {
        public void OnAcceptTermsClick() {
            Sound.BUTTON.Play();
            new AcceptTerms().Run(a => { this.SetActive(false); });
        }

        public void OnViewTermsClick() {
            Sound.BUTTON.Play();
            App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "terms_de" : "terms");
        }
    }
}

/*
 * Shows a button with a countdown while the payment model holds an advertised offer, and hides it
 * otherwise. OnEnable hides the button and subscribes to Payment.Changed. Each change rebuilds one
 * timer towards the offer's end, whose ticks refresh the text, and OnDisable unsubscribes and
 * drops that timer.
 */
using UnityEngine;
using UnityEngine.UI;
using scene.audio;
using mercApp;
using mercApp.core;
using mercApp.models;

public class PaymentOfferToggler : MonoBehaviour {
	public Button offerButton;
	public Text offerCountdown;

	private TimerController.Timer _timer = null;

	void OnEnable () {
		offerButton.SetActive(false);
		Payment.Changed += OnPaymentChanged;
	}

	void OnDisable () {
		Payment.Changed -= OnPaymentChanged;
		if(_timer != null) {
			TimerController.DeregisterTimer(_timer);
			_timer = null;
		}
	}

	void OnPaymentChanged () {
		if(Models.payment.advOffer == null) {
			offerButton.SetActive(false);
			return;
		}
		var offer = Models.payment.advOffer;
		// Drops the timer of an earlier offer so that only one timer writes into the text.
		if(_timer != null) {
			TimerController.DeregisterTimer(_timer);
			_timer = null;
		}
		// Fills the text at once from dtEnd minus server time, so it is set before the first tick
		// arrives.
		offerCountdown.text = Utilities.FormatTime(offer.dtEnd.Subtract(App.ServerNow));
		_timer = TimerController.RegisterTimer(offer.dtEnd, OnTick, 1);
		offerButton.SetActive(true);
	}

	void OnTick (double remaining) {
		offerCountdown.text = Utilities.FormatTime(remaining);
	}

	public void OnOfferButtonClick () {
		Sound.BUTTON.Play();
		scene.ui.UiController.overlay.ShowCoinShop(false);
	}
}

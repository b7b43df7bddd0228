/*
 * Shows a countdown to an outpost sector's end time, driven by a TimerController timer, and hides
 * itself when there is no sector.
 */
using mercApp.core;

using UnityEngine;
using UnityEngine.UI;

using mercApp.models;
using scene;

namespace mercApp.map {
public class RobberyIcon : MonoBehaviour {

	public Text countdown;

	private TimerController.Timer _timer;


	public void Init(Map.OutpostSector sector) {
		if(sector == null) {
			ClearTimer();
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		// Any earlier timer is cleared before a new one is registered, so repeated Init calls
		// leave one timer ticking.
		ClearTimer();

		// The text is set at once so it is right before the first timer tick.
		countdown.text = Utilities.FormatTime(sector.dtEnd - App.ServerNow);

		_timer = TimerController.RegisterTimer(sector.dtEnd, OnCountdownTick, 1);
	}

	/// <summary>
	/// Deregisters on destroy so the timer stops calling into a destroyed object.
	/// </summary>
	void OnDestroy() {
		ClearTimer();
	}

	private void OnCountdownTick(double remaining) {
		countdown.text = Utilities.FormatTime(remaining);
	}

    private void ClearTimer() {
		if(_timer != null) {
			TimerController.DeregisterTimer(_timer);
			_timer = null;
		}
	}
}
}

/*
 * Counts down to the next scheduled group war while the user has a group and no war is running,
 * but only when the schedule is marked soon or the group is registered. Refresh decides visibility
 * and restarts the single timer. When the timer ends, the widget stays with a placeholder if the
 * group is registered and hides otherwise.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;
	using mercApp.core;
	using mercApp.map;
	using mercApp.models;
	using scene.audio;
	using scene.transitions;

	public class GroupWarCountdown : MonoBehaviour {
		public Text countdown;
		public GroupLogo logo;

		private TimerController.Timer _timer = null;

		void OnDisable () {
			ClearTimer();
		}

		private void ClearTimer () {
			if(_timer != null) {
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
		}

		private void OnCountdownTick(double remaining) {
			countdown.text = Utilities.FormatTime(remaining);
		}

		private void OnCountdownDone() {
			if(Models.group.groupWarRegistration != null) {
				countdown.text = "...";
				return;
			}
			gameObject.SetActive(false);
		}

		public void Refresh () {
			if(!Models.user.hasGroup || Models.group.groupWar != null) {
				gameObject.SetActive(false);
				return;
			}
			var isRegistered = (Models.group.groupWarRegistration != null);
			if(!Models.all.groupWarSchedule.soon && !isRegistered) {
				gameObject.SetActive(false);
				return;
			}
			
			gameObject.SetActive(true);
			if(isRegistered) {
				logo.SetActive(true);
				logo.SetData(Models.group, true);
			} else {
				logo.SetActive(false);
			}
			// Clearing first keeps repeated Refresh calls from leaving an older timer registered.
			ClearTimer();
			_timer = TimerController.RegisterTimer(Models.all.groupWarSchedule.dt, OnCountdownTick, 1, OnCountdownDone);
		}

		public void OnClick () {
			Sound.BUTTON.Play();
			Window.Show<GroupWarRegistrationPage>();
			Transitions.InstantTo(new MapController.DefaultState(), null);
		}
	}
}

/*
 * Shows the running group war: both groups' tags, logos and points, and a countdown to the war's
 * latest possible end. Refresh hides it when no war exists and otherwise restarts its timer. A
 * click fetches the war info and opens the overview with it.
 */
namespace prefabs {
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using mercApp.core;
	using mercApp.core.actions;
	using mercApp.models;
	using scene.audio;
	using prefabs.group;

	public class GroupWarStandings : MonoBehaviour {
		public Text warCountdown;
		public Text myName;
		public Logo myLogo;
		public Text myPoints;
		public Text opponentName;
		public Logo opponentLogo;
		public Text opponentPoints;

		private TimerController.Timer _timer = null;

		void OnDisable () {
			ClearTimer();
		}

		private void ClearTimer() {
			if(_timer != null) {
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
		}

		private void OnWarTick(double remaining) {
			warCountdown.text = Utilities.FormatTime(remaining);
		}

		public void Refresh () {
			var war = Models.group.groupWar;
			if(war == null) {
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			ClearTimer();
			
			// The end is the start plus groupWarMaxDuration seconds, so a value of 7200 puts it
			// two hours after the start.
			var endDateTime = war.dtStart + TimeSpan.FromSeconds(Models.con.game.groupWarMaxDuration);

			_timer = TimerController.RegisterTimer(endDateTime, OnWarTick, 1);

			myLogo.SetData(Models.group, false);
			myName.text = "[" + Models.group.tag + "]";
			myPoints.text = war.points.ToString("N0");

			opponentLogo.SetData(war.opponent, false);
			opponentName.text = "[" + war.opponent.tag + "]";
			opponentPoints.text = war.opponentPoints.ToString("N0");
		}

		public void OnClick () {
			// Reads groupWar at click time, so the war must still exist; the overview opens only
			// from the action's result callback.
			new GetGroupWarInfo(Models.group.groupWar.warID).Run(delegate(GetGroupWarInfo.Result result) {
				Fullscreen.Show<GroupWarOverviewPageController>(p => p.Init(result.warInfo, false));
			});
		}
	}
}

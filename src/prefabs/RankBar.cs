/*
 * Shows the user's rank sprite and progress, and redraws only when rank points change.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;
	using mercApp.core;
	using mercApp.models;
	using mercApp.models.types;
	using scene.audio;

	public class RankBar : MonoBehaviour {
		public Slider slider;
		public Image image;

		/// <summary>
		/// Starts at -1 so the first User.Changed carrying any other value triggers a draw; nothing
		/// is drawn on enable until then.
		/// </summary>
		int _prevRankPoints = -1;


		void OnEnable () {
			User.Changed += OnUserChanged;
		}

		void OnDisable () {
			User.Changed -= OnUserChanged;
		}

		private void OnUserChanged() {
			if(Models.user.rankPoints != _prevRankPoints) {
				_prevRankPoints = Models.user.rankPoints;
				Refresh();
			}
		}

		private void Refresh () {
			var user = Models.user;
			image.sprite = Models.con.GetRankSprite(user.rank);
			slider.value = user.rankProgress;
		}
	}
}

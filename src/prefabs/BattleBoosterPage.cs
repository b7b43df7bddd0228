/*
 * Lets the player pick how many of one booster to buy. A slider, a text field and a coin total are
 * kept in step, and the count goes to the controller on purchase. SetData must run first, since
 * GetTitle and the coin total read the stored booster.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;
	using scene.audio;
	using static mercApp.models.Constants;

	public class BattleBoosterPage : Page {
		public Text description;
		public Image boosterIcon;
		public Text coinAmount;
		public InputField input;
		public Slider slider;
		public Button btnSubmit;

		private BoosterController _controller;
		private BoosterItem _booster;

		public void SetData(BoosterController controller, BoosterItem booster) {
			_controller = controller;
			_booster = booster;

			description.text = _booster.description;
			boosterIcon.sprite = booster.icon;
			slider.value = 1;
			OnSliderChange();
		}

		public override string GetTitle () {
			return _booster.title;
		}

		public void OnInputChange() {
			float num;
		    if(!string.IsNullOrEmpty(input.text) && float.TryParse(input.text, out num)) {
		    	// The slider clamps the parsed number to its range; empty or unparsable text
		    	// changes nothing.
		    	slider.value = num;
		    	UpdateCoins();
		    }
		}

		public void OnSliderChange() {
			input.text = slider.value.ToString();
			UpdateCoins();
		}

		private void UpdateCoins() {
			// The slider value is truncated: 2.7 with a cost of 50 shows 100.
			coinAmount.text = (_booster.coin * (int)slider.value).ToString();
		}

		public void OnBuyBoosterClick() {
			Sound.BUTTON.Play();
			_controller.OnBoosterPageSubmit(btnSubmit, _booster, (int)slider.value);
		}
	}
}

/*
 * Chooses the unit type and count for one starting position of a battle. SetData sets the slider
 * range and an initial unit. Unit buttons pass through OnUnitButtonClick to ChangeUnit, which
 * updates the image, button highlights and damage matrix. The submit click hands the type and the
 * truncated slider count to the controller before closing.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;
	using battle;
	using battle.start;
	using scene.audio;
	using mercApp.models;
	using prefabs.battleGuide;
	using static mercApp.models.Constants;

	public class BattleStartUnitPage : Page {
		public UnitSelector[] buttons;
		public Text positionEffectValue;
		public Text positionEffectInfo;
		public Image unitImage;
		public Slider slider;
		public InputField input;
		public DamageMatrix damageMatrix;

		private BattleStartController _controller;
		private StartPositionController _position;
		private UnitController _unitController;
		private Unit _selectedUnit;

		public void SetData(BattleStartController controller, StartPositionController position, UnitController unitController, int maxSettableUnits) {
			_controller = controller;
			_position = position;
			_unitController = unitController;

			positionEffectValue.text = "+" + _position.con.effectValue + "%";
			positionEffectInfo.text = Models.i18n.Get("coverInfo", "num", _position.con.effectValue);

			// When units are already placed, the range starts at 0 so they can be withdrawn.
			// Otherwise it starts at 1 and the slider begins at the maximum: none placed with
			// maxSettableUnits 8 gives 1 to 8 starting at 8, and 3 placed gives 0 to 11 starting
			// at 3.
			var existingAmount = _unitController ? _unitController.model.amount : 0;
			slider.minValue = (existingAmount > 0) ? 0 : 1;
			slider.maxValue = existingAmount + maxSettableUnits;
			slider.value = (existingAmount > 0) ? existingAmount : slider.maxValue;
			input.text = slider.value.ToString();

			if(unitController) {
				ChangeUnit(unitController.model.type);
			} else {
				// Every free, unlocked type goes through ChangeUnit, leaving the last one in array
				// order selected.
				foreach(var button in buttons) {
					if(controller.IsTypeAssigned(button.name)) continue;
					if(!Models.con.units[button.name].IsUnlocked()) continue;
					ChangeUnit(button.name);
				} 
			}
		}

		public override string GetTitle () {
			return Models.i18n.Get("battlePosition") + ": " + (_position.con.position + 1);
		}

		public void OnUnitButtonClick (string unitType) {
			if(_unitController == null || _unitController.model.type != unitType) {//If its the same unittype, we dont need to do anything
				if(_controller.IsTypeAssigned(unitType)) return;//if this unit type was already assigned, pick another
			}
			Sound.BUTTON.Play();
			ChangeUnit(unitType);
		}

		public void OnHelpClick() {
			Sound.BUTTON.Play();
			// Relies on a unit having been chosen, since _selectedUnit is set only by ChangeUnit.
			Fullscreen.Show<prefabs.battleGuide.BattleGuide>(p => p.ShowUnitChapter(_selectedUnit.type));
		}

		private void ChangeUnit(string unitType) {
			var unit = Models.con.units[unitType];
			if(!unit.IsUnlocked()) return;
			_selectedUnit = unit;
			// Needs an entry for the user's current skin, and treats each button's GameObject name
			// as its unit type key.
			var skin = Models.con.skinItems[Models.user.currentSkin];
			unitImage.sprite = _selectedUnit.GetSkinnedImage(skin);
			foreach(var button in buttons) {
				if(button.name == unitType)
					button.Select();
				else
					button.Unselect();

				if(!Models.con.units[button.name].IsUnlocked())
					button.Disable();
			}
			damageMatrix.ShowWith(_selectedUnit);
		}

		public void OnInputChange() {
			float num;
		    if(!string.IsNullOrEmpty(input.text) && float.TryParse(input.text, out num)) {
		    	slider.value = num;
		    }
		}

		public void OnSliderChange() {
			input.text = slider.value.ToString();
		}

		public void OnSubmitClick() {
			Sound.BUTTON.Play();
			_controller.OnUnitPageSubmit(_position, _selectedUnit.type, (int)slider.value);
			Close();
		}
	}
}

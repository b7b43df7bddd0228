/*
 * Edits which unit type sits at one defense position and how many units it holds. SetData fills
 * the slider range and picks a starting unit. The unit buttons and ChangeUnit switch the type and
 * its damage matrix, and the slider and text field mirror each other until the save click submits
 * the type and truncated count and closes the page.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;
	using battle;
	using battle.defense;
	using prefabs.battleGuide;
	using scene.audio;
	using mercApp.models;
	using static mercApp.models.Constants;

	public class BattleDefenseUnitPage : Page {
		public UnitSelector[] buttons;
		public Text positionEffectValue;
		public Text positionEffectInfo;
		public Image unitImage;
		public Slider slider;
		public InputField input;
		public DamageMatrix damageMatrix;

		private BattleDefenseController _controller;
		private DefensePositionController _position;
		private UnitController _unitController;
		private Unit _selectedUnit;

		public void SetData(BattleDefenseController controller, DefensePositionController position, UnitController unitController, int maxUnits) {
			_controller = controller;
			_position = position;
			_unitController = unitController;

			positionEffectValue.text = "+" + _position.con.effectValue + "%";
			positionEffectInfo.text = Models.i18n.Get("coverInfo", "num", _position.con.effectValue);

			// With units already placed, the minimum is 0 so they can be removed. For example, 5
			// placed with maxUnits 10 gives a range of 0 to 15 starting at 5, while none placed
			// gives 1 to 10 starting at 1.
			var existingAmount = unitController ? unitController.model.amount : 0;
			slider.minValue = (existingAmount > 0) ? 0 : 1;
			slider.maxValue = existingAmount + maxUnits;
			slider.value = (existingAmount > 0) ? existingAmount : slider.minValue;
			input.text = slider.value.ToString();

			if(unitController) {
				ChangeUnit(unitController.model.type);
			} else {
				// Each unassigned, unlocked button calls ChangeUnit in turn, so the last such
				// button in the array ends up selected; if none qualifies, no unit is selected.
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
			// Picking the type the position already holds is always allowed; any other type
			// already assigned elsewhere is ignored without a sound.
			if(!_unitController || _unitController.model.type != unitType) {//If its the same unittype, we dont need to do anything
				if(_controller.IsTypeAssigned(unitType)) return;//if this unit type was already assigned, pick another
			}
			Sound.BUTTON.Play();
			ChangeUnit(unitType);
		}

		public void OnHelpClick() {
			Sound.BUTTON.Play();
			Fullscreen.Show<prefabs.battleGuide.BattleGuide>(p => p.ShowUnitChapter(_selectedUnit.type));
		}

		private void ChangeUnit(string unitType) {
			var unit = Models.con.units[unitType];
			if(!unit.IsUnlocked()) return;
			_selectedUnit = unit;
			// Button GameObject names double as unit type keys here and in the loop below.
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

		public void OnSaveSetupClick() {
			Sound.BUTTON.Play();
			_controller.OnUnitPageSubmit(_position, _selectedUnit.type, (int)slider.value);
			Close();
		}
	}
}

/*
 * Compares a unit with every unit of the opposite class and colours one icon per opponent by their
 * damage ratio.
 */
namespace prefabs {
	using System.Collections.Generic;
	using mercApp.models;
	using static mercApp.models.Constants;
	using UnityEngine;
	using UnityEngine.UI;

	public class DamageMatrix : MonoBehaviour {
		public DamageMatrixIcon[] icons;

		public void ShowWith(Unit unit) {
			var ratios = new Dictionary<string, float>();
			var otherUnits = (unit.clazz == "battle") ? Models.con.defenseUnits : Models.con.battleUnits;
			// min and max start at 1 so the range always contains 1, the point where the icon's
			// two colour ranges meet.
			var min = 1f;
			var max = 1f;

			foreach(var other in otherUnits) {
				var unitDamageToOther = unit.power[other.type];
				var otherDamageToUnit = other.power[unit.type];
				// Example: dealing 30 and taking 10 gives a ratio of 3.0.
				var ratio = (float)unitDamageToOther / otherDamageToUnit;
				ratios.Add(other.type, ratio);
				if(ratio < min) min = ratio;
				if(ratio > max) max = ratio;
			}

			foreach(var icon in icons) {
				var type = (unit.clazz == "battle") ? Models.con.battleUnit2defenseUnit[icon.unitType] : icon.unitType;
				icon.SetRatio(ratios[type], min, max);
			}
		}
	}
}

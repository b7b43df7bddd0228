/*
 * Colours a unit button's icon as active, inactive or dimmed.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;

	public class UnitSelector : MonoBehaviour {
		public Color iconInactiveColor;
		public Color iconActiveColor;
		public Image icon;

		public void Select () {
			icon.color = iconActiveColor;
		}

		public void Unselect () {
			icon.color = iconInactiveColor;
		}

		/// <summary>
		/// Dims to alpha 0.2; a later Select or Unselect restores the full colour.
		/// </summary>
		public void Disable () {
			var newColor = icon.color;
			newColor.a = 0.2f;
			icon.color = newColor;
		}
	}
}

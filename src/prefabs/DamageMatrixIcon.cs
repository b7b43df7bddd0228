/*
 * Shows a damage ratio as text and as a colour from red through yellow to green.
 */
namespace prefabs {
	using UnityEngine;
	using UnityEngine.UI;

	public class DamageMatrixIcon : MonoBehaviour {
		public string unitType;
		public Image unitIcon;
		public Text ratioText;

		public void SetRatio (float ratio, float min, float max) {
			if(ratio < 1) {
				// Example: ratio 0.5 shows 1 : 2.0, and ratio 3 with max 3 is fully green and
				// shows 3.0 : 1.
				unitIcon.color = Color.Lerp(Color.red, Color.yellow, (ratio - min) / (1 - min));
				ratioText.text =  "1 : " + (1 / ratio).ToString("N1");
			} else if (ratio > 1) {
				unitIcon.color = Color.Lerp(Color.yellow, Color.green, (ratio - 1) / (max -1));
				ratioText.text =  ratio.ToString("N1") + " : 1";
			} else {
				unitIcon.color = Color.white;
				ratioText.text = "1 : 1";
			}
		}
	}
}

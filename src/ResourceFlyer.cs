/*
 * Exposes a text and toggles its own GameObject's active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceFlyer : MonoBehaviour {

	public Text flyerText;

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}

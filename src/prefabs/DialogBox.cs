/*
 * Holds the scene references that Dialog fills in; Dialog expects one instance in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class DialogBox : MonoBehaviour {
        public Text title;
        public Text text;
        public Button okButton;
        public Button cancelButton;
    }
}

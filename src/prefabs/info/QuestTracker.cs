/*
 * Lists a quest's objectives one per line in a single text field. Completed objectives are passed
 * through Color with a fixed hex value. Show and Hide switch the object on and off.
 */
using System.Linq;
using mercApp.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.info {
    public class QuestTracker : MonoBehaviour {
        public Text objectives;

        public void Show() {
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        public void SetData(User.UserQuest quest) {
            objectives.text = string.Join("\n", quest.objectives.Select(o => o.completed ? o.description.Color("#00AA3D") : o.description));
        }
    }
}

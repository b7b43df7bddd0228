/*
 * Controls the advent calendar button in the scene. The button shows only while at least one door
 * is unlocked, and clicking it opens the calendar page with the user's current event data.
 */
using UnityEngine;
using UnityEngine.UI;
using scene.transitions;
using scene.audio;

using mercApp.models;
using System.Linq;
using scene;
using mercApp.core;
using prefabs;
using prefabs.specialEvents;

namespace scene{
    public class AdventHandler : MonoBehaviour {
        public Button adventButton;

        private void Awake() {
            adventButton.onClick.AddListener(() => {
                Sound.BUTTON.Play();
                // The event is read from Models.user at click time, not taken from what SetData
                // last received.
                Fullscreen.Show<AdventPage>(p => p.SetData(Models.user.adventCalendarEvent));
            });
        }

        public void SetData(User.AdventCalendarEvent e) {
            // Hidden when there is no event or no door is UNLOCKED, so opened or passed doors
            // alone don't show it.
            adventButton.SetActive(e != null && e.doors.Any(x => x.Value == User.AdventCalendarEvent.DoorStatus.UNLOCKED));
        }
    }
}

/*
 * Shows one calendar door. Its status picks the text colour from a fixed table, and only an
 * unlocked door keeps its button working. AdventPage sets the status from this door's day.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using scene.transitions;
using scene.audio;

using mercApp.models;
using scene;
using mercApp.core.actions;
using mercApp.core;

namespace prefabs.specialEvents{
    public class AdventDoor : MonoBehaviour {
        public int day;
        public Text display;
        public Button button;

        /// <summary>
        /// One colour per status. SetStatus indexes this table directly, so a status without an
        /// entry would throw.
        /// </summary>
        private static readonly Dictionary<User.AdventCalendarEvent.DoorStatus, Color> doorStatusToColor 
            = new Dictionary<User.AdventCalendarEvent.DoorStatus, Color>() {
                {User.AdventCalendarEvent.DoorStatus.LOCKED,   new Color32(0x80, 0x89, 0x8B, 0xFF)},
                {User.AdventCalendarEvent.DoorStatus.UNLOCKED, new Color32(0xC4, 0x05, 0x06, 0xFF)},
                {User.AdventCalendarEvent.DoorStatus.OPENED,   new Color32(0xA9, 0xED, 0xFF,0xFF)},
                {User.AdventCalendarEvent.DoorStatus.PASSED,   new Color32(0xFF, 0xFF, 0xFF, 0xFF)}
        };

        public void SetStatus(User.AdventCalendarEvent.DoorStatus status) {
            display.color = doorStatusToColor[status];
            // Locked, opened and passed doors all get their Button component disabled, so only an
            // unlocked door responds to clicks.
            button.enabled = status == User.AdventCalendarEvent.DoorStatus.UNLOCKED;
        }
    }
}

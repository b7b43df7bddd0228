/*
 * Only the four static instances exist, since the constructor is private. Play loads sounds/ plus
 * the key from Resources on every call and plays the clip once at the world origin.
 */
using UnityEngine;

namespace scene.audio {
    public class Sound {
        public static readonly Sound BUTTON = new Sound("button");
        public static readonly Sound FEEDBACK = new Sound("feedback");
        public static readonly Sound NEW_MESSAGE = new Sound("new_message");
        public static readonly Sound VICTORY = new Sound("victory");

        private readonly string _key;

        private Sound(string key) {
            _key = key;
        }

        public void Play() {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("sounds/" + _key), Vector3.zero);
        }
    }
}

/*
 * Tracks one chat channel. The channel starts as none, SetChannel changes it and IsChannel
 * compares against it. UpdateWith appends each message to a list that Init empties, and Show and
 * Hide switch the game object on and off.
 */
using System.Collections.Generic;
using mercApp.models.chat;
using UnityEngine;
using Chat = mercApp.models.types.Chat;

namespace prefabs.info {
    public class InfoOverlayChatDisplay : MonoBehaviour {
        private readonly List<Message> _messages = new List<Message>();

        public Chat.Channel channel { get; private set; } = Chat.Channel.none;

        public bool IsChannel(Chat.Channel channel) {
            return this.channel == channel;
        }

        public void Init() {
            _messages.Clear();
        }

        public void Show() {
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        public void SetChannel(Chat.Channel channel) {
            this.channel = channel;
        }

        public void UpdateWith(Message msg) {
            _messages.Add(msg);
        }
    }
}

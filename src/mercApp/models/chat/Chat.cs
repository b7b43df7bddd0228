using System;
using mercApp.core.serverEvent;

namespace mercApp.models.chat {
public static class Chat {
    public static event Action<Message> OnBroadcast;

    /// <summary>
    /// Runs before the first subscription to OnBroadcast, which then gets every ChatMessageEvent.
    /// </summary>
    static Chat() {
        ChatMessageEvent.On += e => {
            if (OnBroadcast != null) {
                OnBroadcast(e.message);
            }
        };
    }
}
}

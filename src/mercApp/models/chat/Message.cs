/*
 * Chat message model; chatType is the types.Chat.Channel it belongs to.
 */
namespace mercApp.models.chat {
public class Message {
    public types.Chat.Channel chatType;
}
}

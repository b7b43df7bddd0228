/*
 * Every server-sent event implements Fire, which hands the event to the listeners of its own type.
 */
namespace mercApp.core.serverEvent {
    public interface IServerEvent {
        void Fire();
    }
}

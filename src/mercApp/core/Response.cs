/*
 * Envelope of a server reply: each response carries model snapshots, server events, a status code
 * and a message, and Response<T> adds a typed result.
 */
using Newtonsoft.Json;
using mercApp.core.serverEvent;
using mercApp.models;
using mercApp.models.profiles;

namespace mercApp.core {
    public sealed class Response<T> : Response where T : AResult
    {
        public T result;
    }


    public abstract class Response
    {
        

        public Models models;

        public IServerEvent[] events;

        public StatusCode statusCode;

        public string msg;

        /// <summary>
        /// Each code is a distinct bit value: 1, 2, 4, 8 and 16.
        /// </summary>
        public enum StatusCode
        {
            OK = 1,
            ERROR = 1 << 1,
            ERROR_FEEDBACK = 1 << 2,
            ERROR_UPDATE = 1 << 3,
            ERROR_BLOCKED = 1 << 4,
        }

        public sealed class Models
        {
            public User user;
            public Town town;
            public Map map;
            public Group group;
            public Wares wares;
            public Payment payment;
            public All all;
            public Localization i18n;
            public Constants con;
        }
    }
}

/*
 * Read-only Json.NET converter that turns a JSON array of {type, data} objects into IServerEvent
 * instances, keeping the array's order.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace mercApp.core.serverEvent {
    public class ServerEventConverter : JsonConverter<IServerEvent[]> {
        public override bool CanWrite {
            get { return false; }
        }

        /// <summary>
        /// Each "type" is resolved in this namespace and assembly, so "RankUpEvent" gives
        /// RankUpEvent, and "data" fills that class. A JSON null yields a null array.
        /// </summary>
        public override IServerEvent[] ReadJson(JsonReader reader, Type objectType, IServerEvent[] existingValue, bool hasExistingValue, JsonSerializer serializer) {
            if (reader.TokenType == JsonToken.Null) {
                return null;
            }
            return JArray.Load(reader)
                .Select(e => (IServerEvent) e["data"].ToObject(typeof(IServerEvent).Assembly.GetType(typeof(IServerEvent).Namespace + "." + e["type"]), serializer))
                .ToArray();
        }

        public override void WriteJson(JsonWriter writer, IServerEvent[] value, JsonSerializer serializer) {
            throw new NotSupportedException();
        }
    }
}

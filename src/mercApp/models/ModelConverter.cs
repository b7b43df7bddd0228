using System;
using mercApp.models.profiles;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace mercApp.models {
/// <summary>
/// Reads a model whose field type has subclasses, choosing the class by the keys its JSON holds:
/// an offer with "productID" is a ProductOffer; a profile with "npcType" is an NpcProfile, any
/// other a UserProfile.
/// </summary>
public class ModelConverter : JsonConverter {
    public override bool CanWrite {
        get {
            return false;
        }
    }

    public override bool CanConvert(Type objectType) {
        return true;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        if (reader.TokenType == JsonToken.Null) {
            return null;
        }
        var json = JObject.Load(reader);
        object model;
        if (objectType == typeof(Payment.Offer)) {
            model = json["productID"] != null ? new Payment.ProductOffer() : new Payment.Offer();
        } else if (json["npcType"] != null) {
            model = new NpcProfile((string)json["npcType"]);
        } else {
            model = new UserProfile();
        }
        serializer.Populate(json.CreateReader(), model);
        return model;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
        throw new NotSupportedException();
    }
}
}

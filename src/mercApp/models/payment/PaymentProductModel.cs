/*
 * Product model from the server. A read-only converter reads each JSON object whole, picks the
 * class from its "clazz" value, then fills it.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace mercApp.models.payment {
/// <summary>
/// A product the server sells. Its JSON "clazz" ("collection", "withBags") picks the subclass.
/// </summary>
[JsonConverter(typeof(PaymentProductModel.Converter))]
public class PaymentProductModel {
    public string productID;
    public string iconID;
    public int coins;
    public int bonus;
    public PaymentLabelType label;
    public DateTime? dtExpire;
    public string offerID;

    private sealed class Converter : JsonConverter {
        /// <summary>
        /// With CanWrite false, Json.NET serializes products normally and WriteJson is never
        /// called.
        /// </summary>
        public override bool CanWrite {
            get {
                return false;
            }
        }

        /// <summary>
        /// Accepts the base class and every subclass.
        /// </summary>
        public override bool CanConvert(Type objectType) {
            return typeof(PaymentProductModel).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            var json = JObject.Load(reader);
            PaymentProductModel product;
            // An unknown or missing clazz falls back to the base class, e.g. "withBags" gives
            // PaymentProductWithBagsModel and "other" gives the base model.
            switch((string)json["clazz"]) {
            case "collection":
                product = new PaymentProductCollectionModel();
                break;
            case "withBags":
                product = new PaymentProductWithBagsModel();
                break;
            default:
                product = new PaymentProductModel();
                break;
            }
            // Populating the instance created here, instead of deserializing again, keeps the
            // class's own converter from being called in a loop.
            serializer.Populate(json.CreateReader(), product);
            return product;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            throw new NotSupportedException();
        }
    }
}
}

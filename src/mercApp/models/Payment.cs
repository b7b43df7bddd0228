/*
 * Payment section with the product list and an optional advertised offer read through
 * ModelConverter; ProductOffer adds the product the offer applies to.
 */
using System;
using mercApp.models.payment;
using Newtonsoft.Json;

namespace mercApp.models {
public class Payment : ChangeEventSource<Payment> {
    [JsonConverter(typeof(ModelConverter))]
    public Offer advOffer;
    public PaymentProductModel[] products;

    public override Models.Types type {
        get {
            return Models.Types.payment;
        }
    }

    public class Offer {
        public DateTime dtEnd;
    }

    public class ProductOffer : Offer {
        public string productID;
    }
}
}

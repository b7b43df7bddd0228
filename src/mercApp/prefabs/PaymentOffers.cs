using System;
using mercApp.models;
using scene.ui;

namespace mercApp.prefabs {
    public static class PaymentOffers {
        private static DateTime? _shownOfferEnd;

        /// <summary>
        /// Opens the coin shop once per advertised offer; later payment changes with the same offer
        /// leave it to the offer button.
        /// </summary>
        public static void HandleOfferPopup() {
            var offer = Models.payment.advOffer;
            if(offer == null || offer.dtEnd == _shownOfferEnd) {
                return;
            }
            _shownOfferEnd = offer.dtEnd;
            UiController.overlay.ShowCoinShop(false);
        }
    }
}

/*
 * Two calls into the Facebook SDK: one logs a purchase with its price, currency and product ID,
 * the other loads a user's profile picture into a UI image.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace mercApp.core {
    public static class FacebookHelper {
        public static void FirePurchase(float price, string isoCurrencyCode, string productId) {
            // The product ID is passed as the content ID parameter.
            FB.LogPurchase(price, isoCurrencyCode, new Dictionary<string, object> {
                {AppEventParameterName.ContentID, productId}
            });
        }

        public static void LoadProfileImage(string portalUserID, Image target, Vector2 size) {
            // Width and height are truncated to whole pixels in the request. The sprite is
            // assigned later, when the callback runs; it covers size.x by size.y and has a centred
            // pivot.
            FB.API("/" + portalUserID + "/picture?width=" + (int)size.x + "&height=" + (int)size.y, HttpMethod.GET, result => {
                target.sprite = Sprite.Create(result.Texture, new Rect(0, 0, size.x, size.y), new Vector2(0.5f, 0.5f));
            });
        }
    }
}

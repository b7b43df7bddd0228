/*
 * One coin product in the shop. SetData stores the payment product and shows its localised price.
 * Clicking highlights this item green and resets its siblings to white. The buy button asks the
 * game's payment controller to purchase the stored product.
 */
using mercApp.models.payment;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class ShopItemCoins : MonoBehaviour {
        private static readonly Color SELECTED_COLOR = new Color32(0x00, 0xAA, 0x3D, 0xFF);

        public Text price;
        public Image highlight;

        private ISealPaymentProductModel _model;

        public void SetData(ISealPaymentProductModel product) {
            _model = product;
            price.text = product.GetLocalizedPrice();
        }

        public void OnClick() {
            foreach (Transform sibling in transform.parent) {
                var item = sibling.GetComponent<ShopItemCoins>();
                if (item != null) {
                    // Every sibling is repainted, so exactly this item ends up highlighted.
                    item.highlight.color = item == this ? SELECTED_COLOR : Color.white;
                }
            }
        }

        public void OnBuyClick() {
            // SetData must have run first, since this reads the stored model.
            GameController.instance.payment.PurchaseProduct(_model.GetProduct());
        }

        public ISealPaymentProductModel GetModel() {
            return _model;
        }
    }
}

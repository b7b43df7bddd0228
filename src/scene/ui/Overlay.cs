/*
 * Registers itself with UiController on Awake. ShowCoinShop opens the Shop fullscreen on its
 * shop_coins page.
 */
using prefabs;
using UnityEngine;

namespace scene.ui {
    public class Overlay : MonoBehaviour {
        private void Awake() {
            UiController.overlay = this;
        }

        public void ShowCoinShop(bool flag) {
            Fullscreen.Show<Shop>(s => s.ShowPage("shop_coins"));
        }
    }
}

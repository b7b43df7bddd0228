/*
 * Fills one inventory row. The icon comes from the item's class and type through
 * GetAnimationSprite, and the title and description come from the item's own getters.
 */
using mercApp.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory {
    public class InventoryItemEntry : MonoBehaviour {
        public Image icon;
        public Text title;
        public Text description;

        public void SetData(Inventory.Item item) {
            icon.sprite = Inventory.Item.GetAnimationSprite(item.clazz, item.type);
            title.text = item.GetName();
            description.text = item.GetDescription();
        }
    }
}

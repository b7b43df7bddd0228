/*
 * Shop entry for a duration item. Init binds the model, uses the buy image as the highlight with
 * green for selection, and sets the state. UpdateState shows the active marker while the item is
 * in effect and refreshes the action panel when the entry is selected. HasAction is false, so the
 * panel's button stays hidden for this entry.
 */
using mercApp.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class ShopItemDuration : AShopItem {
        public Image image;
        public Image buy;
        public RectTransform active;

        private DurationItemModel _item;

        public ShopItemDuration Init(DurationItemModel model) {
            _item = model;
            image.sprite = model.image;
            // Must be set before UpdateState, which paints highlightImage.
            highlightImage = buy;
            _selectedColor = SELECTION_GREEN;
            _defaultColor = DEFAULT_COLOR;
            UpdateState();
            return this;
        }

        public void UpdateState() {
            active.SetActive(_item.isActive);
            // Reapplies the colour from _selected, so repeated calls keep the highlight in step
            // with the selection.
            highlightImage.color = _selected ? _selectedColor : _defaultColor;
            Refresh();
        }

        public DurationItemModel GetModel() {
            return _item;
        }

        public override bool HasAction() {
            return false;
        }

        public override Sprite GetActionIcon() {
            return _item.image;
        }

        public override string GetActionDescription() {
            return _item.description;
        }

        public override string GetActionLabel() {
            return Models.i18n.Get("buy");
        }

        public override Color GetActionColor() {
            return SELECTION_GREEN;
        }

        public override void Action() {
        }
    }
}

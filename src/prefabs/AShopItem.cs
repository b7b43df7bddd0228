/*
 * Base for a selectable shop entry. Clicking an entry deselects any selected sibling under the
 * same parent, highlights the entry, and fills the shared action panel (icon, description, label,
 * button) from the subclass's answers. Subclasses must set highlightImage and both colours before
 * any selection, because SetSelected paints highlightImage. Refresh does nothing unless the entry
 * is selected, so only the selected entry writes to the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public abstract class AShopItem : MonoBehaviour {
        protected static readonly Color SELECTION_BLUE = new Color32(0x01, 0xAD, 0xEF, 0xFF);
        protected static readonly Color SELECTION_GREEN = new Color32(0x00, 0xAA, 0x3D, 0xFF);
        protected static readonly Color DEFAULT_COLOR = Color.white;

        public Image actionIcon;
        public Text actionDescription;
        public Text actionLabel;
        public Button actionButton;

        /// <summary>
        /// Assigned by subclasses in their init and null until then.
        /// </summary>
        protected Image highlightImage;
        protected Color _selectedColor;
        protected Color _defaultColor;
        /// <summary>
        /// OnClick keeps at most one sibling with this set to true.
        /// </summary>
        protected bool _selected;

        public abstract bool HasAction();
        public abstract Sprite GetActionIcon();
        public abstract string GetActionDescription();
        public abstract string GetActionLabel();
        public abstract Color GetActionColor();
        public abstract void Action();

        public void OnClick() {
            // Children without an AShopItem component are skipped.
            foreach (Transform sibling in transform.parent) {
                var item = sibling.GetComponent<AShopItem>();
                if (item != null && item != this && item._selected) {
                    item.SetSelected(false);
                }
            }
            SetSelected(true);
            // Must follow SetSelected(true), because Refresh returns early for an unselected
            // entry.
            Refresh();
        }

        protected void Refresh() {
            if (!_selected) {
                return;
            }
            actionIcon.sprite = GetActionIcon();
            actionDescription.text = GetActionDescription();
            actionLabel.text = GetActionLabel();
            actionLabel.color = GetActionColor();
            // The button is hidden when there is no action, but its listener is still replaced
            // below.
            actionButton.gameObject.SetActive(HasAction());
            // Removing the old listeners first stops repeated refreshes from stacking them, so a
            // click runs Action once, for the entry that refreshed last.
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(Action);
        }

        private void SetSelected(bool selected) {
            _selected = selected;
            highlightImage.color = selected ? _selectedColor : _defaultColor;
        }
    }
}

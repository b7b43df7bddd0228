/*
 * Wraps one duration item for display. Its icon comes from ResourceHolder by type, and its
 * description is localised with the item's effect inserted. It counts as active while the user's
 * recorded end time for that type is later than server time.
 */
using System;
using mercApp;
using mercApp.models;
using scene;
using UnityEngine;
using static mercApp.models.Constants;

namespace prefabs {
    public class DurationItemModel {
        private readonly DurationItem _itemData;

        public DurationItemModel(DurationItem item) {
            _itemData = item;
        }

        public Sprite image {
            get { return ResourceHolder.durationIconsNamed[_itemData.type]; }
        }
        public string description {
            get { return Models.i18n.Get("shop_items_duration_description_" + _itemData.type, "effect", _itemData.effect); }
        }
        public bool isActive {
            get {
                DateTime end;
                // A type with no recorded end is inactive, and an end exactly equal to server time
                // also counts as inactive.
                return Models.user.durationItems.TryGetValue(_itemData.type, out end) && end > App.ServerNow;
            }
        }
    }
}

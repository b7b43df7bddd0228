/*
 * Wraps a premium item for display. It finds the item's type key among the configured premium
 * items, then loads its sprite and localised description from that key.
 */
using System.Linq;
using mercApp.models;
using UnityEngine;
using static mercApp.models.Constants;

namespace prefabs {
    public class PremiumItemModel {
        private readonly string _type;

        public PremiumItemModel(PremiumItem item) {
            // Takes the first entry whose value equals the item; First throws when no entry
            // matches.
            _type = Models.con.premiumItems.First(p => p.Value == item).Key;
        }

        public Sprite image {
            get { return Resources.Load<Sprite>("premium/" + _type); }
        }
        public string description {
            get { return Models.i18n.Get("shop_items_premium_description_" + _type); }
        }
    }
}

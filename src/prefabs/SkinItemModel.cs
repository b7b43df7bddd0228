/*
 * Wraps one configured skin item, passing through its type, image, coin price and effects. It
 * derives the localized description from the type, and the ownership state from the user's skin
 * map on each read.
 */
using mercApp.models;
using static mercApp.models.Constants;
using System.Collections.Generic;
using UnityEngine;

namespace prefabs
{
	public class SkinItemModel
	{
		private readonly SkinItem _itemData;

		public SkinItemModel(SkinItem conItem) {
			_itemData = conItem;
		}

		public string type {
			get { return _itemData.type; }
		}
		public Sprite image {
			get { return _itemData.image; }
		}
		public string description {
			// The lookup key is built by appending the skin type to a fixed prefix, so each type
			// needs its own translation entry.
			get { return Models.i18n.Get("shop_items_skins_description_" + _itemData.type); }
		}
		public int price {
			get { return _itemData.coin; }
		}
		public Dictionary<string,double>effects {
			get { return _itemData.effects; }
		}
		/// <summary>
		/// Presence of the type in the user's map means bought, and a true value means active. An
		/// absent type gives NOT_BOUGHT, false gives BOUGHT and true gives ACTIVE.
		/// </summary>
		public SkinItemState state {
			get {
				bool active;
				bool bought = Models.user.skinItems.TryGetValue(_itemData.type, out active);
				if(active) { return SkinItemState.ACTIVE; }
				if(bought) { return SkinItemState.BOUGHT; }
				return SkinItemState.NOT_BOUGHT;
			}
		}
	}
}

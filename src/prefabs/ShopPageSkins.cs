/*
 * Creates one tile per configured skin in Awake, leaving out the skin whose type is "default".
 * Tiles are ordered by descending sort value, unlike the ascending order used by the other shop
 * pages. While enabled, user changes make each tile recompute its state, and each enable
 * preselects one tile.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using mercApp.core;
using mercApp.models;
using static mercApp.models.Constants;

namespace prefabs
{
	public class ShopPageSkins : MonoBehaviour
	{
		public ShopItemSkin itemPrefab;
		public LayoutGroup itemContainer;

		private ShopItemSkin[] _shopItems;

		private void Awake() {
			_shopItems = Models.con.skinItems.Values
					.Where(e => e.type != "default")
					.OrderByDescending(e => e.sort)
					.Select(v => itemContainer.AddInstance<ShopItemSkin>(itemPrefab).Init(new SkinItemModel(v)))
					.ToArray();
			Utilities.UpdateScrollableWidth(itemContainer, _shopItems);
		}

		private void OnEnable ()
		{
			User.Changed += OnUserChanged;
			PreSelectOneItem();
		}

		private void OnDisable ()
		{
			User.Changed -= OnUserChanged;
		}

		private void OnUserChanged()
		{
			foreach (var item in _shopItems) {
				item.UpdateState();
			}
		}

		private bool ClickFirst(System.Func<ShopItemSkin, bool> predicate) {
			ShopItemSkin item = _shopItems.FirstOrDefault(predicate);
			if(item == null) { return false; }
			item.OnClick();
			return true;
		}

		/// <summary>
		/// The first skin that is not active is chosen. If every skin is active, the first tile is
		/// chosen instead.
		/// </summary>
		private void PreSelectOneItem() {
			if(_shopItems.Length == 0) { return; }
			if(ClickFirst(v => v.HasAction())) { return; }
			_shopItems.First().OnClick();
		}
	}
}

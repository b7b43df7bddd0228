/*
 * Creates one tile per configured duration item in Awake, in ascending sort order, and then sizes
 * the scrollable container to fit them. While enabled, every user change makes each tile recompute
 * its state. Each enable preselects one tile.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using mercApp.core;
using mercApp.models;
using static mercApp.models.Constants;

namespace prefabs
{
	public class ShopPageDurationItems : MonoBehaviour
	{
		public ShopItemDuration itemPrefab;
		public LayoutGroup itemContainer;

		private ShopItemDuration[] _shopItems;

		private void Awake() {
			_shopItems = Models.con.durationItems.Values
					.OrderBy(v => v.sort)
					.Select(v => itemContainer.AddInstance<ShopItemDuration>(itemPrefab).Init(new DurationItemModel(v)))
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

		private bool ClickFirst(System.Func<ShopItemDuration, bool> predicate) {
			ShopItemDuration item = _shopItems.FirstOrDefault(predicate);
			if(item == null) { return false; }
			item.OnClick();
			return true;
		}

		/// <summary>
		/// Prefers an active item that still has an action, then any item with an action, and
		/// otherwise the first tile.
		/// </summary>
		private void PreSelectOneItem() {
			// Without this guard, First would throw when no duration items are configured.
			if(_shopItems.Length == 0) { return; }

			if(ClickFirst(v => v.HasAction() && v.GetModel().isActive)) { return; }
			if(ClickFirst(v => v.HasAction())) { return; }
			_shopItems.First().OnClick();

		}
	}
}

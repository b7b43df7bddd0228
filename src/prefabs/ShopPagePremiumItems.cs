/*
 * Creates one tile per configured premium item in Awake, in ascending sort order, and sizes the
 * scrollable container to fit them. While enabled, user changes make each tile update its state.
 * Each enable preselects one tile.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using mercApp.core;
using static mercApp.models.Constants;
using mercApp.models;
using scene;

namespace prefabs
{
	public class ShopPagePremiumItems : MonoBehaviour
	{
		public ShopItemPremium itemPrefab;
		public LayoutGroup itemContainer;

		private ShopItemPremium[] _shopItems;

		private void Awake() {
			_shopItems = Models.con.premiumItems.Values
					.OrderBy(e => e.sort)
					.Select(v => itemContainer.AddInstance<ShopItemPremium>(itemPrefab).Init(new PremiumItemModel(v)))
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

		private bool ClickFirst(System.Func<ShopItemPremium, bool> predicate) {
			ShopItemPremium item = _shopItems.FirstOrDefault(predicate);
			if(item == null) { return false; }
			item.OnClick();
			return true;
		}

		/// <summary>
		/// Selects the first tile that still has an action, and otherwise the first tile. The
		/// length check prevents First from throwing on an empty list.
		/// </summary>
		private void PreSelectOneItem() {
			if(_shopItems.Length == 0) { return; }
			if(ClickFirst(v => v.HasAction())) { return; }
			_shopItems.First().OnClick();
		}
	}
}

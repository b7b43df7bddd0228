/*
 * Shows the user's inventory items in pooled entries, or a placeholder when the inventory is
 * empty. Refresh runs as a model listener for user and town changes only while the page is
 * enabled.
 */
using mercApp.core;
using prefabs.inventory;
using mercApp.models;
using UnityEngine;
using mercApp.models.types;
namespace prefabs
{
	public class ShopPageInventory: MonoBehaviour
	{
		public InventoryItemEntry itemPrefab;
		public GameObject contentContainer;
		public GameObject noContent;

		private GOPool<InventoryItemEntry> _itemPool;

		private void Awake ()
		{
			_itemPool = GOPool.Create<InventoryItemEntry>(itemPrefab);
		}

		private void OnEnable ()
		{
			Models.AddListener(Models.Types.user | Models.Types.town, Refresh);
		}

		private void OnDisable ()
		{
			Models.RemoveListener(Refresh);
		}

		private void Refresh ()
		{
			// The empty case hides the container without trimming the pool, so old entries stay
			// there but are not visible.
			if(Models.user.inventory.items.Length == 0)
			{
				contentContainer.SetActive(false);
				noContent.SetActive(true);
			}
			else
			{
				// Mark, AddTo and Trim run in this order to rebuild the entries from the current
				// items.
				_itemPool.Mark();
				foreach (Inventory.Item item in Models.user.inventory.items) {
					_itemPool.AddTo(contentContainer).SetData(item);
				}
				_itemPool.Trim();

				noContent.SetActive(false);
				contentContainer.SetActive(true);
			}
		}
	}
}

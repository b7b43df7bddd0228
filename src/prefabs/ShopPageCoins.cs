/*
 * A shop page that lists the payment service's coin products in pooled tiles and preselects one
 * tile each time it is shown. While enabled, it rebuilds the list on Payment.Changed and refreshes
 * the ads coin element on User.Changed. OnEnable preselects from the tiles already in the pool, so
 * a list that is still empty gets no selection until a later enable. Refresh fetches the products
 * asynchronously and fills the pool inside the callback.
 */
using System.Linq;
using UnityEngine;
using merc.core.payment;
using mercApp;
using mercApp.core;
using mercApp.models;
using mercApp.models.payment;
using scene;
using UnityEngine.UI;

namespace prefabs
{
	public class ShopPageCoins : MonoBehaviour
	{
		public ShopItemCoins itemPrefab;
		public LayoutGroup itemContainer;
		public GameObject unavailableHint;
		public AdsCoin adsCoin;

		private GOPool<ShopItemCoins> _shopItemPool;

		private void Awake() {
			_shopItemPool = GOPool.Create<ShopItemCoins>(itemPrefab);
		}

		private void OnEnable ()
		{
			Payment.Changed += Refresh;
			User.Changed += RefreshAds;
			PreSelectOneItem();
		}
		private void OnDisable ()
		{
			Payment.Changed -= Refresh;
			User.Changed -= RefreshAds;
		}
		private void Refresh () {
			// The unavailable hint stays visible until the payment service reports that it is
			// initialized.
			unavailableHint.SetActive(!GameController.instance.payment.IsInitialized());
			GameController.instance.payment.GetProducts().Then(delegate(ISealPaymentProductModel[] allPurchasableItems) {
				// Mark comes before the adds and Trim after them, so the pool is rebuilt from
				// exactly the products this call returned.
				_shopItemPool.Mark();
				foreach (var purchasableItem in allPurchasableItems) {
					_shopItemPool.AddTo(itemContainer).SetData(purchasableItem);
				}
				_shopItemPool.Trim();
			}).Done();
		}

		private void RefreshAds() {
			adsCoin.Refresh();
		}

		private bool ClickFirst(System.Func<ShopItemCoins, bool> predicate) {
			ShopItemCoins item = _shopItemPool.FirstOrDefault(predicate);
			if(item == null) { return false; }
			item.OnClick();
			return true;
		}

		/// <summary>
		/// Priority: the advertised offer's product, then the first Expire label, then Hot, then
		/// Famous, and otherwise the first tile.
		/// </summary>
		private void PreSelectOneItem() {
			// The guard is required because First throws on an empty pool.
			if(_shopItemPool.Count == 0) { return; }

			// The as cast yields null for offers that are not product offers, which skips the
			// first rule.
			var advOffer = Models.payment.advOffer as Payment.ProductOffer;
			if(advOffer != null && ClickFirst(v => v.GetModel().GetProductID() == advOffer.productID)) { return; }
			if(ClickFirst(v => v.GetModel().GetPaymentLabelType() == PaymentLabelType.Expire)) { return; }
			if(ClickFirst(v => v.GetModel().GetPaymentLabelType() == PaymentLabelType.Hot)) { return; }
			if(ClickFirst(v => v.GetModel().GetPaymentLabelType() == PaymentLabelType.Famous)) { return; }
			_shopItemPool.First().OnClick();
		}

		public void OnUnavailableClick() {
			App.OpenExternalSite("coinShop");
		}
	}
}

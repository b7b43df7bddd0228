/*
 * A shop tile for one skin, bound to a SkinItemModel by Init, which sets the picture, fills the
 * three effect rows and then calls UpdateState. UpdateState reads the skin's current state and
 * shows exactly one of the active marker, the activate button or the buy button. It also points
 * the highlight fields inherited from AShopItem at the visible button: blue for activating, green
 * for buying. Action starts an activate or buy action on buyButton with a callback that calls
 * Refresh, and does nothing for the skin that is already active. HasAction and the GetAction
 * methods report the same state-dependent choice.
 */
using System;
using System.Collections.Generic;
using mercApp.core;
using mercApp.models;
using UnityEngine;
using mercApp.core.actions;
using scene;
using scene.audio;

using UnityEngine.UI;
namespace prefabs
{
	public class ShopItemSkin: AShopItem
	{
		/// <summary>
		/// Used for effect values above zero; _inactive greys out the text for effects that are
		/// missing, zero or negative.
		/// </summary>
		private static readonly Color _active = new Color32(235, 235, 235, 255);
		private static readonly Color _inactive = new Color32(157, 157, 157, 255);
		public Image image;
		public Image activate;
		public RectTransform active;
		public Image buy;
		public Text buyCaption;
		public Image powerImage;
		public Image healthImage;
		public Image medEvacImage;
		public Text powerValue;
		public Text healthValue;
		public Text medEvacValue;

		public Material greyscaler;
		public Button buyButton;

		private SkinItemModel _item;

		public override bool HasAction ()
		{
			return _item.state != SkinItemState.ACTIVE;
		}

		public ShopItemSkin Init(SkinItemModel item) {
			_item = item;

			image.sprite = item.image;
			PrepareEffects(item.effects);
			UpdateState();

			return this;
		}

		/// <summary>
		/// Each effect is stored as a whole percent. For example, 25 becomes 0.25, which P0 renders
		/// as 25 percent with a leading plus. A missing key leaves the out value at 0, so that row
		/// shows "--" on a greyscaled icon.
		/// </summary>
		public void PrepareEffects(Dictionary<string, double>effects) {
			double power;
			effects.TryGetValue("power.all", out power);
			powerImage.material = power > 0 ? null : greyscaler;
			powerValue.text = power > 0 ? "+" + (power / 100).ToString("P0") : "--";
			powerValue.color = power > 0 ? _active : _inactive;
			double health;
			effects.TryGetValue("health.all", out health);
			healthImage.material = health > 0 ? null : greyscaler;
			healthValue.text = health > 0 ? "+" + (health / 100).ToString("P0") : "--";
			healthValue.color = health > 0 ? _active : _inactive;
			double medEvac;
			effects.TryGetValue("medEvac", out medEvac);
			medEvacImage.material = medEvac > 0 ? null : greyscaler;
			medEvacValue.text = medEvac > 0 ? "+" + (medEvac / 100).ToString("P0") : "--";
			medEvacValue.color = medEvac > 0 ? _active : _inactive;
		}

		public void UpdateState() {
			SkinItemState state = _item.state;
			active.SetActive(state == SkinItemState.ACTIVE);
			activate.SetActive(state == SkinItemState.BOUGHT);
			buy.SetActive(state == SkinItemState.NOT_BOUGHT);
			// N0 adds group separators and no decimals, so 12500 appears as 12,500 in cultures
			// that use commas.
			buyCaption.text = _item.price.ToString("N0");

			// ACTIVE also takes the else branch, so the highlight then targets the buy image,
			// which the line above hides.
			if(state == SkinItemState.BOUGHT) {
				highlightImage = activate;
				_selectedColor = SELECTION_BLUE;
				_defaultColor = DEFAULT_COLOR;
			} else {
				highlightImage = buy;
				_selectedColor = SELECTION_GREEN;
				_defaultColor = DEFAULT_COLOR;
			}
			// Reapplies the colour so an already selected tile keeps its highlight when the
			// highlighted image or colour changes.
			highlightImage.color = _selected ? _selectedColor : _defaultColor;
		}

		public override Sprite GetActionIcon ()
		{
			return _item.image;
		}
		public override string GetActionDescription ()
		{
			return _item.description;
		}
		public override string GetActionLabel ()
		{
			return _item.state == SkinItemState.BOUGHT ? Models.i18n.Get("shop.skin.activate") : Models.i18n.Get("buy");
		}
		public override Color GetActionColor() {
			return _item.state == SkinItemState.BOUGHT ? SELECTION_BLUE : SELECTION_GREEN;
		}
		public override void Action()
		{
			SkinItemState state = _item.state;
			// The active skin has no action, which matches HasAction returning false.
			if(state == SkinItemState.ACTIVE) { return; }
			Sound.BUTTON.Play();
			if(state == SkinItemState.BOUGHT) {
				new ActivateSkinItem(new ActionButton(buyButton), _item.type).Run(delegate {Refresh();});
			}else {
				new BuySkinItem(new ActionButton(buyButton), _item.type).Run(delegate{Refresh();});
			}
		}
	}
}

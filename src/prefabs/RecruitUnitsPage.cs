/*
 * Runs the recruitment screen for one unit class. The class is resolved from the object's tag on
 * the first enable. Refresh is the only redraw path: it clamps the requested count to what can
 * still be recruited, then writes costs, time, the capacity bar, the skin icon and the button and
 * input states. It runs on enable and again on input, slider and town changes. The recruit click
 * re-reads the input text and takes one of three routes: pay coins to finish the pending
 * recruitment, pay coins to cover a shortfall, or recruit directly. Event subscriptions exist only
 * while the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using mercApp.models.types;

using scene.audio;

namespace prefabs
{
    public class RecruitUnitsPage : Page
    {
        /// <summary>
        /// Fill colours for the capacity bar. The first is used while units can still be recruited,
        /// the second once the recruitable count is zero.
        /// </summary>
        private static readonly Color _defaultColor = new Color32(0x01, 0xAD, 0xEF, 0xFF);
        private static readonly Color _warningColor = new Color32(0xC3, 0x5F, 0x5F, 0xFF);

        public InputField inputNum;
        public Slider sliderNum;
        public UpgradeButton2 btnRecruit;
        public UpgradeResource money;
        public UpgradeResource time;
        public Transform unitContainer;
        public Image skin;
        public Material greyscaler;
        public Slider unitCount;
        public Text unitCountText;
        public RecruitCountdown recruitCountdown;

        /// <summary>
        /// Set in OnEnable and kept for the life of the page, so GetTitle and Refresh rely on
        /// OnEnable having run first.
        /// </summary>
        private UnitClass _unitClass;
        /// <summary>
        /// Last skin seen by OnUserChanged. It starts null, so the first user change always
        /// reassigns the sprite.
        /// </summary>
        private string _prevSkin;

        public override string GetTitle()
        {
            return _unitClass.GetTitle();
        }

        void OnEnable()
        {
			// Only the first enable resolves the class; later enables reuse it.
			if (_unitClass == null) {
				_unitClass = UnitClass.FromBuildingType(this.tag);
			}

			// Drawing before subscribing means the page is correct even if no change event
			// arrives.
			Refresh();
            Town.Changed += OnTownChanged;
            User.Changed += OnUserChanged;
        }

        void OnDisable()
        {
            Town.Changed -= OnTownChanged;
            User.Changed -= OnUserChanged;
        }

        void OnTownChanged()
        {
            // Keeps the slider's current value but re-clamps it and redraws against the new town
            // resources and limits.
            OnSliderChanged();
        }

        void OnUserChanged()
        {
            if (Models.user.currentSkin != _prevSkin) {
                SetSkin(Models.user.currentSkin);
            }

            _prevSkin = Models.user.currentSkin;
        }

        void SetSkin(string skinName)
        {
            skin.sprite = Models.con.skinItems[skinName].icon;
        }

        /// <summary>
        /// A negative num, including the default, means "as many as possible". Both it and any
        /// value above the recruitable count become that count: with 5 recruitable, -1 and 8 both
        /// give 5, while 0 stays 0.
        /// </summary>
        void Refresh(int num = -1) {
            Constants.Unit unit = _unitClass.GetFirstUnit();
            int recruitableUnits = _unitClass.GetRecruitableUnitCount();
            int nextUnitCount = _unitClass.GetNextUnitCount();

            if (num < 0 || num > recruitableUnits) {
                num = recruitableUnits;
            }

            // Cost and time are previewed for at least one unit, so a count of 0 still shows the
            // price of a single unit.
            int numInvariant = num > 0 ? num : 1;
            // The cast binds before the multiplication, so a fractional per-unit duration is
            // truncated first. For example, 2.5 for 3 units gives 2 × 3 = 6.
            int duration = (int) unit.GetDuration() * numInvariant;
            Ware sumCosts = unit.costs * numInvariant;

            time.SetTime( duration );
            money.SetValues( sumCosts.money, Models.town.wares.money );

            // Each child is looked up in the unit table by its GameObject name. Locked units get
            // the greyscale material, and unlocked ones have any material cleared.
            foreach (Transform child in unitContainer) {
                Constants.Unit childUnit = Models.con.units[child.name];
                child.GetComponent<Image>().material = childUnit.IsUnlocked() ? null : greyscaler;
            }

            SetSkin(Models.user.currentSkin);

            int currentAmount = _unitClass.GetUnitCount();
            int maxAmount = _unitClass.GetMaxUnitCount();
            unitCount.maxValue = maxAmount;
            unitCount.value = currentAmount;
            unitCountText.text = currentAmount + " | " + maxAmount;
            // The bar switches to the second colour as soon as nothing more can be recruited, even
            // if the current count is below the maximum.
            unitCount.fillRect.GetComponent<Image>().color = (recruitableUnits > 0) ? _defaultColor : _warningColor;

            // Resetting the style first stops a COINS style from an earlier refresh from sticking
            // to the other labels.
            btnRecruit.SetStyle(UpgradeButton2.Style.DEFAULT);

            // A count of zero while a recruitment is pending turns the button into "finish" and
            // shows the coin price of the next pending entry.
            if (num == 0 && nextUnitCount > 0) {
                btnRecruit.SetLabel(Models.i18n.Get("units.finish", "num", _unitClass.GetNext().GetCompletionCoins()));
                btnRecruit.SetStyle(UpgradeButton2.Style.COINS);
            }
            else if (recruitableUnits == 0) {
                btnRecruit.SetLabel(Models.i18n.Get("units.limitReached"));
            }
            else {
                btnRecruit.SetLabel(Models.i18n.Get("units.recruit"));
            }

            bool unlocked = unit.IsUnlocked();

            // Writing the clamped value back keeps the field and the slider showing exactly the
            // count a click would use.
            inputNum.text = num.ToString();
            inputNum.interactable = recruitableUnits > 0 && unlocked;
            // Enabled only for an unlocked unit with either a positive count or a pending
            // recruitment that can be finished.
            btnRecruit.interactable = unlocked && (num > 0 || nextUnitCount > 0);
            sliderNum.maxValue = recruitableUnits;
            sliderNum.value = num;
            sliderNum.interactable = recruitableUnits > 0 && unlocked;

            // The counter text and the countdown never show together; the countdown replaces the
            // counter while recruitment is pending.
            unitCountText.gameObject.SetActive(nextUnitCount <= 0);
            recruitCountdown.gameObject.SetActive(nextUnitCount > 0);

            if (nextUnitCount > 0) {
                recruitCountdown.SetData(_unitClass);
            }
        }

        public void OnInputValueChanged()
        {
            int val;
            // Text that doesn't parse, such as an empty field or a lone minus sign, falls back to
            // the slider value instead of jumping to the maximum.
            if (!int.TryParse(inputNum.text, out val)) {
                val = (int) sliderNum.value;
            }

            Refresh(val);
        }

        public void OnSliderChanged()
        {
            // Slider values are floats; the cast truncates them to a whole count.
            Refresh((int) sliderNum.value);
        }

        public void OnRecruitUnitsClick()
        {
            Sound.BUTTON.Play();

            int parsed;
            // Unlike OnInputValueChanged, unparseable text ends the click here after the sound.
            if (!int.TryParse(inputNum.text, out parsed)) {
                return;
            }

            int recruitableUnits = _unitClass.GetRecruitableUnitCount();
            // Zero with a pending recruitment opens a coin purchase that finishes the next pending
            // entry, identified by its nextID.
            if (parsed == 0 && _unitClass.GetNextUnitCount() > 0) {
                int coins = _unitClass.GetNext().GetCompletionCoins();
                Dialog.ConfirmBuy<DefaultResult>(
                    coins,
                    new FinishNext(
                        new ActionButton(btnRecruit),
                        _unitClass.GetNext().nextID
                    )
                );

                return;
            }

            // Rejects a count outside 1..recruitable, for example one typed after the limits
            // dropped.
            if (parsed <= 0 || parsed > recruitableUnits) {
                return;
            }

            Constants.Unit unit = _unitClass.GetFirstUnit();
            // A positive coin figure means town wares cannot cover the cost of the chosen count,
            // so the player is offered coins instead.
            int coinsNeeded = BuyAndStart.GetCoinsForCost(unit.costs * parsed);

            if (coinsNeeded > 0) {
                // The money shortfall is floored at zero. A cost of 500 with 320 in stock shows
                // 180; with 600 in stock it shows 0, since another ware may be what's short.
                int resourceCoinsRequired = Mathf.Max(0, (unit.costs * parsed).money - Models.town.wares.money);
                string payTitle = Models.i18n.Get("buyAndStart.units.title");
                string payText = Models.i18n.Get("buyAndStart.units.resources", "num", resourceCoinsRequired.ToString("N0"));
                payText += "\n" + Models.i18n.Get("buy.confirm.text", "price", coinsNeeded.ToString("N0"));

                Dialog.ConfirmBuy<DefaultResult>(
                    coinsNeeded,
                    new BuyAndStartUnits(
                        new ActionButton(btnRecruit),
                        _unitClass,
                        parsed,
                        coinsNeeded
                    ),
                    payTitle,
                    payText
                );
            }
            else {
                // When resources suffice, recruitment runs at once with no confirmation dialog.
                new RecruitUnits(
                    new ActionButton(btnRecruit),
                    _unitClass,
                    parsed
                ).Run();
            }
        }

        public void OnEditSkinClick()
        {
            Sound.BUTTON.Play();

            // Opens the shop fullscreen and switches it to its skins page in the setup callback.
            Fullscreen.Show<Shop>(p => {
                p.ShowPage("shop_skins");
            });
        }
    }
}

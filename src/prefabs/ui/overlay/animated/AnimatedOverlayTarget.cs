/*
 * Holds the on-screen elements that overlay items fly to, and refreshes their labels from the user
 * and town models whenever it is enabled. Awake stores the instance in a static field. The static
 * GetTargetComponents maps a Waypoint.Target to that instance's transform; for counter targets it
 * also returns the label and the current model value. AnimatedOverlayItem.Disappear uses those
 * values to count the label up to the current value. GetTargetComponents reads _instance, so an
 * instance's Awake must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using mercApp.core;
using mercApp.models;
using mercApp.models.types;
using Sprite = UnityEngine.Sprite;

namespace prefabs.ui.overlay.animated
{
    public sealed class AnimatedOverlayTarget : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, replaced by the Awake of any later instance, and never cleared.
        /// </summary>
        private static AnimatedOverlayTarget _instance;
        
        public RectTransform shop;
        public RectTransform building;
        [Header("Rank")]
        public RectTransform rank;
        public Image rankIcon;
        [Header("Units")]
        public RectTransform offense;
        public RectTransform defense;
        public Sprite unitsNormal;
        public Sprite unitsWarning;
        public Image unitsImage;
        public Text unitsText;
        [Header("Wares Targets")]
        public RectTransform coin;
        public RectTransform money;
        public RectTransform fur;
        public RectTransform gold;
        public RectTransform wood;
        public RectTransform cattle;
        [Header("Wares Values")]
        public Text coinText;
        public Text moneyText;
        public Text furText;
        public Text goldText;
        public Text woodText;
        public Text cattleText;
        [Header("Avatar")]
        public RectTransform avatar;

        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Refreshes every label from the models each time the object is enabled; this method does
        /// not update them while the object stays enabled.
        /// </summary>
        private void OnEnable()
        {
            var user = Models.user;
            var town = Models.town;
            rankIcon.sprite = Models.con.GetRankSprite(user.rank);
            
            // Uses the warning sprite when any battle units can be recruited.
            unitsImage.sprite = UnitClass.BATTLE.GetRecruitableUnitCount() > 0 ? unitsWarning : unitsNormal;
            // The unit count uses full grouped digits, while the coin and ware labels use the
            // short number format.
            unitsText.text = UnitClass.BATTLE.GetUnitCount().ToString("N0");
            
            coinText.text = Utilities.ShortNum(user.coin);
            moneyText.text = Utilities.ShortNum(town.wares.money);
            furText.text = Utilities.ShortNum(town.wares.fur);
            goldText.text = Utilities.ShortNum(town.wares.gold);
            woodText.text = Utilities.ShortNum(town.wares.wood);
            cattleText.text = Utilities.ShortNum(town.wares.cattle); 
            
            // A ware label turns red once its amount reaches its town cap: 500 of a 500 max is red
            // and 499 is white. Coins have no cap coloring.
            moneyText.color = town.wares.money < town.maxWares.money ? Color.white : Color.red;
            furText.color = town.wares.fur < town.maxWares.fur ? Color.white : Color.red;
            goldText.color = town.wares.gold < town.maxWares.gold ? Color.white : Color.red;
            woodText.color = town.wares.wood < town.maxWares.wood ? Color.white : Color.red;
            cattleText.color = town.wares.cattle < town.maxWares.cattle ? Color.white : Color.red;
        }

        /// <summary>
        /// Builds a new Components on every call, reading current values from the models at that
        /// moment, so a counter ends at the value the models hold when the flight starts.
        /// </summary>
        public static Components GetTargetComponents(Waypoint.Target target)
        {
            var user = Models.user;
            var town = Models.town;
            switch (target)
            {
                case Waypoint.Target.shop:
                    return new Components(_instance.shop);
                case Waypoint.Target.building:
                    return new Components(_instance.building);
                case Waypoint.Target.rank:
                    return new Components(_instance.rank);
                // Nomads and charter reuse the offense and defense elements.
                case Waypoint.Target.nomads:
                    return new Components(_instance.offense);
                case Waypoint.Target.charter:
                    return new Components(_instance.defense);
                case Waypoint.Target.units:
                    // Units fly to the offense element like nomads, but also count the unit label.
                    return new Components(_instance.offense, _instance.unitsText, UnitClass.BATTLE.GetUnitCount());
                case Waypoint.Target.coin:
                    return new Components(_instance.coin, _instance.coinText, user.coin);
                case Waypoint.Target.money:
                    return new Components(_instance.money, _instance.moneyText, town.wares.money);
                case Waypoint.Target.fur:
                    return new Components(_instance.fur, _instance.furText, town.wares.fur);
                case Waypoint.Target.gold:
                    return new Components(_instance.gold, _instance.goldText, town.wares.gold);
                case Waypoint.Target.wood:
                    return new Components(_instance.wood, _instance.woodText, town.wares.wood);
                case Waypoint.Target.cattle:
                    return new Components(_instance.cattle, _instance.cattleText, town.wares.cattle);
                case Waypoint.Target.avatar:
                    return new Components(_instance.avatar);
                default:
                    // Every named Target has a case, so only a value cast from an unnamed integer
                    // reaches this throw.
                    throw new System.ArgumentOutOfRangeException("target", target, null);
            }
        }

        /// <summary>
        /// Bundles a target's transform with, for counter targets, its label and value. The
        /// one-argument constructor leaves text null and currentValue 0, and AnimatedOverlayItem
        /// checks text before counting.
        /// </summary>
        public sealed class Components
        {
            public readonly RectTransform transform;
            public readonly Text text;
            public readonly int currentValue;

            public Components(RectTransform transform)
            {
                this.transform = transform;
            }

            public Components(RectTransform transform, Text text, int currentValue)
            {
                this.transform = transform;
                this.text = text;
                this.currentValue = currentValue;
            }

            public void SetActive(bool b)
            {
                transform.SetActive(b);
            }

        }
    }
}

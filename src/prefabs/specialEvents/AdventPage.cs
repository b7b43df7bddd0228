/*
 * Runs the fullscreen advent calendar. SetData colours each configured door from the event's
 * day-to-status map. A door click sends a claim for that day, and the claim's result fills in and
 * reveals the reward layer. Clicking that layer hides the whole window. The reward icon and title
 * are looked up by reward class and type; failed lookups are logged and replaced with an empty
 * sprite or empty text, so the reward still appears.
 */
using UnityEngine;
using UnityEngine.UI;

using scene.transitions;
using scene.audio;
using mercApp.models;
using scene;
using mercApp.core.actions;
using mercApp.core;

namespace prefabs.specialEvents{
    public class AdventPage:FullscreenWindow {
        [Header("Doors")]
        public AdventDoor[] doors;

        [Header("Rewards")]
        public GameObject rewardContainer;
        public Text rewardTitle;
        public Image rewardIcon;
        public Text rewardAmount;

        public void SetData(User.AdventCalendarEvent e) {
            //days is dictionary of {day of month, status}
            var days = e.doors;

            foreach(var door in doors) {
                // Every configured door's day must be a key in the map. A missing day throws and
                // leaves the later doors unpainted.
                var status = days[door.day];
                door.SetStatus(status);
            }
        }

        public void OnDoorClick(AdventDoor door) {
            Sound.BUTTON.Play();

            // The claim is tied to the clicked door's button and its day. The reward is shown from
            // the result handed to the callback.
            var action = new ClaimAdventCalendarReward(
                new ActionButton(door.button),
                door.day
            );

            action.Run(
                result => ShowReward(result.reward)
            );
        }

        public void OnRewardLayerClick() {
            Sound.BUTTON.Play();
            // Hides the whole calendar window, not only the reward layer.
            Hide();
        }

        public void ShowReward(ClaimAdventCalendarReward.AdventCalenderReward reward) {
            rewardIcon.sprite = GetRewardSprite(reward);
            rewardTitle.text = GetRewardText(reward);
            rewardAmount.text = "x " + reward.amount;
            // Only this method switches the reward container on; this class never switches it off.
            rewardContainer.SetActive(true);
        }

        /// <summary>
        /// Gets the reward sprite
        /// </summary>
        /// <returns>the icon</returns>
        private Sprite GetRewardSprite(ClaimAdventCalendarReward.AdventCalenderReward reward) {
            // Any exception from the lookup is logged and replaced by the empty sprite. This
            // covers an unsupported class, a missing key or a non-numeric avatar id.
            try {
                return DoGetRewardSprite(reward.clazz, reward.type);
            } catch(System.Exception e) {
                Debug.LogError("GetRewardSprite(" + reward.clazz + ", " + reward.type + ") failed (" + e.Message+ ")");
                return ResourceHolder.emptySprite;
            }
        }

        private string GetRewardText(ClaimAdventCalendarReward.AdventCalenderReward reward) {
            try{
                return DoGetRewardText(reward.clazz, reward.type);
            } catch(System.Exception e) {
                Debug.LogError("GetRewardText(" + reward.clazz + ", " + reward.type + ") failed (" + e.Message+ ")");
                return string.Empty;
            }
        }

        /// <summary>
        /// The class picks the icon table and the type is the key. Avatar items are keyed by
        /// integer, so type "12" becomes 12, while a non-numeric type throws a FormatException that
        /// the caller catches.
        /// </summary>
        private Sprite DoGetRewardSprite (string clazz, string type)
        {
            switch(clazz) {
                case "avatarItem":
                    return ResourceHolder.avatarIconsNamed[int.Parse(type)];
                case "booster":
                    return ResourceHolder.boosterIconsNamed[type];
                case "durationItem":
                    return ResourceHolder.durationIconsNamed[type];
                case "production":
                    // Production rewards use one fixed icon whatever their type.
                    return ResourceHolder.productionsNamed["all"];
                case "resource":
                    return ResourceHolder.resourcesNamed[type];
                default:
                    throw new System.ArgumentException("clazz = " + clazz + " not supported");
            }
        }

        /// <summary>
        /// Mirrors the sprite switch. Avatar items use the configured item name; the others build a
        /// localisation key from the type, so a booster of type "t" reads "booster_t_title".
        /// </summary>
        private string DoGetRewardText (string clazz, string type)
        {
            switch(clazz) {
                case "avatarItem":
                    return Models.con.avatarItems[int.Parse(type)].name;
                case "booster":
                    return Models.i18n.Get("booster_"+type+"_title");
                case "durationItem":
                return Models.i18n.Get("shop_items_duration_title_"+type);
                case "production":
                    return Models.i18n.Get("quests.reward.production");
                case "resource":
                    return Models.i18n.Get("resource_"+type+"_title");
                default:
                    throw new System.ArgumentException("clazz = " + clazz + " not supported");
            }
        }
    }
}

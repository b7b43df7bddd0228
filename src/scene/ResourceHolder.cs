/*
 * Awake copies each inspector array into a static dictionary keyed by sprite name, so other code
 * can look icons up without holding this component. Avatar and decoration icons are keyed by their
 * name parsed as an int, so a sprite named 12 is found under 12.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace scene {
    /// <summary>
    /// Icons set in the inspector, looked up by sprite name (ids parsed from the name).
    /// </summary>
    public class ResourceHolder : MonoBehaviour {
        public static Dictionary<string, Sprite> rewardImagesNamed;
        public static Sprite emptySprite;
        public static Dictionary<int, Sprite> avatarIconsNamed;
        public static Dictionary<string, Sprite> boosterIconsNamed;
        public static Dictionary<string, Sprite> resourcesNamed;
        public static Dictionary<int, Sprite> decorationIconsNamed;
        public static Dictionary<string, Sprite> durationIconsNamed;
        public static Dictionary<string, Sprite> productionsNamed;
        public static Dictionary<string, Sprite> questRewardsNamed;
        public static Dictionary<string, Sprite> buildingIconsNamed;

        public Sprite empty;
        public Sprite[] rewardImages;
        public Sprite[] avatarIcons;
        public Sprite[] boosterIcons;
        public Sprite[] resources;
        public Sprite[] decorationIcons;
        public Sprite[] durationIcons;
        public Sprite[] productions;
        public Sprite[] questRewards;
        public Sprite[] buildingIcons;

        /// <summary>
        /// The statics are replaced whenever a holder wakes, so the last one to wake wins, and they
        /// stay unset until one has.
        /// </summary>
        private void Awake() {
            emptySprite = empty;
            // ToDictionary throws when two sprites share a name, which stops Awake and leaves this
            // and every later dictionary unset.
            rewardImagesNamed = rewardImages.ToDictionary(s => s.name);
            // int.Parse throws unless every avatar sprite's name is a whole number; 12 and 012
            // both parse to 12 and so collide.
            avatarIconsNamed = avatarIcons.ToDictionary(s => int.Parse(s.name));
            boosterIconsNamed = boosterIcons.ToDictionary(s => s.name);
            resourcesNamed = resources.ToDictionary(s => s.name);
            decorationIconsNamed = decorationIcons.ToDictionary(s => int.Parse(s.name));
            durationIconsNamed = durationIcons.ToDictionary(s => s.name);
            productionsNamed = productions.ToDictionary(s => s.name);
            questRewardsNamed = questRewards.ToDictionary(s => s.name);
            buildingIconsNamed = buildingIcons.ToDictionary(s => s.name);
        }
    }
}

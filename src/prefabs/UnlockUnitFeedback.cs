/*
 * Feedback for a newly unlocked unit. The event's unit type selects the unit config, whose icon,
 * uppercase title and skinned images fill the view. The guide button opens the battle guide at
 * that unit's chapter and advances the feedback.
 */
using mercApp.core;
using mercApp.core.serverEvent;
using mercApp.models;
using static mercApp.models.Constants;
using prefabs.battleGuide;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class UnlockUnitFeedback : AbstractFeedback<UnlockUnitEvent> {
        public Image iconImage;
        public Image mirroredIcon;
        public Text titleText;
        public Image unitImage;
        public Image mirroredImage;
        public Button guideButton;
        /// <summary>
        /// Kept from SetData for the guide button's chapter lookup.
        /// </summary>
        private string unitType;
        
        private void Awake() {
            guideButton.onClick.AddListener(() => {
                Sound.BUTTON.Play();
                Fullscreen.Show<BattleGuide>(p => p.ShowUnitChapter(unitType));
                Feedback.Next();
            });
        }
        
        private void OnEnable() {
            Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(UnlockUnitEvent e) {
            SetData(Models.con.units[e.unitType]);
            return this;
        }

        private void SetData(Unit unit) {
            unitType = unit.type;
            iconImage.sprite = mirroredIcon.sprite = unit.typeIcon;
            titleText.text = unit.GetTitle().ToUpper();

            // Both pictures use the player's current skin. The mirrored picture shows the defense
            // counterpart that battleUnit2defenseUnit maps from this unit type.
            SkinItem skin = Models.con.skinItems[Models.user.currentSkin];
            unitImage.sprite = unit.GetSkinnedImage(skin);
            Unit mirroredUnit = Models.con.units[Models.con.battleUnit2defenseUnit[unit.type]];
            mirroredImage.sprite = mirroredUnit.GetSkinnedImage(skin);
        }
    }
}

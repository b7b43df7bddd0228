/*
 * Upgrade page for one building. SetType must run before the page is shown, so the body and the
 * title key use the right building type.
 */
using mercApp.models;
using UnityEngine.UI;

namespace prefabs {
    public class BuildingUpgradePage : Page {
        public Text text;

        private string _buildingType;

        public void SetType(string buildingType) {
            _buildingType = buildingType;
            // The body shows the raw type string, unlocalised.
            text.text = buildingType;
        }

        public override string GetTitle() {
            return Models.i18n.Get("building." + _buildingType);
        }
    }
}

/*
 * Details page for a map sector. The zero-based index from SetData is shown one-based, so 4
 * appears as 5.
 */
using mercApp.models;
using UnityEngine.UI;

namespace prefabs {
    public class SectorDetailsPage : Page {
        public Text text;

        private int _sectorIndex;

        public void SetData(int sectorIndex) {
            _sectorIndex = sectorIndex;
            text.text = (sectorIndex + 1).ToString();
        }

        public override string GetTitle() {
            return Models.i18n.Get("sector.details.title");
        }
    }
}

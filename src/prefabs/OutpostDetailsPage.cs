/*
 * Details page for an outpost sector. SetData shows the time left until the sector's end, measured
 * against server time. The title is a fixed localised string.
 */
using mercApp;
using mercApp.core;
using mercApp.models;
using UnityEngine.UI;

namespace prefabs {
    public class OutpostDetailsPage : Page {
        public Text text;

        private Map.OutpostSector _sector;

        public void SetData(Map.OutpostSector sector) {
            _sector = sector;
            text.text = Utilities.FormatTime(sector.dtEnd - App.ServerNow);
        }

        public override string GetTitle() {
            return Models.i18n.Get("outpost.details.title");
        }
    }
}

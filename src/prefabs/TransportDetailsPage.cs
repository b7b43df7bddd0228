/*
 * Details page for a transport sector. SetData stores the sector, and the title is a fixed
 * localised string.
 */
using mercApp.models;

namespace prefabs {
    public class TransportDetailsPage : Page {
        private Map.TransportSector _sector;

        public void SetData(Map.TransportSector sector) {
            _sector = sector;
        }

        public override string GetTitle() {
            return Models.i18n.Get("transport.details.title");
        }
    }
}

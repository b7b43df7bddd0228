/*
 * Details page for a duel opponent. UpdateData stores the duel, and the title is a fixed localised
 * string.
 */
using mercApp.core.actions;
using mercApp.models;

namespace prefabs {
    public class PvPDetailsPage : Page {
        private GetDuelOpponent.Duel _duel;

        public void UpdateData(GetDuelOpponent.Duel duel) {
            _duel = duel;
        }

        public override string GetTitle() {
            return Models.i18n.Get("pvp.details.title");
        }
    }
}

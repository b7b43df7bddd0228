/*
 * Server action with no fields whose result carries a duel. A duel has an active battle exactly
 * when its battle is not null, and GetActiveBattle returns that battle or null.
 */
using mercApp.models;

namespace mercApp.core.actions {
    public class GetDuelOpponent : AAction<GetDuelOpponent.Result> {
        public GetDuelOpponent(ActionButton button) : base(button) {
        }

        public class Result : AResult {
            public Duel duel;
        }

        public class Duel {
            public Battle battle;

            public bool IsBattleActive() {
                return battle != null;
            }

            public Battle GetActiveBattle() {
                return battle;
            }
        }
    }
}

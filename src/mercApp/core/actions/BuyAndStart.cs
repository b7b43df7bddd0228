/*
 * Works out the coins needed to cover the wares the town lacks for a cost.
 */
using System;
using mercApp.models;

namespace mercApp.core.actions {
    public static class BuyAndStart {
        private const double WARES_PER_COIN = 100;

        public static int GetCoinsForCost(Ware cost) {
            var stock = Models.town.wares;
            // Only shortfalls count; a surplus in one ware does not offset another.
            int missing = Math.Max(0, cost.money - stock.money)
                + Math.Max(0, cost.fur - stock.fur)
                + Math.Max(0, cost.gold - stock.gold)
                + Math.Max(0, cost.wood - stock.wood)
                + Math.Max(0, cost.cattle - stock.cattle);
            // 100 wares per coin, rounded up: missing 150 money and 30 fur gives 180, which is 2
            // coins.
            return (int) Math.Ceiling(missing / WARES_PER_COIN);
        }
    }
}
